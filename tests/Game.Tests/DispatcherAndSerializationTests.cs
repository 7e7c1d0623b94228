using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Xunit;

public class DispatcherTests : EngineTest
{
	[Fact]
	public void OtherThreadActionsRunInOrderOnMainThreadAtNextUpdate()
	{
		Spawn<Dispatcher>();
		var ran = new List<string>();
		var worker = new Thread(() =>
		{
			Dispatcher.Instance.Enqueue(() => ran.Add("a" + Environment.CurrentManagedThreadId));
			Dispatcher.Instance.Enqueue(() => ran.Add("b" + Environment.CurrentManagedThreadId));
		});
		worker.Start();
		worker.Join();
		Assert.Empty(ran);
		EngineHost.Frame();
		int main = Environment.CurrentManagedThreadId;
		Assert.Equal(new[] { "a" + main, "b" + main }, ran);
	}

	[Fact]
	public void InstanceThrowsWhenNoDispatcherIsAlive()
	{
		Assert.Throws<Exception>(() => Dispatcher.Instance);
		var first = Spawn<Dispatcher>();
		var copy = Spawn<Dispatcher>();
		EngineHost.Frame();
		Assert.Same(first, Dispatcher.Instance);
		Assert.True(copy == null);
		UnityEngine.Object.Destroy(first.gameObject);
		EngineHost.Frame();
		Assert.Throws<Exception>(() => Dispatcher.Instance);
	}
}

public class SerializationTests : EngineTest
{
	public class Holder : MonoBehaviour
	{
		public SerializableDictionary<string, int> map = new SerializableDictionary<string, int>();
	}

	[Fact]
	public void DictionarySurvivesInstantiate()
	{
		var holder = Spawn<Holder>();
		holder.map.Add("a", 1);
		holder.map.Add("b", 2);
		var copy = Holder.Instantiate(holder);
		Assert.Equal(new Dictionary<string, int> { { "a", 1 }, { "b", 2 } }, copy.map);
	}

	[Fact]
	public void DeserializeDropsEntriesPastTheShorterList()
	{
		var map = new SerializableDictionary<string, int> { { "old", 9 } };
		EngineHost.SetField(map, "_keys", new List<string> { "a", "b", "c" });
		EngineHost.SetField(map, "_values", new List<int> { 1, 2 });
		map.OnAfterDeserialize();
		Assert.Equal(new Dictionary<string, int> { { "a", 1 }, { "b", 2 } }, map);
	}

	[Fact]
	public void CreditsRoundTripThroughJson()
	{
		string json = "[{\"ProductType\":\"gem\",\"Message\":\"hi\",\"Quantity\":5,\"Source\":\"web\"},"
			+ "{\"ProductType\":\"coin\",\"Message\":null,\"Quantity\":2,\"Source\":\"app\"}]";
		Assert.Equal(json, new RemoteCreditCollection(json).ToString());
	}

	[Theory]
	[InlineData(null)]
	[InlineData("[{\"Quantity\":")]
	public void NullEmptyOrCorruptCreditsGiveAnEmptyList(string input)
	{
		Assert.Empty(new RemoteCreditCollection(input).RemoteCreditList);
	}
}
