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
	public void theLanguageBoxChangesTheInterfaceStringsAndTheScenariosNames()
	{
		TestGame.newGame();
		TestGame.click("Options");

		foreach (var (language, rules, england, kingsport) in new[] { ("English", "RULES", "England", "Kingsport"), ("French", "RÈGLES", "Angleterre", "Port-Royal"), ("English", "RULES", "England", "Kingsport") })
		{
			TestGame.click("Language");
			TestGame.click(language);
			Assert.Equal(rules, GameObject.Find(SceneUtil.options + "/Rules/Label").GetComponent<UILabel>().text);
			Assert.Equal(england, ((NationId)0u).toNation().nameM);
			Assert.Equal(kingsport, GameController.Instance.regions.regionAtIndex(1).name);
		}
		// the names as the lists write them read back over another language's
		var nationNames = GameController.Instance.nations.stringsToDictionary();
		var regionNames = GameController.Instance.regions.stringsToDictionary();
		TestGame.click("Language");
		TestGame.click("French");
		GameController.Instance.nations.stringsFromDictionary(nationNames);
		GameController.Instance.regions.stringsFromDictionary(regionNames);
		Assert.Equal("England", ((NationId)0u).toNation().nameM);
		Assert.Equal("Kingsport", GameController.Instance.regions.regionAtIndex(1).name);
		Assert.Empty(Engine.exceptions);
	}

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
