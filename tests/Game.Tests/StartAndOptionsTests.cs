// Tests of the start, scene navigation, options, sound and localization, played through the
// host's scenes and prefabs as the program joins them, clicking and pressing keys as a person would.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class StartAndOptionsTests
{
	// A click on the object at that path ("scene root/child"), then a second of frames.
	static void click(string path)
	{
		Assert.True(UICamera.Click(GameObject.Find(path)), path + " can't be clicked");
		TestGame.frames(30);
	}

	static void press(KeyCode key)
	{
		Input.PressKey(key);
		TestGame.frames(30);
	}

	static T get<T>(string path) where T : Component
	{
		return GameObject.Find(path).GetComponent<T>();
	}

	// The new game screen's launch with the profile's players (a human first), then the loading screen.
	static void launchGame()
	{
		click(SceneUtil.mainMenu + "/NewGame");
		click(SceneUtil.newGame + "/Launch");
		Assert.True(shown(SceneUtil.loading));
		click(SceneUtil.loading + "/Continue");
		Assert.True(shown(SceneUtil.game));
	}

	// A copy of the shipped streaming assets, for a test that needs data not shipped.
	static string streamingCopy()
	{
		string dir = Path.Combine(Application.persistentDataPath, "StreamingAssets");
		foreach (string file in Directory.GetFiles(Application.streamingAssetsPath, "*", SearchOption.AllDirectories))
		{
			string copy = Path.Combine(dir, Path.GetRelativePath(Application.streamingAssetsPath, file));
			Directory.CreateDirectory(Path.GetDirectoryName(copy));
			File.Copy(file, copy);
		}
		return dir;
	}

	// A silent PCM WAV of that length.
	static void writeWav(string path, float seconds)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		int rate = 8000, data = (int)(rate * seconds);
		using (BinaryWriter w = new BinaryWriter(File.Create(path)))
		{
			w.Write("RIFF".ToCharArray()); w.Write(36 + data); w.Write("WAVEfmt ".ToCharArray());
			w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(rate); w.Write(rate); w.Write((short)1); w.Write((short)8);
			w.Write("data".ToCharArray()); w.Write(data); w.Write(new byte[data]);
		}
	}

	[Fact]
	public void theFirstSceneStartsTheControllerWhichMakesTheProfileSetsTheLanguageAndShowsTheMainMenu()
	{
		string user = TestGame.reset();
		// The language of the system has no strings: the profile's one is taken.
		Application.systemLanguage = SystemLanguage.German;

		GameController game = TestGame.open();

		Assert.True(File.Exists(Path.Combine(user, "Config", "userConfig.json")));
		Assert.Equal(60, game.userProfile.musicVolume);
		Assert.Equal(SystemLanguage.English, LocalizeManager.Instance.currentLocale);
		Assert.Equal("Spring", LocalizeManager.Instance.strFor(LocalizedStrCode.GeneralStrings_Season_Spring));
		Assert.Equal(new[] { SceneUtil.start, SceneUtil.mainMenu }, Application.loadRequests.ToArray());
		Assert.True(shown(SceneUtil.mainMenu + "/NewGame"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void scenesArePushedAndPoppedGUIsCloseTheLoadingScreenShowsATipAndAnAbandonedGameGoesBackToTheMainMenu()
	{
		TestGame.start();

		click(SceneUtil.mainMenu + "/Options");
		Assert.True(shown(SceneUtil.options));
		Assert.False(shown(SceneUtil.mainMenu));
		// a GUI scene shows over the scene in front, and Escape closes it
		click(SceneUtil.options + "/Language");
		Assert.True(shown(SceneUtil.guiLanguageBox) && shown(SceneUtil.options));
		press(KeyCode.Escape);
		Assert.False(shown(SceneUtil.guiLanguageBox));
		click(SceneUtil.options + "/Close");
		Assert.True(shown(SceneUtil.mainMenu));
		Assert.False(shown(SceneUtil.options));

		// the new game screen closed without a launch leaves no game to abandon
		click(SceneUtil.mainMenu + "/NewGame");
		click(SceneUtil.newGame + "/Close");
		click(SceneUtil.mainMenu + "/Options");
		click(SceneUtil.options + "/Abandon");
		Assert.False(shown(SceneUtil.guiMessageBox));
		click(SceneUtil.options + "/Close");

		click(SceneUtil.mainMenu + "/NewGame");
		click(SceneUtil.newGame + "/Launch");
		Dictionary<string, object> tips = (Dictionary<string, object>)((Dictionary<string, object>)ParserUtil.load(Path.Combine(PreferencesManager.pathToGameDefaultConfigDir, PreferencesManager.localizationGameDataFileName))["English"])["tipsandtricks"];
		Assert.Contains(get<UILabel>(SceneUtil.loading + "/Tip").text, tips.Values.Cast<string>());
		click(SceneUtil.loading + "/Continue");
		Assert.True(shown(SceneUtil.game));

		// the options over the game (once the turn's info box is closed); abandoning the game shows the
		// ranks, then the end screen leads back to the main menu
		click(SceneUtil.game + "/InfoBox");
		click(SceneUtil.game + "/Options");
		click(SceneUtil.options + "/Abandon");
		click(SceneUtil.guiMessageBox + "/OK");
		Assert.True(shown(SceneUtil.rankScreen));
		click(SceneUtil.rankScreen + "/Validate");
		string end = shown(SceneUtil.winGame) ? SceneUtil.winGame : SceneUtil.loseGame;
		click(end + "/MainMenu");
		Assert.True(shown(SceneUtil.mainMenu));
		Assert.False(shown(SceneUtil.game) || shown(SceneUtil.rankScreen) || shown(end));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void aSeatAbandonedBesideAnotherHumanIsPlayedByTheComputerFromThen()
	{
		GameController game = TestGame.start();
		click(SceneUtil.mainMenu + "/NewGame");
		TestGame.click("Player2Type");
		click(SceneUtil.newGame + "/Launch");
		click(SceneUtil.loading + "/Continue");
		click(SceneUtil.game + "/InfoBox");
		Player england = game.players.current;

		click(SceneUtil.game + "/Options");
		click(SceneUtil.options + "/Abandon");
		click(SceneUtil.guiMessageBox + "/OK");
		click(SceneUtil.options + "/Close");

		// the computer has given the seat's orders, and the other human plays
		Assert.Equal(PlayerType.Computer, england.playerType);
		Assert.NotEmpty(game.orders.ordersForPlayer(england.id));
		Assert.Equal(PlayerType.Human, game.players.current.playerType);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void theOptionsSetTheVolumesAndTogglesOfTheProfileOpenTheRulesPageAndChangeTheLanguage()
	{
		TestGame.start();
		click(SceneUtil.mainMenu + "/Options");

		slide("SoundVolume", 0.25f);
		slide("MusicVolume", 0.5f);
		click(SceneUtil.options + "/AutoSave");
		click(SceneUtil.options + "/Tutorial");
		click(SceneUtil.options + "/Close");
		AudioSource[] sources = SoundManager.Instance.GetComponents<AudioSource>();
		Assert.Equal(0.5f, sources[0].volume, 3);
		Assert.Equal(0.25f, sources[1].volume, 3);
		Dictionary<string, object> saved = (Dictionary<string, object>)ParserUtil.load(PreferencesManager.gameUserConfigFile)["userProfile"];
		Assert.Equal(25L, saved["soundVolume"]);
		Assert.Equal(50L, saved["musicVolume"]);
		Assert.Equal(false, saved["autoSave"]);
		Assert.Equal(false, saved["tutorial"]);

		// shown again, the options show the profile's values
		click(SceneUtil.mainMenu + "/Options");
		Assert.Equal(0.25f, get<UISlider>(SceneUtil.options + "/SoundVolume").value, 3);
		Assert.False(get<UIToggle>(SceneUtil.options + "/AutoSave").value);
		Assert.True(get<UIToggle>(SceneUtil.options + "/Animations").value);

		click(SceneUtil.options + "/Rules");
		click(SceneUtil.rules + "/ShowRules");
		Assert.Equal(PreferencesManager.rulesRootURL + "/rules/index.html?lang=en", Application.openedURLs.Single());
		click(SceneUtil.rules + "/Close");
		Assert.True(shown(SceneUtil.options));

		click(SceneUtil.options + "/Language");
		click(SceneUtil.guiLanguageBox + "/French");
		Assert.Equal(SystemLanguage.French, LocalizeManager.Instance.currentLocale);
		Assert.Equal("French", ((Dictionary<string, object>)ParserUtil.load(PreferencesManager.gameUserConfigFile)["userProfile"])["language"]);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void theMusicPlaysTheMenuThenTheGamePlaylistOfTheSoundFolderAndEffectsAndJinglesFollowTheSoundVolume()
	{
		TestGame.reset();
		string streaming = streamingCopy();
		string sounds = Path.Combine(streaming, "Sounds");
		writeWav(Path.Combine(sounds, "Music", "{MainMenu}Theme.wav"), 2f);
		writeWav(Path.Combine(sounds, "Music", "{MainMenu}Waltz.wav"), 2f);
		writeWav(Path.Combine(sounds, "Music", "{Common}March.wav"), 60f);
		writeWav(Path.Combine(sounds, "SFX", PreferencesManager.GUI_DefaultClic), 0.1f);
		writeWav(Path.Combine(sounds, "SFX", PreferencesManager.EVT_TurnStart), 0.1f);
		string shipped = Application.streamingAssetsPath;
		Application.streamingAssetsPath = streaming;
		try
		{
			TestGame.open();
			AudioSource[] sources = SoundManager.Instance.GetComponents<AudioSource>();
			AudioSource music = sources[0], sfx = sources[1], jingle = sources[2];
			Assert.True(music.isPlaying);
			string first = music.clip.name;
			Assert.StartsWith("{MainMenu}", first);
			// the playlist goes on when the song ends
			TestGame.frames(45);
			Assert.StartsWith("{MainMenu}", music.clip.name);
			Assert.NotEqual(first, music.clip.name);

			click(SceneUtil.mainMenu + "/Options");
			Assert.Equal(PreferencesManager.GUI_DefaultClic, sfx.clip.name);
			// no sound at all: the buttons' effects are silent
			slide("SoundVolume", 0f);
			AudioClip before = sfx.clip;
			click(SceneUtil.options + "/Rules");
			Assert.Same(before, sfx.clip);
			click(SceneUtil.rules + "/Close");
			slide("SoundVolume", 1f);
			click(SceneUtil.options + "/Close");

			launchGame();
			Assert.Equal("{Common}March.wav", music.clip.name);
			// the player's turn starts once the turn's info box is closed
			click(SceneUtil.game + "/InfoBox");
			Assert.Equal(PreferencesManager.EVT_TurnStart, jingle.clip.name);
			Assert.Empty(Engine.exceptions);
		}
		finally
		{
			Application.streamingAssetsPath = shipped;
		}
	}

	[Fact]
	public void labelsShowTheStringsAndFontOfTheLanguageChosenAndNumbersAndMoneyAreFormatted()
	{
		TestGame.reset();
		// Strings of the test's own, in two languages.
		string streaming = streamingCopy();
		File.WriteAllText(Path.Combine(streaming, "Config", PreferencesManager.localizationGameDataFileName),
			"{\"English\": {\"game\": {\"MainMenu_NewGame\": \"New game\", \"Options_Title\": \"Options\"}, \"tipsandtricks\": {\"tip1\": \"Hold the ports.\"}},\n" +
			" \"French\": {\"game\": {\"MainMenu_NewGame\": \"Nouvelle partie\", \"Options_Title\": \"Réglages\"}, \"tipsandtricks\": {\"tip1\": \"Tenez les ports.\"}}}");
		string shipped = Application.streamingAssetsPath;
		Application.streamingAssetsPath = streaming;
		try
		{
			GameController game = TestGame.open();
			UILabel newGame = get<UILabel>(SceneUtil.mainMenu + "/NewGame/Label");
			Assert.Equal("New game", newGame.text);
			Assert.Equal("Font_English", newGame.bitmapFont.name);
			click(SceneUtil.mainMenu + "/Options");
			Assert.Equal("OPTIONS", get<UILabel>(SceneUtil.options + "/Title").text);

			click(SceneUtil.options + "/Language");
			click(SceneUtil.guiLanguageBox + "/French");
			Assert.Equal("RÉGLAGES", get<UILabel>(SceneUtil.options + "/Title").text);
			Assert.Equal("Tenez les ports.", game.sceneLoader.getRandomLoadingTipText());
			press(KeyCode.Escape);
			click(SceneUtil.options + "/Close");
			Assert.Equal("Font_French", newGame.bitmapFont.name);

			Assert.Equal("$ 1,234,567", LocalizeManager.formatLocalDevise(1234567));
			Assert.Equal("25K", LocalizeManager.formatLocalNumberThousand2K(25500));
			Assert.Empty(Engine.exceptions);
		}
		finally
		{
			Application.streamingAssetsPath = shipped;
		}
	}

	// The rules that the tests above rest on.

	[Fact]
	public void showingAndClosingTheOptionsKeepsTheVolumesOfTheProfile()
	{
		string user = TestGame.reset();
		Directory.CreateDirectory(Path.Combine(user, "Config"));
		File.WriteAllText(Path.Combine(user, "Config", "userConfig.json"), "{\"userProfile\": {\"soundVolume\": 53, \"musicVolume\": 59}}");
		GameController game = TestGame.open();

		click(SceneUtil.mainMenu + "/Options");
		click(SceneUtil.options + "/Close");

		Assert.Equal(53, game.userProfile.soundVolume);
		Assert.Equal(59, game.userProfile.musicVolume);
	}

	[Fact]
	public void closingTheGUIsWhileOneIsStillLoadingLetsItLoadAndCloseLater()
	{
		GameController game = TestGame.start();

		// as a turn ending in the frame where a window was asked for
		game.showGUILanguageBox();
		game.hideVisibleGUI();
		TestGame.frames(30);

		Assert.True(shown(SceneUtil.guiLanguageBox));
		press(KeyCode.Escape);
		Assert.False(shown(SceneUtil.guiLanguageBox));
		Assert.True(shown(SceneUtil.mainMenu));

		// a window asked for twice while it loads, then another: the other one loads too
		game.showGUILanguageBox();
		game.showGUILanguageBox();
		game.showRules();
		TestGame.frames(30);
		Assert.True(shown(SceneUtil.rules));
	}

	[Fact]
	public void aLabelGetsItsOwnFontBackWhenTheLanguageChosenHasNone()
	{
		TestGame.reset();
		// Fonts of their own for Russian only, as the languages of Latin letters need none.
		TestGame.open((path, type) => path.StartsWith("Fonts/Font_") && path != "Fonts/Font_Main" && path != "Fonts/Font_Russian" ? null : Prefabs.Load(path, type));
		UILabel label = get<UILabel>(SceneUtil.mainMenu + "/NewGame/Label");
		Assert.Equal("Font_Main", label.bitmapFont.name);

		foreach (string language in new[] { "Russian", "English" })
		{
			click(SceneUtil.mainMenu + "/Options");
			click(SceneUtil.options + "/Language");
			click(SceneUtil.guiLanguageBox + "/" + language);
			press(KeyCode.Escape);
			click(SceneUtil.options + "/Close");
			Assert.Equal(language == "Russian" ? "Font_Russian" : "Font_Main", label.bitmapFont.name);
		}
	}
}
