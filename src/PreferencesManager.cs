/*
 * Holds the game's settings as public static fields that any code may read or overwrite while the
 * game runs; nothing in this class saves, checks or locks them. Beside them sit compile-time
 * constants for messages, Resources prefab paths, sound files and data file names. Path properties
 * are built with Path.Combine, and reading the property of a user folder that is written to also
 * creates that folder, through userDir. maxMovementsForUnitType reads the movement fields at each
 * call, so a changed value counts from the next call. statisticsDataFileNameForTurn and
 * statisticsTurnForDataFileName form a pair: the second turns the name built by the first back
 * into its turn.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// The game's settings: rule tuning values (a scenario file overwrites them through
/// ScenarioModel.fromDictionary, the debug console changes them), folders and file names, scene
/// messages, prefab paths, sounds, keys, colours, delays and switches.
/// Paths are absolute and read Application's paths each time: shipped data lies under
/// streamingAssetsPath, the user's profile, saves and logs under persistentDataPath.
/// </summary>
public static class PreferencesManager
{
	#region Switches
	/// <summary>
	/// These switches are plain mutable fields, so a change made at run time lasts only until the
	/// game exits; nothing in this class writes them back to a file.
	/// </summary>
	public static bool debugConsoleAllowed = true;
	public static bool debugMode = false;
	public static bool showFPS = false;
	public static bool enableAI = true;
	public static bool enableStatsAndAchievements = true;
	public static bool enableGooglePlay = false;
	public static bool enableZoomAndFocusOnRegionViewOnDoubleClick = true;
	public static bool showSoundNotFoundAlert = false;
	public static bool economicRankGenerated = false;
	public static bool militaryRankGenerated = false;
	#endregion

	#region Game
	public static string gameVersion = "1.0";
	public static DifficultyLevel gameDifficultyLevel = DifficultyLevel.Easy;
	/// <summary>
	/// This int is kept apart from the uint defaultPlayerCount below, and nothing here keeps the
	/// two in step, so changing one leaves the other at 6.
	/// </summary>
	public static int nbPlayers = 6;
	public static uint defaultPlayerCount = 6;
	public static int defaultWinningScore = 1000;
	public static int playingTurnDuration = 180; // seconds a player has for a turn
	/// <summary>
	/// With the defaults, the warning comes 170 seconds into a 180-second turn.
	/// </summary>
	public static int timerAlarmTimeSec = 10; // the turn timer warns this many seconds before the end
	public static int turnBetweenAutoSave = 1;
	public static int turnBetweenStatSave = 1;
	public static string defaultDevise = "$";
	public static string stringHiddenRegionInformation = "???";
	public static NationRelationType defaultNationRelation = NationRelationType.Neutral;
	// Ratio limits of minor-held regions for the eras (TallenorIA uses the same thirds).
	public static float scenarioEraImperialLimit = 0.33f;
	public static float scenarioEraColonialLimit = 0.66f;
	#endregion

	#region Units and moves
	/// <summary>
	/// With the defaults, an army of 5 life points shows as 5000 soldiers, while a navy of 5 life
	/// points shows as 50 ships.
	/// </summary>
	public static uint armyUnitPerLifePoints = 1000; // soldiers shown per army life point
	public static uint navyUnitPerLifePoints = 10; // ships shown per navy life point
	public static uint armyMaxMovements = 3;
	public static uint navyMaxMovements = 3;
	public static int maxMouvementPerRounds = 20; // order rounds executed at the end of a turn
	public static int armyMaxGenerated = 20;
	public static int navyMaxGenerated = 10;

	/// <summary>Moves a player may order each turn for a unit type; 0 for the other types.</summary>
	public static uint maxMovementsForUnitType(UnitType unitType)
	{
		// The fields are read at each call, so a value changed by the debug console counts from
		// the next call.
		if (unitType == UnitType.Army)
			return armyMaxMovements;
		if (unitType == UnitType.Navy)
			return navyMaxMovements;
		// Every other unit type gets 0 moves, so a new unit type needs its own branch and field
		// here before it can get more than 0.
		return 0;
	}
	#endregion

	#region Regions (life points allowed, anchors per type, victory points)
	/// <summary>
	/// Each min and max pair bounds, in life points, one unit kind on ground regions. All six pairs
	/// default to 0 and 100, and nothing here keeps a min at or below its max.
	/// </summary>
	public static uint groundRegionsMinArmyAllowedInLifePoints = 0;
	public static uint groundRegionsMinNavyAllowedInLifePoints = 0;
	public static uint groundRegionsMinVehicleAllowedInLifePoints = 0;
	public static uint groundRegionsMaxArmyAllowedInLifePoints = 100;
	public static uint groundRegionsMaxNavyAllowedInLifePoints = 100;
	public static uint groundRegionsMaxVehicleAllowedInLifePoints = 100;
	/// <summary>
	/// These are the same six bounds for sea regions. Their defaults equal the ground ones, so only
	/// a later change sets the two region types apart.
	/// </summary>
	public static uint seaRegionsMinArmyAllowedInLifePoints = 0;
	public static uint seaRegionsMinNavyAllowedInLifePoints = 0;
	public static uint seaRegionsMinVehicleAllowedInLifePoints = 0;
	public static uint seaRegionsMaxArmyAllowedInLifePoints = 100;
	public static uint seaRegionsMaxNavyAllowedInLifePoints = 100;
	public static uint seaRegionsMaxVehicleAllowedInLifePoints = 100;
	/// <summary>
	/// With the defaults, the per-type maxima add up to 15 anchors for one region: seven types at
	/// 1, units at 3 and others at 5.
	/// </summary>
	public static uint regionMaxCity = 1;
	public static uint regionMaxPort = 1;
	public static uint regionMaxSupplyCenter = 1;
	public static uint regionMaxFortification = 1;
	public static uint regionMaxBurning = 1;
	public static uint regionMaxSeaPort = 1;
	public static uint regionMaxNewlyAcquired = 1;
	public static uint regionMaxUnit = 3; // one unit anchor per unit type
	public static uint regionMaxOthers = 5;
	public static uint pvValueMin = 1;
	public static uint pvValueMax = 5;
	#endregion

	#region Economy
	public static uint supplyCenterIncomeBonus = 100;
	public static uint theaterFullIncomeBonus = 500;
	public static uint fortifyAmount = 1000;
	/// <summary>
	/// With the defaults, spying on a fortified region costs twice the unfortified price: 400
	/// against 200.
	/// </summary>
	public static uint spyUnfortifiedRegionCost = 200;
	public static uint spyFortifiedRegionCost = 400;
	// Spy approximation ranges, in percent of the true value.
	public static int spyApproxPercentIncomeValueMin = 10;
	/// <summary>
	/// As an example, 10 to 30 percent of a true income of 1000 is a range of 100 to 300.
	/// </summary>
	public static int spyApproxPercentIncomeValueMax = 30;
	public static int spyApproxPercentArmyCountMin = 10;
	public static int spyApproxPercentArmyCountMax = 30;
	public static int spyApproxPercentNavyCountMin = 10;
	public static int spyApproxPercentNavyCountMax = 30;
	public static uint subversionAmountStep = 500;
	public static uint subversionArmyLifePointsRemovedPerStep = 1;
	public static uint economicHelpLoanStep = 100;
	public static uint economicHelpMinorBuildCountLifePointPerStep = 1;
	public static uint economicHelpAILoanEndWar = 5000; // base price of peace with a computer enemy
	/// <summary>
	/// With the defaults, the price falls between 5000 * 0.5 = 2500 and 5000 * 1.5 = 7500.
	/// </summary>
	public static float economicHelpAILoanRatioPeaceMargin = 0.5f; // that price moves within 1 +/- this
	public static ulong economicHelpMajorLoanMightEndWarMinRange = 2000;
	public static ulong economicHelpMajorLoanMightEndWarMaxRange = 10000;
	// Region income and defence rolls: (dice + factor) * base, per rank (A richest, 0 poorest).
	public static DiceType economicIncomeValueForRank0Dice = DiceType.DICE_1D4;
	public static DiceType economicIncomeValueForRankADice = DiceType.DICE_1D6;
	public static DiceType economicIncomeValueForRankBDice = DiceType.DICE_1D6;
	public static DiceType economicIncomeValueForRankCDice = DiceType.DICE_1D6;
	public static DiceType economicIncomeValueForRankDDice = DiceType.DICE_1D6;
	public static uint economicIncomeValueForRank0Factor = 0;
	public static uint economicIncomeValueForRankAFactor = 4;
	public static uint economicIncomeValueForRankBFactor = 3;
	public static uint economicIncomeValueForRankCFactor = 2;
	public static uint economicIncomeValueForRankDFactor = 1;
	public static uint economicIncomeValueForRank0Base = 25;
	/// <summary>
	/// Traced with the defaults: rank A gives (1D6 + 4) * 40, from 200 to 400. Rank 0 gives (1D4 +
	/// 0) * 25, from 25 to 100. Rank D gives (1D6 + 1) * 25, from 50 to 175.
	/// </summary>
	public static uint economicIncomeValueForRankABase = 40;
	public static uint economicIncomeValueForRankBBase = 30;
	public static uint economicIncomeValueForRankCBase = 25;
	public static uint economicIncomeValueForRankDBase = 25;
	public static DiceType militaryDefenseValueForRank0Dice = DiceType.DICE_1D3;
	public static DiceType militaryDefenseValueForRankADice = DiceType.DICE_1D6;
	public static DiceType militaryDefenseValueForRankBDice = DiceType.DICE_1D6;
	public static DiceType militaryDefenseValueForRankCDice = DiceType.DICE_1D4;
	public static DiceType militaryDefenseValueForRankDDice = DiceType.DICE_1D4;
	public static uint militaryDefenseValueForRank0Factor = 0;
	public static uint militaryDefenseValueForRankAFactor = 2;
	public static uint militaryDefenseValueForRankBFactor = 1;
	public static uint militaryDefenseValueForRankCFactor = 1;
	public static uint militaryDefenseValueForRankDFactor = 0;
	public static uint militaryDefenseValueForRank0Base = 1;
	/// <summary>
	/// Since every base is 1, a defence value is just the die plus the factor: rank A gives 3 to 8,
	/// rank 0 gives 1 to 3, and ranks C and D give 2 to 5 and 1 to 4.
	/// </summary>
	public static uint militaryDefenseValueForRankABase = 1;
	public static uint militaryDefenseValueForRankBBase = 1;
	public static uint militaryDefenseValueForRankCBase = 1;
	public static uint militaryDefenseValueForRankDBase = 1;
	#endregion

	#region Battles
	public static DiceType diceTypeForCombat = DiceType.DICE_1D6;
	/// <summary>
	/// These are signed ints, unlike most of the counts here, so a scenario may set them to
	/// negative values.
	/// </summary>
	public static int pvAmountWinBattle = 5;
	public static int pvAmountLoseBattle = 3;
	public static uint moralRemovedPerRoundLost = 1;
	public static uint fortifiedShotsMultiplier = 2; // defender shots per life point
	public static uint supplyCenterShotsMultiplier = 2;
	// Terrain modifiers added to the factor a die must beat.
	public static int defenseModifierPlain = 0;
	public static int defenseModifierForest = 1;
	/// <summary>
	/// As an example, a mountain adds 2, so a factor of 3 in a plain becomes 5, and a 1D6 die has
	/// fewer faces left above it.
	/// </summary>
	public static int defenseModifierMountain = 2;
	public static int defenseModifierDesert = 0;
	public static int defenseModifierJungle = 1;
	/// <summary>
	/// All attack modifiers start at 0, so by default only the defender's terrain changes what a
	/// die must beat.
	/// </summary>
	public static int attackModifierPlain = 0;
	public static int attackModifierForest = 0;
	public static int attackModifierMountain = 0;
	public static int attackModifierDesert = 0;
	public static int attackModifierJungle = 0;
	#endregion

	#region Computer player
	public static uint aiProvisionCenterGarrisonMultiplier = 2;
	public static uint aiGarrisonSpyThreshold = 3;
	public static int aiPresenceCountSameTheater = 2;
	public static int aiPresenceCountPredilectionTheaterPeace = 3;
	public static int aiPresenceCountPredilectionTheaterWar = 4;
	public static int aiPresenceCountAboveAvgGarrison = 3;
	public static uint aiDefBasedAttackMultiplier = 2;
	public static uint aiFortifiedDefBasedAttackMultiplier = 3;
	public static int aiWarDeclarationPenalty = 10; // percent
	public static float aiPeaceDeclarationPVRatio = 0.25f;
	public static int aiStandardPeaceTurnDuration = 8;
	#endregion

	#region Sound volumes
	/// <summary>
	/// Nothing here clamps soundVolume or musicVolume to maxSoundVolume or to 0; whatever is stored
	/// is kept as it is.
	/// </summary>
	public static int maxSoundVolume = 100;
	public static int soundVolume = 80;
	public static int musicVolume = 60;
	#endregion

	#region Map view
	public static bool inverseMapZoom = false;
	public static uint zoomMouseSensibility = 10;
	public static float zoomKeySensibility = 0.5f;
	public static bool seaFrontierEnabled = false;
	public static float seaRegionDefaultBoundsSize = 100f; // map units are about pixels (a map is some 6800 x 3000)
	public static string mapLayer0Name = "Background";
	public static string mapLayer1Name = "Regions";
	public static string mapLayer2Name = "Overlay";
	public static int moveArrowWidth = 10;
	/// <summary>
	/// As an example, a link 500 long between two anchors gives an arrow of 500 - 2 * 30 = 440.
	/// </summary>
	public static float moveArrowSpacing = 30f; // gap left at each end of a move arrow
	/// <summary>
	/// For an arrow 500 long, the counter offset is 0.15 * 500 = 75.
	/// </summary>
	public static float moveArrowHeight = 0.15f; // unit counter offset, times the arrow length
	public static float arrowDepth = -5f;
	public static float groundMoveArrowMaxLength = 2500f; // the longest link between neighbours on Narrows is some 2,430 after the spacing
	#endregion

	#region Colours
	/// <summary>
	/// A Color built with three arguments has alpha 1, so these colours are opaque; the sea
	/// frontier colour below is half transparent.
	/// </summary>
	public static Color groundRegionColor = new Color(0.8f, 0.8f, 0.75f);
	public static Color seaRegionColor = new Color(0.25f, 0.45f, 0.7f);
	public static Color seaRegionFrontierColor = new Color(0.6f, 0.8f, 1f, 0.5f);
	// Frontier colours are summed: the default plus each active state's additional colour.
	public static Color groundRegionFrontierDefaultColor = new Color(0.2f, 0.2f, 0.2f, 1f);
	/// <summary>
	/// Every additional colour has alpha 0, so adding it leaves the default's alpha of 1. With the
	/// hover colour, the grey goes from 0.2 to 0.5 per channel. Unity does not clamp the sum
	/// itself, so a select plus hover sum can pass 1 in red and green.
	/// </summary>
	public static Color groundRegionFrontierAdditionnalHoveredColor = new Color(0.3f, 0.3f, 0.3f, 0f);
	public static Color selectRegionFrontierAdditionnalColor = new Color(0.7f, 0.6f, 0f, 0f);
	public static Color highlightRegionFrontierAdditionalColor = new Color(0f, 0.4f, 0.6f, 0f);
	public static Color textGainColor = new Color(0.1f, 0.55f, 0.1f);
	public static Color textLossColor = new Color(0.75f, 0.1f, 0.1f);
	public static Color backgoundGainColor = new Color(0.75f, 0.9f, 0.75f);
	public static Color backgroundLossColor = new Color(0.95f, 0.75f, 0.75f);
	/// <summary>
	/// Like the frontier colours, this has alpha 0, so adding it lightens a background by 0.1 per
	/// channel without changing its opacity.
	/// </summary>
	public static Color backgroundHighlightAdditonalColor = new Color(0.1f, 0.1f, 0.1f, 0f);
	#endregion

	#region Interface delays (seconds), alpha
	public static float tooltipSimpleDisplayDelay = 0.5f;
	public static float tooltipAdvancedDisplayDelay = 1.5f;
	public static float guiAppearFadeInDurationTime = 0.25f;
	public static float guiAppearFadeOutDurationTime = 0.2f;
	public static float hudDisabledCommandButtonAlpha = 0.4f;
	#endregion

	#region Keys
	/// <summary>
	/// The keys are static fields, not constants, so they can be rebound while the game runs.
	/// </summary>
	public static KeyCode debugKeyCode = KeyCode.BackQuote;
	public static KeyCode keyShortcutMove = KeyCode.M;
	public static KeyCode keyShortcutBuild = KeyCode.B;
	public static KeyCode keyShortcutEcoHelp = KeyCode.E;
	public static KeyCode keyShortcutFortify = KeyCode.F;
	public static KeyCode keyShortcutInfoRegion = KeyCode.I;
	public static KeyCode keyShortcutSpy = KeyCode.S;
	public static KeyCode keyShortcutSubversion = KeyCode.V;
	public static KeyCode keyShortcutScreenshot = KeyCode.F12;
	public static KeyCode keyShortcutScreenshotHD = KeyCode.F11;
	public static KeyCode keyShortcutJumpAnimations = KeyCode.Space; // held to skip the end of turn animations
	#endregion

	#region Messages, prefabs (Resources), web rules
	public const string onInFrontEvent = "onInFrontEvent";
	/// <summary>
	/// These paths are relative to a Resources folder and carry no file extension, which is the
	/// form Resources.Load expects.
	/// </summary>
	public const string prefabsRegionAnchorPath = "Prefabs/RegionAnchor";
	public const string prefabsRegionConnectionsPath = "Prefabs/RegionConnections";
	public const string prefabsRegionGroundMoveViewPath = "Prefabs/GroundMoveView";
	public const string prefabsMoveOrderArrowViewPath = "Prefabs/MoveOrderArrowView";
	public const string prefabsMoveOrderArrowShadowPath = "Prefabs/MoveArrowShadow";
	public const string prefabMoveOrderUnitViewPath = "Prefabs/MoveOrderUnitView";
	public const string prefabsRegionGroundUnitCounterAnchorPath = "Prefabs/GroundUnitCounterAnchor";
	public const string prefabsRegionSeaUnitCounterAnchorPath = "Prefabs/SeaUnitCounterAnchor";
	public const string prefabsRegionArmyArrowPath = "Prefabs/Arrows/ArmyArrow";
	public const string prefabsRegionArmyMultipleArrowPath = "Prefabs/Arrows/ArmyMultipleArrow";
	public const string prefabsRegionNavyArrowPath = "Prefabs/Arrows/NavyArrow";
	public const string prefabsRegionNavyArrow2Path = "Prefabs/Arrows/NavyArrow2";
	public const string prefabsRegionNavyMultipleArrowPath = "Prefabs/Arrows/NavyMultipleArrow";
	public const string prefabsRegionNavyMultipleArrow2Path = "Prefabs/Arrows/NavyMultipleArrow2";
	public const string prefabsInfoEventPath = "Prefabs/HUDInfosEvent";
	public const string prefabsAudioSourcePath = "Prefabs/AudioSource";
	public const string prefabsAnimationArmyWeaponBulletPath = "Prefabs/Animations/ArmyWeaponBullet";
	// The rules pages are shipped in the rules folder: root/page/rule/subrule/index.html?lang=xx
	public static string rulesRootURL { get { return new System.Uri(pathToGameRulesDir).AbsoluteUri; } }
	public const string rulesPageName = "rules";
	public const string rulesLanguageSuffix = "lang=";
	#endregion

	#region Sounds (files of the SFX folder)
	public const string defaultSoundFileExtension = ".ogg";
	/// <summary>
	/// Unlike the sound names below, this is a static field, so the main theme can be swapped at
	/// run time. The others are compile-time constants built from the extension.
	/// </summary>
	public static string musicMainThemeSoundFile = "MainTheme" + defaultSoundFileExtension;
	public const string GUI_DefaultClic = "GUI_DefaultClic" + defaultSoundFileExtension;
	public const string GUI_DefaultMenuClic = "GUI_DefaultMenuClic" + defaultSoundFileExtension;
	public const string GUI_DefaultCloseClic = "GUI_DefaultCloseClic" + defaultSoundFileExtension;
	public const string GUI_LaunchGame = "GUI_LaunchGame" + defaultSoundFileExtension;
	public const string CMD_Build = "CMD_Build" + defaultSoundFileExtension;
	public const string CMD_BuildNavy = "CMD_BuildNavy" + defaultSoundFileExtension;
	public const string CMD_NextTurn = "CMD_NextTurn" + defaultSoundFileExtension;
	public const string COM_CombatRoundStart = "COM_CombatRoundStart" + defaultSoundFileExtension;
	public const string COM_CombatRoundEnd = "COM_CombatRoundEnd" + defaultSoundFileExtension;
	public const string EVT_TurnStart = "EVT_TurnStart" + defaultSoundFileExtension;
	public const string EVT_TimeWarning = "EVT_TimeWarning" + defaultSoundFileExtension;
	public const string EVT_TimeOver = "EVT_TimeOver" + defaultSoundFileExtension;
	public const string EVT_WarReportShow = "EVT_WarReportShow" + defaultSoundFileExtension;
	public const string EVT_RandomEventShow = "EVT_RandomEventShow" + defaultSoundFileExtension;
	public const string EVT_RankScreenShow = "EVT_RankScreenShow" + defaultSoundFileExtension;
	public const string EVT_GameWon = "EVT_GameWon" + defaultSoundFileExtension;
	public const string EVT_GameLost = "EVT_GameLost" + defaultSoundFileExtension;
	public const string REG_SupplyCenterOvertone = "REG_SupplyCenterOvertone" + defaultSoundFileExtension;
	public const string REG_Island = "REG_Island" + defaultSoundFileExtension;
	public const string REG_Mountain = "REG_Mountain" + defaultSoundFileExtension;
	public const string REG_Savanah = "REG_Savanah" + defaultSoundFileExtension;
	public const string REG_Forest = "REG_Forest" + defaultSoundFileExtension;
	public const string REG_Jungle = "REG_Jungle" + defaultSoundFileExtension;
	public const string REG_Desert = "REG_Desert" + defaultSoundFileExtension;
	public const string REG_Sea_Storm = "REG_Sea_Storm" + defaultSoundFileExtension;
	#endregion

	#region Files and folder names
	public const string dataFileExt = ".json";
	/// <summary>
	/// This is a search pattern in the form used when listing a folder, matching every file that
	/// ends in the data extension.
	/// </summary>
	public const string aiProfilsearchPattern = "*" + dataFileExt;
	// Files of a scenario folder (Maps/<scenario>) and of a saved game.
	public const string scenarioDataFileName = "scenario" + dataFileExt;
	public const string nationsDataFileName = "nations" + dataFileExt;
	public const string regionsDataFilename = "regions" + dataFileExt;
	public const string unitsDataFileName = "units" + dataFileExt;
	public const string playersDataFileName = "players" + dataFileExt;
	public const string ordersDataFileName = "orders" + dataFileExt;
	public const string statisticsDataFileName = "statistics" + dataFileExt;
	public const string localizationScenarioDataFileName = "scenarioLocalization" + dataFileExt;
	// Interface strings and tips, in the default config folder.
	public const string localizationGameDataFileName = "localization" + dataFileExt;
	public const string debugCmdFilename = "debugAliases" + dataFileExt;
	// Sub-folders: Stats of a scenario folder, Music/SFX of the sound folder, the others of the graphics folder.
	public const string gameStatDir = "Stats";
	public const string gameMusicDir = "Music";
	public const string gameSFXDir = "SFX";
	public const string gameCommonDir = "Common";
	public const string gameFlashInfosDir = "FlashInfos";
	public const string gameRandomEventsDir = "RandomEvents";

	/// <summary>Per-turn statistics file of the Stats folder, e.g. "turn12.json".</summary>
	public static string statisticsDataFileNameForTurn(int turn)
	{
		// A negative turn gives a name such as "turn-3.json", which statisticsTurnForDataFileName
		// maps to -1.
		return "turn" + turn + dataFileExt;
	}

	/// <summary>The turn of a per-turn statistics file name, or -1 for any other name.</summary>
	public static int statisticsTurnForDataFileName(string fileName)
	{
		int turn;
		// As an example, "turn12.json" has length 11, so Substring(4, 11 - 4 - 5) reads "12".
		// "turn.json" leaves an empty text that does not parse, and so gives -1. int.TryParse also
		// accepts a sign, surrounding spaces and leading zeros, so "turn05.json" and "turn+5.json"
		// both give 5.
		if (fileName == null || !fileName.StartsWith("turn") || !fileName.EndsWith(dataFileExt)
			|| !int.TryParse(fileName.Substring(4, fileName.Length - 4 - dataFileExt.Length), out turn) || turn < 0)
			return -1;
		return turn;
	}
	#endregion

	#region Paths
	// Shipped data (read only).
	public static string pathToGameDir { get { return Application.dataPath; } }
	public static string pathToGameData { get { return Application.streamingAssetsPath; } }
	/// <summary>
	/// Each shipped folder is combined afresh on every read and is never created here, so a missing
	/// folder shows up only when it is opened.
	/// </summary>
	public static string pathToGameDefaultConfigDir { get { return Path.Combine(pathToGameData, "Config"); } }
	public static string pathToGameMapsDir { get { return Path.Combine(pathToGameData, "Maps"); } }
	public static string pathToGameAIDir { get { return Path.Combine(pathToGameData, "AI"); } }
	public static string pathToGameRulesDir { get { return Path.Combine(pathToGameData, "Rules"); } }
	public static string pathToGameSoundData { get { return Path.Combine(pathToGameData, "Sounds"); } }
	public static string pathToGameGraphicsData { get { return Path.Combine(pathToGameData, "Graphics"); } }
	public static string gameDefaultConfigFile { get { return Path.Combine(pathToGameDefaultConfigDir, "defaultConfig" + dataFileExt); } }
	// The user's data; the folders written to are created when asked for.
	public static string pathToGameUserDir { get { return Application.persistentDataPath; } }
	/// <summary>
	/// Reading any of these three properties creates the folder if it is missing. If creation
	/// fails, the exception comes out of the property read.
	/// </summary>
	public static string pathToGameUserConfigDir { get { return userDir("Config"); } }
	public static string pathToUserSaveDir { get { return userDir("Saves"); } }
	public static string pathToGameLogDir { get { return userDir("Logs"); } }
	/// <summary>
	/// Unlike the folders above, the user graphics and sound folders are only combined and never
	/// created.
	/// </summary>
	public static string pathToGameUserGraphicsData { get { return Path.Combine(pathToGameUserDir, "Graphics"); } }
	public static string pathToGameUserSoundData { get { return Path.Combine(pathToGameUserDir, "Sounds"); } }
	/// <summary>
	/// Reading this creates the Config folder, through pathToGameUserConfigDir, but does not create
	/// the file.
	/// </summary>
	public static string gameUserConfigFile { get { return Path.Combine(pathToGameUserConfigDir, "userConfig" + dataFileExt); } }
	// Used as whole folders: the console's aliases (read at start, saved to the user config folder) and its logs.
	public static string gameConfigDir { get { return pathToGameUserConfigDir; } }
	public static string gameLogsDir { get { return pathToGameLogDir; } }

	static string userDir(string name)
	{
		string dir = Path.Combine(pathToGameUserDir, name);
		// Directory.CreateDirectory does nothing when the folder already exists, so calling it on
		// every read is harmless. It throws when the folder cannot be made.
		Directory.CreateDirectory(dir);
		return dir;
	}
	#endregion
}
