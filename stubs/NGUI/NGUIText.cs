// Stand-in for NGUI's NGUIText (its markup stripping) and NGUITools (its Destroy).
using UnityEngine;

public static class NGUIText
{
	// Removes NGUI's [..] markup: colours [RRGGBB] [RRGGBBAA] [AA] [-], styles [b] [i] [u] [s] [c]
	// [sub] [sup] with their closing tags, and links [url=..] [/url]. Other brackets stay.
	public static string StripSymbols(string text)
	{
		if (text == null) return null;
		for (int i = 0; i < text.Length; )
		{
			if (text[i] == '[')
			{
				int length = SymbolLength(text, i);
				if (length > 0)
				{
					text = text.Remove(i, length);
					continue;
				}
			}
			++i;
		}
		return text;
	}

	// The length of the markup symbol starting at index, 0 when there is none.
	static int SymbolLength(string text, int index)
	{
		int left = text.Length - index;
		if (left >= 3 && text[index + 2] == ']')
		{
			char c = text[index + 1];
			if (c == '-' || c == 'b' || c == 'i' || c == 'u' || c == 's' || c == 'c') return 3;
		}
		if (left >= 4 && text[index + 3] == ']')
		{
			char c1 = text[index + 1], c2 = text[index + 2];
			if (c1 == '/' && (c2 == 'b' || c2 == 'i' || c2 == 'u' || c2 == 's' || c2 == 'c')) return 4;
			if (IsHex(c1) && IsHex(c2)) return 4;
		}
		if (left >= 5 && text[index + 4] == ']')
		{
			string tag = text.Substring(index + 1, 3);
			if (tag == "sub" || tag == "sup") return 5;
		}
		if (left >= 6 && text[index + 5] == ']')
		{
			string tag = text.Substring(index + 1, 4);
			if (tag == "/sub" || tag == "/sup" || tag == "/url") return 6;
		}
		if (left >= 5 && string.CompareOrdinal(text, index + 1, "url=", 0, 4) == 0)
		{
			int close = text.IndexOf(']', index + 4);
			return close != -1 ? close + 1 - index : left;
		}
		if (left >= 8 && text[index + 7] == ']' && AllHex(text, index + 1, 6)) return 8;
		if (left >= 10 && text[index + 9] == ']' && AllHex(text, index + 1, 8)) return 10;
		return 0;
	}

	static bool IsHex(char c)
	{
		return (c >= '0' && c <= '9') || (c >= 'a' && c <= 'f') || (c >= 'A' && c <= 'F');
	}

	static bool AllHex(string text, int start, int count)
	{
		for (int i = start; i < start + count; ++i) if (!IsHex(text[i])) return false;
		return true;
	}
}

public static class NGUITools
{
	// Destroys the object; a game object is first taken out of its parent, so layouts skip it at once.
	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		GameObject go = obj as GameObject;
		if (go != null) go.transform.parent = null;
		Object.Destroy(obj);
	}
}
