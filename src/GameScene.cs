using System.Collections;
using UnityEngine;

/// <summary>
/// Drives one play session: region clicks, command buttons, keyboard shortcuts and the turn cycle.
/// The cycle is playerBeginPlay, then playerEndPlay, then either onNextPlayerEvent or the
/// end-of-turn battle chain (launchAnimations, onEndAnimations, onEndTurn).
/// </summary>
public class GameScene : MonoBehaviour
{
	public GamePhaseCommands commands;
	public HUD gameHUD;
	public Map map;
	public InfoBox infoBox;
	public DebugCommand debugConsole;
	public UITexture filterMap;

	/// <summary>
	/// Holds the command waiting for a target region. Update, onClick and onInFrontEvent compare it
	/// to method groups such as onMoveCommand, so each command must assign its own method here for
	/// those checks to match.
	/// </summary>
	private delegate void LastCommandCalled();
	private LastCommandCalled lastCommandCalled;
	/// <summary>
	/// Origin and destination stay noID until a region is clicked. resetCommandSelection puts both
	/// back to noID.
	/// </summary>
	private RegionId pRegionOriginId = TallenorId.noID;
	private RegionId pRegionDestinationId = TallenorId.noID;

	void Awake()
	{
		// Input stays locked from scene load until a turn actually begins, so nothing can be
		// clicked during map construction.
		setUserInteractions(false);
		MonoSingleton<GameController>.Instance.gameStartedEvent();

		if (MonoSingleton<GameController>.Instance.scenario != null)
		{
			// Nations whose slot has PlayerType.Disabled are disabled in the scenario. Slots without a
			// resolvable nation are skipped.
			int n = MonoSingleton<GameController>.Instance.players.list.Length;
			Nation nation = null;
			for (int i = 0; i < n; ++i)
			{
				nation = MonoSingleton<GameController>.Instance.players.list[i].nationId.toNation();
				if (nation == null)
					continue;
				if (MonoSingleton<GameController>.Instance.players.list[i].playerType == PlayerType.Disabled)
					MonoSingleton<GameController>.Instance.scenario.disableNation(nation);
			}
		}

		if (map != null)
		{
			// on ajoute les delegates sur la map
			map.onSelectRegion = onClick;
			map.onZoomRegion = onDoubleClick;
			// on construit la map
			map.contruct();
		}

		// on set le scenario pour les stats
		if (MonoSingleton<GameController>.Instance.scenario != null && MonoSingleton<GameController>.Instance.scenario.current != null)
		{
			MonoSingleton<StatisticsManager>.Instance.setCurrentScenario(MonoSingleton<GameController>.Instance.scenario.current);
		}

		showPlayerTimer(false,false);

		if (filterMap != null)
		{
			// pas de filtre de couleur sur mobile
			filterMap.enabled = SystemUtil.isOnDesktopDevice();
		}
	}

	void Start()
	{
		if (UICamera.mainCamera != null)
		{
			BetterList<UICamera> uicams = UICamera.list;
			foreach (UICamera cam in uicams)
			{
				cam.tooltipDelay = PreferencesManager.tooltipSimpleDisplayDelay;
			}
		}

		// on desactive les commandes
		activeCommand(false);

		// on reset les selections
		resetCommandSelection();

		// on dit que c'est le premier tour qui commence est le seul jouer aux adjacencies
		if (MonoSingleton<GameController>.Instance.players != null && MonoSingleton<GameController>.Instance.players.current != null)
		{
			// This must be set before the HUD flags refresh below, so the first player's flag
			// shows as playing.
			MonoSingleton<GameController>.Instance.players.current.playing = true;

			// on ajoute l'info d'introduction
			if (MonoSingleton<GameController>.Instance.scenario.turnCount == 0)
			{
				Player[] players = MonoSingleton<GameController>.Instance.players.humanPlayerList;
				int nbplayers = (players == null) ? 0 : players.Length;
				TallenorFlashInfoNationScenarioIntro info = null;
				for (int i = 0; i < nbplayers; ++i)
				{
					info = new TallenorFlashInfoNationScenarioIntro(0);
					info.setNation(players[i].nationId);
					MonoSingleton<TallenorFlashInfoManager>.Instance.addFlashInfo(players[i].id, info);
				}
			}
		}

		// on update les infos du hud
		if (gameHUD != null)
		{
			gameHUD.updateHUDNationFlags();
			gameHUD.updateHUDInfos();
		}

		// on affiche l'info du bonus a appliquer et on cache les autres...
		if (MonoSingleton<GameController>.Instance.players != null && MonoSingleton<GameController>.Instance.players.current != null)
		{
			// A human first sees the turn info box, and playerBeginPlay runs when that box closes.
			// Any other player type starts at once.
			if (infoBox != null && MonoSingleton<GameController>.Instance.players.current.playerType == PlayerType.Human)
			{
				infoBox.showNewPlayerTurnInfos(MonoSingleton<GameController>.Instance.players.current, playerBeginPlay);
			}
			else
			{
				playerBeginPlay();
			}
		}

		//---
		// songs

		MonoSingleton<SoundManager>.Instance.loadAndPlayGameMusics();

		//---
		// Nouvelle Partie

		// on incremente 
		MonoSingleton<GameController>.Instance.userProfile.newGameLaunchedCount++;

		// multiplayer
		if (MonoSingleton<GameController>.Instance.players.nbHumanPlayers > 1)
		{
			MonoSingleton<GameController>.Instance.userProfile.newMultiplayerGameLaunchedCount++;
		}

		//---
		// Stats
		if (PreferencesManager.enableStatsAndAchievements)
		{
			MonoSingleton<TallenorStatAndAchievementManager>.Instance.checkAchievementsOnGameStart(
				MonoSingleton<GameController>.Instance.scenario);
		}
	}

	void Update()
	{
		if (PreferencesManager.debugMode && !isGUIOrBoxVisible() && !isDebugConsoleVisible())
		{
			if (Input.GetKeyDown(KeyCode.R))
			{
				if (gameHUD != null)
				{
					gameHUD.addInfosEvent(MonoSingleton<TallenorFlashInfoManager>.Instance.pickRandomFlashInfo());
				}
			}
			else if (Input.GetKeyDown(KeyCode.A) && Input.GetKey(KeyCode.LeftControl))
			{
				MonoSingleton<GameController>.Instance.showStatistics();
			}
		}

		// While input is locked, the only key handled is the one that cancels a move waiting for
		// its destination. This is how the player leaves the move targeting mode.
		if (!MonoSingleton<GameController>.Instance.allowUserInteraction)
		{
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(PreferencesManager.keyShortcutMove))
			{
				if (lastCommandCalled == onMoveCommand)
				{
					cancelMoveCommand();
				}
			}
			return;
		}
		// The branches form an else-if chain, so at most one shortcut is handled per frame.
		if (Input.GetKeyDown(KeyCode.Escape) && !isGUIOrBoxVisible())
		{
			onOptionsCommand();
		}
		else if (Input.GetKeyDown(KeyCode.Return))
		{
			if (isInfoBoxVisible())
			{
				infoBox.show(false);
			}
			else if (!isGUIVisible() && !isDebugConsoleVisible())
			{
				onNextPlayerButton();
			}
		}
		else if (PreferencesManager.debugConsoleAllowed && Input.GetKeyDown(PreferencesManager.debugKeyCode) && !isGUIOrBoxVisible())
		{
			onDebugCommand();
		}
		else if (Input.GetKeyDown(PreferencesManager.keyShortcutScreenshot))
		{
			// The screenshot name uses Time.time, so two captures taken in the same frame
			// overwrite each other. The HD capture renders at 4x resolution.
			Application.CaptureScreenshot("Capture_" + Time.time + ".png");
		}
		else if (Input.GetKeyDown(PreferencesManager.keyShortcutScreenshotHD))
		{
			Application.CaptureScreenshot("Capture_" + Time.time + ".png", 4);
		}
		else if (!isGUIOrBoxVisible() && !isDebugConsoleVisible())
		{
			// Each command shortcut fires only when its button is currently enabled. A shortcut
			// can never trigger a command the buttons would refuse.
			if (Input.GetKeyDown(PreferencesManager.keyShortcutBuild) && commands.commandBuildEnabled())
			{
				onBuildCommand();
			}
			else if (Input.GetKeyDown(PreferencesManager.keyShortcutEcoHelp) && commands.commandEcoHelpEnabled())
			{
				onEconomicHelpCommand();
			}
			else if (Input.GetKeyDown(PreferencesManager.keyShortcutFortify) && commands.commandFortifyEnabled())
			{
				onFortifyCommand();
			}
			else if (Input.GetKeyDown(PreferencesManager.keyShortcutInfoRegion) && commands.commandInfosEnabled())
			{
				onRegionInfosCommand();
			}
			else if (Input.GetKeyDown(PreferencesManager.keyShortcutMove) && commands.commandMoveEnabled())
			{
				onMoveCommand();
			}
			else if (Input.GetKeyDown(PreferencesManager.keyShortcutSpy) && commands.commandSpyEnabled())
			{
				onSpyCommand();
			}
			else if (Input.GetKeyDown(PreferencesManager.keyShortcutSubversion) && commands.commandSubversionEnabled())
			{
				onSubversionCommand();
			}
		}
	}

	/// <summary>
	/// Without a pending command, a click selects the origin region. With a pending command, a
	/// click picks that command's target.
	/// </summary>
	public void onClick(GameObject obj)
	{
		if (map == null) { return; }
		RegionView regView = map.getRegionViewTouched(UICamera.lastEventPosition);
		if (regView != null)
		{
			// check si la region est jouable
			if (!regView.region.playable || regView.region.type == RegionType.Sea)
			{
				regView = null;
			}
		}
		// si la selection n'est pas valide on annule les derniere selections
		if (regView == null && lastCommandCalled == null)
		{
			MonoSingleton<GameController>.Instance.regions.highlightAllRegions(false);
			resetCommandSelection();
			activeCommand(false);

			// on met a jour les infos du hud
			if (gameHUD != null)
			{
				gameHUD.updateHUDRegionInfos();
			}

			return;
		}
		// test de la validitee de la region pour la commande selectionne
		if (lastCommandCalled != null)
		{
			// la region est valide
			if (regView != null && regView.region.highlighted)
			{
				pRegionDestinationId = regView.region.id;
				MonoSingleton<GameController>.Instance.regions.highlightRegion(pRegionDestinationId, true);

				// on appelle la commande
				lastCommandCalled();
			}

			return;
		}
		// but aucune commande n'a ete choisit
		MonoSingleton<GameController>.Instance.regions.selectRegion(regView, true, true);
		pRegionOriginId = regView.region.id;

		// sound
		soundForRegionType(regView);

		// activation des boutons
		activeCommand(true);

		// on met a jour les infos du hud
		if (gameHUD != null)
		{
			gameHUD.updateHUDRegionInfos();
		}
	}

	public void onDoubleClick(GameObject obj)
	{
		if (!PreferencesManager.enableZoomAndFocusOnRegionViewOnDoubleClick) { return; }
		if (map != null)
		{
			RegionView regView = map.getRegionViewTouched(UICamera.lastEventPosition);
			if (regView != null)
			{
				map.focusOnRegionView(regView);
			}
		}
	}

	// Functions called @ OnClickEvent :

	public void onOptionsCommand()
	{
		if (isGUIOrBoxVisible() || !MonoSingleton<GameController>.Instance.allowUserInteraction) { return; }
		// on affiche l'interface de sauvegarde et chargement
		MonoSingleton<GameController>.Instance.showGameOptions();

		// on stop le timer
		pausePlayerTimer(true);
	}

	public void onDebugCommand()
	{
		activeCommand(true);

		if (debugConsole != null)
			debugConsole.show(true);
	}

	public void onBuildCommand()
	{
		// on met la commande de coté
		lastCommandCalled = onBuildCommand;
		activeCommand(true);

		MonoSingleton<GameController>.Instance.showGUIBuildForces();
	}

	/// <summary>
	/// This method runs in two phases. The first call, with only an origin set, lights the
	/// reachable regions and locks input. The second call comes from onClick once a highlighted
	/// destination is set, and it opens the move interface.
	/// </summary>
	public void onMoveCommand()
	{
		// si on a une region de destination valide
		if (pRegionDestinationId.valid() && pRegionDestinationId != pRegionOriginId)
		{
			if (map != null)
			{
				map.setHighlighted(false);
			}
			// on remet toutes les regions a false
			MonoSingleton<GameController>.Instance.regions.highlightAllRegions(false);
			// on cache les shadows
			MonoSingleton<GameController>.Instance.regions.shadowAllRegions(false);

			// 1/ on montre l'interface des units a déplacer
			MonoSingleton<GameController>.Instance.showGUIMoveForces();

			// 2/ on montre les lignes de connexions
			MonoSingleton<GameController>.Instance.regions.enableRegionConnectionsViewColliders(true);
			// Input is re-enabled here because the targeting phase below turned it off.
			MonoSingleton<GameController>.Instance.allowUserInteraction = true;
			commands.setUserInteractions(true);
			gameHUD.setUserInteractions(true);
		}
		else if (pRegionOriginId.valid())
		{
			if (map != null)
			{
				map.setHighlighted(true);
			}
			MonoSingleton<GameController>.Instance.regions.highlightAllRegions(false);
			MonoSingleton<GameController>.Instance.regions.shadowAllRegions(true);
			RegionView[] originViews = MonoSingleton<GameController>.Instance.regions.viewForRegion(pRegionOriginId.toRegion());
			// This assumes the origin region has at least one view.
			originViews[0].setSelected(true);
			MonoSingleton<GameController>.Instance.regions.highlightRegionConnections(pRegionOriginId, RegionConnectionType.AdjacentGround);
			// Regions holding navy can also target ground regions on other continents.
			if (pRegionOriginId.toRegion().unitTypePresent(UnitType.Navy))
				MonoSingleton<GameController>.Instance.regions.highlightRegionConnections(pRegionOriginId, RegionConnectionType.UnadjacentGroundOtherContinent);
			lastCommandCalled = onMoveCommand;
			activeCommand(false);
			MonoSingleton<GameController>.Instance.regions.enableRegionConnectionsViewColliders(false);
			// The map itself is left interactive while commands and HUD are locked. This way the
			// destination click still reaches onClick.
			MonoSingleton<GameController>.Instance.allowUserInteraction = false;
			commands.setUserInteractions(false);
			gameHUD.setUserInteractions(false);
		}
	}

	/// <summary>
	/// Undoes every change made by the move targeting phase. It clears the pending command and
	/// shows the buttons again.
	/// </summary>
	public void cancelMoveCommand()
	{
		if (map != null)
		{
			map.setHighlighted(false);
		}
		// on remet toutes les regions a false
		MonoSingleton<GameController>.Instance.regions.highlightAllRegions(false);
		// on cache les shadows
		MonoSingleton<GameController>.Instance.regions.shadowAllRegions(false);
		// on montre les lignes de connexions
		MonoSingleton<GameController>.Instance.regions.enableRegionConnectionsViewColliders(true);
		MonoSingleton<GameController>.Instance.allowUserInteraction = true;
		commands.setUserInteractions(true);
		gameHUD.setUserInteractions(true);

		lastCommandCalled = null;

		// on ré-active les commandes
		activeCommand(true);
	}

	public void onSpyCommand()
	{
		// on met la commande de coté
		lastCommandCalled = onSpyCommand;
		activeCommand(true);

		MonoSingleton<GameController>.Instance.showGUISpy();
	}

	public void onEconomicHelpCommand()
	{
		// on met la commande de coté
		lastCommandCalled = onEconomicHelpCommand;
		activeCommand(true);

		MonoSingleton<GameController>.Instance.showGUIEconomicHelp();
	}

	public void onSubversionCommand()
	{
		// on met la commande de coté
		lastCommandCalled = onSubversionCommand;
		activeCommand(true);

		MonoSingleton<GameController>.Instance.showGUISubversion();
	}

	public void onFortifyCommand()
	{
		// on met la commande de coté
		lastCommandCalled = onFortifyCommand;
		activeCommand(true);

		MonoSingleton<GameController>.Instance.showGUIFortify();
	}

	public void onRegionInfosCommand()
	{
		// on met la commande de coté
		lastCommandCalled = onRegionInfosCommand;
		activeCommand(true);

		MonoSingleton<GameController>.Instance.showGUIRegionInfos();
	}
	
	/// <summary>
	/// The war report records itself as the last command so that onInFrontEvent can start the turn
	/// timer once the report closes.
	/// </summary>
	public void onShowWarReport()
	{
		lastCommandCalled = onShowWarReport;
		MonoSingleton<GameController>.Instance.showGUIWarReport();
	}
	
	//---

	public void onNextPlayerButton()
	{
		if (MonoSingleton<GameController>.Instance.players != null && MonoSingleton<GameController>.Instance.players.current != null)
		{
			MonoSingleton<SoundManager>.Instance.playJingle(PreferencesManager.CMD_NextTurn);

			// end play
			pausePlayerTimer(true);
			
			// alert si il y a des armee en recrutement
			if(MonoSingleton<GameController>.Instance.players.current.orderCountLeft(UnitType.Army) > 0)
			{
				MonoSingleton<AlertManager>.Instance.alertEndTurnWithOrdersLeft(onOkBypassOrderLeftCount, onCancelBypassOrderLeftCount);
			}
			else
			{
				playerEndPlay();
			}
		}
	}
	
	protected void onOkBypassOrderLeftCount()
	{
		playerEndPlay();
	}
	
	protected void onCancelBypassOrderLeftCount()
	{
		pausePlayerTimer(false);
	}

	/// <summary>
	/// Starts the AI once, then polls isIAWorking every frame. The turn ends only after the AI
	/// reports it is done, so the AI may spread its work over several frames.
	/// </summary>
	protected IEnumerator executeAndWaitIAWatchDog()
	{
		bool executed = false;
		while (true)
		{
			if (!executed)
			{
				MonoSingleton<GameController>.Instance.players.current.playIA(MonoSingleton<GameController>.Instance.scenario);
				executed = true;
				yield return null;
			}
			else if (MonoSingleton<GameController>.Instance.players.current.isIAWorking())
			{
				yield return null;
			}
			else
			{
				playerEndPlay();
				yield break;
			}
		}
	}

	/// <summary>
	/// Ends the current player's turn. It clears all turn-specific map and HUD state before
	/// deciding between the next player and the end-of-round battles.
	/// </summary>
	protected void playerEndPlay()
	{
		// on passe en mode aucun input possible ?
		setUserInteractions(false);

		// on efface les flash infos events
		if (gameHUD.isFlashInfoWindowVisible())
		{
			gameHUD.setInfosEvent(null);
		}

		// on arrete la premier traitement d'overture
		updateConnectionViews(MonoSingleton<GameController>.Instance.players.current.nationId, RegionConnectionType.MoveConnection, false);
		showRegionsAnchors(RegionAnchorType.Unit, false);
		showRegionsAnchors(RegionAnchorType.EcoHelped, false);
		showRegionsAnchors(RegionAnchorType.Spied, false);
		MonoSingleton<GameController>.Instance.regions.highlightAllRegions(false);
		MonoSingleton<GameController>.Instance.regions.shadowAllRegions(false);

		if (map != null)
		{
			map.setHighlighted(false);
		}

		resetCommandSelection();
		if (gameHUD != null)
		{
			gameHUD.clearInfosEvents();
			gameHUD.showInfosEvents(false);
			gameHUD.updateHUDPlayerInfos(false);
			gameHUD.updateHUDRegionInfos();
		}
		MonoSingleton<GameController>.Instance.hideVisibleGUI();
		activeCommand(false);

		// When the round is over, the battle chain starts only after the pre-battle info box is
		// closed, through launchAnimations.
		if (MonoSingleton<GameController>.Instance.scenario.isEndTurn())
		{
			if (infoBox != null)
			{
				// on dit que le joueur a fini de jouer
				MonoSingleton<GameController>.Instance.players.current.playing = false;

				// on update les infos du hud
				if (gameHUD != null)
				{
					gameHUD.updateHUDNationFlags();
				}

				// on cache le timer
				showPlayerTimer(false, false);

				// on affiche l'info du bonus a appliquer
				infoBox.showPreBattleInfos(launchAnimations);
				MonoSingleton<SoundManager>.Instance.playJingle(PreferencesManager.COM_CombatRoundStart);
			}
		}
		else
		{
			onNextPlayerEvent();
		}
	}

	public void onNextPlayerEvent()
	{
		// The controller advances to the next player first, so every use of players.current below
		// refers to the new player.
		MonoSingleton<GameController>.Instance.onNextPlayerEvent();

		// on update les infos du hud
		if (gameHUD != null)
		{
			gameHUD.clearInfosEvents();
			gameHUD.updateHUDNationFlags();
			gameHUD.updateHUDInfos();
		}

		// on affiche l'info du bonus a appliquer
		if (infoBox != null && MonoSingleton<GameController>.Instance.players.current.playerType == PlayerType.Human)
		{
			// on dit que c'est au joueur a jouer
			MonoSingleton<GameController>.Instance.players.current.playing = true;

			// on remet le timer à 0
			if (gameHUD != null)
			{
				gameHUD.resetPlayerTimer();
			}
			infoBox.showNewPlayerTurnInfos(MonoSingleton<GameController>.Instance.players.current, playerBeginPlay);
			MonoSingleton<SoundManager>.Instance.playJingle(PreferencesManager.EVT_TurnStart);

			// Input is allowed while the new-turn box shows, so the player can dismiss it.
			setUserInteractions(true);
		}
		else
		{
			playerBeginPlay();
		}
	}
	
	/// <summary>
	/// Starts the current player's turn. Computer players are handed to the AI coroutine. Any other
	/// player type is skipped straight to the next player.
	/// </summary>
	protected void playerBeginPlay()
	{
		// on update la visibilite sur la map et les regions
		updateRegionsView();

		
		// on check si il reste des joueurs sinon c'est la fin
		if (MonoSingleton<GameController>.Instance.players.nbEliminatedPlayers == MonoSingleton<GameController>.Instance.players.count)
			MonoSingleton<GameController>.Instance.showMainMenu();

		//---
		// Stats
		if (PreferencesManager.enableStatsAndAchievements)
		{
			MonoSingleton<TallenorStatAndAchievementManager>.Instance.checkAchievementsOnPlayerBeginPlay(
				MonoSingleton<GameController>.Instance.scenario);
		}

		//--
		if (MonoSingleton<GameController>.Instance.players.current.playerType == PlayerType.Human)
		{
			// on update les infos sur la map
			updateRegionsAnchors();

			// on montre les lignes de connexions
			updateConnectionViews(MonoSingleton<GameController>.Instance.players.current.nationId, RegionConnectionType.MoveConnection, true);

			// on update les infos du hud et le timer
			if (gameHUD != null)
			{
				gameHUD.updateHUDPlayerInfos(true);
			}
			
			// online war report
			if (MonoSingleton<StatisticsManager>.Instance.nbBattle(MonoSingleton<GameController>.Instance.scenario.current.turnCount - 1, MonoSingleton<GameController>.Instance.players.current.id) > 0)
			{
				onShowWarReport();
				MonoSingleton<SoundManager>.Instance.playJingle(PreferencesManager.EVT_WarReportShow);
			}
			else
			{
				// le timer
				showPlayerTimer((MonoSingleton<GameController>.Instance.players.nbHumanPlayers > 1), true);
				MonoSingleton<SoundManager>.Instance.playJingle(PreferencesManager.EVT_TurnStart);
			}
			
			// on update les infos sur les Fla
			if (!MonoSingleton<GameController>.Instance.justLoadedGame)
			{
				updateFlashInfosREvents();
			}

			setUserInteractions(true);

			// on save si besoin
			if (MonoSingleton<GameController>.Instance.userProfile.autoSave
				&& MonoSingleton<GameController>.Instance.scenario.current.turnCount % PreferencesManager.turnBetweenAutoSave == 0)
			{
				gameHUD.showAutoSave(true);
				MonoSingleton<GameController>.Instance.autoSave(false);
				gameHUD.showAutoSave(false);
			}
		}
		else if (MonoSingleton<GameController>.Instance.players.current.playerType == PlayerType.Computer)
		{
			//On attend la fin de l'exec IA avant de jouer
			StartCoroutine(executeAndWaitIAWatchDog());
		}
		// Batard
		else
		{
			onNextPlayerEvent();
		}
	}

	/// <summary>
	/// turnEndedEvent runs here only when animations are off. With animations on, launchAnimations
	/// already ran it, so the turn is never resolved twice.
	/// </summary>
	protected void onEndTurn()
	{
		//---
		// Animations ?
		if (!MonoSingleton<GameController>.Instance.userProfile.enableAnimations)
		{
			// 1/ on lance la procedure de fin de tour
			MonoSingleton<GameController>.Instance.turnEndedEvent();
		}

		// 2/ on update les joueurs elimines
		updateEliminatedPlayers();

		// 3/ on check si le score de la partie est atteint ou fin du scenario
		if (MonoSingleton<GameController>.Instance.scenario.hasAWinner(MonoSingleton<GameController>.Instance.scenario.current.winningScore)!=null)
			endGame();
	}
	
	protected void endGame()
	{
		setUserInteractions(true);

		// on attend et on affiche la page des score
		MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.EVT_RankScreenShow);

		MonoSingleton<GameController>.Instance.endGame();
	}

	protected void launchAnimations()
	{
		// on passe en mode aucun input possible ?
		setUserInteractions(false);

		// utilisation des animations ou pas
		if (MonoSingleton<GameController>.Instance.userProfile.enableAnimations)
		{
			// 1/ on lance la procedure de fin de tour
			MonoSingleton<GameController>.Instance.turnEndedEvent();

			// 2/ on lance les animations
			if (!Input.GetKey(PreferencesManager.keyShortcutJumpAnimations))
			{
				MonoSingleton<AnimationManager>.Instance.startAnimations(onEndAnimations);
			}
			else
			{
				// dans le case c'est deja réglé via le end turn event
				onEndAnimations();
			}
		}
		else
		{
			onEndAnimations();
		}
	}

	/// <summary>
	/// Callback on finished animations
	/// </summary>
	protected void onEndAnimations()
	{
		//-- Les regions TOURNENT ------------

		// Time Scale reset... au cas ou des vitesses de navires ou autres aurait ete modifies...
		Time.timeScale = 1.0f;

		// end turn procedure
		onEndTurn();
		onNextPlayerEvent();
	}

	/// <summary>
	/// Player timer.
	/// </summary>
	protected void showPlayerTimer(bool show = true, bool startOnShow = false)
	{
		if (gameHUD == null) { return; }
		gameHUD.showPlayerTimer(show, startOnShow);
		// The callback is set again on every call, so a timer shown later still ends the turn when
		// it expires.
		gameHUD.setPlayerTimerCallback(onEndPlayerTimer);
	}

	protected void onEndPlayerTimer()
	{
		MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.EVT_TimeOver);
		// When the timer runs out, the turn ends directly, without the orders-left confirmation.
		playerEndPlay();
	}
	protected void pausePlayerTimer(bool pausePlayerTimer = true)
	{
		if (gameHUD == null) { return; }
		gameHUD.setPlayerPaused(pausePlayerTimer);
	}
	//---

	//---test de la destruction du joueur...
	public void updateEliminatedPlayers()
	{
		int n = 0;
		RegionId[] regions = null;
		Player[] humanPlayers = null;
		//---
		Player player = null;

		int nbPlayers = MonoSingleton<GameController>.Instance.players.count;
		for (int i = 0; i < nbPlayers; ++i)
		{
			player = MonoSingleton<GameController>.Instance.players.playerAtIndex(i);
			// s'il est elimine ou innactif on check pas
			if (player == null || player.eliminated) { continue; }
			// si aucune region n'est presente on l'elimine
			regions = MonoSingleton<GameController>.Instance.regions.regionsForNation(player.nationId);
			if (regions == null || regions.Length == 0)
			{
				player.eliminate();
				MonoSingleton<TallenorFlashInfoManager>.Instance.clear(player.id);

				// si l'utilisateur n'est pas eliminé on affiche un message
				humanPlayers = MonoSingleton<GameController>.Instance.players.humanPlayerList;
				n = (humanPlayers == null) ? 0 : humanPlayers.Length;
				for (int j = 0; j < n; ++j)
				{
					if (humanPlayers[j] != player && !humanPlayers[j].eliminated)
					{
						TallenorFlashInfoNationEliminated f = new TallenorFlashInfoNationEliminated(MonoSingleton<GameController>.Instance.scenario.turnCount);
						f.nationEliminated = player.nationId;
						MonoSingleton<TallenorFlashInfoManager>.Instance.addFlashInfo(humanPlayers[j].id, f);
					}
				}
			}
		}		// on check si il reste des joueurs sinon c'est la fin
		if (MonoSingleton<GameController>.Instance.players.nbEliminatedPlayers == MonoSingleton<GameController>.Instance.players.count)
			MonoSingleton<GameController>.Instance.showMainMenu();
	}

	/// <summary>
	/// This has no null checks, so commands, gameHUD and map must all be assigned.
	/// </summary>
	public void setUserInteractions(bool allowed)
	{
		MonoSingleton<GameController>.Instance.allowUserInteraction = allowed;
		// les commandes
		commands.setUserInteractions(allowed);
		// le hud
		gameHUD.setUserInteractions(allowed);
		// la map
		map.setUserInteractions(allowed);
	}

	//---

	private void activeCommand(bool activate)
	{
		if (commands != null)
		{
			commands.show(activate);
		}
	}

	private bool commandIsActive()
	{
		if (commands != null)
		{
			return !commands.hidden;
		}
		return false;
	}

	private void resetCommandSelection()
	{
		// on vide les regions
		pRegionDestinationId = TallenorId.noID;
		pRegionOriginId = TallenorId.noID;
		lastCommandCalled = null;
		MonoSingleton<GameController>.Instance.regions.unselectAllRegions();
	}

	//---

	protected void updateConnectionViews(NationId nationId, RegionConnectionType connectionType, bool show)
	{
		if (map != null)
		{
			map.updateConnectionViews(nationId, connectionType, show);
		}
	}

	protected void updateRegionsAnchors()
	{
		if (map != null)
		{
			map.updateRegionsAnchors();
		}
	}

	protected void updateRegionsView()
	{
		if (map != null)
		{
			map.updateRegionsView();
		}
	}

	protected void showRegionsAnchors(RegionAnchorType type, bool show = true)
	{
		if (map != null)
		{
			map.showRegionsAnchors(type, show);
		}
	}

	protected void soundForRegionType(RegionView regView)
	{
		if (regView == null) 
			return;
		Region regData = regView.region;
		if (regData != null)
		{
			// capitale ou centre de supply
			if (regData.supplyCenter)
			{
				MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.REG_SupplyCenterOvertone);
			}  
			// type, on peut aussi associer un son au batiment qui y est present..
			else if (regData.isIsland())
			{
				MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.REG_Island);
			}
			else if (regData.landType == RegionLandType.Mountain)
			{
				MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.REG_Mountain);
			}  
			else if (regData.landType == RegionLandType.Desert)
			{
				MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.REG_Savanah);
			}  
			else if (regData.landType == RegionLandType.Forest)
			{
				MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.REG_Forest);
			}  
			else if (regData.landType == RegionLandType.Jungle)
			{
				MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.REG_Jungle);
			}  
			else if (regData.landType == RegionLandType.Plain)
			{
				MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.REG_Desert);
			}  
			else if (regData.landType == RegionLandType.Water)
			{
				MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.REG_Sea_Storm);
			}  
		}
	}
	
	protected bool isGUIOrBoxVisible()
	{
		return (MonoSingleton<GameController>.Instance.sceneLoader != null && MonoSingleton<GameController>.Instance.sceneLoader.visibleSceneIsGUI()) || 
				(infoBox != null && infoBox.isVisible);
	}

	protected bool isGUIVisible()
	{
		// Unlike isGUIOrBoxVisible, this also counts the random-events window and ignores the info
		// box.
		return ((MonoSingleton<GameController>.Instance.sceneLoader != null && MonoSingleton<GameController>.Instance.sceneLoader.visibleSceneIsGUI()) || 
				isInfoREventsVisible());
	}

	protected bool isInfoBoxVisible()
	{
		return (infoBox != null && infoBox.isVisible);
	}
	
	protected bool isInfoREventsVisible()
	{
		return gameHUD.infosEventVisible;
	}
	
	protected bool isDebugConsoleVisible()
	{
		return (debugConsole != null && debugConsole.isVisible);
	}

	protected void updateFlashInfosREvents()
	{
		MonoSingleton<TallenorFlashInfoManager>.Instance.updateFlashInfos(MonoSingleton<GameController>.Instance.scenario);
		
		// on check les eventes random et new de scenario
		TallenorFlashInfo[] infosTab = MonoSingleton<TallenorFlashInfoManager>.Instance.infosEventsNotShownForPlayer(MonoSingleton<GameController>.Instance.players.current.id, true);
		if (infosTab != null && infosTab.Length > 0)
		{
			gameHUD.setInfosEvent(infosTab);
			gameHUD.showInfosEvents(true);
			MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.EVT_RandomEventShow);
		}
	}
	
	/// <summary>
	/// Handles the return to the play screen from an overlay. It first resumes a paused game, and
	/// otherwise completes the command that was waiting.
	/// </summary>
	public void onInFrontEvent()
	{
		if (gameHUD != null)
		{
			gameHUD.updateHUDInfos();
		}
		
		// on recheck le timer du joueur
		if( MonoSingleton<GameController>.Instance.pausedGame)
		{
			MonoSingleton<GameController>.Instance.resume();
			// With one human player the timer is hidden on resume instead of unpaused. An AI turn
			// is restarted from playerBeginPlay.
			if (MonoSingleton<GameController>.Instance.players.nbHumanPlayers <= 1)
			{
				showPlayerTimer(false,false);
			}
			else 
			{
				pausePlayerTimer(false);
			}

			// si IA on relance
			if (MonoSingleton<GameController>.Instance.players.current.playerType == PlayerType.Computer)
			{
				playerBeginPlay();
			}
			return;
		}

		// cas du move une fois la reprise on remet la partie où on devait la remettre
		// et on peut de nouveau taper avec la souris
		if (lastCommandCalled == onMoveCommand && pRegionOriginId.valid())
		{
			// After a move is confirmed, the origin stays selected so another move can start from
			// it, and only the destination is cleared.
			RegionView[] originViews = MonoSingleton<GameController>.Instance.regions.viewForRegion(pRegionOriginId.toRegion());
			MonoSingleton<GameController>.Instance.regions.selectRegion(originViews[0], true, true);
			// on reset la destination
			pRegionDestinationId = TallenorId.noID;

			if (PreferencesManager.enableStatsAndAchievements)
			{
				MonoSingleton<TallenorStatAndAchievementManager>.Instance.checkAchievementsOnMoveCommandValidated(
					MonoSingleton<GameController>.Instance.scenario);
			}
		}
		else if (lastCommandCalled == onShowWarReport)
		{
			showPlayerTimer((MonoSingleton<GameController>.Instance.players.nbHumanPlayers > 1), true);
			MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.COM_CombatRoundEnd);
		}
		else if (lastCommandCalled == onBuildCommand)
		{
			// on enregistre les achievements sur cette commande
			if (PreferencesManager.enableStatsAndAchievements)
			{
				MonoSingleton<TallenorStatAndAchievementManager>.Instance.checkAchievementsOnBuildCommandValidated(
					MonoSingleton<GameController>.Instance.scenario);
			}
		}
		else if (lastCommandCalled == onSubversionCommand)
		{
			// on enregistre les achievements sur cette commande
			if (PreferencesManager.enableStatsAndAchievements)
			{
				MonoSingleton<TallenorStatAndAchievementManager>.Instance.checkAchievementsOnSubvertCommandValidated(
					MonoSingleton<GameController>.Instance.scenario);
			}
		}

		// on remet les commandes visible
		activeCommand(true);

		// pour mettre à jour les infos en temps réel
		if (gameHUD != null)
		{
			gameHUD.updateHUDPlayerInfos(true);
			gameHUD.updateHUDRegionInfos();
		}

		// The pending command is cleared only after the branches above have read it.
		lastCommandCalled = null;
		// Commands taken mid-turn can remove a nation's last region, so eliminations and the
		// winner are checked right away.
		updateEliminatedPlayers();
		// on test avec la proportion
		if (MonoSingleton<GameController>.Instance.scenario.hasAWinner(MonoSingleton<GameController>.Instance.scenario.current.winningScore) != null)
			endGame();
	}
}
