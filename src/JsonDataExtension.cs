using System.Collections.Generic;
using LitJson;

/// <summary>
/// Typed reads of a LitJson value. The parser stores a number as int, long or double depending
/// on its text, so numbers convert between the three. Global, as GameStart reads without
/// importing LitJson.
/// </summary>
public static class JsonDataExtension
{
	public static int ValueAsInt(this JsonData data)
	{
		if (data.IsInt)
			return (int)data;
		if (data.IsLong)
			return (int)(long)data;
		return (int)(double)data;
	}

	public static double ValueAsDouble(this JsonData data)
	{
		if (data.IsInt)
			return (int)data;
		if (data.IsLong)
			return (long)data;
		return (double)data;
	}

	public static bool ValueAsBoolean(this JsonData data)
	{
		return (bool)data;
	}

	// A JSON null reads as null.
	public static string ValueAsString(this JsonData data)
	{
		return data == null ? null : (string)data;
	}

	// The array's items, or null when the value is not an array.
	public static List<JsonData> ValueAsArray(this JsonData data)
	{
		if (data == null || !data.IsArray)
			return null;
		List<JsonData> items = new List<JsonData>();
		for (int i = 0; i < data.Count; i++)
			items.Add(data[i]);
		return items;
	}
}
