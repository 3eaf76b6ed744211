using System;
using System.Collections;
using System.Reflection;
using LitJson;
using UnityEngine;

/// <summary>
/// Base of the saved records: each record is kept as one JSON text in PlayerPrefs under its key.
/// Save only sets the preference; PlayerPrefs.Save (GameData.Save) writes it to disk.
/// </summary>
public class RWData
{
	/// <summary>
	/// The record saved under key, or a new one (with its defaults) when there is none.
	/// </summary>
	public static T Load<T>(string key) where T : RWData, new()
	{
		string json = PlayerPrefs.GetString(key);
		if (string.IsNullOrEmpty(json))
		{
			return new T();
		}
		return JsonMapper.ToObject<T>(WithoutStaticFields(JsonMapper.ToObject(json), typeof(T)));
	}

	public void Save(string key)
	{
		PlayerPrefs.SetString(key, WithoutStaticFields(JsonMapper.ToObject(JsonMapper.ToJson(this)), GetType()));
	}

	/// <summary>
	/// LitJson writes public static fields too (like prefsKey) and can't set them back when they are
	/// read-only, so they are left out of the record.
	/// </summary>
	private static string WithoutStaticFields(JsonData data, Type type)
	{
		if (data.IsObject)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				((IDictionary)data).Remove(field.Name);
			}
		}
		return data.ToJson();
	}
}
