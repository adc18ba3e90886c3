// Tests of the game controller as the game joins it: a new game played turn after turn in the game
// scene, save and load, the user profile, and the end-of-turn rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// The shipped scenario, a later session of the game and the comparison of two saves, for the tests
/// of the game controller and of the shipped data.
/// </summary>
public abstract class GameSessionTest
{
	protected static string shippedScenario
	{
		get { return SystemUtil.combinePath(PreferencesManager.pathToGameMapsDir, "Narrows"); }
	}

	/// <summary>A later session of the game on the same user folder.</summary>
	protected static GameController restart(string userDir)
	{
		TestGame.reset();
		Application.persistentDataPath = userDir;
		return TestGame.open();
	}

	/// <summary>Both save folders hold the same files with the same data (the save's times apart).</summary>
	protected static void assertSameSave(string expectedDir, string actualDir)
	{
		foreach (string file in Directory.GetFiles(expectedDir))
		{
			string name = Path.GetFileName(file);
			Assert.True(File.Exists(Path.Combine(actualDir, name)), name + " is missing");
			Assert.Equal(withoutTimes(file), withoutTimes(Path.Combine(actualDir, name)));
		}
	}

	static string withoutTimes(string file)
	{
		List<string> lines = new List<string>(File.ReadAllLines(file));
		lines.RemoveAll(line => line.Contains("\"playedTime\"") || line.Contains("\"lastDatePlayed\""));
		return string.Join("\n", lines);
	}
}

public class GameControllerTests : GameSessionTest
{
	[Fact]
	public void aNewGameWithTwoComputerPlayersPlaysWholeTurnsUntilTheYearChanges()
	{
		newGame(2);
		GameController game = GameController.Instance;
		Assert.Equal(new[] { SceneUtil.start, SceneUtil.mainMenu, SceneUtil.newGame, SceneUtil.guiMessageBox, SceneUtil.loading, SceneUtil.game }, Application.loadRequests.ToArray());
		Assert.NotNull(game.players.playerAtIndex(0).computerIA);
		Assert.NotNull(game.players.playerAtIndex(1).computerIA);
		int year = game.scenario.year;

		playUntil(() => game.scenario.year != year);

		Assert.Equal(year + 1, game.scenario.year);
		Assert.Equal(SeasonType.Spring, game.scenario.current.season);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void aGameSavedThenLoadedInALaterSessionIsTheSameGame()
	{
		// Every major nation played: a nation switched off comes back from a save with other units.
		newGame(6);
		GameController game = GameController.Instance;
		string user = Application.persistentDataPath;
		// The first computer player has played its orders; the second one is playing.
		playUntil(() => game.players.current.id.value == 1);
		PlayerId first = game.players.playerAtIndex(0).id;
		int orders = game.orders.ordersForPlayer(first).Length;
		Assert.True(orders > 0);
		TallenorFlashInfo info = MonoSingleton<TallenorFlashInfoManager>.Instance.pickRandomFlashInfo();
		MonoSingleton<TallenorFlashInfoManager>.Instance.addFlashInfo(first, info);
		game.save("Before the battles");
		string saved = Path.Combine(PreferencesManager.pathToUserSaveDir, "Before the battles");

		game = restart(user);
		game.loadGame(saved);

		Assert.True(game.justLoadedGame);
		Assert.Equal(SceneUtil.loading, Application.loadRequests[Application.loadRequests.Count - 1]);
		Assert.Equal(1u, game.players.current.id.value);
		Assert.Equal(orders, game.orders.ordersForPlayer(first).Length);
		Assert.Equal(info.type, MonoSingleton<TallenorFlashInfoManager>.Instance.infosEventsForPlayer(first)[0].type);
		Assert.NotNull(game.players.playerAtIndex(1).computerIA);
		game.save("Again");
		assertSameSave(saved, Path.Combine(PreferencesManager.pathToUserSaveDir, "Again"));
		// and it plays on from there
		TestGame.frames(2);
		click("Continue");
		playUntil(() => game.scenario.turnCount == 1);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void theProfilesLanguageAndVolumesSurviveASaveAndALoadAndReachTheSoundManager()
	{
		GameController game = start();
		string user = Application.persistentDataPath;
		// The language button, then the options' sliders, then the options' close button.
		game.onChangeLocalization(SystemLanguage.French);
		game.userProfile.soundVolume = 35;
		game.userProfile.musicVolume = 45;
		game.saveUserProfile();

		game = restart(user);

		Assert.Equal(SystemLanguage.French, game.userProfile.language);
		Assert.Equal(SystemLanguage.French, LocalizeManager.Instance.currentLocale);
		Assert.Equal(35, game.userProfile.soundVolume);
		Assert.Equal(45, game.userProfile.musicVolume);
		// The sound manager's sources: music, effects, jingles.
		AudioSource[] sources = SoundManager.Instance.GetComponents<AudioSource>();
		Assert.Equal(0.45f, sources[0].volume, 3);
		Assert.Equal(0.35f, sources[1].volume, 3);
		Assert.Equal(0.35f, sources[2].volume, 3);
	}

	[Fact]
	public void aNationLeftWithoutRegionsAtTheEndOfATurnIsEliminatedAndTheLastOneStandingWins()
	{
		newGame(2);
		GameController game = GameController.Instance;
		Player loser = game.players.playerAtIndex(1);
		// Both have played: the battles wait for the box to close. The first takes every region.
		playUntil(() => game.players.current == loser && UnityEngine.Object.FindObjectOfType<GameScene>().infoBox.isVisible);
		foreach (Region region in game.regions.list)
			if (region.nationId == loser.nationId)
				region.changeNationality(game.players.playerAtIndex(0).nationId, game.scenario.year);

		playUntil(() => Application.loadRequests.Contains(SceneUtil.rankScreen));

		Assert.True(loser.eliminated);
		Assert.Equal(PlayerType.Disabled, loser.playerType);
		Assert.Same(game.players.playerAtIndex(0), game.scenario.hasAWinner(game.scenario.current.winningScore));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void savingUnderAnExistingNameReplacesThatSaveAndASaveWithoutANameIsNamedAfterTheScenarioAndSeason()
	{
		newGame(2);
		GameController game = GameController.Instance;
		string slot = Path.Combine(PreferencesManager.pathToUserSaveDir, "Slot");
		game.save("Slot");
		File.WriteAllText(Path.Combine(slot, "stray.json"), "{}");
		game.nations.nationAtIndex(0).treasury = 12345;
		game.save("Slot");

		Assert.False(File.Exists(Path.Combine(slot, "stray.json")));
		List<object> nations = (List<object>)ParserUtil.load(Path.Combine(slot, PreferencesManager.nationsDataFileName))["nations"];
		Assert.Equal(12345L, ((Dictionary<string, object>)nations[0])["treasury"]);

		game.save();
		string[] saves = Array.ConvertAll(Directory.GetDirectories(PreferencesManager.pathToUserSaveDir), Path.GetFileName);
		Array.Sort(saves, StringComparer.Ordinal);
		Assert.Equal(new[] { "Narrows 1850 Spring", "Slot" }, saves);
		Assert.Equal("Narrows 1850 Spring", game.userProfile.lastSave);
	}
}
