/*
 * Wraps an array in a serializable object, because JsonUtility cannot serialize a bare array; the
 * JSON holds the array under the key "array".
 */
using System;
using UnityEngine;

[Serializable]
public class ArrayToJson<T> {
	[SerializeField]
	T[] array;

	public static string ToJson(T[] array)
	{
		var wrapper = new ArrayToJson<T> ();
		wrapper.array = array;
		return JsonUtility.ToJson (wrapper);
	}

	public static T[] FromJson(string json)
	{
		var wrapper= JsonUtility.FromJson<ArrayToJson<T>>(json);
		return wrapper.array;

	}
}
