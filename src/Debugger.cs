using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's log: hands messages on to the engine's console, with colour, size, bold and italic
/// written as rich text.
/// </summary>
public static class Debugger
{
	public enum ColorLogType
	{
		cyan,
		lime,
		olive,
		orange,
		silver,
		yellow
	}

	public static void Log(object message)
	{
		Debug.Log(message);
	}

	public static void Log(object message, ColorLogType color, bool bold = false, bool italic = false)
	{
		Debug.Log(richText(message, 0, color, bold, italic));
	}

	/// <summary>
	/// size is the font size of the text.
	/// </summary>
	public static void Log(object message, int size, ColorLogType color, bool bold = false, bool italic = false)
	{
		Debug.Log(richText(message, size, color, bold, italic));
	}

	public static void LogWarning(object message, Object context = null)
	{
		Debug.LogWarning(message, context);
	}

	public static void LogError(object message, Object context = null)
	{
		Debug.LogError(message, context);
	}

	/// <summary>
	/// Logs the entries of a dictionary, one "key = value" a line.
	/// </summary>
	public static void Dictionary<TKey, TValue>(Dictionary<TKey, TValue> dictionary)
	{
		if (dictionary == null)
		{
			Log("null");
			return;
		}
		StringBuilder builder = new StringBuilder();
		builder.Append("Dictionary (" + dictionary.Count + ")");
		foreach (KeyValuePair<TKey, TValue> pair in dictionary)
			builder.Append("\n" + pair.Key + " = " + pair.Value);
		Log(builder.ToString());
	}

	private static string richText(object message, int size, ColorLogType color, bool bold, bool italic)
	{
		string text = message == null ? "null" : message.ToString();
		if (italic)
			text = "<i>" + text + "</i>";
		if (bold)
			text = "<b>" + text + "</b>";
		text = "<color=" + color + ">" + text + "</color>";
		if (size > 0)
			text = "<size=" + size + ">" + text + "</size>";
		return text;
	}
}
