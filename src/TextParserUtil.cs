/// <summary>
/// Texts of the data files: the escapes written in them as two characters (\n, \t) become the
/// characters they stand for.
/// </summary>
public static class TextParserUtil
{
	public static string parse(string text)
	{
		if (string.IsNullOrEmpty(text))
			return string.Empty;
		return text.Replace("\\n", "\n").Replace("\\t", "\t");
	}
}
