/*
 * Lets Unity serialize a Dictionary by copying its pairs into parallel key and value lists before
 * serialization and rebuilding the dictionary from those lists afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using TMPro;

[Serializable]
public class SerializableDictionary<TKey, TValue>
	: Dictionary<TKey, TValue>, ISerializationCallbackReceiver
{
	[UnityEngine.SerializeField]
	private List<TKey> _keys;
	[UnityEngine.SerializeField]
	private List<TValue> _values;

	public void OnBeforeSerialize()
	{
		_keys = new List<TKey>(Count);
		_values = new List<TValue>(Count);
		foreach (var kvp in this)
		{
			_keys.Add(kvp.Key);
			_values.Add(kvp.Value);
		}
	}

	public void OnAfterDeserialize()
	{
		this.Clear();

		// Only indexes present in both lists are restored, and a duplicate key makes Add throw.
		for (int i = 0; i != Math.Min(_keys.Count, _values.Count); ++i)
			this.Add(_keys[i], _values[i]);

	}

}
