// The information screens, the debug console, tooltips and message boxes, the rating row and the
// screen-fitting and diagnostic components in a running game as the host program joins them; each
// followed by the faults found in the rules it rests on.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static TestGame;

public class ScreensAndConsoleTests
{
	static GameController game { get { return GameController.Instance; } }

	static string text(string label)
	{
		return find(label).GetComponent<UILabel>().text;
	}

	static Region region(string name) { return game.regions.regionWithName(name, true); }

	// The line typed into the open console's field and ended with Return; the output it shows.
	static string type(string line)
	{
		DebugCommand console = UnityEngine.Object.FindObjectOfType<DebugCommand>();
		console.inputCommand.isSelected = true;
		console.inputCommand.value = line;
		Input.PressKey(KeyCode.Return);
		TestGame.frames(2);
		return NGUIText.StripSymbols(console.outputCommand.text);
	}

	// What NGUI's event camera sends to the object under the mouse as it comes and goes.
	static void hover(string name, bool over)
	{
		Assert.NotNull(find(name));
		UICamera.Notify(find(name), "OnTooltip", over);
		TestGame.frames(1);
	}

	[Fact]
	public void theNationAndRegionInfosShowTheGamesFigures()
	{
		newGame();
		Player england = game.players.current;
		Nation nation = england.nationId.toNation();

		// the playing nation's flag: its infos; no battle yet, so no war report but an alert
		click("NationEnSelected");
		Assert.True(shown(SceneUtil.guiNationInfos));
		Assert.Equal(LocalizeManager.formatLocalDevise(3000u), text("Treasury"));
		Assert.Equal("3", text("Regions"));
		uint income = 0;
		foreach (Region region in game.regions.list)
			income += region.nationId == nation.id ? region.income : 0;
		Assert.Equal(LocalizeManager.formatLocalDevise(income), text("RegionsIncome"));
		click("WarReport");
		Assert.Equal(str(LocalizedStrCode.Alert_NoWarReport_Title), text("AlertTitle"));
		click("OK");
		Assert.False(shown(SceneUtil.guiMessageBox));
		click("Close");
		Assert.False(shown(SceneUtil.guiNationInfos));

		// a foreign region unspied: its ranks but hidden figures (after the help alert); an own one in full
		clickOn(region("Greywater"));
		click("Infos");
		click("OK");
		Assert.Equal("Greywater", text("RegionName"));
		Assert.Equal("C", text("EconomicRank"));
		Assert.Equal(PreferencesManager.stringHiddenRegionInformation, text("PV"));
		Assert.Equal(PreferencesManager.stringHiddenRegionInformation, text("Army"));
		click("Close");
		clickOn(region("Kingsport"));
		click("Infos");
		Assert.Equal("5", text("PV"));
		Assert.Equal(LocalizeManager.formatLocalNumber(800), text("Army"));
		click("Close");
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void commandsTypedInTheDebugConsoleShowAndChangeTheGameAndItsPanelStartsFromTheSelectedRegion()
	{
		GameScene scene = newGame();
		clickOn(region("Kingsport"));
		Input.PressKey(KeyCode.BackQuote);
		TestGame.frames(2);
		Assert.True(scene.debugConsole.isVisible);
		Assert.Equal("Kingsport", find("InputRegionName").GetComponent<UIInput>().defaultText);
		Assert.Equal(LocalizeManager.formatLocalNumber(8), find("InputArmy").GetComponent<UIInput>().defaultText);
		Assert.Equal(LocalizeManager.formatLocalDevise(3000u), find("InputTreasury").GetComponent<UIInput>().defaultText);
		Assert.Equal(game.nations.nationAtIndex(0).alias, find("NationalityList").GetComponent<UIPopupList>().value);

		Assert.Contains("listRegionsUnits\n", type("help"));
		Assert.Contains("\nKingsport - Army : 8 - Navy : 4", type("listRegionsUnits"));
		Assert.Contains("\nGermany - Score : 0 - Major : YES - ID : 1", type("listNations"));
		Assert.Contains("\nPlayer1 - Nation ID : 1 - Type : Computer - ID : 1 - Dead : NO", type("listPlayers"));
		Assert.Contains("Region Kingsport has Victory Points : 5", type("region Kingsport"));
		Assert.Contains("Treasury for Nation ID 0 is 5000", type("treasury 0 5000"));
		Assert.Equal(5000ul, game.nations.nationAtIndex(0).treasury);
		type("playerType 1 Human");
		Assert.Contains("Player ID 1 Type is Computer", type("playerType 1 Computer"));
		Assert.NotNull(game.players.playerAtIndex(1).computerIA);
		Assert.Contains("Player 1 AI era is Imperialism", type("aiEra 1 Imperialism"));
		Assert.Equal(ScenarioEraType.Imperialism, game.players.playerAtIndex(1).computerIA.eraType);
		Assert.Contains("Move from Northmarch to Kingsport Army : 1", type("move 0 Northmarch Kingsport 1"));
		Assert.Equal(9u, game.regions.regionWithName("Kingsport", true).unitLifePointsForType(UnitType.Army));
		Assert.Contains("Score history for Player ID 0", type("statScoreHistory 0"));
		// each path search starts afresh, however many came before it
		Assert.Contains("Northmarch -> Greywater -> Valmont", type("pathToRegionSameContinent Northmarch Valmont"));
		type("pathToRegionSameContinent Kronwald Dunes_of_Amar");
		Assert.Contains("Northmarch -> Kingsport", type("pathToRegionSameContinent Northmarch Kingsport"));
		type("alias k region Kingsport");
		Assert.Contains("Region Kingsport has Victory Points : 5", type("!k"));
		// the commands that succeeded (the region and statistics ones answer as warnings)
		Assert.Contains("Command history :\n\nhelp\nlistNations\nlistPlayers\ntreasury 0 5000\nplayerType 1 Human\nplayerType 1 Computer\naiEra 1 Imperialism\nmove 0 Northmarch Kingsport 1\nalias k region Kingsport", type("cmdHistory"));
		string output = scene.debugConsole.outputCommand.text;
		Assert.Contains("Log output saved", type("saveLog"));
		Assert.Equal(output, File.ReadAllText(Path.Combine(PreferencesManager.pathToGameLogDir, DebugCommandDefs.pSaveLogFileName)));
		Assert.Contains("Game saved in " + Path.Combine(PreferencesManager.pathToUserSaveDir, "Narrows 1850 Spring"), type("savegame"));
		type("endGame");
		TestGame.frames(30);
		Assert.True(shown(SceneUtil.rankScreen));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void theLogCommandsShowTheirObjectsAndPeaceEndsAWar()
	{
		// (the region commands' and statistics' lists, answered as warnings, are in the test above)
		newGame();
		Input.PressKey(KeyCode.BackQuote);
		TestGame.frames(2);
		Assert.Contains("Northmarch", type("logRegions"));
		Assert.Contains("\nPlayer 1 :", type("logPlayers"));

		Assert.Contains("is Enemy since 1850", type("relationNations 0 1 War"));
		Assert.Contains("is Neutral since 1850", type("relationNations 0 1 Peace"));
		Assert.Equal(NationRelationType.Neutral, game.nations.nationRelation(0u, 1u).type);
	}

	[Fact]
	public void theConsoleListsTheSavesLeavingTheGameAsItIsAndAFleetMovedToAnOwnRegionWithoutOneStaysThere()
	{
		newGame();
		Input.PressKey(KeyCode.BackQuote);
		TestGame.frames(2);
		type("savegame");
		string saved = game.scenario.scenarioBaseDirPath;
		type("treasury 0 5000");
		Assert.Contains(" - Narrows . Year 1850", type("listScenarios User"));
		Assert.Contains(" - Narrows . Year 1850", type("listScenarios Game"));
		Assert.Equal(saved, game.scenario.scenarioBaseDirPath);
		Assert.Equal(5000ul, game.nations.nationAtIndex(0).treasury);

		type("move 0 Kingsport Ashdale 0 1");
		Assert.Equal(1u, region("Ashdale").unitLifePointsForType(UnitType.Navy));
	}

	[Fact]
	public void theEndOfATurnWithMovesLeftAsksFirstCancelKeepsTheTurnAndOkEndsIt()
	{
		newGame();
		Player england = game.players.current;

		click("EndTurn");
		Assert.Equal(str(LocalizedStrCode.Alert_EndTurnWithOrdersLeft_Title), text("AlertTitle"));
		Assert.Equal(str(LocalizedStrCode.Alert_EndTurnWithOrdersLeft_Msg), text("AlertMessage"));
		Assert.Equal(MsBoxType.WARNING, AlertManager.Instance.msType);
		click("Cancel");
		Assert.False(shown(SceneUtil.guiMessageBox));
		Assert.Same(england, game.players.current);
		click("EndTurn");
		click("OK");
		Assert.False(shown(SceneUtil.guiMessageBox));
		Assert.NotSame(england, game.players.current);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void aWindowsCloseAndHelpTooltipsGoWhenTheMouseLeavesAndItsCommandIconTellsNameThenDescription()
	{
		GameScene scene = newGame();
		click("NationEnSelected");
		hover("Close", true);
		Assert.Equal(str(LocalizedStrCode.GUIInfoBox_ClicToClose), tooltip);
		hover("Close", false);
		Assert.Empty(tooltip);
		click("Close");
		clickOn(region("Kingsport"));
		click("Infos");
		click("OK");
		hover("Help", true);
		Assert.Equal(str(LocalizedStrCode.GeneralStrings_Help_TT_ClickToShow), tooltip);
		hover("Help", false);
		Assert.Empty(tooltip);
		click("Close");

		// the build window's command icon: the command's name, then its description
		clickOn(region("Kingsport"));
		scene.onBuildCommand();
		TestGame.frames(30);
		click("OK");
		hover("CommandIcon", true);
		string title = str(LocalizedStrCode.GameScene_TT_Command_BuildForces);
		Assert.Equal(title, tooltip);
		TestGame.frames((int)(PreferencesManager.tooltipAdvancedDisplayDelay * 30) + 2);
		Assert.Equal(title + "\n" + str(LocalizedStrCode.GameScene_TT_Command_BuildForces_Desc), tooltip);
	}

	[Fact]
	public void aQuestionOffersCancelEvenWithoutACancelAnswer()
	{
		// the quit button's question comes with a yes only
		start();
		click("Quit");
		Assert.Equal(str(LocalizedStrCode.Alert_ConfirmQuitGame_Title), text("AlertTitle"));
		click("Cancel");
		Assert.False(Application.isQuitting);
		Assert.False(shown(SceneUtil.guiMessageBox));
		click("Quit");
		click("OK");
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void theSpyRatingRowTheRootFittingAndTheDiagnosticComponentsDoTheirWork()
	{
		newGame();
		Player england = game.players.current;

		// a spied region's infos: a row of three marks a spied value, the best ones coloured
		new SpyOrder(england.id, 3u, game.scenario.year).execute(england.id);
		clickOn(region("Greywater"));
		click("Infos");
		click("OK");
		SpyData spied = england.spyDataForRegionId(3u);
		Assert.Equal(LocalizeManager.formatLocalNumber(Army.unitCountForLifePoints(spied.armyCount)), text("Army"));
		TallenorRate rate = find("ArmySpyRate").GetComponent<TallenorRate>();
		Assert.True(rate.gameObject.activeSelf);
		Assert.False(rate.GetComponent<UISprite>().enabled);
		List<UISprite> marks = new List<UISprite>(rate.GetComponentsInChildren<UISprite>());
		marks.Remove(rate.GetComponent<UISprite>());
		Assert.Equal(new[] { "Rate_1On3", "Rate_2On3", "Rate_3On3" }, marks.ConvertAll(m => m.name).ToArray());
		// the marks of the rate first, in its tier's colour, then the dimmed ones
		int rated = marks.FindLastIndex(m => m.color.a == 1f) + 1;
		Assert.True(rated >= 1);
		Assert.All(marks.GetRange(rated, 3 - rated), m => Assert.Equal(0.5f, m.color.a));

		// a wide screen lowers the interface's height to keep its proportions, once
		Screen.width = 1920;
		Screen.height = 1080;
		GameObject root = Build.Root("S_Wide");
		UIRoot uiRoot = root.AddComponent<UIRoot>();
		UIRootAdjustment fitting = root.AddComponent<UIRootAdjustment>();
		Build.Done(root);
		TestGame.frames(1);
		Assert.Equal(1152, uiRoot.manualHeight);
		Assert.False(fitting.enabled);

		// the diagnostics: the reporter unpacks nothing on a desktop, the mouse test follows a drag
		GameObject diagnostics = Build.Root("S_Diagnostics");
		diagnostics.AddComponent<TestReporter>();
		Camera camera = diagnostics.AddComponent<Camera>();
		diagnostics.AddComponent<TestMouseUpDown>().camera3D = camera;
		Build.Done(diagnostics);
		Input.mousePosition = new Vector3(960f, 540f, 0f);
		TestGame.frames(2);
		Vector3 to = camera.ScreenToWorldPoint(Input.mousePosition);
		UICamera.Notify(diagnostics, "OnDrag", new Vector2(5f, 5f));
		Assert.Equal(to.x, diagnostics.transform.localPosition.x, 3);
		Assert.Equal(to.z, diagnostics.transform.localPosition.z, 3);
		Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "assets")));
		Assert.Empty(Engine.exceptions);
	}
}
