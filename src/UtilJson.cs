using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// JsonUtility helpers. JsonUtility cannot write a Dictionary, so Serialization keeps one as two
/// lists of keys and values.
/// </summary>
public static class UtilJson
{
	[Serializable]
	public class Serialization<TKey, TValue>
	{
		[SerializeField]
		List<TKey> keys = new List<TKey>();
		[SerializeField]
		List<TValue> values = new List<TValue>();

		public Serialization() { }

		public Serialization(Dictionary<TKey, TValue> target)
		{
			keys = new List<TKey>(target.Keys);
			values = new List<TValue>(target.Values);
		}

		public Dictionary<TKey, TValue> ToDictionary()
		{
			Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>();
			for (int i = 0; i < Math.Min(keys.Count, values.Count); i++) {
				result[keys[i]] = values[i];
			}
			return result;
		}
	}
}
