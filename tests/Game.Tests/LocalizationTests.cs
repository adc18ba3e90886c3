// Tests of the interface strings and of the language change, through the host's scenes as the
// program joins them and the shipped localization files.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LocalizationTests
{
	[Fact]
	public void everyStringCodeHasATextInEnglishAndFrenchWithTheSamePlaceholders()
	{
		LocalizedStrCode[] codes = Enum.GetValues<LocalizedStrCode>().Where(c => c != LocalizedStrCode.None).ToArray();
		string[][] texts = new string[2][];
		SystemLanguage[] languages = { SystemLanguage.English, SystemLanguage.French };
		for (int l = 0; l < languages.Length; l++)
		{
			// A manager of its own for each language, since a second language keeps the first's texts it lacks.
			TestGame.reset();
			Application.systemLanguage = languages[l];
			texts[l] = codes.Select(c => LocalizeManager.Instance.strFor(c)).ToArray();
			Assert.Equal(languages[l], LocalizeManager.Instance.currentLocale);
		}
		for (int i = 0; i < codes.Length; i++)
		{
			foreach (string text in texts.Select(t => t[i]))
			{
				Assert.False(string.IsNullOrWhiteSpace(text) || text == codes[i].ToString(), codes[i] + " has no text");
			}
			Assert.True(Regex.Matches(texts[0][i], @"\{\d+\}").Select(m => m.Value).OrderBy(p => p)
				.SequenceEqual(Regex.Matches(texts[1][i], @"\{\d+\}").Select(m => m.Value).OrderBy(p => p)), codes[i] + "'s placeholders differ");
		}
	}
}
