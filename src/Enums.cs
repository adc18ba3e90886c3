#region Enums
/// <summary>
/// Achievement type.
/// </summary>
public enum AchievementType
{
	/// <summary>
	/// None is 0, so an AchievementType field that is never assigned reads as None, the default of
	/// any enum. Every member has an explicit value, so reordering these lines leaves each number
	/// unchanged.
	/// </summary>
	None = 0,

	/// <summary>
	/// The members run from 1 to 9 with no gaps. Casting an int outside 0 to 9 to this type still
	/// succeeds in C#, but the result matches no named member, so a switch over it needs a default
	/// branch.
	/// </summary>
	UserProfileStatistics = 1,
	RegionListToConquer = 2,
	CombatStatistics = 3,
	RegionStatistics = 4,
	OrdersStatistics = 5,
	NationStatistics = 6,
	TheaterListToConquer = 7,
	WorldToConquer = 8,
	AchievementsCollection = 9
}

/// <summary>
/// Bonus type.
/// </summary>
public enum BonusType
{
	/// <summary>
	/// None is 0 and is the value of any BonusType left unset. The values 1 to 10 are contiguous
	/// and set explicitly, so a bonus compared or kept as an int keeps its meaning if members are
	/// moved.
	/// </summary>
	None = 0,
	AttackFactor = 1,
	DefenseFactor = 2,
	ArmyCost = 3,
	NavyCost = 4,
	MoralFactor = 5,
	UnitMovement = 6,
	GroundAttackDice = 7,
	NavalAttackDice = 8,
	SupplyCenter = 9,
	/// <summary>
	/// C# accepts the trailing comma after Income. A member appended below should get the next free
	/// number, 11, to keep the run contiguous.
	/// </summary>
	Income = 10,
}

/// <summary>
/// Coroutine parameters
/// </summary>
public enum CoroutineParam
{
	/// <summary>
	/// NULL is 0, so a CoroutineParam variable holds it until it is assigned. The three members
	/// here are the only named values.
	/// </summary>
	NULL = 0,
	CEIL = 1, 
	FLOOR = 2
}

/// <summary>
/// Dice type.
/// </summary>
public enum DiceType
{
	/// <summary>
	/// DICE_Undefined is 0 and is the default of an unassigned DiceType. Every other member's value
	/// equals the number after "1D" in its name, so casting to int gives that number directly:
	/// (int)DiceType.DICE_1D6 is 6.
	/// </summary>
	DICE_Undefined = 0,
	DICE_1D1 = 1,
	DICE_1D2 = 2,
	DICE_1D3 = 3,
	DICE_1D4 = 4,
	DICE_1D5 = 5,
	DICE_1D6 = 6,
	DICE_1D7 = 7,
	DICE_1D8 = 8,
	DICE_1D9 = 9,
	DICE_1D10 = 10,
	DICE_1D11 = 11,
	DICE_1D12 = 12,
	DICE_1D13 = 13,
	DICE_1D14 = 14,
	DICE_1D15 = 15,
	DICE_1D16 = 16,
	DICE_1D17 = 17,
	DICE_1D18 = 18,
	DICE_1D19 = 19,
	/// <summary>
	/// DICE_1D20 = 20 is the largest member. An int above 20 or below 0 cast to DiceType has no
	/// name.
	/// </summary>
	DICE_1D20 = 20
}

/// <summary>
/// Difficulty level.
/// </summary>
public enum DifficultyLevel
{
	/// <summary>
	/// Easy is 0. Unlike the enums above, which reserve 0 for None or Undefined, an unset
	/// DifficultyLevel reads as Easy rather than as a separate no-value case. The levels are
	/// ordered 0 &lt; 1 &lt; 2, so a check such as level &gt;= DifficultyLevel.Medium follows that
	/// order.
	/// </summary>
	Easy = 0,
	Medium = 1,
	Difficult = 2
}

/// <summary>
/// Client game state enumeration. 
/// </summary>
public enum EClientGameState
{
	/// <summary>
	/// The active state is 0 and is therefore the default of an unassigned EClientGameState. The
	/// winner and loser states are 1 and 2.
	/// </summary>
	k_EClientGameActive = 0,
	k_EClientGameWinner = 1,
	k_EClientGameLoser = 2
}

/// <summary>
/// Flash info type.
/// </summary>
public enum FlashInfoType
{
	/// <summary>
	/// None is 0 and is the default of an unset FlashInfoType.
	/// </summary>
	None = 0,

    /// <summary>
    /// The members 1 to 33 are contiguous and set explicitly. A new member needs an unused number,
    /// 34 or above, so that none of these shift.
    /// </summary>
    TreasuryChange = 1,
    UnitForcesChange = 2,
    UnitPropertiesChange = 3,
    RegionNationChange = 4,
    RegionEconomicChange = 5,
    EconomicBoom = 6,
    EconomicCrisis = 7,
	SuperSpy = 8,
	ExpansionProtectorat = 9,
    NewSourceIron = 10,
    NationalPride = 11,
	LowNatality = 12,
	PrivateSponsorship = 13,
	EnthousiasmNavy = 14,
	EnthousiasmArmy = 15,
    CivilDefense = 16,
    FortRuined = 17,
    IndustrialDevelopment = 18,
	GreatGeneral = 19,
    SpyRevealsPlan = 20,
    NavalSuperiority = 21,
	NewspaperLeak = 22,
	FalseReports = 23,
    Desertion = 24,
    MagazineExplosion = 25, 
	LocalUnrest = 26,
	LocalRevolt = 27,
	GeneralUprising = 28,
    NationEliminated = 29,
    PeaceTreaty = 30,
    NationReport = 31,
    TheaterCompleted = 32,
    NationScenarioIntro = 33,
}

/// <summary>
/// Language type.
/// </summary>
public enum LanguageType
{
	/// <summary>
	/// English is 0, so an unset LanguageType resolves to English. The five members are numbered 0
	/// to 4 in declaration order.
	/// </summary>
	English = 0,
	French = 1,
	Italian = 2,
	Spanish = 3,
	German = 4
}

/// <summary>
/// Event animation fin round.
/// </summary>
public delegate bool EventAnimationFinRound (bool valeur);
#endregion

#region
/// <summary>
/// Store all constants for new dictionnary
/// </summary>
public static class LocalDictKeys
{
    #region Nation unit keys
    /// <summary>
    /// Every member of this class is a compile-time const string, so its text is copied into each
    /// caller at build time. Changing a value means rebuilding everything that uses it, and the new
    /// key no longer matches data written under the old text.
    /// </summary>
    public const string nationUnitOffensiveFactor = "offensiveFactor";
    public const string nationUnitDefensiveFactor = "defensiveFactor";
    public const string nationUnitCost = "cost";
    /// <summary>
    /// "moral" is also the value of unitMoral. Because the text is equal, both constants address
    /// the same entry in any one dictionary.
    /// </summary>
    public const string nationUnitMoral = "moral";
    public const string nationUnitInitialCount = "initialCount";
    #endregion
    
    #region Nation keys
    /// <summary>
    /// "name" is also the value of regionName, unitName, scenarioName and playerName. They are
    /// interchangeable at run time; only the constant chosen tells a reader which object is meant.
    /// </summary>
    public const string nationName = "name";
    public const string nationNameM = "nameM";
    public const string nationNameF = "nameF";
    public const string nationNameAdjM = "nameAdjM";
    public const string nationNameAdjF = "nameAdjF";
    public const string nationTag = "tag";
    public const string nationDescription = "description";
    /// <summary>
    /// "id" recurs in regionId, unitId, orderId, scenarioId, playerId and regionAnchorId, so these
    /// keys are distinct only within separate dictionaries.
    /// </summary>
    public const string nationId = "id";
    public const string nationAlias = "alias";
    public const string nationIntroMainImage = "introMainImage";
    public const string nationIntroDescription = "introDescription";
    public const string nationGraphic = "graphic";
    public const string nationMinor = "minor";
    public const string nationIsRandom = "isRandom";
    public const string nationInitialRegionCount = "initialRegionCount";
    public const string nationInitialSupplyCenterCount = "initialSupplyCenterCount";
    public const string nationArmyData = "army";
    public const string nationNavyData = "navy";
    public const string nationRelations = "relations";
    public const string nationRelationsType = "relationType";
    public const string nationRelationsTurn = "relationTurn";
    public const string nationRelationsNationId = "relationNationId";

    /// <summary>
    /// The constants ending in Main (nationMain, regionMain, unitMain, orderMain, regionAnchorMain,
    /// scenarioMain, playerMain, userProfileMain, scoresMain) each hold text that no other constant
    /// in this class uses. The field-style keys, by contrast, repeat across groups.
    /// </summary>
    public const string nationMain = "nations";
    public const string nationInitialNationRegionCount = "initialNationRegionCount";
    public const string nationFlagType = "flagType";
    public const string nationTreasury = "treasury";
    public const string nationBonus = "bonus";
    public const string nationPvScore = "pvScore";
    public const string nationAiUnitFactor = "aiUnitFactor";
    public const string nationPredilectionTheaters = "predilectionTheaters";
    #endregion 
   
    #region Region keys
    public const string regionMain = "regions";
    public const string regionName = "name";
    public const string regionDescription = "description";
    public const string regionId = "id";
    public const string regionProvisionCenter = "provisionCenter";
    public const string regionIncome = "income";
    public const string regionIncomeBonus = "incomeBonus";
    /// <summary>
    /// The constant name begins with a lowercase "regionincome", while the stored key is
    /// "incomeMalus". Lookups use only the value, so the casing of the name has no effect on data.
    /// </summary>
    public const string regionincomeMalus = "incomeMalus";
    public const string regionTheater = "theater";
    public const string regionSelected = "selected";
    public const string regionHighlighted = "highlighted";
    public const string regionPlayable = "playable";
    public const string regionPvValue = "pvValue";
    /// <summary>
    /// "nationId" is shared with unitNationId and playerNationId. "originNationId" below is
    /// different text.
    /// </summary>
    public const string regionNationId = "nationId";
    public const string regionOriginNationId = "originNationId";
    public const string regionEconomicRank = "economicRank";
    public const string regionMilitaryRank = "militaryRank";
    public const string regionLandType = "landType";
    /// <summary>
    /// "type" is also the value of unitType, orderListType, orderType and regionAnchorType.
    /// </summary>
    public const string regionType = "type";
    /// <summary>
    /// "position" is shared with regionAnchorPosition.
    /// </summary>
    public const string regionPosition = "position";
    public const string regionUnitTypeAllowed = "unitTypeAllowed";
    public const string regionUnitsId = "unitsId";
    public const string regionZone = "zone";
    public const string regionAnchors = "anchors";
    public const string regionConnections = "connections";
    public const string regionYearConquest = "yearConquest";
    #endregion

    #region Unit keys
    public const string unitMain = "units";
    public const string unitId = "id";
    public const string unitRegionId = "regionId";
    public const string unitNationId = "nationId";
    public const string unitMoveRange = "moveRange";
    public const string unitLifePoints = "lifePoints";
    public const string unitGenerated = "unitGenerated";
    public const string unitMoral = "moral";
    public const string unitAttack = "attack";
    public const string unitDefense = "defense";
    /// <summary>
    /// The constant name and the key text differ here: the stored key is "evadeRegionId". When
    /// tracing saved data, search for the value, not the name.
    /// </summary>
    public const string unitEvasion = "evadeRegionId";
    public const string unitAttackModifier = "attackModifier";
    public const string unitDefenseModifier = "defenseModifier";
    public const string unitTag = "tag";
    public const string unitName = "name";
    public const string unitAlias = "alias";
    public const string unitShortName = "shortName";
    public const string unitDescription = "description";
    public const string unitType = "type";
    public const string unitAuthorizedLandType = "authorizedLandType";
    public const string unitSoundPath = "soundPath";
    #endregion

    #region Order keys
    /// <summary>
    /// orderListType and orderType hold the same text, "type". Within one dictionary they read and
    /// write the same entry, so one object cannot hold both as separate keys.
    /// </summary>
    public const string orderListType = "type";
    public const string orderMain = "orders";
    public const string orderRegionDestinationId = "regionDestinationId";
    public const string orderId = "id";
    public const string orderType = "type";
    public const string orderDone = "done";
    public const string orderEnabled = "enabled";
    public const string orderCanceled = "canceled";
    public const string orderSpyData = "spyData";
    public const string orderSpyCost = "spyCost";
    public const string orderMoveRegionOriginId = "regionOriginId";
    public const string orderMoveNationOriginId = "nationOriginId";
    public const string orderMoveMovedArmyUnitLifePoints = "movedArmyUnitLifePoints";
    public const string orderMoveMovedNavyUnitLifePoints = "movedNavyUnitLifePoints";
    public const string orderRound = "round";
    public const string orderMoveResult = "orderMoveResult";
    public const string orderBuildNbUnitLifePoints = "nbUnitLifePoints";
    public const string orderBuildTotalCost = "totalCost";
    /// <summary>
    /// "unitType" is also the value of randomEventUnitType.
    /// </summary>
    public const string orderBuildUnitType = "unitType";
    /// <summary>
    /// The economic-help amount and the subversion amount share the text "amount", so both
    /// constants address the same entry of a given dictionary.
    /// </summary>
    public const string orderEconomicHelpAmount = "amount";
    public const string orderSubversionAmount = "amount";
    /// <summary>
    /// The constant is declared as orderSuversionUnitLifePointsRemoved and its value is
    /// "unitLifePointsRemoved". References must use the name exactly as declared.
    /// </summary>
    public const string orderSuversionUnitLifePointsRemoved = "unitLifePointsRemoved";
    #endregion
        
    #region Region anchors keys
    /// <summary>
    /// "regionAnchors" is different text from the regionAnchors constant above, whose value is
    /// "anchors". The two do not collide.
    /// </summary>
    public const string regionAnchorMain = "regionAnchors";
    public const string regionAnchorId = "id";
    public const string regionAnchorPosition = "position";
    public const string regionAnchorAlias = "alias";
    public const string regionAnchorType = "type";
    /// <summary>
    /// "enabled" is shared with orderEnabled and playerEnabled.
    /// </summary>
    public const string regionAnchorEnabled = "enabled";
    #endregion
        
    #region AI keys
    public const string aiProperties = "aiProperties";
    public const string aiThreshold = "threshold";
    public const string aiDistKey = "distKey";
    #endregion
        
    #region Scenario keys
    public const string scenarioMain = "scenario";
    public const string scenarioGameVersion = "gameVersion";
    public const string scenarioNewScenario = "newScenario";
    public const string scenarioEraYears = "eraYears";
    public const string scenarioId = "id";
    /// <summary>
    /// "year" and "beginYear" are separate keys, so the two values are stored independently.
    /// </summary>
    public const string scenarioYear = "year";
    public const string scenarioBeginYear = "beginYear";
    public const string scenarioTurnCount = "turnCount";
    public const string scenarioDescription = "description";
    public const string scenarioIntroImage = "introImage";
    /// <summary>
    /// "nbPlayers" and the next key, "winningScore", are the same text as preferencesNbPlayers and
    /// preferencesWinningScore. Scenario and preferences data therefore use identical key names.
    /// </summary>
    public const string scenarioNbPlayers = "nbPlayers";
    public const string scenarioWinningScore = "winningScore";
    public const string scenarioName = "name";
    public const string scenarioBackgroundMap = "backgroundMap";
    public const string scenarioSeason = "season";
    public const string scenarioSeasonBegin = "seasonBegin";
    public const string scenarioGamePhase = "gamePhase";
    public const string scenarioPlayedTime = "playedTime";
    public const string scenarioLastDatePlayed = "lastDatePlayed";
    public const string scenarioCurrentPlayer = "currentPlayer";
    public const string scenarioAllowAdvCommand = "allowAdvCommand";
    public const string scenarioRandomizeEconomy = "randomizeEconomy";
    public const string scenarioMapLayers = "mapLayers";
    #endregion
        
    #region Player keys
    public const string playerMain = "players";
    public const string playerCurrent = "current";
    public const string playerId = "id";
    public const string playerName = "name";
    public const string playerNationId = "nationId";
    public const string playerMovementsCounts = "movementsCounts";
    public const string playerEnabled = "enabled";
    public const string playerEliminated = "eliminated";
    public const string playerPlaying = "playing";
    public const string playerPlayerType = "playerType";
    /// <summary>
    /// The spy-data keys keep the playerSpyDatas prefix in their stored text. For this reason none
    /// of them collides with another constant's value.
    /// </summary>
    public const string playerSpyDatas = "playerSpyDatas";
    public const string playerSpyDatasEcoVal = "playerSpyDatasEcoVal";
    public const string playerSpyDatasEcoCoef = "playerSpyDatasEcoCoef";
    public const string playerSpyDatasNavyCnt = "playerSpyDatasNavyCnt";
    public const string playerSpyDatasNavyCoef = "playerSpyDatasNavyCoef";
    public const string playerSpyDatasArmyCnt = "playerSpyDatasArmyCnt";
    public const string playerSpyDatasArmyCoef = "playerSpyDatasArmyCoef";
    public const string playerSpyDatasYear = "playerSpyDatasYear";
    #endregion
        
    #region UserProfile keys
    public const string userProfileMain = "userProfile";
    public const string userProfileDefault = "defaultProfile";
    /// <summary>
    /// "soundVolume" is also the value of preferencesSoundVolume.
    /// </summary>
    public const string userProfileSoundVolume = "soundVolume";
    public const string userProfileMusicVolume = "musicVolume";
    public const string userProfileLanguage = "language";
    public const string userProfileTutorial = "tutorial";
    public const string userProfileShowMoveWithoutArmyAlertHints = "showMoveWithoutArmyAlertHints";

    /// <summary>
    /// Ten show…HelpAlert keys follow. Each value is the constant name without the userProfile
    /// prefix and with a lowercase first letter, e.g. userProfileShowSpyHelpAlert →
    /// "showSpyHelpAlert".
    /// </summary>
    public const string userProfileShowMoveForcesHelpAlert = "showMoveForcesHelpAlert";
    public const string userProfileShowBuildForcesHelpAlert = "showBuildForcesHelpAlert";
    public const string userProfileShowCancelMoveForcesHelpAlert = "showCancelMoveForcesHelpAlert";
    public const string userProfileShowEconomicHelpHelpAlert = "showEconomicHelpHelpAlert";
    public const string userProfileShowFortifyHelpAlert = "showFortifyHelpAlert";
    public const string userProfileShowRegionInfosHelpAlert = "showRegionInfosHelpAlert";
    public const string userProfileShowSpyHelpAlert = "showSpyHelpAlert";
    public const string userProfileShowSubversionHelpAlert = "showSubversionHelpAlert";
    public const string userProfileShowWarReportHelpAlert = "showWarReportHelpAlert";
    public const string userProfileShowWarTableHelpAlert = "showWarTableHelpAlert";

    public const string userProfileDebugConsoleAllowed = "debugConsoleAllowed";
    /// <summary>
    /// The stored text is "autoSave" with a capital S, unlike the constant name
    /// userProfileAutosave.
    /// </summary>
    public const string userProfileAutosave = "autoSave";
    public const string userProfileLastNationUsedId = "lastNationUsedId";
    /// <summary>
    /// The value is "playersType", without the "last" found in the constant name.
    /// </summary>
    public const string userProfileLastPlayersType = "playersType";
    /// <summary>
    /// The value "lastWiningScore" is spelled differently from the constant name. Existing data is
    /// matched only against this exact text.
    /// </summary>
    public const string userProfileLastWinningScore = "lastWiningScore";
    public const string userProfileLastScenario = "lastScenario";
    public const string userProfileLastSave = "lastSave";
    public const string userProfileMultiplayerPlayingTurnDuration = "multiplayerPlayingTurnDuration";
    public const string userProfileDifficultyLevel = "difficultyLevel";
    /// <summary>
    /// Unlike the other keys in this group, the value begins with a capital letter.
    /// </summary>
    public const string userProfileMainThemeMusic = "MainTheme";
    public const string userProfileAnimations = "animations";
    public const string userProfileAIAnimations = "aiAnimations";

    public const string userProfileNewGameLaunchedCount = "newGameLaunchedCount";
    public const string userProfileNewMultiplayerGameLaunchedCount = "newMultiplayerGameLaunchedCount";
    #endregion

    #region Preferences Event Randomizer keys
    /// <summary>
    /// These are four Min/Max pairs: attack, defense, cost and moral. The stored keys drop the
    /// randomEvent prefix, e.g. "attackModifierMin", which is different text from
    /// unitAttackModifier's "attackModifier".
    /// </summary>
    public const string randomEventAttackModifierMin = "attackModifierMin";
		public const string randomEventAttackModifierMax = "attackModifierMax";
		public const string randomEventDefenseModifierMin = "defenseModifierMin";
		public const string randomEventDefenseModifierMax = "defenseModifierMax";
		public const string randomEventCostModifierMin = "costModifierMin";
		public const string randomEventCostModifierMax = "costModifierMax";
		public const string randomEventMoralModifierMin = "moralModifierMin";
		public const string randomEventMoralModifierMax = "moralModifierMax";
		/// <summary>
		/// Key of the unit type setting for random events.
		/// </summary>
		public const string randomEventUnitType = "unitType";
    #endregion

    #region Preferences keys
    /// <summary>
    /// Two Min/Max pairs follow, one for income value and one for army count.
    /// </summary>
    public const string preferencesSpyApproxPercentIncomeValueMin = "spyApproxPercentIncomeValueMin";
    public const string preferencesSpyApproxPercentIncomeValueMax = "spyApproxPercentIncomeValueMax";
    public const string preferencesSpyApproxPercentArmyCountMin =  "spyApproxPercentArmyCountMin";
    public const string preferencesSpyApproxPercentArmyCountMax =  "spyApproxPercentArmyCountMax";
    /// <summary>
    /// Fortified and unfortified regions each have their own spy-cost key.
    /// </summary>
    public const string preferencesSpyFortifiedRegionCost = "spyFortifiedRegionCost";
    public const string preferencesSpyUnfortifiedRegionCost =  "spyUnfortifiedRegionCost";
    /// <summary>
    /// Each subversion step has its own amount key and its own life-points-removed key.
    /// </summary>
    public const string preferencesSubversionAmountStep = "subversionAmountStep";
    public const string preferencesSubversionArmyLifePointsRemovedPerStep = "subversionArmyLifePointsRemovedPerStep";
    public const string preferencesMoralRemovedPerRoundLost = "moralRemovedPerRoundLost";
    /// <summary>
    /// This is the same text as userProfileSoundVolume.
    /// </summary>
    public const string preferencesSoundVolume = "soundVolume";
    public const string preferencesMaxSoundVolume = "maxSoundVolume";
    public const string preferencesNbPlayers = "nbPlayers";
    public const string preferencesWinningScore = "winningScore";
    public const string preferencesPlayingTurnDuration = "playingTurnDuration";
    public const string preferencesTurnBetweenAutoSave = "turnBetweenAutoSave";
    public const string preferencesTurnBetweenStatSave = "turnBetweenStatSave";
    public const string preferencesDefaultDevise = "defaultDevise";
    public const string preferencesArmyUnitPerLifePoints = "armyUnitPerLifePoints";
    public const string preferencesNavyUnitPerLifePoints = "navyUnitPerLifePoints";
    public const string preferencesArmyMaxMovements = "armyMaxMovements";
    public const string preferencesNavyMaxMovements = "navyMaxMovements";

    /// <summary>
    /// Twelve region limit keys form a grid: ground or sea region, Min or Max, and Army, Navy or
    /// Vehicle. Every value is the constant name minus the preferences prefix, with a lowercase
    /// first letter.
    /// </summary>
    public const string preferencesGroundRegionsMinArmyAllowedInLifePoints = "groundRegionsMinArmyAllowedInLifePoints";
    public const string preferencesGroundRegionsMinNavyAllowedInLifePoints = "groundRegionsMinNavyAllowedInLifePoints";
    public const string preferencesGroundRegionsMinVehicleAllowedInLifePoints = "groundRegionsMinVehicleAllowedInLifePoints";

    public const string preferencesSeaRegionsMinArmyAllowedInLifePoints = "seaRegionsMinArmyAllowedInLifePoints";
    public const string preferencesSeaRegionsMinNavyAllowedInLifePoints = "seaRegionsMinNavyAllowedInLifePoints";
    public const string preferencesSeaRegionsMinVehicleAllowedInLifePoints = "seaRegionsMinVehicleAllowedInLifePoints";

    public const string preferencesGroundRegionsMaxArmyAllowedInLifePoints = "groundRegionsMaxArmyAllowedInLifePoints";
    public const string preferencesGroundRegionsMaxNavyAllowedInLifePoints = "groundRegionsMaxNavyAllowedInLifePoints";
    public const string preferencesGroundRegionsMaxVehicleAllowedInLifePoints = "groundRegionsMaxVehicleAllowedInLifePoints";

    public const string preferencesSeaRegionsMaxArmyAllowedInLifePoints = "seaRegionsMaxArmyAllowedInLifePoints";
    public const string preferencesSeaRegionsMaxNavyAllowedInLifePoints = "seaRegionsMaxNavyAllowedInLifePoints";
    public const string preferencesSeaRegionsMaxVehicleAllowedInLifePoints = "seaRegionsMaxVehicleAllowedInLifePoints";

    /// <summary>
    /// Seven regionMax keys: City, Port, SupplyCenter, Fortification, Burning, SeaPort and Others.
    /// </summary>
    public const string preferencesRegionMaxCity = "regionMaxCity";
    public const string preferencesRegionMaxPort = "regionMaxPort";
    public const string preferencesRegionMaxSupplyCenter = "regionMaxSupplyCenter";
    public const string preferencesRegionMaxFortification = "regionMaxFortification";
    public const string preferencesRegionMaxBurning = "regionMaxBurning";
    public const string preferencesRegionMaxSeaPort = "regionMaxSeaPort";
    public const string preferencesRegionMaxOthers= "regionMaxOthers";
    /// <summary>
    /// The stored text "stringHiddenRegionInfomartion" is spelled differently from the constant
    /// name. Data is matched only against this exact text.
    /// </summary>
    public const string preferencesStringHiddenRegionInformation = "stringHiddenRegionInfomartion";
    public const string preferencesFortifyAmount = "fortifyAmount";
    /// <summary>
    /// These two keys form a Min/Max pair for the same range.
    /// </summary>
    public const string preferencesEconomicHelpMajorLoanMightEndWarMinRange = "economicHelpMajorLoanMightEndWarMinRange";
    public const string preferencesEconomicHelpMajorLoanMightEndWarMaxRange = "economicHelpMajorLoanMightEndWarMaxRange";
    /// <summary>
    /// The constant name says AILoan, but the value says "economicHelpMajorLoanEndWar". Saved data
    /// uses the value.
    /// </summary>
    public const string preferencesEconomicHelpAILoanEndWar = "economicHelpMajorLoanEndWar";
    public const string preferencesEconomicHelpLoanStep = "economicHelpLoanStep";
    public const string preferencesEconomicHelpMinorBuildCountLifePointPerStep = "economicHelpMinorBuildCountLifePointPerStep";
    public const string preferencesMaxMouvementPerRounds = "maxMouvementPerRounds";

    // Calcul des revenus.
    public const string preferencesEconomicIncomeValueForRank0Dice = "economicIncomeValueForRank0Dice";
    /// <summary>
    /// Together with the Rank0 line above, these fifteen keys give each rank (0, A, B, C, D) one
    /// Dice, one Factor and one Base entry. A new rank therefore needs all three.
    /// </summary>
    public const string preferencesEconomicIncomeValueForRankADice = "economicIncomeValueForRankADice";
    public const string preferencesEconomicIncomeValueForRankBDice = "economicIncomeValueForRankBDice";
    public const string preferencesEconomicIncomeValueForRankCDice = "economicIncomeValueForRankCDice";
    public const string preferencesEconomicIncomeValueForRankDDice = "economicIncomeValueForRankDDice";

    public const string preferencesEconomicIncomeValueForRank0Factor = "economicIncomeValueForRank0Factor";
    public const string preferencesEconomicIncomeValueForRankAFactor = "economicIncomeValueForRankAFactor";
    public const string preferencesEconomicIncomeValueForRankBFactor = "economicIncomeValueForRankBFactor";
    public const string preferencesEconomicIncomeValueForRankCFactor = "economicIncomeValueForRankCFactor";
    public const string preferencesEconomicIncomeValueForRankDFactor = "economicIncomeValueForRankDFactor";

    public const string preferencesEconomicIncomeValueForRank0Base = "economicIncomeValueForRank0Base";
    public const string preferencesEconomicIncomeValueForRankABase = "economicIncomeValueForRankABase";
    public const string preferencesEconomicIncomeValueForRankBBase = "economicIncomeValueForRankBBase";
    public const string preferencesEconomicIncomeValueForRankCBase = "economicIncomeValueForRankCBase";
    public const string preferencesEconomicIncomeValueForRankDBase = "economicIncomeValueForRankDBase";

    // Calcul de la défense.
    public const string preferencesMilitaryDefenseValueForRank0Dice = "militaryDefenseValueForRank0Dice";
    /// <summary>
    /// These fifteen keys mirror the income keys: one Dice, Factor and Base entry for each rank 0,
    /// A, B, C and D, with the Rank0 Dice line above.
    /// </summary>
    public const string preferencesMilitaryDefenseValueForRankADice = "militaryDefenseValueForRankADice";
    public const string preferencesMilitaryDefenseValueForRankBDice = "militaryDefenseValueForRankBDice";
    public const string preferencesMilitaryDefenseValueForRankCDice = "militaryDefenseValueForRankCDice";
    public const string preferencesMilitaryDefenseValueForRankDDice = "militaryDefenseValueForRankDDice";

    public const string preferencesMilitaryDefenseValueForRank0Factor = "militaryDefenseValueForRank0Factor";
    public const string preferencesMilitaryDefenseValueForRankAFactor = "militaryDefenseValueForRankAFactor";
    public const string preferencesMilitaryDefenseValueForRankBFactor = "militaryDefenseValueForRankBFactor";
    public const string preferencesMilitaryDefenseValueForRankCFactor = "militaryDefenseValueForRankCFactor";
    public const string preferencesMilitaryDefenseValueForRankDFactor = "militaryDefenseValueForRankDFactor";

    public const string preferencesMilitaryDefenseValueForRank0Base = "militaryDefenseValueForRank0Base";
    public const string preferencesMilitaryDefenseValueForRankABase = "militaryDefenseValueForRankABase";
    public const string preferencesMilitaryDefenseValueForRankBBase = "militaryDefenseValueForRankBBase";
    public const string preferencesMilitaryDefenseValueForRankCBase = "militaryDefenseValueForRankCBase";
    public const string preferencesMilitaryDefenseValueForRankDBase = "militaryDefenseValueForRankDBase";

    public const string preferencesZoomMouseSensibility = "zoomMouseSensibility";
    public const string preferencesZoomKeySensibility = "zoomKeySensibility";
    public const string preferencesSeaRegionColor = "seaRegionColor";
    public const string preferencesInverseMapZoom = "inverseMapZoom";
    public const string preferencesSeaFrontierEnabled = "seaFrontierEnabled";
    public const string preferencesPvAmountWinBattle = "pvAmountWinBattle";
    public const string preferencesPvAmountLoseBattle = "pvAmountLoseBattle";
    public const string preferencesPvValueMin = "pvValueMin";
    public const string preferencesPvValueMax = "pvValueMax";
    public const string preferencesDiceTypeForCombat = "diceTypeForCombat";

    /// <summary>
    /// These eight keys all store text starting with "ai". None collides with the aiProperties
    /// group above.
    /// </summary>
    public const string preferencesAIProvisionCenterGarrisonMultiplier = "aiProvisionCenterGarrisonMultiplier";
    public const string preferencesAIPresenceCountSameTheater = "aiPresenceCountSameTheater";
    public const string preferencesAIPresenceCountPredilectionTheaterPeace = "aiPresenceCountPredilectionTheaterPeace";
    public const string preferencesAIPresenceCountPredilectionTheaterWar = "aiPresenceCountPredilectionTheaterWar";
    public const string preferencesAIPresenceCountAboveAvgGarrison = "aiPresenceCountAboveAvgGarrison";
    public const string preferencesAIGarrisonSpyThreshold = "aiGarrisonSpyThreshold";
    public const string preferencesAIFortifiedDefBasedAttackMultiplier = "aiFortifiedDefBasedAttackMultiplier";
    public const string preferencesAIDefBasedAttackMultiplier = "aiDefBasedAttackMultiplier";

    /// <summary>
    /// One defense modifier per terrain: Plain, Forest, Mountain, Desert and Jungle. Each is
    /// different text from unitDefenseModifier's "defenseModifier".
    /// </summary>
    public const string preferencesDefenseModifierPlain = "defenseModifierPlain";
    public const string preferencesDefenseModifierForest = "defenseModifierForest";
    public const string preferencesDefenseModifierMountain = "defenseModifierMountain";
    public const string preferencesDefenseModifierDesert = "defenseModifierDesert";
    public const string preferencesDefenseModifierJungle = "defenseModifierJungle";
    public const string preferencesFortifiedShotsMultiplier = "fortifiedShotsMultiplier";
    public const string preferencesSupplyCenterShotsMultiplier = "supplyCenterShotsMultiplier";
    #endregion

    #region Nation / Unit info keys
    public const string scoresMain = "scores";
    #endregion
}
#endregion
