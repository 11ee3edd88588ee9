using System;
using System.Globalization;
using LitJson;

/// <summary>
/// One reply of the PHP server: phpData is the parsed JSON body, or null when the request failed
/// or the body was not JSON. The helpers read a field without throwing, whatever its JSON type.
/// </summary>
public class PhpData
{
	public JsonData phpData;

	/// <summary>
	/// The named field of an object reply; null when the reply or the field is missing.
	/// </summary>
	public JsonData Get(string key)
	{
		return Field(phpData, key);
	}

	public static JsonData Field(JsonData data, string key)
	{
		if (data == null || key == null || !data.IsObject || !data.ContainsKey(key))
		{
			return null;
		}
		return data[key];
	}

	/// <summary>
	/// A number (int, long, double or numeric string) as an int; fallback otherwise.
	/// </summary>
	public static int ToInt(JsonData data, int fallback)
	{
		double value;
		if (TryNumber(data, out value) && value >= int.MinValue && value <= int.MaxValue)
		{
			return (int)value;
		}
		return fallback;
	}

	public static float ToFloat(JsonData data, float fallback)
	{
		double value;
		if (TryNumber(data, out value))
		{
			return (float)value;
		}
		return fallback;
	}

	/// <summary>
	/// Any scalar as text (numbers in invariant form); fallback for null, objects and arrays.
	/// </summary>
	public static string ToStr(JsonData data, string fallback)
	{
		if (data == null)
		{
			return fallback;
		}
		switch (data.GetJsonType())
		{
			case JsonType.String: return (string)data;
			case JsonType.Int: return ((int)data).ToString(CultureInfo.InvariantCulture);
			case JsonType.Long: return ((long)data).ToString(CultureInfo.InvariantCulture);
			case JsonType.Double: return ((double)data).ToString(CultureInfo.InvariantCulture);
			case JsonType.Boolean: return ((bool)data) ? "true" : "false";
			default: return fallback;
		}
	}

	private static bool TryNumber(JsonData data, out double value)
	{
		value = 0;
		if (data == null)
		{
			return false;
		}
		switch (data.GetJsonType())
		{
			case JsonType.Int: value = (int)data; return true;
			case JsonType.Long: value = (long)data; return true;
			case JsonType.Double: value = (double)data; return true;
			case JsonType.String:
				return double.TryParse((string)data, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
			default: return false;
		}
	}
}
