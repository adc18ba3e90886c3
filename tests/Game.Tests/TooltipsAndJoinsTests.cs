// In a running game as the host program joins it: the tooltip that the pointer brings
// up, the score of the regions held at a turn's end, and the joins of a game's first turn, of a
// loaded game and of the new game's scenario list.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class TooltipsAndJoinsTests
{
	static GameController game { get { return GameController.Instance; } }

	static int framesFor(float seconds) { return (int)Math.Ceiling(seconds / Engine.frameTime) + 1; }

	// The program's start and the main menu's New Game screen.
	static void newGameScreen()
	{
		start();
		click("NewGame");
	}

	[Fact]
	public void hoveringACommandShowsItsTooltipAfterTheDelayThenTheAdvancedTextAndLeavingHidesIt()
	{
		newGame();
		// a click on a region of the player's nation shows its commands
		clickOn(game.regions.list.First(r => !(r is SeaRegion) && r.nationId == game.players.current.nationId));

		UICamera.hoveredObject = find("Move");
		TestGame.frames(1);
		Assert.Empty(tooltip);
		TestGame.frames(framesFor(PreferencesManager.tooltipSimpleDisplayDelay));
		string title = str(LocalizedStrCode.GameScene_TT_Command_MoveForces);
		Assert.Equal(title, tooltip);
		TestGame.frames(framesFor(PreferencesManager.tooltipAdvancedDisplayDelay));
		Assert.Equal(title + "\n" + str(LocalizedStrCode.GameScene_TT_Command_MoveForces_Desc), tooltip);
		UICamera.hoveredObject = null;
		TestGame.frames(1);
		Assert.Empty(tooltip);

		// left before its advanced text is due, the command shows nothing more
		UICamera.hoveredObject = find("Infos");
		TestGame.frames(framesFor(PreferencesManager.tooltipSimpleDisplayDelay));
		Assert.Equal(str(LocalizedStrCode.GameScene_TT_Command_Infos), tooltip);
		UICamera.hoveredObject = null;
		TestGame.frames(framesFor(PreferencesManager.tooltipAdvancedDisplayDelay));
		Assert.Empty(tooltip);

		// a flash info of the HUD (a random event of the definitions) shows its title, and hides it when the pointer leaves
		UnityEngine.Object.FindObjectOfType<HUD>().addInfosEvent(TallenorFlashInfoManager.listEvents()[0]);
		TestGame.frames(1);
		HUDInfosEvent info = UnityEngine.Object.FindObjectOfType<HUDInfosEvent>();
		info.OnTooltip(true);
		Assert.Equal(info.infos.title, tooltip);
		info.OnTooltip(false);
		Assert.Empty(tooltip);
	}

	[Fact]
	public void theEndOfATurnAddsTheValuesOfTheRegionsHeldToEachPlayersScore()
	{
		newGame();
		Player[] players = Enumerable.Range(0, game.players.count).Select(i => game.players.playerAtIndex(i)).Where(p => p.nationId.valid() && !p.nationId.toNation().isMinor).ToArray();
		int[] before = players.Select(p => p.score).ToArray();
		game.turnEndedEvent();
		for (int i = 0; i < players.Length; i++)
		{
			int held = game.regions.list.Where(r => !(r is SeaRegion) && r.nationId == players[i].nationId).Sum(r => (int)r.pvValue);
			Assert.Equal(before[i] + held, players[i].score);
		}
		Assert.Contains(players, p => p.score > 0);
	}

	[Fact]
	public void theFirstTurnShowsTheCurrentFlagAndALoadedGamesIntroIsTitledWithItsNation()
	{
		newGame();
		Nation nation = game.players.current.nationId.toNation();
		HUDCurrentNation flag = UnityEngine.Object.FindObjectOfType<HUDCurrentNation>();
		Assert.True(find("Current" + nation.flagType.ToString().Substring("Flag_".Length)).GetComponent<UISprite>().enabled);
		Assert.False(flag.Un.enabled);

		// the autosave of the turn's start, loaded: the intro of the player's nation is named after it
		PlayerId id = game.players.current.id;
		game.loadGame(Path.Combine(PreferencesManager.pathToUserSaveDir, "AutoSave"));
		TallenorFlashInfo intro = TallenorFlashInfoManager.Instance.infosEventsForPlayer(id).OfType<TallenorFlashInfoNationScenarioIntro>().Single();
		Assert.Equal(game.nations.nationWithId(nation.id).nameM, intro.title);
		Assert.NotEqual(new Nation(nation.id).nameM, intro.title);
	}

	[Fact]
	public void aScenarioThatFailsToLoadIsLoadedAndAlertedOnce()
	{
		newGameScreen();
		NewGameScreenplayList list = UnityEngine.Object.FindObjectOfType<NewGameScreenplayList>();
		ScreenplayEntity missing = (ScreenplayEntity)UnityEngine.Object.Instantiate(list.screenPlayEntityPrefab);
		missing.transform.parent = list.transform;
		missing.setScenario(new ScenarioModel("Missing"));
		TestGame.frames(2);

		TextWriter stdout = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			list.selectByName("Missing");
		}
		finally
		{
			Console.SetOut(stdout);
		}
		Assert.Single(output.ToString().Split('\n'), line => line.StartsWith("Loading (Quick)"));
		TestGame.frames(30);
		Assert.Equal(str(LocalizedStrCode.Alert_ScenarioFailedToLoad_Title), find("AlertTitle").GetComponent<UILabel>().text);
	}
}
