using System.Globalization;
using UnityEngine;

/// <summary>
/// Colours written as hexadecimal text in the data files: RRGGBB, or RRGGBBAA when not opaque.
/// </summary>
public static class ConvertUtil
{
	public static string ColorToHex(Color color)
	{
		string hex = toByte(color.r).ToString("X2") + toByte(color.g).ToString("X2") + toByte(color.b).ToString("X2");
		return color.a < 1f ? hex + toByte(color.a).ToString("X2") : hex;
	}

	/// <summary>
	/// Reads RRGGBB or RRGGBBAA, with or without a leading '#'; other text gives white.
	/// </summary>
	public static Color HexToColor(string hex)
	{
		if (hex != null && hex.StartsWith("#"))
			hex = hex.Substring(1);
		uint value;
		if (hex == null || (hex.Length != 6 && hex.Length != 8)
			|| !uint.TryParse(hex, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value))
			return Color.white;
		if (hex.Length == 6)
			value = (value << 8) | 0xFF;
		return new Color(((value >> 24) & 0xFF) / 255f, ((value >> 16) & 0xFF) / 255f, ((value >> 8) & 0xFF) / 255f, (value & 0xFF) / 255f);
	}

	private static int toByte(float component)
	{
		return Mathf.Clamp(Mathf.RoundToInt(component * 255f), 0, 255);
	}
}
