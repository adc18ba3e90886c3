/*
 * Builds the game scene and the windows shown over it, object by object, and sets every script
 * field the way an inspector would. Each builder makes a root, adds the root's script, and creates
 * the children through the Build helpers. It wires buttons to that script's methods and hands the
 * root to Done as its last step, so every field is assigned before Done. Row prefabs come from
 * Build.Prefab and sit under the inactive asset holder, so their scripts stay dormant. The helpers
 * Tooltip, CloseWindowButton, InfosEventWindowObject and SpyRate are shared by several windows.
 * sNations fixes the HUD flag order.
 */
using System;
using UnityEngine;

/// <summary>
/// The game scene (map, commands, HUD, info box, debug console) and the windows shown over it.
/// </summary>
static partial class Scenes
{
	/// <summary>
	/// The order matters: index i here is mapped to nationEn through nationRu below. Its length (6)
	/// sets the number of HUD flags, and the war table uses it minus one.
	/// </summary>
	static readonly string[] sNations = { "En", "De", "Fr", "Us", "Jp", "Ru" };

	static GameObject Game()
	{
		GameObject root = Root(SceneUtil.game);
		// GameScene is added before anything else because its handler methods (onMoveCommand and
		// the rest) are passed below as button callbacks, bound to this instance.
		GameScene scene = root.AddComponent<GameScene>();
		scene.map = MapObject(root);
		scene.filterMap = Build.Texture(root, "FilterMap");
		// Commands and Hud take the scene only to bind their buttons to its handlers.
		scene.commands = Commands(root, scene);
		scene.gameHUD = Hud(root, scene);
		scene.infoBox = InfoBoxObject(root);
		scene.debugConsole = DebugConsole(root);

		// Each tooltip field gets the TallenorGUITooltip added onto the matching command button's
		// own object.
		GameSceneStaticTooltipStrings tooltips = root.AddComponent<GameSceneStaticTooltipStrings>();
		tooltips.moveCommand = Tooltip(scene.commands.move);
		tooltips.buildCommand = Tooltip(scene.commands.build);
		tooltips.spyCommand = Tooltip(scene.commands.spy);
		tooltips.ecoHelpCommand = Tooltip(scene.commands.ecoHelp);
		tooltips.fortifyCommand = Tooltip(scene.commands.fortify);
		tooltips.subversionCommand = Tooltip(scene.commands.subversion);
		tooltips.infosCommand = Tooltip(scene.commands.infos);
		// The Options button is not kept on the scene; it is reachable only through this tooltip
		// field.
		tooltips.options = Tooltip(Build.Button(root, "Options", scene.onOptionsCommand));
		TooltipObject(root);
		return Done(root);
	}

	/// <summary>
	/// Adds the tooltip to the object that carries c, so a button, sprite, label or slider and its
	/// tooltip share one GameObject. This works for any Component passed in.
	/// </summary>
	static TallenorGUITooltip Tooltip(Component c)
	{
		return c.gameObject.AddComponent<TallenorGUITooltip>();
	}

	// The map: its collider takes the clicks, its camera (named as the arrows look it up) shows
	// screen points at the same map coordinates (the point (x, y) of the screen is the point (x, y)
	// of the map).
	static Map MapObject(GameObject root)
	{
		Map map = Build.Add<Map>(root, "Map");
		// The 100000 by 100000 box is far larger than any screen, so a click anywhere the map is
		// visible lands on its collider.
		map.gameObject.AddComponent<BoxCollider>().size = new Vector3(100000f, 100000f, 1f);
		map.mapCamera = Build.Add<Camera>(root, "2D Camera");
		// An orthographic size of half the screen height makes one world unit one pixel. For
		// example, a 1080-pixel screen gives 540.
		map.mapCamera.orthographicSize = Screen.height / 2f;
		// Centring the camera on half the width and height makes screen (0,0) land on world (0,0).
		// For example, 1920x1080 gives (960, 540, -10). The values are read once at build time.
		map.mapCamera.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -10f);
		map.regionMaterial = new Material { name = "RegionMaterial" };
		map.highlightFilter = Build.Texture(root, "HighlightFilter").gameObject;
		// The highlight filter starts hidden.
		map.highlightFilter.SetActive(false);
		return map;
	}

	// The command buttons of the selected region, and the layouts for 1 to 7 buttons.
	static GamePhaseCommands Commands(GameObject root, GameScene scene)
	{
		GamePhaseCommands commands = Build.Add<GamePhaseCommands>(root, "Commands");
		commands.move = Build.Button(commands, "Move", scene.onMoveCommand);
		commands.build = Build.Button(commands, "Build", scene.onBuildCommand);
		commands.spy = Build.Button(commands, "Spy", scene.onSpyCommand);
		commands.ecoHelp = Build.Button(commands, "EcoHelp", scene.onEconomicHelpCommand);
		commands.fortify = Build.Button(commands, "Fortify", scene.onFortifyCommand);
		commands.subversion = Build.Button(commands, "Subversion", scene.onSubversionCommand);
		commands.infos = Build.Button(commands, "Infos", scene.onRegionInfosCommand);
		// Seven layouts: layout i+1 has i+1 places spaced 80 units apart on x. For example,
		// Layout3 holds Place1 to Place3 at x 0, 80 and 160, which makes 28 place objects in all.
		commands.positionGizmos = new GameObject[7];
		for (int i = 0; i < commands.positionGizmos.Length; i++)
		{
			commands.positionGizmos[i] = Build.Obj(commands, "Layout" + (i + 1));
			for (int j = 0; j <= i; j++)
			{
				Build.Obj(commands.positionGizmos[i], "Place" + (j + 1)).transform.localPosition = new Vector3(j * 80f, 0f, 0f);
			}
		}
		return commands;
	}

	static HUD Hud(GameObject root, GameScene scene)
	{
		HUD hud = Build.Add<HUD>(root, "HUD");
		hud.yearLabel = Build.Label(hud, "Year");
		hud.treasuryLabel = Build.Label(hud, "Treasury");
		hud.scoreLabel = Build.Label(hud, "Score");
		hud.movementLeftLabel = Build.Label(hud, "MovesLeft");
		hud.endTurnButton = Build.Button(hud, "EndTurn", scene.onNextPlayerButton);
		// EndTurnButton sits on the same object as the UIButton that Build.Button made.
		hud.endTurnButton.gameObject.AddComponent<EndTurnButton>();
		// The autosave marker is stored as its GameObject, with "AutoSave" as its text.
		hud.autosave = Build.Label(hud, "AutoSaving", "AutoSave").gameObject;
		// The debug console button is not stored; its only link is the onDebugCommand callback.
		Build.Button(hud, "DebugConsoleButton", scene.onDebugCommand);

		HUDSeasons seasons = Build.Add<HUDSeasons>(hud, "Seasons");
		// targets holds one "Season" sprite. The four season sprites are separate children whose
		// spriteName is set by SeasonSprite.
		seasons.targets = new[] { Build.Sprite(seasons, "Season", "Atlas_HUD") };
		seasons.spring = SeasonSprite(seasons, "Spring");
		seasons.summer = SeasonSprite(seasons, "Summer");
		seasons.autumn = SeasonSprite(seasons, "Autumn");
		seasons.winter = SeasonSprite(seasons, "Winter");
		hud.seasonsRoot = seasons;

		// a flag a nation: the playing one opens the nation's infos, the others the war table
		HUDNations nations = Build.Add<HUDNations>(hud, "Nations");
		// One flag per entry of sNations, in the same order. Each flag has a clickable selected
		// sprite, a clickable unselected sprite and a plain disabled sprite.
		HUDNation[] flags = new HUDNation[sNations.Length];
		for (int i = 0; i < sNations.Length; i++)
		{
			string name = "Nation" + sNations[i];
			HUDNation flag = Build.Add<HUDNation>(nations, name);
			// Clickable returns the flag script. GetComponent then fetches the UISprite that
			// Clickable created on that same object.
			flag.selectedSprite = Build.Clickable<SelectedHUDNationFlag>(flag, name + "Selected", "Atlas_HUD").GetComponent<UISprite>();
			flag.unselectedSprite = Build.Clickable<UnselectedHUDNationFlag>(flag, name + "Unselected", "Atlas_HUD").GetComponent<UISprite>();
			flag.disabledSprite = Build.Sprite(flag, name + "Disabled", "Atlas_HUD");
			flags[i] = flag;
		}
		// These indices rely on the order of sNations: 0 is En and 5 is Ru.
		nations.nationEn = flags[0];
		nations.nationDe = flags[1];
		nations.nationFr = flags[2];
		nations.nationUs = flags[3];
		nations.nationJp = flags[4];
		nations.nationRu = flags[5];
		// The current-nation widget has seven sprites: the six nations plus "Un".
		HUDCurrentNation current = Build.Add<HUDCurrentNation>(nations, "CurrentNation");
		current.En = Build.Sprite(current, "CurrentEn", "Atlas_HUD");
		current.De = Build.Sprite(current, "CurrentDe", "Atlas_HUD");
		current.Fr = Build.Sprite(current, "CurrentFr", "Atlas_HUD");
		current.Us = Build.Sprite(current, "CurrentUs", "Atlas_HUD");
		current.Jp = Build.Sprite(current, "CurrentJp", "Atlas_HUD");
		current.Ru = Build.Sprite(current, "CurrentRu", "Atlas_HUD");
		current.Un = Build.Sprite(current, "CurrentUn", "Atlas_HUD");
		nations.currentNation = current;
		hud.nationsRoot = nations;

		HUDInfosEvents infosEvents = Build.Add<HUDInfosEvents>(hud, "InfosEvents");
		// The vertical UIGrid stacks the event entries one under another.
		infosEvents.gameObject.AddComponent<UIGrid>().arrangement = UIGrid.Arrangement.Vertical;
		// The description window is parented to the scene root, not to the HUD, even though the
		// HUD widget holds it.
		infosEvents.descriptionWindow = InfosEventWindowObject(root, "InfosEventWindow");
		hud.infosEventWidget = infosEvents;

		HUDRegionInfos region = Build.Add<HUDRegionInfos>(hud, "RegionInfos");
		region.regionName = Build.Label(region, "RegionName");
		region.regionArmy = Build.Label(region, "RegionArmy");
		region.regionNavy = Build.Label(region, "RegionNavy");
		region.regionIncome = Build.Label(region, "RegionIncome");
		region.regionPV = Build.Label(region, "RegionPV");
		region.regionLandTypeSprite = Build.Sprite(region, "RegionLandType", "Atlas_HUD");
		region.regionPVSprite = Build.Sprite(region, "RegionPVIcon", "Atlas_HUD");
		region.regionNationFlag = Build.Sprite(region, "RegionNationFlag", "Atlas_HUD");
		// RegionsInfosPanel shares the region object, and its tweeningPanel is an empty child.
		region.gameObject.AddComponent<RegionsInfosPanel>().tweeningPanel = Build.Obj(region, "RegionInfosBackground");
		hud.regionInfos = region;

		hud.playerTimer = Build.Add<PlayerTimer>(hud, "PlayerTimer");
		hud.playerTimer.background = Build.Sprite(hud.playerTimer, "TimerBackground", "Atlas_HUD");

		HUDAchievementEvent achievement = Build.Clickable<HUDAchievementEvent>(hud, "AchievementEvent", "Atlas_HUD");
		achievement.titleLabel = Build.Label(achievement, "AchievementTitle");
		achievement.infosLabel = Build.Label(achievement, "AchievementInfos");
		return hud;
	}

	static UISprite SeasonSprite(Component parent, string season)
	{
		// The sprite name is built from the season, e.g. "HUD_Season_Spring".
		UISprite sprite = Build.Sprite(parent, season, "Atlas_HUD");
		sprite.spriteName = "HUD_Season_" + season;
		return sprite;
	}

	// The window of a flash info: its title, text and pictures, closed by a click.
	static InfosEventWindow InfosEventWindowObject(GameObject parent, string name)
	{
		// Child names are prefixed with the window's name, so the two copies built in this class
		// get distinct names, e.g. "FlashInfoWindowTitle".
		InfosEventWindow window = Build.Add<InfosEventWindow>(parent, name);
		window.title = Build.Label(window, name + "Title");
		window.description = Build.Label(window, name + "Description");
		window.closeLabel = Build.Label(window, name + "CloseLabel");
		window.backgroundMainImage = Build.Texture(window, name + "Background");
		window.foregroundMainImage = Build.Texture(window, name + "Foreground");
		// The close button is not stored; the window reaches it only through its close callback.
		Build.Button(window, name + "Close", window.close);
		return window;
	}

	// The message box of a turn's start and of the battles: a click, or Return, closes it.
	static InfoBox InfoBoxObject(GameObject root)
	{
		// The InfoBox script sits on a sprite with a collider, so the whole box takes the click.
		// The sprite uses the default GUI atlas.
		InfoBox box = Build.Clickable<InfoBox>(root, "InfoBox");
		box.titleLabel = Build.Label(box, "InfoBoxTitle");
		box.messageLabel = Build.Label(box, "InfoBoxMessage");
		box.closeLabel = Build.Label(box, "InfoBoxClose");
		box.nationFlag = Build.Sprite(box, "InfoBoxFlag");
		return box;
	}

	// The debug console, hidden until its key: the command field, the output, and the panel of
	// fields that the region and nation commands start from.
	static DebugCommand DebugConsole(GameObject root)
	{
		DebugCommand console = Build.Add<DebugCommand>(root, "DebugConsole");
		// The console is deactivated before its children exist. When the scene root is activated,
		// the console therefore stays inactive, and its scripts do not wake until it is shown.
		console.gameObject.SetActive(false);
		console.inputCommand = Build.Add<UIInput>(console, "DebugInput");
		console.inputCommand.label = Build.Label(console.inputCommand, "DebugInputLabel");
		console.outputCommand = Build.Label(console, "DebugOutput");
		console.scrollView = Build.Add<UIScrollView>(console, "DebugScrollView");
		Build.Button(console, "DebugClose", console.onClose);

		GameObject panel = Build.Add<DebugMenu>(console, "DebugMenu").gameObject;
		// Scans DebugMenu's assembly for MonoBehaviour types whose name starts with "InitDebug".
		// Each one gets a child of the menu, named without that prefix, e.g. InitDebugNationList
		// becomes NationList. The child order follows GetTypes.
		foreach (Type type in typeof(DebugMenu).Assembly.GetTypes())
		{
			if (!type.Name.StartsWith("InitDebug") || !typeof(MonoBehaviour).IsAssignableFrom(type))
			{
				continue;
			}
			GameObject field = Build.Obj(panel, type.Name.Substring("InitDebug".Length));
			// The tests run in order. A name containing "CheckBox" anywhere wins, so
			// InitDebugCheckBoxList becomes a toggle, not a list. Then a "List" suffix gives a
			// popup list, a "Label" suffix gives a label, and any other name gives an input field.
			if (type.Name.Contains("CheckBox"))
			{
				field.AddComponent<BoxCollider>();
				field.AddComponent<UIToggle>();
				field.AddComponent<UIButton>();
			}
			else if (type.Name.EndsWith("List"))
			{
				field.AddComponent<UIPopupList>();
				field.AddComponent<UIButton>();
			}
			else if (type.Name.EndsWith("Label"))
			{
				field.AddComponent<UILabel>();
			}
			else
			{
				field.AddComponent<UIInput>();
			}
			// The found type is added last, on the same object as the NGUI widget chosen above.
			field.AddComponent(type);
		}
		return console;
	}

	// A window over the game whose script is not in the sources: its title and the close button.
	static GameObject Window(string name)
	{
		GameObject root = Root(name);
		// The first six characters of name are cut off without checking them. For example,
		// "S_GUI_Options" gives "Options". A name shorter than six characters makes Substring
		// throw.
		Build.Label(root, "Title", name.Substring("S_GUI_".Length));
		CloseWindowButton(root, null);
		return Done(root);
	}

	// The close button of a window; Escape presses it too.
	static void CloseWindowButton(GameObject root, EventDelegate.Callback onClick)
	{
		// Passing null gives a clickable ApplySceneButton with no UIButton. A callback gives a
		// UIButton bound to it instead.
		GameObject close = onClick == null ? Build.Clickable<ApplySceneButton>(root, "Close").gameObject : Build.Button(root, "Close", onClick).gameObject;
		close.AddComponent<CloseGUITooltip>();
		// Both kinds of close button get the same tooltip and key binding.
		close.AddComponent<BindKeysOnClickButton>().callIfGUIOnScreen = true;
	}

	static GameObject BuildForces()
	{
		GameObject root = Root(SceneUtil.guiBuildForces);
		// Panel adds the UIPanel and a disabled TweenAlpha from 0 to 1, which the window's script
		// can play.
		Build.Panel(root);
		GUIBuildForces gui = root.AddComponent<GUIBuildForces>();
		gui.regionNameValue = Build.Label(root, "RegionName");
		gui.regionTheaterValue = Build.Label(root, "RegionTheater");
		gui.regionNationFlag = Build.Sprite(root, "RegionNationFlag");
		gui.playerTreasury = Build.Label(root, "TreasuryTitle");
		gui.playerTreasuryValue = Build.Label(root, "Treasury");
		gui.spentTreasuryValue = Build.Label(root, "Spent");
		gui.armyStrenghtValue = Build.Label(root, "ArmyStrength");
		gui.navyStrenghtValue = Build.Label(root, "NavyStrength");
		gui.armyOldStrenghtValue = Build.Label(root, "ArmyLifePoints");
		gui.navyOldStrenghtValue = Build.Label(root, "NavyLifePoints");
		gui.armyCostValue = Build.Label(root, "ArmyCost");
		gui.navyCostValue = Build.Label(root, "NavyCost");
		gui.armySliderValue = Build.Label(root, "ArmyToBuild");
		gui.navySliderValue = Build.Label(root, "NavyToBuild");
		// Each slider's value is set to 0 before its onChange callback is attached.
		gui.armySlider = Build.Slider(root, "ArmySlider", 0f, gui.onArmySliderValueChange);
		gui.navySlider = Build.Slider(root, "NavySlider", 0f, gui.onNavySliderValueChange);
		root.AddComponent<GUIBuildForcesStrings>().treasurySpent = Build.Label(root, "SpentTitle");

		GUIBuildForcesTooltipStrings tooltips = root.AddComponent<GUIBuildForcesTooltipStrings>();
		tooltips.commandIcon = Tooltip(Build.Sprite(root, "CommandIcon"));
		tooltips.buildForcesButton = Tooltip(Build.Button(root, "Validate", gui.onValidate));
		// These tooltips go onto widgets that already exist, so each of those objects carries both
		// the widget and its tooltip.
		tooltips.armyStrenghtCurrentValue = Tooltip(gui.armyStrenghtValue);
		tooltips.armyCost = Tooltip(gui.armyCostValue);
		tooltips.armyToBuild = Tooltip(gui.armySlider);
		tooltips.navyStrenghtCurrentValue = Tooltip(gui.navyStrenghtValue);
		tooltips.navyCost = Tooltip(gui.navyCostValue);
		tooltips.navyToBuild = Tooltip(gui.navySlider);
		Build.Button(root, "Help", gui.onShowHelpAlert).gameObject.AddComponent<HelpButtonGUITooltip>();
		// Closing runs the window's fadeOut rather than a scene change.
		CloseWindowButton(root, gui.fadeOut);
		return Done(root);
	}

	static GameObject RegionInfos()
	{
		GameObject root = Root(SceneUtil.guiRegionInfos);
		Build.Panel(root);
		GUIRegionInfos gui = root.AddComponent<GUIRegionInfos>();
		gui.regionName = Build.Label(root, "RegionName");
		gui.regionNationFlag = Build.Sprite(root, "RegionNationFlag");
		gui.regionTheater = Build.Label(root, "Theater");
		gui.regionTheaterBonusLabel = Build.Label(root, "TheaterBonus");
		gui.regionTheaterBonusSprite = Build.Sprite(root, "TheaterBonusIcon");
		gui.regionPV = Build.Label(root, "PV");
		gui.regionIncome = Build.Label(root, "Income");
		// Army, navy and income each get their own SpyRate row beside the value they describe.
		gui.incomeSpyRate = SpyRate(root, "IncomeSpyRate");
		gui.regionEconomicRank = Build.Label(root, "EconomicRank");
		gui.regionMilitaryRank = Build.Label(root, "MilitaryRank");
		gui.regionUnitsArmy = Build.Label(root, "Army");
		gui.armySpyRate = SpyRate(root, "ArmySpyRate");
		gui.regionUnitsNavy = Build.Label(root, "Navy");
		gui.navySpyRate = SpyRate(root, "NavySpyRate");
		gui.regionLandTypeLabel = Build.Label(root, "LandType");
		gui.regionLandTypeSprite = Build.Sprite(root, "LandTypeIcon");
		gui.regionPortLabel = Build.Label(root, "Port");
		gui.regionPort = Build.Sprite(root, "PortIcon");
		gui.regionCity = Build.Sprite(root, "CityIcon");
		gui.regionSupplyCenterIncomeLabel = Build.Label(root, "SupplyCenterIncome");
		gui.regionSupplyCenterIncome = Build.Sprite(root, "SupplyCenterIncomeIcon");
		gui.regionSupplyCenterDefenseLabel = Build.Label(root, "SupplyCenterDefense");
		gui.regionSupplyCenterDefense = Build.Sprite(root, "SupplyCenterDefenseIcon");
		gui.regionFortifiedLabel = Build.Label(root, "Fortified");
		gui.regionFortified = Build.Sprite(root, "FortifiedIcon");
		gui.regionEcoHelpedCashAmountLabel = Build.Label(root, "EcoHelpCash");
		gui.regionEcoHelpedCashAmountSprite = Build.Sprite(root, "EcoHelpCashIcon");
		gui.regionEcoHelpedUnitAmountLabel = Build.Label(root, "EcoHelpUnits");
		gui.regionEcoHelpedUnitAmountSprite = Build.Sprite(root, "EcoHelpUnitsIcon");

		GUIRegionInfosStrings strings = root.AddComponent<GUIRegionInfosStrings>();
		strings.title = Build.Label(root, "Title");
		strings.EconomyLabel = Build.Label(root, "EconomyTitle");
		strings.MilitaryLabel = Build.Label(root, "MilitaryTitle");
		// The help button has no stored field; HelpButtonGUITooltip is added beside its UIButton.
		Build.Button(root, "Help", gui.onShowHelpAlert).gameObject.AddComponent<HelpButtonGUITooltip>();
		CloseWindowButton(root, gui.fadeOut);
		return Done(root);
	}

	// The accuracy of spied values: a row of copies of its sprite.
	static TallenorRate SpyRate(GameObject root, string name)
	{
		// The sprite, the grid and TallenorRate share one object, so the rate's sprite is also the
		// grid's first cell.
		UISprite sprite = Build.Sprite(root, name);
		sprite.gameObject.AddComponent<UIGrid>();
		return sprite.gameObject.AddComponent<TallenorRate>();
	}

	static GameObject NationInfos()
	{
		GameObject root = Root(SceneUtil.guiNationInfos);
		Build.Panel(root);
		GUINationInfos gui = root.AddComponent<GUINationInfos>();
		gui.treasuryValue = Build.Label(root, "Treasury");
		gui.treasurySpentValue = Build.Label(root, "TreasurySpent");
		gui.regionsCountValue = Build.Label(root, "Regions");
		gui.regionsIncomeValue = Build.Label(root, "RegionsIncome");
		gui.scoreValue = Build.Label(root, "Score");
		gui.armyLossesAttackValue = Build.Label(root, "ArmyLossesAttack");
		gui.armyLossesDefenseValue = Build.Label(root, "ArmyLossesDefense");
		gui.navyLossesAttackValue = Build.Label(root, "NavyLossesAttack");
		gui.navyLossesDefenseValue = Build.Label(root, "NavyLossesDefense");
		gui.armyKillsAttackValue = Build.Label(root, "ArmyKillsAttack");
		gui.armyKillsDefenseValue = Build.Label(root, "ArmyKillsDefense");
		gui.navyKillsAttackValue = Build.Label(root, "NavyKillsAttack");
		gui.navyKillsDefenseValue = Build.Label(root, "NavyKillsDefense");
		gui.armyOffensiveFactorValue = Build.Label(root, "ArmyOffensiveFactor");
		gui.armyDefensiveFactorValue = Build.Label(root, "ArmyDefensiveFactor");
		gui.navyOffensiveFactorValue = Build.Label(root, "NavyOffensiveFactor");
		gui.navyDefensiveFactorValue = Build.Label(root, "NavyDefensiveFactor");
		gui.armyCostValue = Build.Label(root, "ArmyCost");
		gui.navyCostValue = Build.Label(root, "NavyCost");
		gui.spyOrderCostValue = Build.Label(root, "SpyCost");
		gui.spyOrderCountValue = Build.Label(root, "SpyCount");
		gui.subversionOrderCostValue = Build.Label(root, "SubversionCost");
		gui.subversionOrderCountValue = Build.Label(root, "SubversionCount");
		gui.EcoHelpOrderCostValue = Build.Label(root, "EcoHelpCost");
		gui.EcoHelpOrderCountValue = Build.Label(root, "EcoHelpCount");
		gui.warReport = Build.Button(root, "WarReport", gui.onWarReport);
		// The label inside the WarReport button is stored in warReportButton, and the button
		// itself in warReport.
		gui.warReportButton = Build.Label(gui.warReport, "WarReportLabel");
		root.AddComponent<GUINationInfosStrings>();
		root.AddComponent<GUINationInfosTooltipStrings>().commandIcon = Tooltip(Build.Sprite(root, "CommandIcon"));

		// the flash infos of the turn: a row each, whose click opens its window
		FlashInfosDetailsWindow details = Build.Add<FlashInfosDetailsWindow>(root, "FlashInfosDetails");
		details.rootFlashInfoEntry = Build.Add<UIGrid>(details, "FlashInfoEntries");
		details.prefabFlashInfoEntry = FlashInfoEntryPrefab();
		// This is a second InfosEventWindow with its own child names, separate from the HUD's
		// copy.
		details.infosEventWindow = InfosEventWindowObject(root, "FlashInfoWindow");
		Build.Button(details, "FlashInfosDetailsClose", details.hide);
		// The FlashInfos button is created after details exists because its callback is
		// details.show. The same button is stored on both gui and details.
		gui.flashInfo = Build.Button(root, "FlashInfos", details.show);
		details.buttonFlashInfosDetails = gui.flashInfo;

		CloseWindowButton(root, gui.fadeOut);
		return Done(root);
	}

	static FlashInfoEntry FlashInfoEntryPrefab()
	{
		GameObject go = Build.Prefab("FlashInfoEntry");
		go.AddComponent<BoxCollider>();
		FlashInfoEntry entry = go.AddComponent<FlashInfoEntry>();
		entry.icon = Build.Sprite(go, "Icon", "Atlas_HUD");
		entry.label = Build.Label(go, "Label");
		// The callback finds the entry through UIButton.current, the button being clicked. Each
		// row made from this prefab therefore calls onClic on itself, not on the prefab's own
		// entry.
		EventDelegate.Set(go.AddComponent<UIButton>().onClick, () => UIButton.current.GetComponent<FlashInfoEntry>().onClic());
		return entry;
	}

	// The move orders of the clicked unit counter, a row each, whose click cancels it.
	static GameObject CancelMoveForces()
	{
		GameObject root = Root(SceneUtil.guiCancelMoveForces);
		GUICancelMoveForces gui = root.AddComponent<GUICancelMoveForces>();
		gui.grid = Build.Add<UIGrid>(root, "Entries");
		// The prefab is passed as a GameObject, not as its CancelMoveEntry component.
		gui.entryPrefab = CancelMoveEntryPrefab();
		gui.sourceLabel = Build.Label(root, "SourceTitle");
		gui.destinationLabel = Build.Label(root, "DestinationTitle");
		gui.clickToCancelLabel = Build.Label(root, "ClickToCancel");
		Build.Button(root, "Help", gui.onShowHelpAlert).gameObject.AddComponent<HelpButtonGUITooltip>();
		CloseWindowButton(root, gui.onClose);
		return Done(root);
	}

	static GameObject CancelMoveEntryPrefab()
	{
		GameObject go = Build.Prefab("CancelMoveEntry");
		go.AddComponent<BoxCollider>();
		CancelMoveEntry entry = go.AddComponent<CancelMoveEntry>();
		entry.forceOrderValueLabel = Build.Label(go, "Round");
		entry.attackNationFlag = Build.Sprite(go, "OriginFlag");
		entry.attackRegionName = Build.Label(go, "Origin");
		entry.attackTheaterName = Build.Label(go, "OriginTheater");
		entry.defenseNationFlag = Build.Sprite(go, "DestinationFlag");
		entry.defenseRegionName = Build.Label(go, "Destination");
		entry.defenseTheaterName = Build.Label(go, "DestinationTheater");
		entry.attackArmyRoot = Build.Obj(go, "Army");
		// The army and navy counts sit under their own root objects, so a whole group can be shown
		// or hidden at once.
		entry.attackArmyCount = Build.Label(entry.attackArmyRoot, "ArmyCount");
		entry.attackNavyRoot = Build.Obj(go, "Navy");
		entry.attackNavyCount = Build.Label(entry.attackNavyRoot, "NavyCount");
		entry.unitSlots = new[] { Build.Obj(go, "Slot1"), Build.Obj(go, "Slot2") };
		// As with the flash infos, the clicked row is found through UIButton.current, so each copy
		// cancels its own order.
		EventDelegate.Set(go.AddComponent<UIButton>().onClick, () => UIButton.current.GetComponent<CancelMoveEntry>().cancelOrder());
		return go;
	}

	// The pending alert of AlertManager: its title and message, OK and (when asked) Cancel.
	static GameObject MessageBox()
	{
		GameObject root = Root(SceneUtil.guiMessageBox);
		// The title, message and button type are read once, at build time. The alert must
		// therefore be set before this window is built, and later changes to it are not shown.
		AlertManager alert = AlertManager.Instance;
		Build.Label(root, "AlertTitle", alert.title);
		Build.Label(root, "AlertMessage", alert.message);
		Build.Button(root, "OK", () => controller.answerAlert(true));
		if (alert.buttonType == MsBoxButtonsType.OK_CANCEL)
		{
			// Cancel exists only for OK_CANCEL. OK answers true and Cancel answers false.
			Build.Button(root, "Cancel", () => controller.answerAlert(false));
		}
		return Done(root);
	}

	// The interface languages, a button each (named after the language).
	static GameObject LanguageBox()
	{
		GameObject root = Root(SceneUtil.guiLanguageBox);
		UISprite selection = Build.Sprite(root, "Selection");
		// Six languages. Each button is named after its enum value, e.g. "English", and all of
		// them share the one Selection sprite.
		foreach (SystemLanguage language in new[] { SystemLanguage.English, SystemLanguage.French, SystemLanguage.German, SystemLanguage.Italian, SystemLanguage.Spanish, SystemLanguage.Russian })
		{
			ChangeLanguageButton button = Build.Clickable<ChangeLanguageButton>(root, language.ToString());
			button.language = language;
			button.selectSprite = selection;
		}
		// A null callback gives the ApplySceneButton form of close.
		CloseWindowButton(root, null);
		return Done(root);
	}
}
