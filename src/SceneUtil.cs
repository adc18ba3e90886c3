/// <summary>
/// The game's scenes: their names, and the list by build index as the engine numbers them when it
/// reports a loaded level. The first one is the scene the engine opens at start; its root object
/// carries the GameController (and the SceneLoaderView), kept across every later load.
/// </summary>
public static class SceneUtil
{
	public const string start = "S_Start";
	public const string loading = "S_Loading";
	public const string mainMenu = "S_MainMenu";
	public const string newGame = "S_NewGame";
	public const string loadGame = "S_LoadGame";
	public const string saveGame = "S_SaveGame";
	public const string options = "S_Options";
	public const string rules = "S_Rules";
	public const string credits = "S_Credits";
	public const string achievements = "S_Achievements";
	public const string scores = "S_Scores";
	public const string statistics = "S_Statistics";
	public const string game = "S_Game";
	public const string rankScreen = "S_RankScreen";
	public const string winGame = "S_WinGame";
	public const string loseGame = "S_LoseGame";
	// GUI scenes: shown over the game scene (SceneLoaderModel.isGUI lists the same names).
	public const string guiBuildForces = "S_GUI_BuildForces";
	public const string guiCombatResult = "S_GUI_CombatResult";
	public const string guiEconomicHelp = "S_GUI_EconomicHelp";
	public const string guiFortify = "S_GUI_Fortify";
	public const string guiMoveForces = "S_GUI_MoveForces";
	public const string guiNationInfos = "S_GUI_NationInfos";
	public const string guiSpy = "S_GUI_Spy";
	public const string guiSubversion = "S_GUI_Subversion";
	public const string guiMessageBox = "S_GUI_MessageBox";
	public const string guiRegionInfos = "S_GUI_RegionInfos";
	public const string guiWarTable = "S_GUI_WarTable";
	public const string guiWarReport = "S_GUI_WarReport";
	public const string guiLanguageBox = "S_GUI_LanguageBox";
	public const string guiCancelMoveForces = "S_GUI_CancelMoveForces";

	public static readonly string[] scenes =
	{
		start,
		loading,
		mainMenu,
		newGame,
		loadGame,
		saveGame,
		options,
		rules,
		credits,
		achievements,
		scores,
		statistics,
		game,
		rankScreen,
		winGame,
		loseGame,
		guiBuildForces,
		guiCombatResult,
		guiEconomicHelp,
		guiFortify,
		guiMoveForces,
		guiNationInfos,
		guiSpy,
		guiSubversion,
		guiMessageBox,
		guiRegionInfos,
		guiWarTable,
		guiWarReport,
		guiLanguageBox,
		guiCancelMoveForces
	};
}
