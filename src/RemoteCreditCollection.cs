/*
 * Parses a JSON array of RemoteCredit objects and serializes the list back in ToString. Empty or
 * unparsable input yields an empty list instead of an exception.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public class RemoteCreditCollection
{
	#region Attributes
	public List<RemoteCredit> RemoteCreditList;
	#endregion
	#region Constructors
	public RemoteCreditCollection(string remoteCredits)
	{
		if (string.IsNullOrEmpty(remoteCredits))
		{
			RemoteCreditList = new List<RemoteCredit>();
		}
		else
		{
			// Any parse failure is caught and logged, and the corrupt data is discarded.
			try
			{
				RemoteCreditList = JsonConvert.DeserializeObject<List<RemoteCredit>>(remoteCredits);
			}
			catch
			{
				Debug.Log("Input credits are corrupt");
				RemoteCreditList = new List<RemoteCredit>();
			}
		}
	}
	#endregion

	public override string ToString()
	{
		return JsonConvert.SerializeObject(RemoteCreditList);
	}
}
