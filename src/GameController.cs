using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The game's controller: it holds the running game (its scenario and the lists reached through
/// it), the user's profile and the scene loader, and leads the game from scene to scene.
/// It lives on the root object of the first scene (SceneUtil.start), kept across loads: Awake loads
/// the profile (which sets the interface language) and makes the scene loader, Start shows the main
/// menu.
/// </summary>
public class GameController : MonoSingleton<GameController>
{
	// Folder name, in the user's save folder, of the save that autoSave rewrites.
	protected const string autoSaveName = "AutoSave";

	public ScenarioController scenario { get; set; }

	public UserProfile userProfile { get; set; }

	public SceneLoaderController sceneLoader { get; protected set; }

	/// <summary>
	/// False while the game scene locks its input (map construction, computer turns, move targeting).
	/// </summary>
	public bool allowUserInteraction { get; set; }

	/// <summary>
	/// Set while the options screen is over the game; the game scene resumes when it is in front
	/// again.
	/// </summary>
	public bool pausedGame { get; protected set; }

	/// <summary>
	/// True from the loading of a saved game until the next player's turn: the flash infos of the
	/// loaded turn come from the save and are not picked again.
	/// </summary>
	public bool justLoadedGame { get; protected set; }

	// The lists of the running game, null while there is no scenario.
	public RegionList regions { get { return scenario == null ? null : scenario.regions; } }

	public NationList nations { get { return scenario == null ? null : scenario.nations; } }

	public PlayerList players { get { return scenario == null ? null : scenario.players; } }

	public UnitList units { get { return scenario == null ? null : scenario.units; } }

	public OrderList orders { get { return scenario == null ? null : scenario.orders; } }

	#region Unity
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		allowUserInteraction = true;

		// The profile's language setter sets the interface language.
		userProfile = new UserProfile();
		if (!userProfile.load())
		{
			Debugger.LogWarning("[GameController] No user profile and no default profile: built-in values are used.");
			userProfile.language = MonoSingleton<LocalizeManager>.Instance.currentLocale;
		}
		// A profile made from the defaults is written at once, so the user's file exists from then on.
		if (!SystemUtil.fileExists(PreferencesManager.gameUserConfigFile))
		{
			saveUserProfile();
		}

		// Made after the language is set: it loads the loading tips of that language.
		sceneLoader = new SceneLoaderController();
	}

	private void Start()
	{
		showMainMenu();
	}
	#endregion

	#region Scenes
	/// <summary>
	/// Called by SceneCommon when a scene has loaded.
	/// </summary>
	public void sceneLoadedEvent()
	{
		sceneLoader.sceneLoadedEvent();
	}

	/// <summary>
	/// Replaces every scene by the main menu.
	/// </summary>
	public void showMainMenu()
	{
		// No game outside a game: the options' abandon entry tells by a missing player list.
		scenario = null;
		pausedGame = false;
		justLoadedGame = false;
		allowUserInteraction = true;
		sceneLoader.pushScene(SceneUtil.mainMenu, false);
		MonoSingleton<SoundManager>.Instance.loadAndPlayMainMenuMusics();
	}

	/// <summary>
	/// Leaves the running game (options screen, after confirmation) for the main menu.
	/// </summary>
	public void backToMainMenu()
	{
		if (scenario != null)
		{
			scenario.gameEndedEvent();
		}
		showMainMenu();
	}

	/// <summary>
	/// The new game screen starts from a fresh scenario: the player types and the scenario chosen
	/// there are kept in it until launchNewGame.
	/// </summary>
	public void showNewGame()
	{
		scenario = new ScenarioController();
		sceneLoader.pushScene(SceneUtil.newGame);
	}

	public void showLoadGame()
	{
		sceneLoader.pushScene(SceneUtil.loadGame);
	}

	public void showSaveGame()
	{
		sceneLoader.pushScene(SceneUtil.saveGame);
	}

	/// <summary>
	/// The options hide the scene below; over the game they pause it (the game scene calls resume
	/// when it is in front again).
	/// </summary>
	public void showGameOptions()
	{
		pausedGame = true;
		sceneLoader.pushScene(SceneUtil.options);
	}

	public void resume()
	{
		pausedGame = false;
	}

	public void showRules()
	{
		sceneLoader.pushScene(SceneUtil.rules);
	}

	public void showCredits()
	{
		sceneLoader.pushScene(SceneUtil.credits);
	}

	public void showAchievements()
	{
		sceneLoader.pushScene(SceneUtil.achievements);
	}

	public void showScores()
	{
		sceneLoader.pushScene(SceneUtil.scores);
	}

	public void showStatistics()
	{
		sceneLoader.pushScene(SceneUtil.statistics);
	}

	public void showWinGame()
	{
		sceneLoader.pushScene(SceneUtil.winGame);
	}

	public void showLoseGame()
	{
		sceneLoader.pushScene(SceneUtil.loseGame);
	}

	public void closeCurrentScene()
	{
		sceneLoader.popScene();
	}

	/// <summary>
	/// Closes every GUI scene in front of the game scene.
	/// </summary>
	public void hideVisibleGUI()
	{
		sceneLoader.closeGUIScenes();
	}

	// GUI scenes show over the game scene, which stays visible and running below them.
	protected void showGUI(string sceneName)
	{
		sceneLoader.pushScene(sceneName, true, false);
	}

	public void showGUIBuildForces()
	{
		showGUI(SceneUtil.guiBuildForces);
	}

	public void showGUICancelMoveForces()
	{
		showGUI(SceneUtil.guiCancelMoveForces);
	}

	public void showGUIEconomicHelp()
	{
		showGUI(SceneUtil.guiEconomicHelp);
	}

	public void showGUIFortify()
	{
		showGUI(SceneUtil.guiFortify);
	}

	public void showGUIMoveForces()
	{
		showGUI(SceneUtil.guiMoveForces);
	}

	public void showGUIRegionInfos()
	{
		showGUI(SceneUtil.guiRegionInfos);
	}

	public void showGUISpy()
	{
		showGUI(SceneUtil.guiSpy);
	}

	public void showGUISubversion()
	{
		showGUI(SceneUtil.guiSubversion);
	}

	public void showGUIWarReport()
	{
		showGUI(SceneUtil.guiWarReport);
	}

	public void showGUIWarTable()
	{
		showGUI(SceneUtil.guiWarTable);
	}

	public void showGUINationsInfos()
	{
		showGUI(SceneUtil.guiNationInfos);
	}

	public void showGUILanguageBox()
	{
		showGUI(SceneUtil.guiLanguageBox);
	}

	/// <summary>
	/// Asks whether to quit; yes saves the profile and quits.
	/// </summary>
	public void quitGame()
	{
		MonoSingleton<AlertManager>.Instance.alertConfirmQuitGame(delegate
		{
			saveUserProfile();
			Application.Quit();
		}, null);
	}
	#endregion

	#region Alerts
	/// <summary>
	/// Shows the message box over the scene in front. The pending alert (title, message, type,
	/// buttons and the delegates) is kept on AlertManager for the message box, which answers it
	/// through answerAlert.
	/// </summary>
	public void showAlert(string title, string message, MsBoxType type, simpleMsBoxEvent okDelegate = null, simpleMsBoxEvent cancelDelegate = null, booleanMsBoxEvent dontShowDelegate = null)
	{
		AlertManager alert = MonoSingleton<AlertManager>.Instance;
		alert.title = title;
		alert.message = message;
		alert.msType = type;
		// A question always offers Cancel; another box only when it has a cancel answer.
		alert.buttonType = cancelDelegate == null && type != MsBoxType.QUESTION ? MsBoxButtonsType.OK : MsBoxButtonsType.OK_CANCEL;
		alert.onOk = okDelegate;
		alert.onCancel = cancelDelegate;
		alert.onDontShow = dontShowDelegate;

		Debugger.Log("[GameController] Alert " + type + " (" + alert.buttonType + ") : " + title + " : " + message);

		showGUI(SceneUtil.guiMessageBox);
	}

	/// <summary>
	/// The message box's answer: closes it (it must be the scene in front), then calls the ok or
	/// cancel delegate of the pending alert.
	/// </summary>
	public void answerAlert(bool ok)
	{
		AlertManager alert = MonoSingleton<AlertManager>.Instance;
		simpleMsBoxEvent answer = ok ? alert.onOk : alert.onCancel;
		alert.onOk = null;
		alert.onCancel = null;
		alert.onDontShow = null;

		sceneLoader.popScene();

		if (answer != null)
		{
			answer();
		}
	}
	#endregion

	#region Game
	/// <summary>
	/// Starts the scenario chosen in the new game screen (its folder in scenario.scenarioBaseDirPath),
	/// with the player types set there, the winning score of the profile and the difficulty and
	/// random region values of the preferences; then the game scene opens, after the loading screen.
	/// </summary>
	public void launchNewGame()
	{
		MonoSingleton<StatisticsManager>.Instance.reset();
		MonoSingleton<TallenorFlashInfoManager>.Instance.reset();

		// The players (types, AI) and the nations (AI unit factors) of the new game screen are kept:
		// the lists are filled in place.
		if (!scenario.load(true))
		{
			MonoSingleton<AlertManager>.Instance.alertScenarioFailedToLoad(null);
			return;
		}

		scenario.current.setWinningScore(userProfile.lastWinningScore);
		scenario.current.randomizeEconomy = PreferencesManager.economicRankGenerated;

		Player player = null;
		for (int i = 0, count = players.count; i < count; i++)
		{
			player = players.playerAtIndex(i);
			if (player != null && player.playerType == PlayerType.Computer && player.computerIA == null)
			{
				player.setIA(new TallenorIA());
			}
		}

		userProfile.lastScenario = scenario.current.name;
		saveUserProfile();

		pausedGame = false;
		justLoadedGame = false;
		sceneLoader.pushSceneLoading(SceneUtil.game, false);
	}

	/// <summary>
	/// Loads the saved game of the folder savePath (a SavedGameEntity's path): scenario, regions,
	/// nations, units, orders, players, statistics and flash infos; then the game scene opens.
	/// </summary>
	public void loadGame(string savePath)
	{
		ScenarioController previous = scenario;
		ScenarioController loaded = new ScenarioController();
		loaded.scenarioBaseDirPath = savePath;
		// The loaders reach units, regions and nations by id through the controller's lists.
		scenario = loaded;

		MonoSingleton<StatisticsManager>.Instance.reset();
		MonoSingleton<TallenorFlashInfoManager>.Instance.reset();

		// The saved region ranks are kept: none is drawn again while loading.
		bool economicRankGenerated = PreferencesManager.economicRankGenerated;
		bool militaryRankGenerated = PreferencesManager.militaryRankGenerated;
		PreferencesManager.economicRankGenerated = false;
		PreferencesManager.militaryRankGenerated = false;
		bool done = loaded.load(false);
		PreferencesManager.economicRankGenerated = economicRankGenerated;
		PreferencesManager.militaryRankGenerated = militaryRankGenerated;

		if (!done)
		{
			scenario = previous;
			MonoSingleton<AlertManager>.Instance.alertScenarioFailedToLoad(null);
			return;
		}

		userProfile.lastSave = Path.GetFileName(savePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
		userProfile.lastScenario = scenario.current.name;
		saveUserProfile();

		pausedGame = false;
		justLoadedGame = true;
		sceneLoader.pushSceneLoading(SceneUtil.game, false);
	}

	/// <summary>
	/// Loads the last game saved (or autosaved), if any.
	/// </summary>
	public void launchLastGame()
	{
		if (string.IsNullOrEmpty(userProfile.lastSave))
		{
			return;
		}
		loadGame(SystemUtil.combinePath(PreferencesManager.pathToUserSaveDir, userProfile.lastSave));
	}

	/// <summary>
	/// After confirmation, deletes the saved game of the folder savePath and its row of the list
	/// (a SavedGameEntity's DeleteNotify).
	/// </summary>
	public void deleteSavedGame(GameObject entity, string savePath)
	{
		MonoSingleton<AlertManager>.Instance.alertDeleteSavedGame(delegate
		{
			SystemUtil.deleteDir(savePath, true);
			if (entity != null)
			{
				Destroy(entity);
			}
		}, null);
	}

	/// <summary>
	/// Saves the running game in the folder saveName of the user's save folder, replacing a save of
	/// that name; without a name, the scenario's name, year and season name it.
	/// </summary>
	public void save(string saveName = null)
	{
		if (scenario == null || scenario.current == null)
		{
			return;
		}

		if (string.IsNullOrEmpty(saveName))
		{
			saveName = string.Format("{0} {1} {2}", scenario.current.name, scenario.current.year, scenario.current.season);
		}

		scenario.current.lastDatePlayed = DateTime.Now;
		scenario.scenarioBaseDirPath = SystemUtil.combinePath(PreferencesManager.pathToUserSaveDir, saveName);
		scenario.save(true);
		Debugger.Log("[GameController] Game saved in " + scenario.scenarioBaseDirPath);

		userProfile.lastSave = saveName;
		saveUserProfile();
	}

	/// <summary>
	/// Saves the running game in the autosave folder when the profile asks for autosaves, or always
	/// when forced.
	/// </summary>
	public void autoSave(bool force)
	{
		if (!force && !userProfile.autoSave)
		{
			return;
		}
		save(autoSaveName);
	}
	#endregion

	#region Turn cycle
	/// <summary>
	/// The game scene is starting: the first player becomes current if none is.
	/// </summary>
	public void gameStartedEvent()
	{
		if (scenario != null)
		{
			scenario.gameStartedEvent();
		}
	}

	/// <summary>
	/// The next player (not disabled) becomes current.
	/// </summary>
	public void onNextPlayerEvent()
	{
		justLoadedGame = false;
		scenario.onNextPlayerEvent();
	}

	/// <summary>
	/// All players have played: the season advances, incomes, orders and battles are resolved, then
	/// each player scores its regions' values.
	/// </summary>
	public void turnEndedEvent()
	{
		scenario.turnEndedEvent();
	}

	/// <summary>
	/// The game is over (a winner, abandoned, or the debug console): the rank screen replaces it.
	/// </summary>
	public void endGame()
	{
		pausedGame = false;
		if (scenario != null)
		{
			scenario.gameEndedEvent();
		}
		sceneLoader.pushScene(SceneUtil.rankScreen, false);
	}
	#endregion

	#region Profile and language
	public void saveUserProfile()
	{
		userProfile.save(true);
	}

	/// <summary>
	/// The interface language has changed (LocalizeManager already has it): the profile keeps it and
	/// is saved, the loading tips follow.
	/// </summary>
	public void onChangeLocalization(SystemLanguage locale)
	{
		userProfile.onChangeLocalization(locale);
		saveUserProfile();
		sceneLoader.onChangeLocalization(locale);
		if (scenario != null)
		{
			scenario.onChangeLocalization(locale);
		}
	}
	#endregion
}
