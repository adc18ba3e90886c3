using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The key-value files of the game (scenarios, saves, profile, aliases, settings), written as
/// JSON. A file loads to Dictionary&lt;string, object&gt; holding Dictionary&lt;string, object&gt;,
/// List&lt;object&gt;, string, long (whole numbers), double, bool and null. The typed getters give
/// their default for a missing key, a null value or a value of another type.
/// </summary>
public static class ParserUtil
{
	#region files
	/// <summary>
	/// The dictionary held in the file, or null when the file is missing, unreadable or holds
	/// something else.
	/// </summary>
	public static Dictionary<string, object> load(string path)
	{
		if (string.IsNullOrEmpty(path) || !File.Exists(path))
			return null;
		try
		{
			JsonDocumentOptions options = new JsonDocumentOptions();
			options.AllowTrailingCommas = true;
			options.CommentHandling = JsonCommentHandling.Skip;
			using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path), options))
			{
				return readValue(document.RootElement) as Dictionary<string, object>;
			}
		}
		catch (Exception e)
		{
			Debugger.LogWarning("ParserUtil.load : can't read " + path + " : " + e.Message);
			return null;
		}
	}

	/// <summary>
	/// Writes the dictionary to the file, making its folder when missing. An existing file is
	/// replaced only with force; otherwise FileExistsException is thrown and the file is kept.
	/// Ids are written as their number, lists and arrays as lists, other objects as their text.
	/// </summary>
	public static bool save(Dictionary<string, object> dictionary, string path, bool force = false)
	{
		if (File.Exists(path) && !force)
			throw new FileExistsException("File already exists : " + path);

		string directory = Path.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(directory))
			Directory.CreateDirectory(directory);

		JsonWriterOptions options = new JsonWriterOptions();
		options.Indented = true;
		// Accents and quotes stay readable in the file.
		options.Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping;
		using (MemoryStream stream = new MemoryStream())
		{
			using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, options))
			{
				writeValue(writer, dictionary);
			}
			File.WriteAllBytes(path, stream.ToArray());
		}
		return true;
	}

	private static object readValue(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Dictionary<string, object> dictionary = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
					dictionary[property.Name] = readValue(property.Value);
				return dictionary;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
					list.Add(readValue(item));
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long longValue;
				if (element.TryGetInt64(out longValue))
					return longValue;
				ulong ulongValue;
				if (element.TryGetUInt64(out ulongValue))
					return ulongValue;
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}

	private static void writeValue(Utf8JsonWriter writer, object value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
		}
		else if (value is string)
		{
			writer.WriteStringValue((string)value);
		}
		else if (value is bool)
		{
			writer.WriteBooleanValue((bool)value);
		}
		else if (value is TallenorId)
		{
			uint? id = ((TallenorId)value).value;
			if (id.HasValue)
				writer.WriteNumberValue(id.Value);
			else
				writer.WriteNullValue();
		}
		else if (value is ulong)
		{
			writer.WriteNumberValue((ulong)value);
		}
		else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint || value is long)
		{
			writer.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture));
		}
		else if (value is float || value is double || value is decimal)
		{
			double number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
			// JSON has no NaN nor infinity; such a number reads back as the getter's default.
			if (double.IsNaN(number) || double.IsInfinity(number))
				writer.WriteNullValue();
			else if (value is float)
				writer.WriteNumberValue((float)value);
			else
				writer.WriteNumberValue(number);
		}
		else if (value is IDictionary)
		{
			writer.WriteStartObject();
			foreach (DictionaryEntry entry in (IDictionary)value)
			{
				writer.WritePropertyName(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
				writeValue(writer, entry.Value);
			}
			writer.WriteEndObject();
		}
		else if (value is IEnumerable)
		{
			writer.WriteStartArray();
			foreach (object item in (IEnumerable)value)
				writeValue(writer, item);
			writer.WriteEndArray();
		}
		else
		{
			writer.WriteStringValue(Convert.ToString(value, CultureInfo.InvariantCulture));
		}
	}
	#endregion

	#region getters
	/// <summary>
	/// The value under key, or null when there is none.
	/// </summary>
	private static object valueForKey(Dictionary<string, object> dictionary, string key)
	{
		object value;
		if (dictionary == null || key == null || !dictionary.TryGetValue(key, out value))
			return null;
		return value;
	}

	/// <summary>
	/// Whether value is a number (the text of a number is not one).
	/// </summary>
	private static bool isNumber(object value)
	{
		return value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
			|| value is long || value is ulong || value is float || value is double || value is decimal;
	}

	/// <summary>
	/// The number under key turned into T, or defaultValue when there is none or it doesn't fit.
	/// </summary>
	private static T numberFromDict<T>(Dictionary<string, object> dictionary, string key, T defaultValue)
	{
		object value = valueForKey(dictionary, key);
		if (!isNumber(value))
			return defaultValue;
		try
		{
			return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
		}
		catch (OverflowException)
		{
			return defaultValue;
		}
	}

	public static bool getBooleanFromDict(this Dictionary<string, object> dictionary, string key, bool defaultValue = false)
	{
		object value = valueForKey(dictionary, key);
		return value is bool ? (bool)value : defaultValue;
	}

	public static string getStringFromDict(this Dictionary<string, object> dictionary, string key, string defaultValue = null)
	{
		string value = valueForKey(dictionary, key) as string;
		return value ?? defaultValue;
	}

	/// <summary>
	/// A list of texts; the default when the value is not a list or holds anything but texts.
	/// </summary>
	public static string[] getStringArrayFromDict(this Dictionary<string, object> dictionary, string key, string[] defaultValue = null)
	{
		IList list = valueForKey(dictionary, key) as IList;
		if (list == null)
			return defaultValue;
		string[] result = new string[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			result[i] = list[i] as string;
			if (result[i] == null)
				return defaultValue;
		}
		return result;
	}

	public static int getInt32FromDict(this Dictionary<string, object> dictionary, string key, int defaultValue = 0)
	{
		return numberFromDict(dictionary, key, defaultValue);
	}

	public static uint getUInt32FromDict(this Dictionary<string, object> dictionary, string key, uint defaultValue = 0)
	{
		return numberFromDict(dictionary, key, defaultValue);
	}

	public static ulong getUInt64FromDict(this Dictionary<string, object> dictionary, string key, ulong defaultValue = 0)
	{
		return numberFromDict(dictionary, key, defaultValue);
	}

	public static float getFloatFromDict(this Dictionary<string, object> dictionary, string key, float defaultValue = 0f)
	{
		return numberFromDict(dictionary, key, defaultValue);
	}

	public static double getDoubleFromDict(this Dictionary<string, object> dictionary, string key, double defaultValue = 0.0)
	{
		return numberFromDict(dictionary, key, defaultValue);
	}

	/// <summary>
	/// The number of an id under key: an id, a number, or the text of a number. Null when there is
	/// none.
	/// </summary>
	private static uint? idValueFromDict(Dictionary<string, object> dictionary, string key, out bool found)
	{
		object value = valueForKey(dictionary, key);
		found = true;
		if (value is TallenorId)
			return ((TallenorId)value).value;
		if (value is string)
		{
			uint parsed;
			if (uint.TryParse((string)value, NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
				return parsed;
		}
		else if (isNumber(value))
		{
			try
			{
				return Convert.ToUInt32(value, CultureInfo.InvariantCulture);
			}
			catch (OverflowException)
			{
			}
		}
		found = false;
		return TallenorId.noID;
	}

	public static RegionId getRegionIdFromDict(this Dictionary<string, object> dictionary, string key, RegionId defaultValue)
	{
		bool found;
		uint? value = idValueFromDict(dictionary, key, out found);
		return found ? new RegionId(value) : defaultValue;
	}

	public static RegionId getRegionIdFromDict(this Dictionary<string, object> dictionary, string key)
	{
		return getRegionIdFromDict(dictionary, key, TallenorId.noID);
	}

	public static PlayerId getPlayerIdFromDict(this Dictionary<string, object> dictionary, string key, PlayerId defaultValue)
	{
		bool found;
		uint? value = idValueFromDict(dictionary, key, out found);
		return found ? new PlayerId(value) : defaultValue;
	}

	public static NationId getNationIdFromDict(this Dictionary<string, object> dictionary, string key, NationId defaultValue)
	{
		bool found;
		uint? value = idValueFromDict(dictionary, key, out found);
		return found ? new NationId(value) : defaultValue;
	}

	public static NationId getNationIdFromDict(this Dictionary<string, object> dictionary, string key)
	{
		return getNationIdFromDict(dictionary, key, TallenorId.noID);
	}

	public static UnitId getUnitIdFromDict(this Dictionary<string, object> dictionary, string key, UnitId defaultValue)
	{
		bool found;
		uint? value = idValueFromDict(dictionary, key, out found);
		return found ? new UnitId(value) : defaultValue;
	}

	public static OrderId getOrderIdFromDict(this Dictionary<string, object> dictionary, string key, OrderId defaultValue)
	{
		bool found;
		uint? value = idValueFromDict(dictionary, key, out found);
		return found ? new OrderId(value) : defaultValue;
	}

	public static OrderId getOrderIdFromDict(this Dictionary<string, object> dictionary, string key)
	{
		return getOrderIdFromDict(dictionary, key, TallenorId.noID);
	}

	/// <summary>
	/// The point written by vector3ToDict under key; each missing coordinate keeps the default's.
	/// </summary>
	public static Vector3 getVector3FromDict(this Dictionary<string, object> dictionary, string key, Vector3 defaultValue)
	{
		Dictionary<string, object> vector = valueForKey(dictionary, key) as Dictionary<string, object>;
		return vector == null ? defaultValue : getVector3FromDict(vector, defaultValue);
	}

	/// <summary>
	/// The point written by vector3ToDict as the dictionary itself.
	/// </summary>
	public static Vector3 getVector3FromDict(this Dictionary<string, object> dictionary, Vector3 defaultValue)
	{
		if (dictionary == null)
			return defaultValue;
		return new Vector3(getFloatFromDict(dictionary, "x", defaultValue.x),
		                   getFloatFromDict(dictionary, "y", defaultValue.y),
		                   getFloatFromDict(dictionary, "z", defaultValue.z));
	}

	public static Dictionary<string, object> vector3ToDict(Vector3 vector)
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>(3);
		dictionary["x"] = vector.x;
		dictionary["y"] = vector.y;
		dictionary["z"] = vector.z;
		return dictionary;
	}
	#endregion
}
