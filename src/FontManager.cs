using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The bitmap fonts of the labels, loaded by name from the resources' fonts folder and kept. A
/// language whose letters the labels' fonts lack has its own font, named after it
/// (localeFontPrefix + language, e.g. "Font_Russian"); the others keep the labels' fonts.
/// </summary>
public class FontManager : MonoSingleton<FontManager>
{
	public string fontsPath = "Fonts";
	public string localeFontPrefix = "Font_";

	// Every name asked, with its font or null when the resources have none.
	protected Dictionary<string, UIFont> pFonts = new Dictionary<string, UIFont>();

	/// <summary>
	/// The font of that name, loaded the first time it is asked; null when the resources lack it.
	/// </summary>
	public UIFont loadFont(string fontName)
	{
		if (string.IsNullOrEmpty(fontName))
		{
			return null;
		}

		UIFont font = null;
		if (pFonts.TryGetValue(fontName, out font))
		{
			return font;
		}

		Object resource = Resources.Load(fontsPath + "/" + fontName);
		font = resource as UIFont;
		if (font == null && resource is GameObject)
		{
			font = ((GameObject)resource).GetComponent<UIFont>();
		}
		pFonts[fontName] = font;
		return font;
	}

	public UIFont getLoadedFont(string fontName)
	{
		UIFont font = null;
		if (string.IsNullOrEmpty(fontName) || !pFonts.TryGetValue(fontName, out font))
		{
			return null;
		}
		return font;
	}

	/// <summary>
	/// The font of the interface's language, or null when the labels keep their own.
	/// </summary>
	public UIFont getLocaleFont()
	{
		return loadFont(localeFontPrefix + LocalizeManager.Instance.currentLocale);
	}
}
