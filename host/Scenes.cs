using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's scenes (SceneUtil's names), built as their scene files would: a root object named
/// after the scene with the scene's scripts, their widgets and named buttons, and a SceneCommon
/// that tells the game controller the scene has loaded. This file holds the menus; GameScenes.cs
/// the game scene and the windows over it, OrderWindows.cs the order windows, InfoWindows.cs the
/// war table, war report, save window and the options' pages.
/// </summary>
static partial class Scenes
{
	static readonly Dictionary<string, Func<GameObject>> sBuilders = new Dictionary<string, Func<GameObject>>
	{
		{ SceneUtil.start, StartScene },
		{ SceneUtil.loading, Loading },
		{ SceneUtil.mainMenu, MainMenu },
		{ SceneUtil.newGame, NewGameScene },
		{ SceneUtil.loadGame, LoadGame },
		{ SceneUtil.saveGame, SaveGame },
		{ SceneUtil.options, Options },
		{ SceneUtil.rules, RulesScene },
		{ SceneUtil.credits, () => Page(SceneUtil.credits) },
		{ SceneUtil.achievements, AchievementsScene },
		{ SceneUtil.scores, ScoresScene },
		{ SceneUtil.statistics, StatisticsScene },
		{ SceneUtil.game, Game },
		{ SceneUtil.rankScreen, Rank },
		{ SceneUtil.winGame, () => EndPage(SceneUtil.winGame) },
		{ SceneUtil.loseGame, () => EndPage(SceneUtil.loseGame) },
		{ SceneUtil.guiBuildForces, BuildForces },
		{ SceneUtil.guiCombatResult, () => Window(SceneUtil.guiCombatResult) },
		{ SceneUtil.guiEconomicHelp, EconomicHelp },
		{ SceneUtil.guiFortify, Fortify },
		{ SceneUtil.guiMoveForces, MoveForces },
		{ SceneUtil.guiNationInfos, NationInfos },
		{ SceneUtil.guiSpy, Spy },
		{ SceneUtil.guiSubversion, Subversion },
		{ SceneUtil.guiMessageBox, MessageBox },
		{ SceneUtil.guiRegionInfos, RegionInfos },
		{ SceneUtil.guiWarTable, WarTable },
		{ SceneUtil.guiWarReport, WarReport },
		{ SceneUtil.guiLanguageBox, LanguageBox },
		{ SceneUtil.guiCancelMoveForces, CancelMoveForces },
	};

	// Application.sceneLoader: builds the scene, then every script hears OnLevelWasLoaded, as in the engine.
	public static void Load(string name, bool additive)
	{
		Func<GameObject> build;
		int level = Array.IndexOf(SceneUtil.scenes, name);
		if (level < 0 || !sBuilders.TryGetValue(name, out build))
		{
			Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
			return;
		}
		build();
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			if (t.parent == null)
			{
				t.gameObject.BroadcastMessage("OnLevelWasLoaded", level, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	static GameController controller { get { return GameController.Instance; } }

	// A scene's root with NGUI's root and event camera.
	static GameObject Root(string name)
	{
		GameObject root = Build.Root(name);
		Build.UIRoot(root);
		return root;
	}

	// Ends a scene: SceneCommon last, so the scene's own Start runs before it reports the load.
	static GameObject Done(GameObject root)
	{
		root.AddComponent<SceneCommon>();
		return Build.Done(root);
	}

	// A label showing an interface string, in the font of the interface language.
	static UILabel Text(Component parent, string name, LocalizedStrCode code)
	{
		UILabel label = Build.Label(parent, name);
		label.bitmapFont = ((GameObject)Prefabs.Load("Fonts/Font_Main", typeof(GameObject))).GetComponent<UIFont>();
		label.gameObject.AddComponent<LocalizeStringLabel>().code = code;
		label.gameObject.AddComponent<LocalizeLabelFont>();
		return label;
	}

	static UILabel Text(GameObject parent, string name, LocalizedStrCode code) { return Text(parent.transform, name, code); }

	// NGUI's tooltip of a scene whose widgets have tooltips (the windows over the game use the
	// game's): its label shows their text.
	static void TooltipObject(GameObject root)
	{
		TallenorGameTooltip tooltip = Build.Add<TallenorGameTooltip>(root, "Tooltip");
		tooltip.text = Build.Label(tooltip, "Label");
	}

	// A button that closes the scene in front.
	static void CloseButton(GameObject root)
	{
		Build.Clickable<ApplySceneButton>(root, "Close");
	}

	// The first scene: the game controller's object, kept across loads.
	static GameObject StartScene()
	{
		GameObject root = Build.Root(SceneUtil.start);
		root.AddComponent<GameController>();
		root.AddComponent<SceneLoaderView>();
		return Build.Done(root);
	}

	// The loading screen: a tip, and the button that goes on to the scene being loaded.
	static GameObject Loading()
	{
		GameObject root = Root(SceneUtil.loading);
		Build.Label(root, "Tip", controller.sceneLoader.getRandomLoadingTipText());
		Build.Clickable<LoadingContinueButton>(root, "Continue");
		return Done(root);
	}

	static GameObject MainMenu()
	{
		GameObject root = Root(SceneUtil.mainMenu);
		MenuButton(root, "LaunchLastGame", LocalizedStrCode.MainMenu_LaunchLastGame, controller.launchLastGame);
		MenuButton(root, "NewGame", LocalizedStrCode.MainMenu_NewGame, controller.showNewGame);
		MenuButton(root, "LoadGame", LocalizedStrCode.MainMenu_LoadGame, controller.showLoadGame).gameObject.AddComponent<LoadGameButton>();
		MenuButton(root, "Options", LocalizedStrCode.MainMenu_Options, controller.showGameOptions);
		MenuButton(root, "Quit", LocalizedStrCode.MainMenu_Quit, controller.quitGame).gameObject.AddComponent<BindKeysOnClickButton>();
		return Done(root);
	}

	static UIButton MenuButton(GameObject root, string name, LocalizedStrCode code, EventDelegate.Callback onClick)
	{
		UIButton button = Build.Button(root, name, onClick);
		Text(button, "Label", code);
		button.gameObject.AddComponent<PlaySFX>();
		return button;
	}

	static GameObject NewGameScene()
	{
		GameObject root = Root(SceneUtil.newGame);
		NewGame newGame = root.AddComponent<NewGame>();
		NewGameStrings strings = root.AddComponent<NewGameStrings>();
		strings.title = Build.Label(root, "Title");
		strings.screenplayLabel = Build.Label(root, "ScreenplayTitle");

		// the scenarios of the maps folder, one toggle each, and the selected one's infos
		NewGameScreenplayList list = Build.Add<NewGameScreenplayList>(root, "Screenplays");
		list.screenPlayEntityPrefab = ScreenplayEntityPrefab();
		list.navScrButtonUp = Build.Clickable<NewGameScreenplayNavButton>(root, "ScreenplayUp");
		EventDelegate.Set(list.navScrButtonUp.gameObject.AddComponent<UIButton>().onClick, list.selectPreviousScenario);
		list.navScrButtonDown = Build.Clickable<NewGameScreenplayNavButton>(root, "ScreenplayDown");
		list.navScrButtonDown.isDown = true;
		EventDelegate.Set(list.navScrButtonDown.gameObject.AddComponent<UIButton>().onClick, list.selectNextScenario);
		Build.Button(root, "ScreenplayInfos", list.showSelectScreenplayInfos).gameObject.AddComponent<ScreenplayInfosTooltip>();
		ScreenplayInfos infos = Build.Add<ScreenplayInfos>(root, "ScreenplayInfosPanel");
		infos.yearLabel = Build.Label(infos, "Year");
		infos.seasonLabel = Build.Label(infos, "Season");
		infos.titleLabel = Build.Label(infos, "ScenarioTitle");
		infos.descLabel = Build.Label(infos, "Description");
		infos.mainImage = Build.Texture(infos, "Image");
		Build.Button(infos, "CloseScreenplayInfos", infos.onClose);
		list.screenPlayInfos = infos;

		// a widget a player
		for (int i = 0; i < PreferencesManager.nbPlayers; i++)
		{
			string name = "Player" + (i + 1);
			PlayerSelectionWidget widget = Build.Add<PlayerSelectionWidget>(root, name);
			widget.playerIndex = i;
			widget.playerTypeSprite = Build.Sprite(widget, name + "TypeSprite", "Atlas_NewGame");
			widget.playerTypeButton = Build.Button(widget, name + "Type", widget.onShiftPlayerType, "Atlas_NewGame");
			widget.playerTypeButton.tweenTarget = widget.playerTypeSprite.gameObject;
			widget.playerTypeButton.gameObject.AddComponent<NewGamePlayerTypeTooltip>();
			widget.aiRankPreviousButton = Build.Button(widget, name + "AIPrevious", widget.onNationAIUnitFactorPreviousButton, "Atlas_NewGame");
			widget.aiRankNextButton = Build.Button(widget, name + "AINext", widget.onNationAIUnitFactorNextButton, "Atlas_NewGame");
			widget.aiRankSprite = Build.Sprite(widget, name + "AIRank", "Atlas_NewGame");
			Build.Sprite(widget, name + "Flag", "Atlas_NewGame").gameObject.AddComponent<NewGameNationFlagTooltip>().index = i;
		}

		// difficulty, winning score, random region values
		strings.difficultyLabel = Build.Label(root, "DifficultyTitle");
		foreach (DifficultyLevel level in Enum.GetValues(typeof(DifficultyLevel)))
		{
			UIToggle toggle = Build.Toggle(root, "Difficulty" + level, 1);
			toggle.gameObject.AddComponent<ChangeGameDifficulty>().difficulty = level;
			toggle.gameObject.AddComponent<NewGameDifficultyTooltip>();
			UILabel label = Build.Label(toggle, "Label");
			if (level == DifficultyLevel.Easy) strings.difficultyEasyLabel = label;
			else if (level == DifficultyLevel.Medium) strings.difficultyStandardLabel = label;
		}
		strings.scoreLabel = Build.Label(root, "ScoreTitle");
		foreach (int score in new[] { 500, 1000, 2000, -1 })
		{
			UIToggle toggle = Build.Toggle(root, score < 0 ? "ScoreNone" : "Score" + score, 2);
			toggle.gameObject.AddComponent<ChangeGameScore>().score = score;
			toggle.gameObject.AddComponent<NewGameWinningScoreTooltip>();
		}
		strings.randomizeRegionValuesLabel = Build.Label(root, "RandomizeRegionValuesTitle");
		UIToggle random = Build.Toggle(root, "RandomizeRegionValues", 0);
		random.gameObject.AddComponent<ChangeRandomRegionValues>();

		NewGameTooltipStrings tooltips = root.AddComponent<NewGameTooltipStrings>();
		tooltips.randomizeRegionValuesButton = random.gameObject.AddComponent<TallenorGUITooltip>();
		UIButton launch = Build.Button(root, "Launch", newGame.onLaunchNewGame);
		tooltips.startGameBtn = launch.gameObject.AddComponent<NewGameLaunchTooltip>();
		Build.Button(root, "Help", newGame.onShowHelpAlert).gameObject.AddComponent<HelpButtonGUITooltip>();
		Build.Button(root, "Close", newGame.onClose).gameObject.AddComponent<CloseGUITooltip>();
		TooltipObject(root);
		return Done(root);
	}

	// A scenario of the list: its name, a toggle of the group that shows it selected, and a click
	// that selects it (select sets the toggle, so the toggle's change only recolours the label).
	static ScreenplayEntity ScreenplayEntityPrefab()
	{
		GameObject go = Build.Prefab("ScreenplayEntity");
		go.AddComponent<BoxCollider>();
		ScreenplayEntity entity = go.AddComponent<ScreenplayEntity>();
		entity.frontLabel = Build.Label(go, "FrontLabel");
		entity.gameObject.AddComponent<ScreenplayDescriptionTooltip>();
		UIToggle toggle = go.GetComponent<UIToggle>();
		toggle.group = 3;
		EventDelegate.Set(toggle.onChange, OnScreenplayToggle);
		EventDelegate.Set(go.AddComponent<UIButton>().onClick, () => UIButton.current.GetComponent<ScreenplayEntity>().select());
		return entity;
	}

	// The delegate set on the prefab's toggle, for every copy: the entry whose toggle changed.
	static void OnScreenplayToggle()
	{
		UIToggle.current.GetComponent<ScreenplayEntity>().changeLabelColor();
	}

	// The saved games of the user's save folder, a row each: "Load NAME" and "Delete NAME" buttons.
	static GameObject LoadGame()
	{
		GameObject root = Root(SceneUtil.loadGame);
		Text(root, "Title", LocalizedStrCode.MainMenu_LoadGame);
		UIGrid grid = Build.Add<UIGrid>(root, "SavedGames");
		DirectoryInfo[] saves = SystemUtil.getAllDirNameFromPath(PreferencesManager.pathToUserSaveDir);
		foreach (DirectoryInfo save in saves ?? new DirectoryInfo[0])
		{
			SavedGameEntity entity = Build.Add<SavedGameEntity>(grid, save.Name);
			entity.SaveLabel = Build.Label(entity, "SaveLabel");
			entity.setLabel(save.Name + " (" + save.LastWriteTime.ToString("yyyy-MM-dd HH:mm") + ")");
			entity.SavePath = save.FullName;
			entity.LoadNotify = controller.loadGame;
			entity.DeleteNotify = controller.deleteSavedGame;
			Build.Button(entity, "Load " + save.Name, entity.onLoad);
			Build.Button(entity, "Delete " + save.Name, entity.onDelete);
		}
		grid.repositionNow = true;
		CloseButton(root);
		return Done(root);
	}

	static GameObject Options()
	{
		GameObject root = Root(SceneUtil.options);
		GameOptions options = root.AddComponent<GameOptions>();
		GameOptionsStrings strings = root.AddComponent<GameOptionsStrings>();
		strings.title = Build.Label(root, "Title");
		strings.rulesLabel = OptionButton(root, "Rules", options.onRulesCommand);
		strings.creditsLabel = OptionButton(root, "Credits", options.onCreditsCommand);
		strings.achievementsLabel = OptionButton(root, "Achievements", options.onAchievementCommand);
		strings.scoreLabel = OptionButton(root, "Scores", options.onScoreCommand);
		strings.statsLabel = OptionButton(root, "Statistics", options.onStatisticsCommand);
		strings.saveLabel = OptionButton(root, "Save", options.onSaveCommand);
		strings.languageLabel = OptionButton(root, "Language", options.onLanguageCommand);
		strings.mainMenuLabel = OptionButton(root, "MainMenu", options.onMainMenuCommand);
		AbandonGameOption abandon = Build.Clickable<AbandonGameOption>(root, "Abandon");
		strings.abandonLabel = abandon.GetComponent<UILabel>();

		// the toggles take the profile's values in Awake, before their first Start tells onChange
		strings.autosaveLabel = OptionToggle(root, "AutoSave", InitValidateToggleOption.Option.EnableAutosave, options.onToggleAutoSave);
		strings.tutorialLabel = OptionToggle(root, "Tutorial", InitValidateToggleOption.Option.EnableTutorial, options.onToggleTutorial);
		strings.animationsLabel = OptionToggle(root, "Animations", InitValidateToggleOption.Option.EnableAnimations, options.onToggleEnableAnimations);
		strings.aiAnimationsLabel = OptionToggle(root, "AIAnimations", InitValidateToggleOption.Option.EnableAIAnimations, options.onToggleEnableAIAnimations);

		UISlider sound = Build.Slider(root, "SoundVolume", 1f, options.onChangeSoundVolume);
		sound.gameObject.AddComponent<InitOptionsSliderSound>();
		strings.soundLabel = Build.Label(sound, "Label");
		UISlider music = Build.Slider(root, "MusicVolume", 1f, options.onChangeMusicVolume);
		music.gameObject.AddComponent<InitOptionsSliderMusic>();
		strings.musicLabel = Build.Label(music, "Label");

		Build.Button(root, "Close", options.onClose).gameObject.AddComponent<CloseGUITooltip>();
		TooltipObject(root);
		return Done(root);
	}

	static UILabel OptionButton(GameObject root, string name, EventDelegate.Callback onClick)
	{
		UIButton button = Build.Button(root, name, onClick);
		button.gameObject.AddComponent<PlaySFX>();
		return Build.Label(button, "Label");
	}

	static UILabel OptionToggle(GameObject root, string name, InitValidateToggleOption.Option option, EventDelegate.Callback onChange)
	{
		UIToggle toggle = Build.Toggle(root, name, 0, onChange);
		toggle.gameObject.AddComponent<InitValidateToggleOption>().option = option;
		return Build.Label(toggle, "Label");
	}

	// The rules: a button that opens the rules pages.
	static GameObject RulesScene()
	{
		GameObject root = Root(SceneUtil.rules);
		Rules rules = root.AddComponent<Rules>();
		root.AddComponent<RulesStrings>().title = Build.Label(root, "Title");
		Build.Clickable<ShowRulesButton>(root, "ShowRules").gameObject.AddComponent<RulesGUIButtonTooltip>();
		Build.Button(root, "Close", rules.onClose);
		TooltipObject(root);
		return Done(root);
	}

	// A screen of the options whose script is not in the sources: its title and the close button.
	static GameObject Page(string name)
	{
		GameObject root = Root(name);
		Build.Label(root, "Title", name.Substring(2));
		CloseButton(root);
		return Done(root);
	}

	// The end of a game, won or lost: back to the main menu.
	static GameObject EndPage(string name)
	{
		GameObject root = Root(name);
		Build.Label(root, "Title", name.Substring(2));
		Build.Clickable<BackToMainMenu>(root, "MainMenu");
		return Done(root);
	}

	// The players by score, and the button that goes on to the won or lost screen.
	static GameObject Rank()
	{
		GameObject root = Root(SceneUtil.rankScreen);
		RankScreen rank = root.AddComponent<RankScreen>();
		root.AddComponent<RankScreenStrings>();
		rank.firstRank = RankRow(root, 1);
		rank.secondRank = RankRow(root, 2);
		rank.thirdRank = RankRow(root, 3);
		rank.fourthRank = RankRow(root, 4);
		rank.fifthRank = RankRow(root, 5);
		rank.sixthRank = RankRow(root, 6);
		Build.Button(root, "Validate", rank.onValidate);
		return Done(root);
	}

	static RankWidget RankRow(GameObject root, int rank)
	{
		RankWidget widget = Build.Add<RankWidget>(root, "Rank" + rank);
		widget.rankLabel = Build.Label(widget, "Rank", rank.ToString());
		widget.score = Build.Label(widget, "Score");
		widget.flag = Build.Sprite(widget, "Flag");
		widget.eliminated = Build.Sprite(widget, "Eliminated");
		return widget;
	}
}
