/*
 * Runs one computer-controlled nation's turn. play is the entry point: it reads the scenario
 * through ScenarioController, loads tuning values from an AI profile file, decides on war or peace
 * in spring and sizes the garrison each region should hold. It then assigns provision centers per
 * theater and issues attack, garrison-fill, regrouping and transport-return orders. Shared state
 * lives in the p-prefixed fields: main build supply center, average garrison, war decision table,
 * peace counters, enemy list and war bonus. play refreshes these in an order that later steps rely
 * on; for example, provision centers and the average garrison must be current before unit needs
 * are computed. Orders are built as BuildOrder, SpyOrder and similar objects that execute at once
 * and record their result with StatisticsManager, while moves are queued on the controller, and
 * most steps trace their work to a per-player text log in debug mode.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using CaesarNew;


public partial class TallenorIA
{
	/// <summary>
	/// War bonus amounts from the profile's warBonus section, applied by applyNewWarBonuses when a
	/// war starts: army and navy life points for the main build supply center, garrison life points
	/// for every other owned region, and money for the treasury.
	/// </summary>
	protected struct WarAIBonus
	{
		public uint armyBonus;
		public uint navyBonus;
		public uint garrisonBonus;
		public ulong treasuryBonus;

		public WarAIBonus(uint armyBonus, uint navyBonus, uint garrisonBonus, ulong treasuryBonus)
		{
			this.armyBonus = armyBonus;
			this.navyBonus = navyBonus;
			this.garrisonBonus = garrisonBonus;
			this.treasuryBonus = treasuryBonus;
		}
	}

	/// <summary>
	/// A budget line: an order type, optionally a unit type, how many units the threshold asks for
	/// at what unit price, and a distribution key giving its share of the treasury.
	/// </summary>
	protected struct IABudgetComponent
	{
		public OrderType orderType;
		public UnitType unitType;
		public uint threshold;
		public uint singlePrice;
		/// <summary>
		/// Fraction of the treasury, 0.25 for a quarter, used by distKeyPrice.
		/// </summary>
		public float distKey;

		public IABudgetComponent(OrderType orderType, uint threshold, float distKey, uint singlePrice, UnitType unitType = UnitType.None)
		{
			this.orderType = orderType;
			this.threshold = threshold;
			this.singlePrice = singlePrice;
			this.unitType = unitType;
			this.distKey = distKey;
		}

		/// <summary>
		/// Cost of buying threshold units. Both factors are widened to 64 bits before multiplying,
		/// so even two uint maxima cannot overflow. 5 units at 200 give 1000.
		/// </summary>
		public ulong thresholdPrice()
		{
			return (ulong)(this.threshold) * (ulong)(this.singlePrice);
		}

		/// <summary>
		/// Treasury share for this line: distKey 0.25 on a treasury of 1,000,000 gives 250,000. The
		/// product is a float, so very large treasuries are rounded to float precision.
		/// </summary>
		public float distKeyPrice(ulong treasury)
		{
			return this.distKey * (float)(treasury);
		}
	}

	/// <summary>
	/// Orders budget lines by descending singlePrice, most expensive first, because y is compared
	/// with x rather than x with y.
	/// </summary>
	protected class IABudgetComponentSinglePriceComparer : IComparer<IABudgetComponent>
	{
		public IABudgetComponentSinglePriceComparer() { }

		public int Compare(IABudgetComponent x, IABudgetComponent y)
		{
			return y.singlePrice.CompareTo(x.singlePrice);
		}
	}

	/// <summary>
	/// An enemy nation paired with the turn value stored on its relation, used to look up
	/// statistics from when the conflict began.
	/// </summary>
	protected struct IANationConflictDuration
	{
		public NationId nation;
		public int turn;

		public IANationConflictDuration(NationId nation, int turn)
		{
			this.nation = nation;
			this.turn = turn;
		}
	}

	/// <summary>
	/// Ascending by turn, so the conflict with the earliest stored turn comes first.
	/// </summary>
	protected class IANationConflictDurationComparer : IComparer<IANationConflictDuration>
	{
		public IANationConflictDurationComparer() { }

		public int Compare(IANationConflictDuration x, IANationConflictDuration y)
		{
			return x.turn.CompareTo(y.turn);
		}
	}

    /// <summary>
    /// Starts idle, in peace and in the Colonialism era with no profile name; play and
    /// loadProfileProperties replace these values.
    /// </summary>
    public TallenorIA()
    {
        working = false;
        conflictStateType = NationConflictStateType.Peace;
        eraType = ScenarioEraType.Colonialism;
        aiProfile = string.Empty;
    }

    /// <summary>
    /// True while play runs its steps. The early returns in play happen before it is set, and it is
    /// cleared at the end.
    /// </summary>
    public bool working {get; protected set;}
    /// <summary>
    /// Both eraType and conflictStateType are also overwritten by loadProfileProperties with the
    /// era and state it loads for, including when called from logProfile.
    /// </summary>
    public ScenarioEraType eraType {get; set;}
    public NationConflictStateType conflictStateType {get; set;}
	/// <summary>
	/// Path of the current log file. createLogFile sets it even when the file could not be created,
	/// and log reads the file back from it.
	/// </summary>
	public string logFileStr {get; protected set;}
	/// <summary>
	/// AIProfile contains just the name of the file without extension.
	/// </summary>
	public string aiProfile {get; set;}
    protected StreamWriter logFile{get; set;}
    /// <summary>
    /// Army life points each ordinary region should hold, set by garrisonValue during play.
    /// Provision centers aim for this value times aiProvisionCenterGarrisonMultiplier.
    /// </summary>
    protected uint pAverageGarrisonPerRegion;
    /// <summary>
    /// Maps a threshold to a war declaration probability in percent. The threshold is a score
    /// percentage in score games, or a score ratio times 100 in deathmatch. loadProfileProperties
    /// fills it, and it stays null until a profile with a threshold list is read.
    /// </summary>
    protected Dictionary<int, int> pWarDecisionTable;
    /// <summary>
    /// Remaining peace turns per nation, created on the first setPeace call.
    /// </summary>
    protected Dictionary<NationId, int> pPeaceNationsTable;
    /// <summary>
    /// Region where most new units are built and where spare units gather. It holds noID when no
    /// supply center is known.
    /// </summary>
    protected RegionId pMainBuildSupplyCenter = (RegionId)TallenorId.noID;
    /// <summary>
    /// Regions left without a provision center by the latest theater pass that found any.
    /// </summary>
    protected Region[] pUnapprovisionnedRegions;
    /// <summary>
    /// Nations currently at war with this one, ordered by relation turn, as rebuilt by
    /// updateConflictState.
    /// </summary>
    protected IANationConflictDuration[] pMajorEnemies;
    /// <summary>
    /// Running total of estimated peace costs added by peaceDecisionByPVRatio.
    /// </summary>
    protected ulong pPeaceDeclarationTotalCost;
    /// <summary>
    /// War bonuses read from the current profile's era section.
    /// </summary>
    protected WarAIBonus pWarAIBonus;

    /// <summary>
    /// Reads the AI profile file and returns the tuning values for one era and conflict state, or
    /// default(AIProperties) when the file or a required level is missing. Once a file is found it
    /// also changes object state: aiProfile, eraType and conflictStateType are overwritten, and
    /// pWarDecisionTable and pWarAIBonus are rebuilt. The expected nesting is aiProperties, then
    /// the era name, then the conflict state name. protectionCoeff and the war threshold list sit
    /// at the aiProperties level; war bonus, decision list and garrison sit at the era level;
    /// threshold and distKey sit at the conflict level.
    /// </summary>
    public AIProperties loadProfileProperties(ScenarioEraType era, NationConflictStateType conflictState,
											  bool isDeathMatch = false,
                                              string profileName = "")
    {
		//- Error check for profile name
		if (!profileName.Contains(PreferencesManager.dataFileExt))
		{
			// A name without the data file extension gets it appended, so a bare profile name and
			// the full file name resolve to the same file.
			profileName += PreferencesManager.dataFileExt;
		}

		//- Checking AI file path
		string path = SystemUtil.combinePath(PreferencesManager.pathToGameAIDir, profileName);

		// When the named profile does not exist, a random profile from the AI directory is used
		// instead. If that directory has none, pickRandomProfil returns an empty string.
		if (! SystemUtil.fileExists(path))
		{
			profileName = pickRandomProfil(PreferencesManager.pathToGameAIDir);
			path = SystemUtil.combinePath(PreferencesManager.pathToGameAIDir, profileName);
		}
		//-

		if (! SystemUtil.fileExists(path))
		{
			// Returned before any state changes when no profile file can be found.
			return default(AIProperties);
		}

        //- End Error check
        if (!this.aiProfile.Equals(profileName))
        {
            // aiProfile keeps the bare file name, so later calls that pass it back in get the
            // extension re-appended at the top of this method.
            this.aiProfile = Path.GetFileNameWithoutExtension(profileName);
        }

        // Era and conflict state are stored before the file is parsed, so they change even when a
        // later check returns default(AIProperties).
        if (!era.Equals(this.eraType))
        {
            this.eraType = era;
        }
        if (!conflictState.Equals(this.conflictStateType))
        {
            this.conflictStateType = conflictState;
        }

		// ParserUtil.load yields a nested dictionary. Sub-objects are read back as
		// Dictionary<string, object> and lists as List<object>, and an entry of another shape
		// fails the as-casts below and ends the load.
		Dictionary<string, object> iaData = ParserUtil.load(path);

		if (iaData == null || !iaData.ContainsKey("aiProperties"))
		{
			return default(AIProperties);
		}

		// Descend into the aiProperties level, which must contain a key named after the era.
		iaData = (iaData["aiProperties"] as Dictionary<string,object>);

		if (iaData == null || !iaData.ContainsKey(era.ToString()))
		{
			return default(AIProperties);
		}

		float protectionCoeff = 1.0f;

		// protectionCoeff is read from the aiProperties level and falls back to 1.0 when absent.
		// garrisonValue uses it to scale the enemy average.
		protectionCoeff = ParserUtil.getFloatFromDict(iaData, "protectionCoeff", protectionCoeff);

		// Deathmatch scenarios and score-goal scenarios keep separate threshold lists. The same
		// switch picks the matching decision list further down.
		string warTableKey = (isDeathMatch ? "warThresholdTableDeathMatch" : "warThresholdTableScore");

		if (iaData.ContainsKey(warTableKey))
		{
			// The table is replaced only when the threshold list exists; otherwise the table from
			// an earlier load stays in place. Each threshold becomes a key with a placeholder
			// probability of 0. An entry that Convert.ToInt32 cannot read becomes key 0, and
			// duplicate thresholds collapse into a single key.
			this.pWarDecisionTable = new Dictionary<int, int>();

			List<object> tmpList = null;

			tmpList = iaData[warTableKey] as List<object>;

			int count = ((tmpList == null) ? 0 : tmpList.Count);
			// A value that is not a list counts as empty and leaves an empty table.
			int newInt = 0;

			for (int i = 0 ; i < count ; i++)
			{
				try
				{	newInt = Convert.ToInt32(tmpList[i]);	}
				catch
				{	newInt = 0;	}

				this.pWarDecisionTable[newInt] = 0;
			}
		}

		// Descend into the era level. From here on iaData no longer holds the top-level keys.
		iaData = iaData[era.ToString()] as Dictionary<string, object>;

		if (iaData == null || !iaData.ContainsKey(conflictState.ToString()))
		{ 
			return default(AIProperties);
		}

		uint garrisonValue = 0;

		uint warArmyBonus = 0;
		uint warNavyBonus = 0;
		uint warTreasuryBonus = 0;
		uint warGarrisonBonus = 0;
		// War bonuses sit at the era level, so the same values apply to the peace and war profiles
		// of that era. Missing keys keep 0, and a warBonus entry that is not a dictionary reaches
		// ParserUtil as null.
		if (iaData.ContainsKey("warBonus"))
		{
			var tmpBonus = iaData["warBonus"] as Dictionary<string, object>;
			warArmyBonus = ParserUtil.getUInt32FromDict(tmpBonus, "army", warArmyBonus);
			warNavyBonus = ParserUtil.getUInt32FromDict(tmpBonus, "navy", warNavyBonus);
			warTreasuryBonus = ParserUtil.getUInt32FromDict(tmpBonus, "treasury", warTreasuryBonus);
			warGarrisonBonus = ParserUtil.getUInt32FromDict(tmpBonus, "garrison", warGarrisonBonus);
		}
		// The constructor takes garrison before treasury, so the argument order differs from the
		// order the values were read in. The treasury value widens from uint to ulong.
		this.pWarAIBonus = new WarAIBonus(warArmyBonus, warNavyBonus, warGarrisonBonus, warTreasuryBonus);

		string decisionTableKey = (isDeathMatch ? "warDecisionTableDeathMatch" : "warDecisionTableScore");

		// Decision values are paired with thresholds by position: the n-th value goes to the n-th
		// key in the table's key enumeration. Thresholds [20, 50, 80] with decisions [10, 30, 60]
		// give {20:10, 50:30, 80:60}. Extra values are ignored, and keys without a value keep 0.
		// Nothing happens here when no threshold list was ever read.
		if (iaData.ContainsKey(decisionTableKey) && this.pWarDecisionTable != null)
		{
			List<object> tmpList = null;

			tmpList = iaData[decisionTableKey] as List<object>;

			int count = ((tmpList == null) ? 0 : tmpList.Count);
			int idx = 0;
			int newInt = 0;

			var keyArray = new List<int>(this.pWarDecisionTable.Keys);

			// Keys are copied to a list first, so the indexer writes below do not run against a
			// live enumeration of Keys.
			foreach (int k in keyArray)
			{
				if (idx >= count)
				{	break;	}

				try
				{	newInt = Convert.ToInt32(tmpList[idx]);	}
				catch
				{	newInt = 0;	}

				this.pWarDecisionTable[k] = newInt;

				idx++;
			}
		}

		// The garrison target per region defaults to 10 when the era level has no garrison entry.
		garrisonValue = 10;

		garrisonValue = ParserUtil.getUInt32FromDict(iaData, "garrison", garrisonValue);

		// Descend into the conflict-state level, which must hold a threshold dictionary.
		iaData = iaData[conflictState.ToString()] as Dictionary<string, object>;

		if (iaData == null || !iaData.ContainsKey("threshold"))
		{
			return default(AIProperties);
		}

		Dictionary<string, object> thresholdDict = iaData["threshold"] as Dictionary<string, object>;

		if (thresholdDict == null)
		{
			return default(AIProperties);
		}

		uint threshArmy = 0;
		uint threshNavy = 0;
		uint threshFortification = 0;
		uint threshEcoHelp = 0;
		uint threshSpy = 0;
		uint threshSubversion = 0;

		// Each threshold defaults to 0 when its key is missing or unreadable.
		threshArmy = ParserUtil.getUInt32FromDict(thresholdDict, "army", threshArmy);
		threshNavy = ParserUtil.getUInt32FromDict(thresholdDict, "navy", threshNavy);
		threshFortification = ParserUtil.getUInt32FromDict(thresholdDict, "fortification", threshFortification);
		threshEcoHelp = ParserUtil.getUInt32FromDict(thresholdDict, "ecoHelp", threshEcoHelp);
		threshSpy = ParserUtil.getUInt32FromDict(thresholdDict, "spy", threshSpy);
		threshSubversion = ParserUtil.getUInt32FromDict(thresholdDict, "subversion", threshSubversion);

		AIThresholdProperties thresholdsProperties = new AIThresholdProperties(threshArmy,
																			  threshNavy,
																			  threshFortification,
																			  threshEcoHelp,
																			  threshSpy,
																			  threshSubversion);

		// Without a distKey dictionary, the thresholds and garrison are still returned, with all
		// distribution keys at their default.
		if (!iaData.ContainsKey("distKey"))
		{
			return new AIProperties(default(AIDistKeyPercentProperties),
			                        thresholdsProperties,
			                        garrisonValue,
									protectionCoeff);
		}

		var distKeyDict = iaData["distKey"] as Dictionary<string, object>;

		if (distKeyDict == null)
		{
			return new AIProperties(default(AIDistKeyPercentProperties),
			                        thresholdsProperties,
			                        garrisonValue,
									protectionCoeff);
		}

		float distKeyArmy = 0.0f;
		float distKeyNavy = 0.0f;
		float distKeyFortify = 0.0f;
		float distKeyEcoHelp = 0.0f;
		float distKeySpy = 0.0f;
		float distKeySubversion = 0.0f;

		// Distribution keys are read as fractions; logProfile multiplies them by 100 for display,
		// so 0.25 reads as 25 %.
		distKeyArmy = ParserUtil.getFloatFromDict(distKeyDict, "army", distKeyArmy);
		distKeyNavy = ParserUtil.getFloatFromDict(distKeyDict, "navy", distKeyNavy);
		distKeyFortify = ParserUtil.getFloatFromDict(distKeyDict, "fortification", distKeyFortify);
		distKeyEcoHelp = ParserUtil.getFloatFromDict(distKeyDict, "ecoHelp", distKeyEcoHelp);
		distKeySpy = ParserUtil.getFloatFromDict(distKeyDict, "spy", distKeySpy);
		distKeySubversion = ParserUtil.getFloatFromDict(distKeyDict, "subversion", distKeySubversion);

		AIDistKeyPercentProperties distKeysProperties = new AIDistKeyPercentProperties(distKeyArmy,
		                                                                               distKeyNavy,
		                                                                               distKeyFortify,
		                                                                               distKeyEcoHelp,
		                                                                               distKeySpy,
		                                                                               distKeySubversion);

		distKeyDict = null;
		thresholdDict = null;
		iaData = null;
		
		return new AIProperties(distKeysProperties,
                                thresholdsProperties,
                                garrisonValue,
                                protectionCoeff);

    }

	/// <summary>
	/// Pick the name of a random profil in the directory given as parameter.
	/// </summary>
	/// <param name="fromDir">Directory which contains the profils.</param>
	protected string pickRandomProfil(string fromDir)
	{
		// Lists the profile files in fromDir that match the AI profile search pattern, and returns
		// the file name of one of them, extension included.
		FileInfo[] files = SystemUtil.getAllFilesNameFromPath(fromDir, PreferencesManager.aiProfilsearchPattern);

		if (files == null || files.Length == 0)
		{
			return string.Empty;
		}

		// The index is drawn with SystemUtil.randomRange over 0 to Length - 1.
		int index = SystemUtil.randomRange(0, files.Length - 1);

		return files[index].Name;
	}

	/// <summary>
	/// Pick the name of a random profil in the array given as parameter.
	/// </summary>
	/// <param name="profils">Array of profils name.</param>
	protected string pickRandomProfil(string[] profils)
	{
		// Returns an empty string for a null or empty array; otherwise returns one entry drawn at
		// random.
		if (profils == null || profils.Length == 0)
		{
			return string.Empty;
		}

		int index = SystemUtil.randomRange(0, profils.Length - 1);

		return profils[index];
	}

    /// <summary>
    /// Plays one turn for the current player. The steps run in a fixed order because each feeds the
    /// next. Conflict state and era pick the profile section, the profile sets the garrison target,
    /// and provision centers decide each region's goal in unitNeeds. The needs dictionary is then
    /// used by chooseTargets and populateRegionGarrison.
    /// </summary>
    public void play(ScenarioController scenarioController)
    {
		if (scenarioController == null || scenarioController.current == null)
		{
			Debugger.LogError("[TallenorIA::play] Error scenarioController(.current) == null", null);
			return;
		}

		// With AI disabled in preferences, the turn is skipped without touching any state or log.
		if (! PreferencesManager.enableAI)
		{
			Debugger.LogWarning("AI Disabled -> Preferences enableAI = false", null);
			return;
		}

		// mainSupply is read before conflict state and era are refreshed, so the log header shows
		// the center kept from the previous call, or Undefined.
		Nation nation = scenarioController.players.current.nationId.toNation();
		Region mainSupply = this.pMainBuildSupplyCenter.toRegion();

		// The early returns above happen before this flag is set, so a skipped turn never shows as
		// working.
		this.working = true;
        //- Starting file
        this.createLogFile(scenarioController);
        this.logToFile("*** AI file " + this.logFileStr);
        this.logToFile("*** AI for player " + scenarioController.players.current.id);
        this.logToFile("*** Nation is " + nation.nameAdjF);
		this.logToFile("*** Difficulty is " + (PreferencesManager.gameDifficultyLevel == DifficultyLevel.Easy ? "Easy" : "Hard"));
        this.logToFile("*** Year is " + scenarioController.year + " ( Turn " + scenarioController.turnCount + " )");
        this.logToFile("*** Season is " + scenarioController.current.season.ToString());
        this.logToFile("*** Main Supply Center " + (mainSupply == null ? "Undefined" : mainSupply.name) );

        // Refreshing the conflict state also rebuilds pMajorEnemies when at war. Both must be
        // current before the profile is loaded and before targets are chosen.
        this.updateConflictState(scenarioController); //- Changez mode conflit en fonction (Paix / Guerre)
        this.updateScenarioEra(scenarioController); //- Changez mode ère en fonction (Imperial, Colonial, Empire)
		this.pickRandomProfil(nation.aiProfils);

		//- Find main supply center if not valid
		if (mainSupply == null || mainSupply.nationId != nation.id)
		{
			// The stored main build supply center is replaced when it no longer resolves to a
			// region or has passed to another nation.
			this.pMainBuildSupplyCenter = this.mainSupplyCenter(scenarioController);
		}

        // The profile name is this.aiProfile. When that file is missing, loadProfileProperties
        // falls back to a random profile and stores its name for later turns.
        AIProperties aiProperties = this.loadProfileProperties(this.eraType,
				                                               this.conflictStateType,
				                                               scenarioController.current.isDeathMatch,
				                                               this.aiProfile);

		//
		// War or Peace
		//
		bool warPeaceDecision = false;

		// War and peace are only reconsidered in spring. A nation at peace rolls for a war
		// declaration; a nation at war evaluates what peace would cost.
		if (this.conflictStateType == NationConflictStateType.Peace && scenarioController.current.season == SeasonType.Spring)
		{
			if (scenarioController.current.isDeathMatch)
			{
				warPeaceDecision = this.warDecisionByDeathMatch(scenarioController);
			}
			else
			{
				warPeaceDecision = this.warDecisionByWinningScore(scenarioController);
			}
		}
		else
		if (this.conflictStateType == NationConflictStateType.War && scenarioController.current.season == SeasonType.Spring)
		{
			// peaceDecisionByPVRatio computes and logs peace costs; its return value decides
			// whether the block below runs.
			warPeaceDecision = this.peaceDecisionByPVRatio(scenarioController);
		}

		if (warPeaceDecision) //- War or Peace decision -> Apply War bonuses
		{
			// When the decision holds, bonuses from the current profile are applied first. The
			// conflict state is then refreshed, which switches to War and fills pMajorEnemies, and
			// the profile is reloaded for the new state, so the rest of the turn uses war
			// thresholds and garrison rules.
			this.applyNewWarBonuses(scenarioController);

			this.updateConflictState(scenarioController);
			aiProperties = this.loadProfileProperties(this.eraType,
					                                  this.conflictStateType,
					                                  scenarioController.current.isDeathMatch,
					                                  this.aiProfile);
		}
		//
		////

        //- Log properties
        logToFile("\n************ PROFIL PROPERTIES ************\n");
        logToFile("*** AI profil " + this.aiProfile);

        logToFile(string.Format("\n*** ERA : {0} - Conflict State : {1}", this.eraType.ToString(), this.conflictStateType.ToString()));
        logToFile(string.Format("\n*** Threshold : \nArmy : {0} - Navy : {1}\nFortifications : {2} - EcoHelp : {3} - Spy : {4} - Subversion : {5}",
                                                aiProperties.thresholdProp.army,
                                                aiProperties.thresholdProp.navy,
                                                aiProperties.thresholdProp.fortification,
                                                aiProperties.thresholdProp.ecoHelp,
                                                aiProperties.thresholdProp.spy,
                                                aiProperties.thresholdProp.subversion));
        logToFile(string.Format("\n*** DistKey : \nArmy : {0} - Navy : {1}\nFortifications : {2} - EcoHelp : {3} - Spy : {4} - Subversion : {5}",
                                                aiProperties.distKeyPercentProp.army,
                                                aiProperties.distKeyPercentProp.navy,
                                                aiProperties.distKeyPercentProp.fortification,
                                                aiProperties.distKeyPercentProp.ecoHelp,
                                                aiProperties.distKeyPercentProp.spy,
                                                aiProperties.distKeyPercentProp.subversion));

        logToFile("\n************ END PROFIL PROPERTIES ************\n");


        // Peace counters tick down once per call, before targets are built. A nation whose counter
        // reaches 0 here is already a valid target in this turn.
        this.peaceTurnDecrementation();


		// The garrison target must be refreshed before unitNeeds, chooseTargets and the regroup
		// step, which all read pAverageGarrisonPerRegion.
		this.pAverageGarrisonPerRegion = this.garrisonValue(scenarioController, aiProperties);

		//
		//- Compute treasury turn
		//
		if (scenarioController.current.season == SeasonType.Winter)
		{
			// In winter the treasury arithmetic is only logged; nothing is changed.
			this.logTreasuryComputation(scenarioController);
		}


        //- Compute budget every round of year ...
        if (scenarioController.current.season == SeasonType.Spring)
        {
            // The budget is computed once a year, in spring, after the garrison target has been
            // refreshed.
            this.computeBudget(scenarioController, aiProperties);
        }

        //- Updates provision centers with new data before executing algo to chose
        this.updateProvisionCenters(scenarioController);

		//
		//- Fill the supply centers
		//
		Dictionary<RegionId, uint> needs = this.unitNeeds(scenarioController, this.pAverageGarrisonPerRegion);

		// Provision centers are updated just above, before unitNeeds, because
		// averageGarrisonForRegion multiplies the goal for regions flagged as provision centers.
		// The needs dictionary is shared. In peace, chooseTargets runs first and adds its attack
		// shortfalls to needs, which the garrison filling then covers. In war, garrison moves are
		// issued first and attacks afterwards.
		if (this.conflictStateType == NationConflictStateType.Peace)
		{
			this.chooseTargets(scenarioController, needs);
			this.populateRegionGarrison(scenarioController, needs);
		}
		else
		{
			this.populateRegionGarrison(scenarioController, needs);
			this.chooseTargets(scenarioController, needs);
		}

		// Spare units at other supply centers are pulled toward the main build supply center, then
		// idle fleets at provision centers are sent back.
		this.regroupUnitsOnMainSupply(scenarioController);


		this.sendBackTransports(scenarioController);

        //- Closing file
        this.closeLogFile();
        this.working = false;

		return;
    }

    #region ActionsFunc

    /// <summary>
    /// Builds unitLifePoints life points of unitType spread over the nation's supply centers. The
    /// main build supply center gets 80 % when there is more than one candidate, and the rest is
    /// split evenly over the others, each share rounded up. For 100 points and three centers, the
    /// main center gets 80 and each of the other two gets 10. Returns false when no supply center
    /// exists, in which case pMainBuildSupplyCenter is cleared to noID.
    /// </summary>
    protected bool actionBuild(ScenarioController sControler, UnitType unitType, uint unitLifePoints)
    {
        if (sControler == null)
            return false;

        // The supply centers are fetched again on each call, so lost centers drop out without
        // extra bookkeeping.
        RegionId[] supplyCenters = sControler.regions.regionsWithAnchorForNation(RegionAnchorType.SupplyCenter, sControler.players.current.nationId, true);
        if (supplyCenters == null || supplyCenters.Length == 0)
        {
            this.pMainBuildSupplyCenter = (RegionId)TallenorId.noID;

            this.logToFile("\nNo More Supply Center available ... Quit");
            this.logToFile( "\n ********** END BUILD ACTION **********\n");
            return false;
        }

        // When the stored main center does not resolve, the first supply center stands in for it
        // in the logs and in the loop below that skips the main center.
        Region mainBuildSupply = pMainBuildSupplyCenter.toRegion();

        if (mainBuildSupply == null)
        {
            mainBuildSupply = supplyCenters[0].toRegion();
        }

        List<RegionId> regionList = new List<RegionId>(supplyCenters);

        //- Build algo
        logToFile("\n ********** BUILD UNIT ACTION **********");

        logToFile("\nBuild " + unitLifePoints + " units of " + unitType.ToString());

        int listCount = regionList.Count;
        logToFile("Supply Center " + listCount + " : ");
        for (int i = 0; i < listCount; i++)
        {
            this.logToFile("\t - " + regionList[i].toRegion().name);
        }

        if (unitType.Equals(UnitType.Navy))
        {
            Region tmpRegion = null;

            // The loop walks a copy, so removing from regionList does not shift the indices being
            // read. Navy can only be built at centers with a port.
            RegionId[] regionArray = regionList.ToArray();

            for (int i = 0; i < listCount; i++)
            {
                tmpRegion = regionArray[i].toRegion();
                if (!tmpRegion.port)
                {
                    this.logToFile("Removing region " + tmpRegion.name + " no Port.");
                    regionList.Remove(regionArray[i]);
                }
            }

            listCount = regionList.Count;

            if (listCount == 0)
            {
                this.logToFile("Building " + unitType.ToString() + " is impossible, no Supply Center with Port !");
                this.logToFile("\n ********** END BUILD ACTION **********\n");
                return false;
            }
        }
        // With a single candidate the whole amount goes to the main center. The cast truncates, so
        // 0.8 × 7 = 5.6 builds 5.
        float percentMainSupply = (regionList.Count > 1 ? 0.8f : 1.0f); //- 80% of unitLifePoints to main supply
        uint pointsPerSupply = (uint)(percentMainSupply * unitLifePoints);
        uint uTotal = pointsPerSupply;

        this.logToFile("\nMain Supply Center : " + mainBuildSupply.name);
        this.logToFile("Distribution : " + (percentMainSupply * 100) + "% -> Building " + pointsPerSupply + " Units.");

        this.executeBuildOrder(sControler, this.pMainBuildSupplyCenter, unitType, pointsPerSupply);

        if (regionList.Count == 0)
        {
            this.logToFile("\n ********** END BUILD ACTION **********\n");
            return false;
        }

        listCount = regionList.Count;
        // Each non-main center gets an equal part of the remaining 20 %; with four candidates that
        // is 0.2 / 3, about 6.67 % each.
        percentMainSupply = (1.0f - percentMainSupply) / (listCount - 1);

        RegionId tmpRegionId = (RegionId)TallenorId.noID;

        for (int i = 0; i < listCount; i++)
        {
            tmpRegionId = regionList[i];
            // The main center is skipped because its share was already ordered above.
            if (tmpRegionId == mainBuildSupply.id)
            {
                continue;
            }

            // Rounding up can make the total exceed unitLifePoints. 7 points over three centers
            // give 5 to the main center and ceil(0.7) = 1 to each other center, 7 in all. 10
            // points over four centers give 8 plus three times ceil(0.667) = 1, 11 in all.
            pointsPerSupply = (uint)Mathf.CeilToInt(percentMainSupply * unitLifePoints);
            uTotal += pointsPerSupply;

            // The last center and the others differ only in their log label.
            if ((i + 1) == listCount)
            {
                this.logToFile("\nLast Supply Center : " + tmpRegionId.toRegion().name);
                this.logToFile("Distribution : " + percentMainSupply * 100 + "% -> Building " + pointsPerSupply + " Units.");
                this.executeBuildOrder(sControler, tmpRegionId, unitType, pointsPerSupply);
            }
            else
            {
                this.logToFile("\nSupply Center : " + tmpRegionId.toRegion().name);
                this.logToFile("Distribution : " + percentMainSupply * 100 + "% -> Building " + pointsPerSupply + " Units.");
                this.executeBuildOrder(sControler, tmpRegionId, unitType, pointsPerSupply);
            }
        }

        this.logToFile("\n ********** END BUILD ACTION **********\n");
        return true;
    }

    /// <summary>
    /// Spends amount on economic help in a minor region that borders a chosen rival but not the
    /// current nation. The rival is drawn at random among the other computer players that are not
    /// eliminated; human players are skipped. Returns false when there is no such rival, when
    /// either side has no adjacent minor regions, or when every region next to the rival also
    /// borders the current nation.
    /// </summary>
    protected bool actionEcoHelp(ScenarioController sController, ulong amount)
    {
        if (sController == null)
            return false;

        this.logToFile("\n ********** ECO HELP ACTION **********");

        NationId enemyNation = (NationId)TallenorId.noID;

        if (sController.nations == null || sController.nations.list == null)
        {	return false;	}

        BetterList<Nation> enemyList = new BetterList<Nation>();

        int count = sController.players.count;
        Player tmpPlayer = null;

        // Candidate rivals come from the player list, so a nation without a player is never
        // picked.
        for (int i = 0 ; i < count ; i++)
        {
            tmpPlayer = sController.players.playerAtIndex(i);

            if (tmpPlayer.playerType.Equals(PlayerType.Human) || tmpPlayer.eliminated)
                continue;

            if (tmpPlayer.nationId == sController.players.current.nationId)
                continue;

            enemyList.Add(tmpPlayer.nationId.toNation());
        }

        if (enemyList == null || enemyList.size == 0)
            return false;

        // The drawn index covers 0 to size - 1 of the candidate list.
        enemyNation = enemyList[SystemUtil.randomRange(0, enemyList.size - 1)].id;

        this.logToFile("\nEconomic help against Nation " + enemyNation.toNation().nameAdjF + " for an amount of " + LocalizeManager.formatLocalDevise(amount));

        // adjacentMinorRegionForNation gives the minor-nation regions next to each side.
        RegionId[] enemyRegions = sController.regions.adjacentMinorRegionForNation(enemyNation);
        RegionId[] pRegions = sController.regions.adjacentMinorRegionForNation(sController.players.current.nationId);

        if (enemyRegions == null)
        {
            this.logToFile("\nNo adjacents regions found for ennemy nations");
        }
        if (pRegions == null)
        {
            this.logToFile("\nNo adjacents regions found for current nations");
        }

        if (enemyRegions == null || pRegions == null)
        {
            this.logToFile("\n ********** END ECO HELP ACTION **********\n");
            return false;
        }

        count = enemyRegions.Length;
        this.logToFile("\nAdjacents regions for enemy nation :");
        for (int i = 0; i < count; i++)
        {
            this.logToFile(" - " + enemyRegions[i].toRegion().name);
        }

        count = pRegions.Length;
        this.logToFile("\nAdjacents regions for current nation :");
        for (int i = 0; i < count; i++)
        {
            this.logToFile(" - " + pRegions[i].toRegion().name);
        }

        // Removing the regions common to both lists keeps only regions that touch the rival but
        // not the current nation.
        List<RegionId> finalRegions = new List<RegionId>(enemyRegions);
        int pCount = pRegions.Length;

        this.logToFile("\nAdjacents regions in common (deleted from final list) : ");
        for (int i = 0; i < pCount; i++)
        {
            if (finalRegions.Contains(pRegions[i]))
            {
                this.logToFile("\n - " + pRegions[i].toRegion().name);
                finalRegions.Remove(pRegions[i]);
            }
        }

        if (finalRegions.Count == 0)
        {
            this.logToFile("\nNo region left ... Quit.");
            this.logToFile("\n ********** END ECO HELP ACTION **********\n");
            return false;
        }

        pCount = finalRegions.Count;


        this.logToFile("\nList of potential region :");
        for (int i = 0; i < pCount; i++)
        {
            this.logToFile("\t" + finalRegions[i].toRegion().name);
        }

        // The target region is drawn at random from what remains; the amount is not split.
        int randIndex = SystemUtil.randomRange(0, finalRegions.Count - 1);

        this.logToFile("\nChosen region : " + finalRegions[randIndex].toRegion().name);

        this.executeEcoHelpOrder(sController, finalRegions[randIndex], amount);

        this.logToFile("\n ********** END ECO HELP ACTION **********\n");
        return true;
    }

    /// <summary>
    /// Places up to spyCount spies on distinct regions chosen by weighted draw. Outside war the
    /// pool is every minor-nation region, minus those already spied this year; at war it is every
    /// region of the nations in pMajorEnemies. Regions the nation cannot move to are dropped.
    /// Weights are extra copies in finalComputedRegions, so a region with presence 3 is three times
    /// as likely on the first draw as one with presence 1. Returns false when no candidate remains.
    /// </summary>
    protected bool actionSpy(ScenarioController sController, uint spyCount)
    {
        if (sController == null || sController.regions == null)
            return false;

        this.logToFile("\n ********** SPY ACTION **********");

        RegionId[] regionArray = null;

        if (this.conflictStateType != NationConflictStateType.War)
        {
            //- Choose minor nation regions
            regionArray = sController.regions.regionsMinorNation();
        }
        else
        {
            // At war the pool concatenates the regions of every major enemy. With no enemies
            // tmpList stays null, and the method returns false below.
            int count = (this.pMajorEnemies == null ? 0 : this.pMajorEnemies.Length);
            List<RegionId> tmpList = null;

            for (int i = 0 ; i < count ; i++)
            {
                if (tmpList == null)
                {
                    tmpList = new List<RegionId>();
                }

                tmpList.AddRange(sController.regions.regionsForNation(this.pMajorEnemies[i].nation));
            }

            regionArray = (tmpList == null ? null : tmpList.ToArray());
        }
        
        if (regionArray == null)
        {
            this.logToFile("No regions ...");
            this.logToFile("\n ********** END SPY ACTION **********\n");
            return false;
        }

        // Shuffling sets the order in which candidates are logged and added to the weighted list.
        regionArray = regionArray.shuffle<RegionId>();

		this.logToFile("\nNb territories found : " + regionArray.Length);

        //- Choose weight for region we want
        if (sController.players == null || sController.players.current == null)
        {
            this.logToFile("Error with controller.");
            this.logToFile("\n ********** END SPY ACTION **********\n");
            return false;
        }

        string[] goodTheaters = null;

        // Theaters where the nation owns ground regions only raise weights in peace. At war
        // goodTheaters stays null and the list below is empty.
        if (this.conflictStateType != NationConflictStateType.War)
        {
            //- Theater only for current nation regions
            goodTheaters = sController.regions.theatersForNation(sController.players.current.nationId, RegionType.Ground);
            goodTheaters = goodTheaters.shuffle<string>();

            this.logToFile("\nTheater where current nation has regions : ");
            for (int i = 0 ; i < goodTheaters.Length ; i++)
            {
                this.logToFile("\t - " + goodTheaters[i]);
            }
        }

        Nation currentNation = sController.players.current.nationId.toNation();

        if (currentNation == null)
        {
			this.logToFile("\nCurrent nation invalid ... Quit");
            return false;
        }

        // Null theater arrays become empty lists, so the Contains checks below need no null tests.
        List<string> goodTheatersList = (goodTheaters == null ? new List<string>() : new List<string>(goodTheaters));
        List<string> predilectionTheater = (currentNation.predilectionTheaters == null ?
            new List<string>() : new List<string>(currentNation.predilectionTheaters));

		BetterList<RegionId> superiorArmyNeighbors = new BetterList<RegionId>();

        if (this.conflictStateType != NationConflictStateType.War)
        {
            // Own regions whose army is at least aiGarrisonSpyThreshold times the garrison target
            // are collected. In peace, candidates adjacent to any of them get their own weight.
            // With a target of 20 and a threshold of 2, an own region with 40 army qualifies.
            RegionId[] ownRegionIds = sController.regions.regionsForNation(currentNation.id);
            Region tmpReg = null;

            for (int i = ownRegionIds.Length, j = 0 ; j < i ; j++)
            {
                tmpReg = ownRegionIds[j].toRegion();
                if (tmpReg == null)
                {	continue;	}

                if (tmpReg.unitLifePointsForType(UnitType.Army) >= (PreferencesManager.aiGarrisonSpyThreshold * this.pAverageGarrisonPerRegion))
                {
                    superiorArmyNeighbors.Add(ownRegionIds[j]);
                }
            }
        }

        RegionId[] neighborsWithSuperiorArmy = superiorArmyNeighbors.ToArray();
        neighborsWithSuperiorArmy = neighborsWithSuperiorArmy.shuffle<RegionId>();

        //- The 50% leftover will be weighted with a factor relative to the current nation's presence in the theater.
        //- So the selection won't be random if current nation is present in regions.
        if (this.conflictStateType == NationConflictStateType.Peace)
        {
            this.logToFile("\n(Territories in theater's nation = Presence x" + PreferencesManager.aiPresenceCountSameTheater + ")");
            this.logToFile("(Enemy regions close to national regions with x" + PreferencesManager.aiGarrisonSpyThreshold +
                " garrison = Presence x" + PreferencesManager.aiPresenceCountAboveAvgGarrison + ")");
        }
        this.logToFile("(National preference = Presence x" + (this.conflictStateType != NationConflictStateType.War ?
            PreferencesManager.aiPresenceCountPredilectionTheaterPeace : PreferencesManager.aiPresenceCountPredilectionTheaterWar) + ")");

        this.logToFile("\nBuilding final list : ");

        int regionCount = regionArray.Length;
        int presenceCount = 0;

		// Outside war, regions already spied this year are excluded so that each spy goes to a new
		// region.
		RegionId[] spiedRegions = (this.conflictStateType != NationConflictStateType.War ?
                sController.players.current.spiedRegionsListForYear(sController.year) : null);
        List<RegionId> spiedList = (spiedRegions == null ? new List<RegionId>() : new List<RegionId>(spiedRegions));

		spiedRegions = null;
        //- The two first weights will be a multiplicator with the presence count
        BetterList<RegionId> finalComputedRegions = new BetterList<RegionId>();

        for (int i = 0; i < regionCount; i++)
        {
            Region region = regionArray[i].toRegion();

            // Regions the current nation cannot move to get no entry at all.
            if (region == null || spiedList.Contains(region.id))
            {
				continue;
			}
			else if (!region.canMoveTo(currentNation.id, RegionType.Undefined))
			{
				continue;
			}

            // Every surviving region gets one entry. The checks below do not multiply: each one
            // that matches replaces presenceCount, so the last matching rule wins.
            presenceCount = 1;
            finalComputedRegions.Add(regionArray[i]);

            // Same-theater weighting only applies in peace.
            if (goodTheatersList != null && goodTheatersList.Contains(region.theater) && this.conflictStateType == NationConflictStateType.Peace)
            {
                presenceCount = PreferencesManager.aiPresenceCountSameTheater;
            }

            // A predilection theater uses the peace or war weight from preferences, depending on
            // the state.
            if (predilectionTheater.Contains(region.theater))
            {
                presenceCount = (this.conflictStateType == NationConflictStateType.Peace ? 
                    PreferencesManager.aiPresenceCountPredilectionTheaterPeace : PreferencesManager.aiPresenceCountPredilectionTheaterWar);
            }

            // Adjacency to a strong own region is checked last in peace, so its weight overrides
            // the two above.
            if (this.conflictStateType == NationConflictStateType.Peace && region.isAdjacent(neighborsWithSuperiorArmy))
            {
                presenceCount = PreferencesManager.aiPresenceCountAboveAvgGarrison;
            }

            this.logToFile(string.Format(" - Presence x{0} : {1, -20} ( {2, -20} )", presenceCount, region.name, region.theater));

            // The region was added once above, and this loop adds presenceCount - 1 more copies. A
            // presenceCount of 0 or 1 leaves the single entry.
            for (int j = 1 ; j < presenceCount ; j++)
            {
                finalComputedRegions.Add(regionArray[i]);
            }
        }

        if (finalComputedRegions.size == 0)
        {
            this.logToFile("\nFinal list is empty ... Quit.");
            this.logToFile("\n ********** END SPY ACTION **********\n");
            return false;
        }

        this.logToFile("\nFinal list : ");
        for (int i = 0; i < finalComputedRegions.size; i++)
        {
            this.logToFile("\t - " + finalComputedRegions[i].toRegion().name);
        }


        //- Random regions for spies
        List<RegionId> chosenRegions = new List<RegionId>((int)spyCount);

        int spiesLeft = (int)spyCount;

        this.logToFile("\nPick " + spyCount + " random territories to spy.");

        // Draws continue until spyCount distinct regions are picked or the pool is empty. Each
        // pass removes one entry from the pool.
        while (spiesLeft != 0 && finalComputedRegions.size > 0)
        {
            int rIndex = SystemUtil.randomRange(0, finalComputedRegions.size - 1);

            // Drawing a region already chosen only discards that copy and costs no spy.
            if (chosenRegions.Contains(finalComputedRegions[rIndex]))
            {
                finalComputedRegions.Remove(finalComputedRegions[rIndex]);
                continue;
            }

            chosenRegions.Add(finalComputedRegions[rIndex]);
            finalComputedRegions.Remove(finalComputedRegions[rIndex]);
            spiesLeft--;
        }

        this.logToFile("\nSpying regions list (" + spyCount + ") : ");
        for (int i = 0; i < chosenRegions.Count; i++)
        {
            this.logToFile("\t - " + chosenRegions[i].toRegion().name);
            this.executeSpyOrder(sController, chosenRegions[i]);
        }

        this.logToFile("\n ********** END SPY ACTION **********\n");
        return true;
    }

    /// <summary>
    /// Fortifies up to fortificationCount unfortified regions of the current nation, oldest
    /// conquests first. With regions conquered in 1820, 1805 and 1840 and a count of 2, the 1805
    /// and 1820 regions are fortified. Does nothing when the nation has no region list.
    /// </summary>
    protected void actionBuyFortification(ScenarioController sController, uint fortificationCount)
    {
        if (sController == null || sController.regions == null)
            return;

        this.logToFile("\n ********** FORTIFICATION ACTION **********");

        RegionId[] regionsOwned = sController.regions.regionsForNation(sController.players.current.nationId);

        if (regionsOwned == null)
        {
            this.logToFile("\n Nation has no regions ... ?!");
            this.logToFile("\n ********** END FORTIFICATION ACTION **********\n");
            return;
        }

        List<Region> fortificationList = new List<Region>(regionsOwned.Length);

        this.logToFile("\nNation's regions unfortified : ");
        int rCount = regionsOwned.Length;
        Region tmpRegion = null;
        for (int i = 0; i < rCount; i++)
        {
            tmpRegion = regionsOwned[i].toRegion();
            if (tmpRegion != null && !tmpRegion.fortified)
            {
                fortificationList.Add(tmpRegion);
                this.logToFile(string.Format(" - {0, -20} - Conquer Year : {1, 4}",tmpRegion.name, tmpRegion.yearConquest));
            }
        }

        //- Sort by lowest yearConquest
        fortificationList.Sort(
            delegate(Region first, Region second)
            {
                return first.yearConquest.CompareTo(second.yearConquest);
            }
        );

        this.logToFile("\nSort list by year conquest ...");

        rCount = fortificationList.Count;

        uint fortificationCalc = fortificationCount;

        // The loop stops at whichever runs out first, the sorted list or the count.
        for (int i = 0; i < rCount && fortificationCalc > 0; fortificationCalc--, i++)
        {
            this.logToFile(string.Format(" - Fortify order executed for Region {0, -20} - Year {1}", fortificationList[i].name, fortificationList[i].yearConquest));
            this.executeFortificationOrder(sController, fortificationList[i].id);
        }

        this.logToFile("\n ********** END FORTIFICATION ACTION **********\n");
    }

    /// <summary>
    /// Issues subversion orders of subversionAmountStep each, subversionCount in total, and only in
    /// peace. On Easy the targets are the nation's spied regions in list order; on Medium the 15
    /// minor-nation ground regions with the smallest army are drawn at random. Each target receives
    /// repeated orders until it changes hands or the count runs out, so one region can use up the
    /// whole count. Other difficulty levels issue nothing.
    /// </summary>
    protected void actionSubversion(ScenarioController sControler, int subversionCount)
    {
        if (sControler == null || sControler.players == null || sControler.players.current == null)
            return;

        this.logToFile("\n ********** SUBVERSION ACTION **********");

        if (PreferencesManager.gameDifficultyLevel == DifficultyLevel.Easy)
        {
            this.logToFile("\nDifficulty is Easy, using spied list.");

            if (this.conflictStateType == NationConflictStateType.Peace)
            {
                // Returns early, without the closing log line, when there is no spied list.
                RegionId[] spiedRegions = sControler.players.current.spiedRegionsList();

                if (spiedRegions == null)
                {	return;	}

                this.logToFile("\nSpied List : ");

                Region tmpRegion = null;

                for (int i = spiedRegions.Length, j = 0 ; j < i ; j++)
                {
                    tmpRegion = spiedRegions[j].toRegion();

                    if (tmpRegion == null)
                    {	continue;	}

                    this.logToFile(string.Format(" - {0, -20} Army {1, 6} ", tmpRegion.name, tmpRegion.unitLifePointsForType(UnitType.Army)));
                }
                this.logToFile(string.Empty);

				// At most subversionCount regions are visited, and regions skipped as null still
				// count toward that limit.
				int rc = Mathf.Min(subversionCount, spiedRegions.Length);

				for (int i = 0 ; i < rc && subversionCount > 0 ; i++)
				{
					tmpRegion = spiedRegions[i].toRegion();

					if (tmpRegion == null)
					{	continue;	}

					// Each pass sends one order and uses one unit of subversionCount. A success
					// changes the region's nationality inside executeSubversionOrder, and the loop
					// stops once the region belongs to the current nation.
					for (; subversionCount > 0 && !tmpRegion.nationId.Equals(sControler.players.current.nationId) ; subversionCount--)
					{
						this.executeSubversionOrder(sControler, spiedRegions[i], PreferencesManager.subversionAmountStep);
					}
				}
            }
        }
        else if (PreferencesManager.gameDifficultyLevel == DifficultyLevel.Medium)
        {
            if (sControler.regions == null)
                return;

            // This branch runs for DifficultyLevel.Medium, labelled Hard in the log as in
            // constructTargetRegionsList.
            this.logToFile("\nDifficulty is Hard, AI knows everything.");

            if (this.conflictStateType == NationConflictStateType.Peace)
            {
                //- Regroup neutral or hostile regions list
                List<RegionId> enemyRegions = new List<RegionId>(sControler.regions.regionsForType(RegionType.Ground));
                // Own regions are removed from all ground regions, leaving neutral and foreign
                // ones.
                RegionId[] cRegionArray = sControler.regions.regionsForNation(sControler.players.current.nationId);

                int count = cRegionArray.Length;

                for (int i = 0 ; i < count ; i++)
                {
                    if (enemyRegions.Contains(cRegionArray[i]))
                    {
                        enemyRegions.Remove(cRegionArray[i]);
                    }
                }

                List<RegionId> minorList = new List<RegionId>();

                //- Remove all major nation ...
                Region tmpReg = null;
                count = enemyRegions.Count;

                for (int i = 0 ; i < count ; i++)
                {
                    tmpReg = enemyRegions[i].toRegion();
                    if (tmpReg == null)
                    {	continue;	}

                    // Only playable regions owned by a minor nation are kept, so major nations are
                    // not subverted on this path.
                    if (tmpReg.playable && tmpReg.nationId.toNation() != null && tmpReg.nationId.toNation().isMinor)
                        minorList.Add(enemyRegions[i]);
                }

                // Ascending sort by army, so the weakest minor regions come first and fill the 15
                // slots below.
                minorList.Sort(delegate(RegionId first, RegionId second)
                               {
                    return first.toRegion().unitLifePointsForType(UnitType.Army).CompareTo(second.toRegion().unitLifePointsForType(UnitType.Army));
                });

                // Every region is logged, but only the first 15 after the sort are kept.
                int lCount = 15;

                this.logToFile("Sort list by Army count, keep " + lCount + " firsts : ");
                List<RegionId> lpList = new List<RegionId>(lCount);

                foreach (RegionId rid in minorList)
                {
                    tmpReg = rid.toRegion();

                    this.logToFile(string.Format(" - {0, -15} Army {1, 4} {2}", tmpReg.name, tmpReg.unitLifePointsForType(UnitType.Army), (lCount > 0 ? string.Format(" ADDED ({0,2})", lCount) : string.Empty)));

                    if (lCount > 0)
                    {
                        lpList.Add(rid);
                        lCount--;
                    }
                }

                this.logToFile("\nExecuting subversions :");

                count = lpList.Count;
                int rIndex = 0;

                // Up to 15 regions are drawn at random without replacement; each drawn region is
                // removed from lpList before its orders are sent.
                for (int i = 0; i < count && subversionCount > 0 ; i++)
                {
                    rIndex = SystemUtil.randomRange(0, lpList.Count - 1);
                    tmpReg = lpList[rIndex].toRegion();

                    lpList.RemoveAt(rIndex);

                    // The same repeat-until-owned rule as on Easy applies to each drawn region.
                    for (; subversionCount > 0 && !tmpReg.nationId.Equals(sControler.players.current.nationId) ; subversionCount--)
                    {
                        this.executeSubversionOrder(sControler, tmpReg.id, PreferencesManager.subversionAmountStep);
                    }
                }
            }
        }
        this.logToFile("\n ********** END SUBVERSION ACTION **********\n");
    }

    /// <summary>
    /// Queues a move of army and navy life points. If the move is refused, it logs the source's
    /// current strengths and returns false.
    /// </summary>
    protected bool actionMouvement(ScenarioController sController, RegionId fromRegion, RegionId toId,
                                   uint unitArmyAmount, uint unitNavyAmount)
    {
        if (!executeMoveOrder(sController, fromRegion, toId, unitArmyAmount, unitNavyAmount))
        {
            this.logToFile("CANNOT execute mouvement from " + fromRegion.toRegion().name + " to " + toId.toRegion().name
                           + " with Army " + fromRegion.toRegion().unitLifePointsForType(UnitType.Army)
                           + " and Navy " + fromRegion.toRegion().unitLifePointsForType(UnitType.Navy));
            return false;
        }
        return true;
    }

	/// <summary>
	/// Rolls for a war declaration against a human player's nation in score-goal scenarios. Each
	/// human nation not already an enemy gets a score percentage, pvScore over the winning score,
	/// which is looked up in pWarDecisionTable. The probability drops by aiWarDeclarationPenalty
	/// for each computer player that nation is already fighting. Only nations holding both the
	/// highest probability and the highest score are candidates; one is drawn, and war is declared
	/// if the dice falls below its probability. Returns true only when war was declared.
	/// </summary>
	protected bool warDecisionByWinningScore(ScenarioController sController)
	{
		if (sController.players == null || sController.nations == null || sController.current == null || pWarDecisionTable == null)
			return false;

		this.logToFile("\n ********** WAR DECISION BY SCORE **********\n");
		this.logToFile("Era : " + this.eraType.ToString());
		this.logToFile("War declaration penalty : " + PreferencesManager.aiWarDeclarationPenalty);
		this.logToFile("Winning score : " + sController.current.winningScore.ToString());


		this.logToFile("\n War decision table :");
		foreach (var kvp in this.pWarDecisionTable)
		{
			this.logToFile(string.Format(" - < {0} % : {1} %", kvp.Key, kvp.Value));
		}

		// Only human players are considered as targets here, unlike the deathmatch variant, which
		// scans every player.
		Player[] players = sController.players.humanPlayerList;

		int playerCount = (players == null ? 0 : players.Length);

		Dictionary<Nation, int> enemiesDict = new Dictionary<Nation, int>();

		int tmpPercent = 0;
		int tmpHighestPercent = 0;
		int tmpHighestScore = 0;
		int finalPercent = 0;
		List<Nation> tmpNationsList = new List<Nation>();

		Nation tmpPotentialEnemy = null;
		Nation tmpPlayerNation = null;

		NationId[] enemies = null;
		var winningScore = sController.current.winningScore;

		this.logToFile(string.Format("\nPlayers :"));

		//- Get all other players and how much enemies to avoid being targeted
		for (int i = 0 ; i < playerCount ; i++)
		{
			tmpPlayerNation = players[i].nationId.toNation();

			// Null nations and the current nation are skipped.
			if (tmpPlayerNation == null || sController.players.current.nationId == tmpPlayerNation.id)
			{
				continue;
			}

			if (tmpPlayerNation.relationTypeWithNation(sController.players.current.nationId) == NationRelationType.Enemy)
			{
				this.logToFile(string.Format("\tAlready at war with nation {0}.", tmpPlayerNation.alias));
				continue;
			}

			// Truncated percentage of the winning score: 450 of 1000 gives 45.
			tmpPercent = (int)((double)tmpPlayerNation.pvScore / (double)winningScore * 100.0);

			this.logToFile(string.Format("\n - Nation {0}\n\t Score {1}/{2} = {3} %", tmpPlayerNation.alias, tmpPlayerNation.pvScore, winningScore, tmpPercent));

			// The highest score is tracked over every considered nation, independently of the
			// probability; both must match below.
			if (tmpHighestScore < tmpPlayerNation.pvScore)
			{
				tmpHighestScore = tmpPlayerNation.pvScore;
			}

			finalPercent = 0;
			bool percentSet = false;

			// The first entry's value is taken as a floor, then every entry whose key is at or
			// below the percentage overwrites it. The result is the value of the last matching key
			// in enumeration order. With {20:10, 50:30, 80:60}, a percentage of 45 gives 10, 55
			// gives 30 and 15 gives 10.
			foreach (var kvp in this.pWarDecisionTable)
			{
				this.logToFile(string.Format("\t - {0} % > {1} % ? {2}", tmpPercent, kvp.Key, (tmpPercent > kvp.Key)));
				if (tmpPercent >= kvp.Key || !percentSet)
				{
					finalPercent = kvp.Value;
					percentSet = true;
				}
			}

			this.logToFile(string.Format("\tWar declaration probability for {0} is {1} %", tmpPlayerNation.alias, finalPercent));

			// Each enemy that is a computer player lowers the probability by the penalty, floored
			// at 0. 30 % with a penalty of 20 and two computer enemies goes to 10, then 0.
			enemies = sController.nations.relationForType(tmpPlayerNation, NationRelationType.Enemy);

			if (enemies != null)
			{
				this.logToFile(string.Format("\tNation {0} is at war with : ", tmpPlayerNation.alias));
				int enemiesCount = enemies.Length;
				Player tmpPlayer = null;

				for (int j = 0 ; j < enemiesCount ; j++)
				{
					tmpPlayer = sController.players.playerForNation(enemies[j]);

					this.logToFile(string.Format("\t - Nation {0} : {1}", enemies[j].toNation().alias, tmpPlayer.playerType.ToString()));

					if (tmpPlayer.playerType.Equals(PlayerType.Computer))
					{
						this.logToFile(string.Format("\t\tApply penalty : {0} % - {1} % = {2} %", finalPercent, PreferencesManager.aiWarDeclarationPenalty, finalPercent - PreferencesManager.aiWarDeclarationPenalty));
						finalPercent -= PreferencesManager.aiWarDeclarationPenalty;
						finalPercent = Math.Max(0, finalPercent);
					}
				}
			}

			// The probability after penalties is what the dice is later compared against.
			enemiesDict[tmpPlayerNation] = finalPercent;
			tmpHighestPercent = Math.Max(tmpHighestPercent, finalPercent);
		}

		this.logToFile(string.Format("\nHigher war declaration probability is {0} %", tmpHighestPercent));
		this.logToFile(string.Format("Higher score is {0}", tmpHighestScore));

		this.logToFile("\nPotential enemie(s) :");
		foreach (var kvp in enemiesDict)
		{
			// A nation is a candidate only when it holds both maxima. If the highest probability
			// and the highest score belong to different nations, the list is empty and no war is
			// declared.
			if (kvp.Value == tmpHighestPercent && kvp.Key.pvScore == tmpHighestScore)
			{
				this.logToFile(string.Format("\t- Nation {0} : score {1} - probability {2} %", kvp.Key.alias, kvp.Key.pvScore, kvp.Value));
				tmpNationsList.Add(kvp.Key);
			}
		}

		if (tmpNationsList.Count == 0)
		{
			this.logToFile("\nNo new enemy found. Exit\n ********** END WAR DECISION BY SCORE **********\n");
			return false;
		}

		tmpPotentialEnemy = tmpNationsList[SystemUtil.randomRange(0, tmpNationsList.Count - 1)];

		if (tmpNationsList.Count > 1)
		{
			this.logToFile("\nMultiple potential enemies, random drawing result : " + tmpPotentialEnemy.alias);
		}

		// A dice value below the probability declares war, so a probability of 0 cannot trigger it
		// for any dice value in the range.
		int diceResult = SystemUtil.randomRange(0, 100);

		if (diceResult < enemiesDict[tmpPotentialEnemy])
		{
			this.logToFile(string.Format("\nWar declared to nation {0} (Dice result {1}, probability {2} %)", tmpPotentialEnemy.alias, diceResult, enemiesDict[tmpPotentialEnemy]));
			// The relation is set from the target's side, with the current turn count as its turn.
			// updateConflictState sorts enemies by the turn stored on the relation.
			tmpPotentialEnemy.setRelationWithNation(sController.players.current.nationId, NationRelationType.Enemy, sController.turnCount);
		}
		else
		{
			this.logToFile(string.Format("\nWar IS NOT declared to nation {0} (Dice result {1}, probability {2} %)", tmpPotentialEnemy.alias, diceResult, enemiesDict[tmpPotentialEnemy]));
			tmpPotentialEnemy = null;
		}

		this.logToFile("\n ********** END WAR DECISION BY SCORE **********\n");

		return (tmpPotentialEnemy != null);
	}

	/// <summary>
	/// Rolls for war in deathmatch scenarios against the weakest player. The non-enemy nation with
	/// the lowest pvScore is picked. The current player's score divided by that score, times 100,
	/// is looked up in pWarDecisionTable with the same rule as the score variant. Computer-enemy
	/// penalties are subtracted and the dice decides. Returns true only when war was declared.
	/// </summary>
	protected bool warDecisionByDeathMatch(ScenarioController sController)
	{

		if (sController.players == null || sController.nations == null || sController.current == null || pWarDecisionTable == null)
			return false;

		this.logToFile("\n ********** WAR DECISION BY SCORE **********\n");
		this.logToFile("Era : " + this.eraType.ToString());
		this.logToFile("War declaration penalty : " + PreferencesManager.aiWarDeclarationPenalty);
		this.logToFile("Winning score : Deathmatch");
		this.logToFile("Current Nation score : " + sController.players.current.score);

		this.logToFile("\n War decision table :");
		foreach (var kvp in this.pWarDecisionTable)
		{
			this.logToFile(string.Format(" - < {0} : {1} %", kvp.Key / 100.0f, kvp.Value));
		}

		// Every player is scanned here, human or computer.
		Player[] players = sController.players.list;

		int playerCount = (players == null ? 0 : players.Length);

		float percentScoreRatio = 0.0f;

		int tmpPercent = 0;

		Nation tmpNationWeakEnemy = null;
		Nation tmpPlayerNation = null;

		NationId[] enemies = null;

		// Starting at int.MaxValue makes the first eligible nation the candidate; the strict
		// comparison keeps the earlier player on ties.
		int scoreLowest = int.MaxValue;

		//- Get lowest player score
		for (int i = 0 ; i < playerCount ; i++)
		{
			tmpPlayerNation = players[i].nationId.toNation();
			if (sController.players.current.nationId == tmpPlayerNation.id)
			{
				continue;
			}

			if (tmpPlayerNation.relationTypeWithNation(sController.players.current.nationId) == NationRelationType.Enemy)
			{
				this.logToFile(string.Format("\tAlready at war with nation {0}.", tmpPlayerNation.alias));
				continue;
			}

			if (tmpPlayerNation.pvScore < scoreLowest)
			{
				scoreLowest = tmpPlayerNation.pvScore;
				tmpNationWeakEnemy = tmpPlayerNation;
			}
		}

		this.logToFile(string.Format("\nLower PV score : {0} - Nation {1}", scoreLowest, tmpNationWeakEnemy.nameAdjF));

		// Both scores at 0 give a ratio of 1. A lowest score of 0 alone is divided as 1, so a
		// current score of 300 gives 300.
		if (scoreLowest == 0 && sController.players.current.score == 0)
		{
			percentScoreRatio = 1;
		}
		else
		{
			// Current score 300 and lowest 200 give 1.5, compared below as 150 against the table
			// keys. The keys are read as hundredths of a ratio, so key 150 means a ratio of 1.5.
			percentScoreRatio = (float)sController.players.current.score / (float)(scoreLowest == 0 ? 1 : scoreLowest);
		}

		this.logToFile(string.Format("\nScore Ratio : {0} / {1} = {2}", sController.players.current.score, scoreLowest, percentScoreRatio));

		bool setSomething = false;

		// Same lookup rule as the score variant: the last key at or below the scaled ratio, else
		// the first entry.
		foreach (var kvp in this.pWarDecisionTable)
		{
			this.logToFile(string.Format("\t - {0} >= {1} ? {2}", percentScoreRatio, kvp.Key/100.0f, ((int)(percentScoreRatio * 100.0f) >= kvp.Key)));
			if ((int)(percentScoreRatio * 100.0f) >= kvp.Key || !setSomething)
			{
				tmpPercent = kvp.Value;
				setSomething = true;
			}
		}

		this.logToFile(string.Format("\tWar declaration probability against {0} is {1} %", tmpNationWeakEnemy.alias, tmpPercent));

		// Penalties use the enemies of the chosen weak nation.
		enemies = sController.nations.relationForType(tmpNationWeakEnemy, NationRelationType.Enemy);

		if (enemies != null)
		{
			this.logToFile(string.Format("\tNation {0} is at war with : ", tmpNationWeakEnemy.alias));
			int enemiesCount = enemies.Length;
			Player tmpPlayer = null;

			for (int i = 0 ; i < enemiesCount ; i++)
			{
				tmpPlayer = sController.players.playerForNation(enemies[i]);

				this.logToFile(string.Format("\t - Nation {0} : {1}", enemies[i].toNation().alias, tmpPlayer.playerType.ToString()));

				if (tmpPlayer.playerType.Equals(PlayerType.Computer))
				{
					this.logToFile(string.Format("\t\tApply penalty : {0} % - {1} % = {2} %", tmpPercent, PreferencesManager.aiWarDeclarationPenalty, tmpPercent - PreferencesManager.aiWarDeclarationPenalty));
					tmpPercent -= PreferencesManager.aiWarDeclarationPenalty;
					tmpPercent = Math.Max(0, tmpPercent);
				}
			}
		}

		int diceResult = SystemUtil.randomRange(0, 100);

		if (diceResult < tmpPercent)
		{
			this.logToFile(string.Format("\nWar declared to nation {0} (Dice result {1}, probability {2} %)", tmpNationWeakEnemy.alias, diceResult, tmpPercent));
			tmpNationWeakEnemy.setRelationWithNation(sController.players.current.nationId, NationRelationType.Enemy, sController.turnCount);
		}
		else
		{
			this.logToFile(string.Format("\nWar IS NOT declared to nation {0} (Dice result {1}, probability {2} %)", tmpNationWeakEnemy.alias, diceResult, tmpPercent));
			tmpNationWeakEnemy = null;
		}

		this.logToFile("\n ********** END WAR DECISION BY SCORE **********\n");

		return (tmpNationWeakEnemy != null);
	}

	/// <summary>
	/// Grants the profile's war bonuses when a war starts. The treasury bonus goes to the nation,
	/// and the navy and army bonuses go to the units in the main build supply center, navy only if
	/// it has a port. The garrison bonus goes to the army unit of every other owned region. When
	/// the main center cannot be found or re-determined, the treasury bonus is still applied but no
	/// unit bonus is.
	/// </summary>
	protected void applyNewWarBonuses(ScenarioController sController)
	{
		if (sController == null || sController.regions == null || sController.players == null || sController.players.current == null)
		{	return;	}

		this.logToFile("\n ********** WAR BONUSES **********");
		this.logToFile(string.Format("\nArmy +{0}\nNavy +{1}\nTreasury +{2}\nGarrison +{3}",
		                             this.pWarAIBonus.armyBonus,
		                             this.pWarAIBonus.navyBonus,
		                             this.pWarAIBonus.treasuryBonus,
		                             this.pWarAIBonus.garrisonBonus));

		Nation currentNation = sController.players.current.nationId.toNation();

		this.logToFile(string.Format("\nTreasury : {0} + {1} = ", currentNation.treasury, this.pWarAIBonus.treasuryBonus), false);
		// Treasury and bonus are combined through SystemUtil.addConstraint rather than plain
		// addition.
		currentNation.treasury = SystemUtil.addConstraint(currentNation.treasury, this.pWarAIBonus.treasuryBonus);

		this.logToFile(string.Format("{0}", currentNation.treasury));

		// A main center that no longer resolves is re-chosen and stored before the unit bonuses
		// are applied.
		Region mainSupply = this.pMainBuildSupplyCenter.toRegion();
		if (mainSupply == null)
		{
			//- Find new mainSupply center
			this.pMainBuildSupplyCenter = this.mainSupplyCenter(sController);

			if (!this.pMainBuildSupplyCenter.valid())
			{
				this.logToFile("No Main Supply Center Valid ... Exit\n\n ********** WAR BONUSES **********");
				return;
			}

			mainSupply = this.pMainBuildSupplyCenter.toRegion();
		}

		UnitId unitId = (UnitId)TallenorId.noID;
		Unit unit = null;

		// Only a port main center receives the navy bonus, and only if a navy unit already stands
		// there.
		if (mainSupply.port)
		{
			//- Bonus for Navy
			unitId = mainSupply.unitIdForType(UnitType.Navy);
			unit = unitId.toUnit();
			if (unit != null)
			{
				this.logToFile(string.Format("Navy : {0, 4} + {1, 4} = ", unit.lifePoints, this.pWarAIBonus.navyBonus), false);
				unit.addLifePoints(this.pWarAIBonus.navyBonus);
				this.logToFile(string.Format("{0, 4}", unit.lifePoints));
			}
		}

		//- Bonus for Army
		unitId = mainSupply.unitIdForType(UnitType.Army);
		// The army bonus needs an existing army unit in the main center; none is created.
		unit = unitId.toUnit();
		if (unit != null)
		{
			this.logToFile(string.Format("Army : {0, 4} + {1, 4} = ", unit.lifePoints, this.pWarAIBonus.armyBonus), false);
			unit.addLifePoints(this.pWarAIBonus.armyBonus);
			this.logToFile(string.Format("{0, 4}", unit.lifePoints));
		}

		//- All others regions...
		var regions = sController.regions.regionsForNation(currentNation.id);

		int regCount = regions == null ? 0 : regions.Length;
		Region tmpRegion = null;

		for (int i = 0 ; i < regCount ; i++)
		{
			tmpRegion = regions[i].toRegion();

			// The main center already received the army bonus, so it is excluded from the garrison
			// bonus.
			if (tmpRegion == null || regions[i] == this.pMainBuildSupplyCenter) //- Don't change already setted mainSupply Center.
			{
				continue;
			}

			// Regions without an army unit get no garrison bonus.
			unitId = tmpRegion.unitIdForType(UnitType.Army);
			unit = unitId.toUnit();
			if (unit != null)
			{
				this.logToFile(string.Format("Region Garrison {0, -15} : {1, 4} + {2, 4} = ", tmpRegion.name, unit.lifePoints, this.pWarAIBonus.garrisonBonus), false);
				unit.addLifePoints(this.pWarAIBonus.garrisonBonus);
				this.logToFile(string.Format("{0, 4}", unit.lifePoints));
			}
		}

		this.logToFile("\n ********** END WAR BONUSES **********");
	}

	/// <summary>
	/// Estimates what making peace with each current enemy would cost. For every conflict in
	/// pMajorEnemies it compares both sides' pvScore growth since the conflict's turn, turns the
	/// difference into a price ratio and scales economicHelpAILoanEndWar by it. Costs are added to
	/// pPeaceDeclarationTotalCost, which keeps its sum between calls. The method returns false on
	/// every path.
	/// </summary>
	protected bool peaceDecisionByPVRatio(ScenarioController sController)
	{
		this.logToFile("\n ********** PEACE DECISION **********");

		if (this.pMajorEnemies == null || this.pMajorEnemies.Length == 0)
		{	return false;	}

		int enemyCount = this.pMajorEnemies.Length;

		this.logToFile("\n In conflict with " + enemyCount + " nation(s)");
		this.logToFile("Base peace declaration PV ratio is " + PreferencesManager.aiPeaceDeclarationPVRatio + " %");

		// The base ratio split over the number of enemies, times 100; this value is only written
		// to the log.
		var divisoryRatio = (PreferencesManager.aiPeaceDeclarationPVRatio / enemyCount) * 100.0f;

		float tmpPVRatio = 0.0f;

		this.logToFile("Divided ratio is " + divisoryRatio + " %");

		StatisticsPlayer pStat = null;
		StatisticsPlayer eStat = null;

		ulong tmpCost = 0;

		for (int i = 0 ; i < enemyCount ; i++)
		{
			// Statistics are looked up at the turn stored for the conflict. A missing entry for
			// either side skips that enemy.
			pStat = MonoSingleton<StatisticsManager>.Instance.statForPlayerId(this.pMajorEnemies[i].turn, sController.players.current.id);

			if (pStat == null)
			{
				this.logToFile(string.Empty + "- ERROR : AI statistics data empty for conflict against nation " +
					this.pMajorEnemies[i].nation.toNation().nameAdjF + " for year " + sController.turn2Year(this.pMajorEnemies[i].turn));
				continue;
			}

			// Growth of the current player's score since the conflict began, in percent: 200 then
			// and 250 now give 25.
			tmpPVRatio = this.peaceDeclarationDeltaPVRatio(pStat.pvScore, sController.players.current.score);
			this.logToFile(string.Format("- For conflict against {0}, PV Ratio is {1, 3} % (PV {2, 4} at turn {3, 2}, current PV is {4, 4})", this.pMajorEnemies[i].nation.toNation().nameAdjF, tmpPVRatio, pStat.pvScore, this.pMajorEnemies[i].turn, sController.players.current.score), false);

			Player ePlayer = sController.players.playerForNation(this.pMajorEnemies[i].nation);

			// The enemy's statistics are looked up by its player's id at the same turn.
			eStat = MonoSingleton<StatisticsManager>.Instance.statForPlayerId(this.pMajorEnemies[i].turn, ePlayer.id);

			if (eStat == null)
			{
				this.logToFile("- ERROR : Nation statistics data empty for nation " + ePlayer.nationId.toNation().nameAdjF + " at turn" + this.pMajorEnemies[i].turn);
				continue;
			}

			// Same growth measure for the enemy nation.
			float eNationPVRatio = this.peaceDeclarationDeltaPVRatio(eStat.pvScore, ePlayer.score);

			// A player growth of 25, an enemy growth of 10 and a margin of 0.3 give a ratio of
			// 0.85, so the cost is 85 % of the end-of-war loan, rounded to the nearest unit.
			tmpCost = (ulong)(Math.Round(((double)PreferencesManager.economicHelpAILoanEndWar * this.peacePriceRatio(tmpPVRatio, eNationPVRatio))));

			this.logToFile(string.Format(" => PEACE Declaration for a cost of {0}", tmpCost));

			// When the running total plus this cost exceeds the treasury, the loop is ended by
			// pushing i past the end; this cost is still added on the next line before the loop
			// exits.
			if ((this.pPeaceDeclarationTotalCost + tmpCost) > this.treasury(sController))
			{
				this.logToFile("\t => NOT enough treasury to pay for peace. TOTAL cost " + this.formatPrice(this.pPeaceDeclarationTotalCost) + " / Treasury " + this.formatPrice(this.treasury(sController)));
				//- AI never declare peace ?!
				i = enemyCount; //- Exit for loop.
			}

			this.pPeaceDeclarationTotalCost += tmpCost;
        }

        this.logToFile("TOTAL PEACE Declaration cost is " + this.pPeaceDeclarationTotalCost);

        this.logToFile("\n ********** END PEACE DECISION **********");

        return false;
    }

    /// <summary>
    /// Adds turnDuration turns of peace with nation. Repeated calls extend the remaining count
    /// instead of replacing it, so 3 then 2 leaves 5.
    /// </summary>
    public void setPeace(NationId nation, int turnDuration)
    {
        if (this.pPeaceNationsTable == null)
        {
            this.pPeaceNationsTable = new Dictionary<NationId, int>();
        }

        if (this.pPeaceNationsTable.ContainsKey(nation))
        {
            this.pPeaceNationsTable[nation] += turnDuration;
        }
        else
        {
            this.pPeaceNationsTable[nation] = turnDuration;
        }
    }

    /// <summary>
    /// A nation is at peace while its counter is nonzero; a nation never given peace, or whose
    /// counter has reached 0, is not.
    /// </summary>
    public bool inPeaceWith(NationId nation)
    {
        return (this.pPeaceNationsTable != null && this.pPeaceNationsTable.ContainsKey(nation)
               && this.pPeaceNationsTable[nation] != 0);
    }

    /// <summary>
    /// Lowers every nonzero peace counter by one per play call. Counters stop at 0, and their
    /// entries stay in the table.
    /// </summary>
    protected void peaceTurnDecrementation()
    {
        if (this.pPeaceNationsTable == null)
            return;

        this.logToFile("\n ********** UPDATE PEACE STATE WITH NATIONS **********\n");

        // Keys are copied first so the indexer writes below do not run against a live enumeration
        // of the dictionary.
        var keyArray = new List<NationId>(this.pPeaceNationsTable.Keys);
        int count = keyArray.Count;

        for (int i = 0 ; i < count ; i++)
        {
            // The zero check keeps counters from going below 0.
            if (this.pPeaceNationsTable[keyArray[i]] != 0)
            {
                this.pPeaceNationsTable[keyArray[i]]--;
                this.logToFile(string.Format("Peace with {0} for the next {1} turn(s).", keyArray[i].toNation().nameAdjF, this.pPeaceNationsTable[keyArray[i]]));
            }
        }

        this.logToFile("\n ********** END UPDATE PEACE STATE WITH NATIONS **********");
    }

    /// <summary>
    /// Percent change from pvScoreBegin to pvScoreEnd: 200 to 250 gives 25, and 200 to 150 gives
    /// -25. A start score of 0 is treated as 1, so 0 to 5 gives 400.
    /// </summary>
    protected float peaceDeclarationDeltaPVRatio(int pvScoreBegin, int pvScoreEnd) //- (A / B) * 100
    {
        return (pvScoreEnd * 100.0f) / (pvScoreBegin == 0 ? 1 : pvScoreBegin) - 100.0f;
    }

    /// <summary>
    /// The price ratio is 1 plus the enemy's growth minus the player's growth, both as fractions,
    /// clamped to 1 ± economicHelpAILoanRatioPeaceMargin. A player that grew more pays less: player
    /// 40 %, enemy 0 % and a margin of 0.3 give 0.6, clamped up to 0.7.
    /// </summary>
    protected double peacePriceRatio(double playerRatio, double enemyRatio)
    {
        double value = 1.0f + ((enemyRatio / 100.0f) - (playerRatio / 100.0f));
        double margin = 1.0f + PreferencesManager.economicHelpAILoanRatioPeaceMargin;
        double marginOpposite = 1.0f - PreferencesManager.economicHelpAILoanRatioPeaceMargin;

        // The upper bound is checked first, and the lower bound only when the value is not above
        // it.
        if (value > margin)
        {	value = margin;	}
        else
        if (value < marginOpposite)
        {	value = marginOpposite;	}

        return value;
    }
    #endregion

    #region Orders
    /// <summary>
    /// Creates a build order and executes it immediately, then records its result for the turn. Any
    /// exception during creation or execution returns false, and nothing is recorded.
    /// </summary>
    protected bool executeBuildOrder(ScenarioController sController, RegionId regionId, UnitType type, uint lifePoints)
    {
        if (sController == null || sController.players == null || sController.players.current == null)
            return false;

        BuildOrder order = null;
        try
        {
            order = new BuildOrder(sController.players.current.id, regionId, type, lifePoints);
            order.execute(sController.players.current.id);
        }
        catch
        {
            return false;
        }

        // Results are filed under the current turn count and the current player id.
        MonoSingleton<StatisticsManager>.Instance.addOrderResult(sController.turnCount, sController.players.current.id, order.result);

        return true;
    }

    /// <summary>
    /// Unlike the other execute helpers, a move is only added to the controller's order list for
    /// the current player. It is not executed here, and no result is recorded. Returns false when
    /// adding throws.
    /// </summary>
    protected bool executeMoveOrder(ScenarioController sController, RegionId fromRegionId, RegionId toRegionId, uint army, uint navy)
    {
        if (sController == null || sController.players == null || sController.orders == null || sController.players.current == null)
            return false;

        MoveOrder order = null;
        try
        {
            order = new MoveOrder(sController.players.current.id, fromRegionId, toRegionId, army, navy);
            sController.orders.addOrderForPlayer(order, sController.players.current.id);
        }
        catch
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Executes economic help of amount in regionId immediately and records the result; an
    /// exception returns false.
    /// </summary>
    protected bool executeEcoHelpOrder(ScenarioController sController, RegionId regionId, ulong amount)
    {
        if (sController == null || sController.players == null || sController.players.current == null)
            return false;

        EconomicHelpOrder order = null;
        try
        {
            order = new EconomicHelpOrder(sController.players.current.id, regionId, amount);
            order.execute(sController.players.current.id);
        }
        catch
        {
            return false;
        }

        MonoSingleton<StatisticsManager>.Instance.addOrderResult(sController.turnCount, sController.players.current.id, order.result);

        return true;
    }

    /// <summary>
    /// Spy orders are stamped with the current year. The order executes immediately and its result
    /// is recorded; an exception returns false.
    /// </summary>
    protected bool executeSpyOrder(ScenarioController sController, RegionId regionToSpy)
    {
        if (sController == null || sController.players == null || sController.players.current == null)
            return false;

        SpyOrder order = null;
        try
        {
            order = new SpyOrder(sController.players.current.id, regionToSpy, sController.year);
            order.execute(sController.players.current.id);
        }
        catch
        {
            return false;
        }
        MonoSingleton<StatisticsManager>.Instance.addOrderResult(sController.turnCount, sController.players.current.id, order.result);

        return true;
    }

    /// <summary>
    /// Executes one fortification order immediately and records the result; an exception returns
    /// false.
    /// </summary>
    protected bool executeFortificationOrder(ScenarioController sController, RegionId regionId)
    {
        if (sController == null || sController.players == null || sController.players.current == null)
            return false;

        FortifyOrder order = null;
        try
        {
            order = new FortifyOrder(sController.players.current.id, regionId);
            order.execute(sController.players.current.id);
        }
        catch
        {
            return false;
        }
        MonoSingleton<StatisticsManager>.Instance.addOrderResult(sController.turnCount, sController.players.current.id, order.result);

        return true;
    }
    /// <summary>
    /// Executes one subversion attempt of amount. On success, the region passes to the current
    /// nation right away, with the current scenario year, so callers can test ownership immediately
    /// afterwards. Any exception, including one from a result of another type, returns false
    /// without recording.
    /// </summary>
    protected bool executeSubversionOrder(ScenarioController sController, RegionId regionId, uint amount)
    {
        if (sController == null || sController.players == null || sController.players.current == null)
            return false;

        SubversionOrder order = null;
        try
        {
            order = new SubversionOrder(sController.players.current.id, regionId, amount);
            order.execute(sController.players.current.id);

            this.logToFile(" - Subversion result for region " + regionId.toRegion().name + " is " + ((order.result as SubversionOrderResult).succeed ? " SUCCEDED" : " FAILED")
                    + " . Army count is " + regionId.toRegion().unitLifePointsForType(UnitType.Army) + " . Nation ID is " + regionId.toRegion().nationId);

            // The same cast result is read twice; a null result throws into the catch below.
            if ((order.result as SubversionOrderResult).succeed)
            {
                regionId.toRegion().changeNationality(sController.players.current.nationId, sController.current.year);
            }
        }
        catch
        {
            return false;
        }
        MonoSingleton<StatisticsManager>.Instance.addOrderResult(sController.turnCount, sController.players.current.id, order.result);

        return true;
    }
    #endregion

    #region IAGlobalBehaviour
    /// <summary>
    /// Sets the army life points each ordinary region should hold. It averages the army of every
    /// region owned by the other major nations. In peace the target is the smaller of the profile's
    /// garrison value and protectionCoeff times that average; at war it is the profile value alone.
    /// 1200 army over 40 regions averages 30; with a coefficient of 1.5 that is 45, so a profile
    /// value of 40 gives 40. Returns 0 when the controller or the major nation list is missing, and
    /// 1 when the other major nations own no regions.
    /// </summary>
    protected uint garrisonValue(ScenarioController sController, AIProperties aiProps)
    {
        this.logToFile("\n ********** GARRISON VALUE **********");
        this.logToFile("Garrison table value : " + aiProps.garrisonLPPerRegions);
        this.logToFile("Protection coeff value : " + aiProps.protectionCoeff); 

        uint majorRegions = 0;
        uint totalActiveUnits = 0;

        if (sController == null || sController.nations == null || sController.players == null
           || sController.players.current == null || sController.regions == null || sController.units == null)
        {
            return 0;
        }

        Nation[] majorNations = sController.nations.listMajor;

        if (majorNations == null)
        {
            return 0;
        }

        NationId currentPlayerNation = sController.players.current.nationId;

        RegionId[] majorPlayerRegions = null;
        Region tmpRegion = null;
        int mnCount = majorNations.Length;
        int pmRegionsCount = 0;

        // The current nation's own regions are left out of the average.
        for (int i = 0; i < mnCount; i++)
        {
            if (majorNations[i].id.Equals(currentPlayerNation))
                continue;

            majorPlayerRegions = sController.regions.regionsForNation(majorNations[i].id);
            pmRegionsCount = (majorPlayerRegions == null ? 0 : majorPlayerRegions.Length);
            majorRegions += (uint)pmRegionsCount;

            for (int j = 0; j < pmRegionsCount; j++)
            {
                tmpRegion = majorPlayerRegions[j].toRegion();

                if (tmpRegion == null)
                    continue;

                totalActiveUnits += tmpRegion.unitLifePointsForType(UnitType.Army);
            }
        }

        // Guards the division below; no foreign major regions gives a target of 1.
        if (majorRegions == 0)
        {
            return 1;
        }

        this.logToFile("Average active army units (" + totalActiveUnits + ") per major regions (" + majorRegions
                       + ") : " + totalActiveUnits + " / " + majorRegions + " = " + (totalActiveUnits / majorRegions));

        this.logToFile("Conflict state / Era : " + this.conflictStateType.ToString() + " / " + this.eraType.ToString());

        // The average is integer-divided before flooring, and the cast truncates the float from
        // Mathf.Min, so 1.5 × 29 = 43.5 yields 43.
        uint finalGarrisonResult = this.conflictStateType == NationConflictStateType.Peace ? 
            (uint)Mathf.Min(aiProps.garrisonLPPerRegions, (aiProps.protectionCoeff * Mathf.FloorToInt(totalActiveUnits / majorRegions))) : aiProps.garrisonLPPerRegions;

        this.logToFile(string.Format("Final garrison per region result : {0} ( {1}[{2},{3}] )", finalGarrisonResult, 
           this.conflictStateType == NationConflictStateType.Peace ? "Min" : "Max", aiProps.garrisonLPPerRegions,
           (aiProps.protectionCoeff * Mathf.FloorToInt(totalActiveUnits / majorRegions))));

        return finalGarrisonResult;
    }
    #endregion

    #region ProvisionCenterBehaviour
    /// <summary>
    /// Recomputes provision centers theater by theater, for each theater where the current nation
    /// owns ground regions.
    /// </summary>
    protected void updateProvisionCenters(ScenarioController sController)
    {
        if (sController == null || sController.regions == null)
            return;

        string[] theaters = sController.regions.theatersForNation(sController.players.current.nationId, RegionType.Ground);

        if (theaters == null)
        {
            this.logToFile("No theaters available for current nation ... quit.");
            return;
        }

        int tCount = theaters.Length;

        for (int i = 0; i < tCount; i++)
        {
            this.updateProvisionCenterForTheater(sController, theaters[i]);
        }
    }
    #endregion

    #region TerritoriesTargetsBehaviour
    /// <summary>
    /// Collects the supply-center regions the current nation now holds whose origin nation is a
    /// different one. Returns null, not an empty array, when there are none.
    /// </summary>
    protected RegionId[] lostSupplyCenter(ScenarioController sController)
    {
        if (sController == null || sController.regions == null || sController.players == null || sController.players.current == null)
            return null;

        RegionId[] currPlayerRegions = sController.regions.regionsForNation(sController.players.current.nationId);
        List<RegionId> lostSupplies = null;

        Region tmpRegion = null;
        int crCount = (currPlayerRegions == null ? 0 : currPlayerRegions.Length);

        for (int i = 0; i < crCount; i++)
        {
            tmpRegion = currPlayerRegions[i].toRegion();

            // Skips regions still held by their origin nation, and non-supply-center regions held
            // by another nation than their origin.
            if (tmpRegion == null || (tmpRegion.originNationId == tmpRegion.nationId) || (tmpRegion.originNationId != tmpRegion.nationId && !tmpRegion.supplyCenter))
                continue;

            if (lostSupplies == null)
                lostSupplies = new List<RegionId>();

            lostSupplies.Add(tmpRegion.id);
        }

        if (lostSupplies != null)
        {
            this.logToFile("\n ********** LIST OF LOST SUPPLIES **********");

            crCount = lostSupplies.Count;

            for (int i = 0; i < crCount; i++)
            {
                tmpRegion = lostSupplies[i].toRegion();
                this.logToFile("\t- Region " + tmpRegion.name + " (" + tmpRegion.id + ") taken by nation " + tmpRegion.nationId.toNation().nameAdjF);
            }

            this.logToFile("\n ********** END LIST OF LOST SUPPLIES **********");
        }

        return (lostSupplies == null ? null : lostSupplies.ToArray());
    }

    /// <summary>
    /// Builds the list of regions worth attacking this turn. The starting pool is the spied list on
    /// Easy, or on other levels every region outside the current nation and the nations still under
    /// a peace counter. In peace only regions of non-major nations are kept, with a fallback to
    /// adjacent minor regions in favoured theaters when the pool is null. At war only regions of
    /// nations in pMajorEnemies are kept, with fallbacks when the pool is empty. Returns an array,
    /// possibly empty, once the controller checks pass.
    /// </summary>
    protected RegionId[] constructTargetRegionsList(ScenarioController sController)
    {
        if (sController == null || sController.regions == null || sController.players == null || sController.players.current == null)
        {	return null;	}

		List<RegionId> attackableFinalList = new List<RegionId>();
        List<RegionId> finalList = new List<RegionId>();
		RegionId[] tmpRegionsArray = null;
		// On Easy the AI only attacks what it has spied, so spying limits its target choice.
		if (PreferencesManager.gameDifficultyLevel == DifficultyLevel.Easy)
        {
            this.logToFile("\n Game difficulty EASY. AI choose target in SPIED regions list.");
            tmpRegionsArray = sController.players.current.spiedRegionsList();
        }
        else
        {
            this.logToFile("\n Game difficulty HARD. AI choose target in NEUTRAL or ENEMIES regions list.");
            //- Choose in neutral or enemies regions.
            var notContainsNations = new List<NationId>();
            notContainsNations.Add(sController.players.current.nationId);
            // Nations with a peace counter above 0 are excluded from the pool; this is how
            // setPeace protects them from attack.
            if (this.pPeaceNationsTable != null)
            {
                foreach (var kvp in this.pPeaceNationsTable)
                {
                    if (kvp.Value > 0)
                        notContainsNations.Add(kvp.Key);
                }
            }

            tmpRegionsArray = sController.regions.regionsWithoutNations(notContainsNations.ToArray());
        }

        // Shuffling varies which targets are examined first from turn to turn.
        tmpRegionsArray = tmpRegionsArray.shuffle<RegionId>();

        if (this.conflictStateType != NationConflictStateType.War)
        {
            
            this.logToFile("\nConflist state PEACE. Choosing targets in minor regions.");

            //- Choose in spied regions
            if (tmpRegionsArray == null)
            {

                //- If no spied regions, check for theater around
                this.logToFile("\nNo spied regions. Looking for predilection theater ...");
                //- Verify theater the AI has
                string[] predilectionTheaters = sController.regions.theatersForNationAndPredilected(sController.players.current.nationId);

                // Predilection theaters where the nation is present come first; when there are
                // none, any theater with the nation's ground regions is used.
                if (predilectionTheaters == null)
                {
                    this.logToFile("\nNo predilection theater. Looking for theater with current nation's presence ...");
                    predilectionTheaters = sController.regions.theatersForNation(sController.players.current.nationId, RegionType.Ground);
                }

                if (predilectionTheaters != null)
                {
                    predilectionTheaters = predilectionTheaters.shuffle<string>();
                    int tvalCount = predilectionTheaters.Length;

                    for (int i = 0; i < tvalCount; i++)
                    {
                        this.logToFile(string.Format("\t- {0}", predilectionTheaters[i]));
                    }

                    //- Look for nearby regions in that theaters
                    RegionId[] neighbourRegions = sController.regions.adjacentMinorRegionForNation(sController.players.current.nationId);

                    neighbourRegions = neighbourRegions.shuffle<RegionId>();

                    this.logToFile("\nRegions adjacent (accessible in 1 turn from Ground)");

                    Region tmpReg = null;
					int rAdjCount = (neighbourRegions == null ? 0 : neighbourRegions.Length);
					for (int i = 0 ; i < rAdjCount ; i++)
					{
						tmpReg = neighbourRegions[i].toRegion();
						if (tmpReg == null)
							continue;

						this.logToFile(string.Format("\t- {0} ({1})", tmpReg.name, tmpReg.theater));
					}

					List<RegionId> finalAdjList = null;

					// Only adjacent minor regions lying in one of those theaters are kept.
					for (int i = 0 ; i < rAdjCount ; i++)
					{
						tmpReg = neighbourRegions[i].toRegion();
						if (tmpReg == null)
							continue;

						// A region is kept when its theater matches any listed theater. Setting j
						// to tvalCount ends the inner scan after the first match, so each region
						// is added once.
						for (int j = 0 ; j < tvalCount ; j++)
						{
							if (!tmpReg.theater.Equals(predilectionTheaters[j]))
							{
								continue;
							}

							if (finalAdjList == null)
							{
								finalAdjList = new List<RegionId>();
							}

							finalAdjList.Add(tmpReg.id);

							j = tvalCount;
						}
					}

                    if (finalAdjList != null)
                    {
						finalList.AddRange(finalAdjList);

                        this.logToFile("\nRegions adjacent (accessible in 1 turn from Ground) in a theater with current nation's presence");

						tvalCount = finalList.Count;
						for (int i = 0 ; i < tvalCount ; i++)
						{
							this.logToFile(string.Format("\t- {0}", finalList[i].toRegion().name));
						}
                    }

                }
            }
            else
            {
                // With a pool available, it is taken whole and filtered below.
                finalList.AddRange(tmpRegionsArray);
            }

            this.logToFile("\n Keeping Minor regions :");
            int count = (finalList == null ? 0 : finalList.Count);
            Region tmpRegion = null;
            Nation tmpNation = null;

            // Regions with no nation, or owned by a major nation, are dropped, so peace targets
            // are minor nations only.
            for (int i = 0 ; i < count ; i++)
            {
                tmpRegion = finalList[i].toRegion();
                if (tmpRegion == null)
                    continue;

                tmpNation = tmpRegion.nationId.toNation();
                if (tmpNation == null || tmpNation.isMajor)
                    continue;

				attackableFinalList.Add(tmpRegion.id);
            }
        }
        else
        {
            this.logToFile("\nConflist state WAR. Choosing targets in ennemies regions (priority on adjacents).");

            //- Choose in spied regions
            if (tmpRegionsArray == null || tmpRegionsArray.Length == 0)
            {
                //- If no spied regions, check for enemy near our territories
                RegionId[] enemyNeighbours = sController.regions.adjacentMajorRegionForNation(sController.players.current.nationId);
                enemyNeighbours = enemyNeighbours.shuffle<RegionId>();

                this.logToFile("\nEnemy adjacent regions :");

                Region tmpRegion = null;
				int enCount = (enemyNeighbours == null ? 0 : enemyNeighbours.Length);
				for (int i = 0 ; i < enCount ; i++)
                {
					tmpRegion = enemyNeighbours[i].toRegion();

					// Only adjacent regions held by a nation in pMajorEnemies are kept.
					if (tmpRegion == null || !this.majorEnemyRegion(tmpRegion))
						continue;


					if (finalList == null)
                    {
                        finalList = new List<RegionId>();
                    }
					this.logToFile("\t- Region " + tmpRegion.name + " - Nation " + tmpRegion.nationId.toNation().nameAdjF);
					finalList.Add(tmpRegion.id);
                }

                // When no enemy borders the nation, the enemy regions that any own region can move
                // to are taken instead.
                if (finalList.Count == 0)
                {
                    this.logToFile("\nNO enemy adjacent regions ...");
                    this.logToFile("\nChoosing enemy regions that can be attacked in 1 turn ...");

                    RegionId[] myRegions = sController.regions.regionsForNation(sController.players.current.nationId);
                    RegionId[] enRegions = null;

                    myRegions = myRegions.shuffle<RegionId>();

					int mjECount = this.pMajorEnemies.Length;
					int mrCount = (myRegions == null ? 0 : myRegions.Length);
					int enCount2 = 0;
                    Region tmpCurrentPlayerRegion = null;

					// Every enemy region is tested against every own region; the Contains check
					// keeps each target once.
					for (int i = 0 ; i < mjECount ; i++)
                    {
						enRegions = sController.regions.regionsForNation(this.pMajorEnemies[i].nation);
						enCount2 = (enRegions == null ? 0 : enRegions.Length);

						for (int j = 0 ; j < enCount2 ; j++)
						{
							for (int k = 0 ; k < mrCount ; k++)
							{
								tmpCurrentPlayerRegion = myRegions[k].toRegion();
	                            if (tmpCurrentPlayerRegion == null || !tmpCurrentPlayerRegion.canMoveTo(enRegions[j], RegionType.Undefined))
	                            {	continue;	}

	                            if (finalList == null)
	                            {
	                                finalList = new List<RegionId>();
	                            }

								if (finalList.Contains(enRegions[j]))
								{	continue;	}

								finalList.Add(enRegions[j]);
							}
						}
					}
				}

				attackableFinalList.AddRange(finalList);
            }
            else
            {
                // With a pool available, every entry held by a major enemy is kept.
                finalList.AddRange(tmpRegionsArray);

                int count = (finalList == null ? 0 : finalList.Count);
                Region tmpRegion = null;

                for (int i = 0 ; i < count ; i++)
                {
                    tmpRegion = finalList[i].toRegion();

                    // Pool regions not held by a nation in pMajorEnemies are dropped.
                    if (tmpRegion == null || !this.majorEnemyRegion(tmpRegion))
                        continue;

					attackableFinalList.Add(tmpRegion.id);
                }
            }
        }

		return attackableFinalList.ToArray();
    }

    /// <summary>
    /// Issues attack moves against the targets from constructTargetRegionsList, with the regions
    /// from lostSupplyCenter put in front. Targets next to the nation are attacked overland from
    /// one own neighbour. Other targets with a port are attacked by sea from a supply center
    /// sending equal army and navy. When an adjacent attacker is too weak, the shortfall is added
    /// to unitNeeds under the attacker's id; the caller sees these additions only when it passed a
    /// non-null dictionary. Returns the targets attacked.
    /// </summary>
    protected Region[] chooseTargets(ScenarioController sController, Dictionary<RegionId, uint> unitNeeds)
    {
        if (sController == null || sController.players == null || sController.regions == null || sController.players.current == null)
        {	return null;	}

        BetterList<Region> adjacentTarget = new BetterList<Region>();
        BetterList<Region> regionsNeedSeaAccessToAttack = new BetterList<Region>();
        BetterList<Region> usedAttackerRegions = new BetterList<Region>();
        BetterList<Region> attackedTargets = new BetterList<Region>();

        this.logToFile("\n ********** CHOOSE TARGETS **********");

        RegionId[] targetsId = this.constructTargetRegionsList(sController);

        targetsId = targetsId.shuffle<RegionId>();

        // These regions are placed before the other targets, so they are examined first.
        RegionId[] lostSupplies = this.lostSupplyCenter(sController);

        // The combined array replaces targetsId; a null target list leaves only these regions.
        if (lostSupplies != null)
        {
            //- Add supply center at the orders list beginning
            List<RegionId> lostSupplyList = new List<RegionId>();

            int sLostCount = lostSupplies.Length;
            for (int i = 0; i < sLostCount; i++)
            {
                lostSupplyList.Add(lostSupplies[i]);
            }
            if (targetsId != null)
            {
                lostSupplyList.AddRange(targetsId);
            }

            targetsId = lostSupplyList.ToArray();
        }

        this.logToFile("\n Target chosen : ");
        int tCount = (targetsId == null ? 0 : targetsId.Length); 
        Region tmpTargetRegion = null;

        // Unresolved targets and regions already owned by the current nation are skipped.
        for (int i = 0; i < tCount; i++)
        {
            tmpTargetRegion = targetsId[i].toRegion();

            if (tmpTargetRegion == null)
            {	continue;	}

            if (tmpTargetRegion.nationId == sController.players.current.nationId)
            {	continue;	}

            //- Choose by nearest one
            if (tmpTargetRegion.isAdjacent(sController.players.current.nationId))
            {
                // Adjacency is tested against the whole nation. Adjacent targets get an overland
                // attack, and all others are treated as needing sea access.
                this.logToFile(string.Format("\t- Region {0, -16} - Nation {1} ({2, 4} army) choosen as ADJACENT target", tmpTargetRegion.name, tmpTargetRegion.nationId.toNation().nameAdjF, tmpTargetRegion.unitLifePointsForType(UnitType.Army)));

                adjacentTarget.Add(tmpTargetRegion);
            }
            else
            {
                this.logToFile(string.Format("\t- Region {0, -16} - Nation {1} ({2, 4} army / {3, 4} navy) choosen as DISTANT target", tmpTargetRegion.name, tmpTargetRegion.nationId.toNation().nameAdjF, tmpTargetRegion.unitLifePointsForType(UnitType.Army), tmpTargetRegion.unitLifePointsForType(UnitType.Navy)));

                regionsNeedSeaAccessToAttack.Add(tmpTargetRegion);
            }
        }

        //- Attack adjacents regions
        this.logToFile("\n Targets selection :");
        if (adjacentTarget.size > 0)
        {
            RegionId[] adjacentsRegion = null;
            Region adjReg = null;
            Region tmpReg = null;

            uint armyNeeded = 0;
            uint armyAvailable = 0;

            int cnt = 0;

            this.logToFile(" ----- ADJACENT TARGETS");
            foreach (Region reg in adjacentTarget)
            {
                tmpReg = null;

                // A target already attacked this turn is skipped.
                if (attackedTargets.Contains(reg))
                {
                    continue;
                }

                // Only own ground regions next to the target can attack it overland.
                adjacentsRegion = reg.adjacentRegion(RegionType.Ground, sController.players.current.nationId);

                if (adjacentsRegion == null || adjacentsRegion.Length == 0)
                {	continue;	}

                cnt = adjacentsRegion.Length;
                for (int i = 0; i < cnt; i++)
                {
                    adjReg = adjacentsRegion[i].toRegion();
                    
                    // Picks the neighbour with the most army that has not attacked yet this turn,
                    // so each own region launches at most one adjacent attack.
                    if ((tmpReg == null || tmpReg.unitLifePointsForType(UnitType.Army) < adjReg.unitLifePointsForType(UnitType.Army))
                        && !usedAttackerRegions.Contains(adjReg))
                    {
                        tmpReg = adjReg;
                    }
                }

                if (tmpReg == null)
                {	continue;	}

                // The attacker is marked used before the army check, so a neighbour too weak for
                // this target is not tried against later adjacent targets.
                usedAttackerRegions.Add(tmpReg);

                // Needed army is the target's army times the attack multiplier; available army is
                // the attacker's army above its garrison goal. A target of 10 with a multiplier of
                // 2 needs 20; an attacker with 50 and a goal of 25 has 25 available, so it attacks
                // with 20.
                armyNeeded = this.armyNeededToAttack(reg.id);
                armyAvailable = (tmpReg.unitLifePointsForType(UnitType.Army) > this.averageGarrisonForRegion(tmpReg.id) ?
                    tmpReg.unitLifePointsForType(UnitType.Army) - this.averageGarrisonForRegion(tmpReg.id) : 0);

                this.logToFile(string.Format("\n - TARGET Region {0}, Army needed {1}", reg.name, armyNeeded));
                this.logToFile(string.Format("\t- Region {1} available Army {0}", armyAvailable, tmpReg.name));

                //- If the best adjacent supply center for the target can't attack because not enough army, do nothing ?
                if (armyNeeded <= armyAvailable)
                {
                    this.logToFile(string.Format("\t\t[  OK  ] Region {0} attacks adjacent Region {1} with {2} army units.", tmpReg.name, reg.name, armyNeeded));
                    if (this.actionMouvement(sController, tmpReg.id, reg.id, armyNeeded, 0))
                    {
                        attackedTargets.Add(reg);
                    }
                    else
                    {
                        this.logToFile(string.Format(" ===> ERROR ! Attacking with {0} units from {1} to {2} impossible !!!", armyNeeded, tmpReg.name, reg.name));
                    }
                }
                else
                {
                    if (unitNeeds == null)
                    {
                        unitNeeds = new Dictionary<RegionId, uint>();
                    }

                    // 20 needed and 12 available add 8 to the attacker's existing need, so a prior
                    // need of 5 becomes 13.
                    unitNeeds[tmpReg.id] = (armyNeeded - armyAvailable) + (unitNeeds.ContainsKey(tmpReg.id) ? unitNeeds[tmpReg.id] : 0);

                    this.logToFile("\t\t[FAILED] Not enough Army to attack.");
                    this.logToFile(string.Format("\t\tRegion {0} cannot attacks adjacent Region {1} but order {2} army units ( total need : {3})", tmpReg.name, reg.name, (armyNeeded - armyAvailable), unitNeeds[tmpReg.id]));
                }
            }
            this.logToFile("\n");
        }


        //- Attack distant regions
        if (regionsNeedSeaAccessToAttack.size > 0)
        {
            RegionId[] supplyCenters = null;
            Region supplyCenter = null;

            uint armyNeeded = 0;
            uint armyAvailable = 0;

            int cnt = 0;

            this.logToFile(" ----- DISTANT TARGETS\n");
            foreach (Region reg in regionsNeedSeaAccessToAttack)
            {
                if (attackedTargets.Contains(reg))
                { continue; }

                // Distant targets without a port are skipped.
                if (!reg.port)
                {
                    continue;
                }

                // Every supply center of the nation is a possible launch point for a sea attack.
                supplyCenters = sController.regions.regionsWithAnchorForNation(RegionAnchorType.SupplyCenter, sController.players.current.nationId, true);

                if (supplyCenters == null || supplyCenters.Length == 0)
                {
                    continue;
                }

                armyNeeded = this.armyNeededToAttack(reg.id);
                // An undefended target still gets a landing of 1 army and 1 navy point.
                if (armyNeeded == 0) { armyNeeded = 1; }

                cnt = supplyCenters.Length;

                this.logToFile(string.Format(" - TARGET Region {0}, Army needed {1}", reg.name, armyNeeded));
                for (int i = 0; i < cnt; i++)
                {
                    supplyCenter = supplyCenters[i].toRegion();
                    armyAvailable = (supplyCenter.unitLifePointsForType(UnitType.Army) > this.averageGarrisonForRegion(supplyCenter.id) ?
                        supplyCenter.unitLifePointsForType(UnitType.Army) - this.averageGarrisonForRegion(supplyCenter.id) : 0);

                    this.logToFile(string.Format("\t- Region {2} available Army {0} / Navy {1}", armyAvailable, supplyCenter.unitLifePointsForType(UnitType.Navy), supplyCenter.name));

                    if (armyNeeded > armyAvailable)
                    {
                        this.logToFile("\t\t[FAILED] Not enough Army to attack.");
                    }

                    if (supplyCenter.unitLifePointsForType(UnitType.Navy) < armyNeeded)
                    {
                        this.logToFile("\t\t[FAILED] Not enough Navy to attack.");
                    }

                    // A supply center qualifies when its spare army and its navy both cover the
                    // needed amount; the same number is sent as army and as navy.
                    if ((armyNeeded <= armyAvailable) && (supplyCenter.unitLifePointsForType(UnitType.Navy) >= armyNeeded))
                    {
                        this.logToFile(string.Format("\t\t[  OK  ] Region {0} attacks distant Region {1} with {2} army & navy units.", supplyCenter.name, reg.name, armyNeeded));

                        if (!this.actionMouvement(sController, supplyCenter.id, reg.id, armyNeeded, armyNeeded))
                        {
                            this.logToFile(string.Format(" ===> ERROR ! Attacking with {0} / {3} units from {1} to {2} impossible !!!", armyNeeded, supplyCenter.name, reg.name, armyNeeded));
                        }
                        // The target is marked attacked, and i is pushed past the end so no
                        // further supply center is tried.
                        attackedTargets.Add(reg);
                        i = cnt;
                    }
                }
                this.logToFile(string.Empty);
            }
        }

        return (attackedTargets == null ? null : attackedTargets.ToArray());
    }

    /// <summary>
    /// Moves spare units from every other supply center to the main build supply center. Spare army
    /// is what exceeds the provision-center garrison goal, and all navy counts as spare. Adjacent
    /// centers send army and navy as separate moves; others can only ship army by sea, limited by
    /// their navy.
    /// </summary>
    protected void regroupUnitsOnMainSupply(ScenarioController sController)
    {
        if (sController == null || sController.regions == null || sController.players == null || sController.players.current == null)
        {	return;	}

        this.logToFile("\n ********** REGROUP AVAILABLE UNITS ON MAIN SUPPLY CENTER **********\n");

        //- Check mainSupply
        Region mainSupply = pMainBuildSupplyCenter.toRegion();
        // When the main center no longer resolves, a new one is chosen and stored. With none left,
        // nothing is moved.
        if (mainSupply == null)
        {
            this.pMainBuildSupplyCenter = this.mainSupplyCenter(sController);
            mainSupply = pMainBuildSupplyCenter.toRegion();

            if (mainSupply == null)
            {
                this.logToFile("\n ********** NO VALID SUPPLY CENTER. EXIT **********\n");
                return;
            }
        }

        this.logToFile(string.Format("Main supply center is {0}", mainSupply.name));

        RegionId[] supplyCenters = sController.regions.regionsWithAnchorForNation(RegionAnchorType.SupplyCenter,
                                                                                  sController.players.current.nationId,
                                                                                  true);

        int scCount = (supplyCenters == null ? 0 : supplyCenters.Length);
        Region tmpSupplyCenter = null;
        uint availableArmy = 0;
        uint availableNavy = 0;

        for (int i = 0 ; i < scCount ; i++)
        {
            tmpSupplyCenter = supplyCenters[i].toRegion();
            
            if (tmpSupplyCenter == null || tmpSupplyCenter.id == this.pMainBuildSupplyCenter)
            {	continue;	}
            
            // Every supply center here keeps the provision-center goal, average garrison times
            // aiProvisionCenterGarrisonMultiplier, whether or not it is flagged as a provision
            // center.
            availableArmy = SystemUtil.subConstraint(tmpSupplyCenter.unitLifePointsForType(UnitType.Army), (this.pAverageGarrisonPerRegion * PreferencesManager.aiProvisionCenterGarrisonMultiplier));
            availableNavy = tmpSupplyCenter.unitLifePointsForType(UnitType.Navy);

            this.logToFile(string.Format("\nSupply center {0}, available {1} Army and {2} Navy", tmpSupplyCenter.name, availableArmy, availableNavy));

            // Adjacent centers move army and navy as two separate orders.
            if (tmpSupplyCenter.isAdjacent(this.pMainBuildSupplyCenter))
            {
                if (availableArmy != 0)
                {
                    this.logToFile(string.Format("\tADJACENT move from {0} to {1}, {2} Army.", tmpSupplyCenter.name, mainSupply.name, availableArmy));
                    if (!this.actionMouvement(sController, tmpSupplyCenter.id, this.pMainBuildSupplyCenter, availableArmy, 0))
                    {
                        this.logToFile(string.Format(" ===> ERROR ! Sending {0} units from {1} to {2} impossible !!!", availableArmy, tmpSupplyCenter.name, mainSupply.name));
                    }
                }

                if (availableNavy != 0)
                {
                    this.logToFile(string.Format("\tADJACENT move from {0} to {1}, {2} Navy.", tmpSupplyCenter.name, mainSupply.name, availableNavy));

                    if (!this.actionMouvement(sController, tmpSupplyCenter.id, this.pMainBuildSupplyCenter, 0, availableNavy))
                    {
                        this.logToFile(string.Format(" ===> ERROR ! Sending {0} units (Navy) from {1} to {2} impossible !!!", availableNavy, tmpSupplyCenter.name, mainSupply.name));
                    }
                }
            }
            else
            {
                // For a non-adjacent center with more navy than army, all spare army sails with
                // all navy; otherwise only as much army as there is navy goes. 5 army and 10 navy
                // move 5 and 10; 30 army and 10 navy move 10 and 10.
                if (availableNavy > availableArmy)
                {
                    this.logToFile(string.Format("\tNON ADJACENT move from {0} to {1}, {2} Army and {3} Navy.", tmpSupplyCenter.name, mainSupply.name, availableArmy, availableNavy));

                    if (!this.actionMouvement(sController, tmpSupplyCenter.id, this.pMainBuildSupplyCenter, availableArmy, availableNavy))
                    {
                        this.logToFile(string.Format(" ===> ERROR ! Sending {0} / {3} units from {1} to {2} impossible !!!", availableArmy, tmpSupplyCenter.name, mainSupply.name, availableNavy));
                    }
                }
                else if (availableNavy != 0)
                {
                    this.logToFile(string.Format("\tNON ADJACENT move from {0} to {1}, {2} Army and {3} Navy.", tmpSupplyCenter.name, mainSupply.name, availableNavy, availableNavy));

                    if (!this.actionMouvement(sController, tmpSupplyCenter.id, this.pMainBuildSupplyCenter, availableNavy, availableNavy))
                    {
                        this.logToFile(string.Format(" ===> ERROR ! Sending {0} / {3} units from {1} to {2} impossible !!!", availableNavy, tmpSupplyCenter.name, mainSupply.name, availableNavy));
                    }
                }
                else
                {
                    this.logToFile(string.Format("\tNON ADJACENT but NO Navy. Cannot move units.", tmpSupplyCenter.name, mainSupply.name, availableArmy, availableNavy));
                }
            }
        }
    
    
        this.logToFile("\n ********** END REGROUP AVAILABLE UNITS ON MAIN SUPPLY CENTER **********\n");
    }
    #endregion
    #region RegionsGarrisonBehaviour
    /// <summary>
    /// Helps a region that has no provision center by taking army from its strongest allied
    /// neighbour. It sends the smaller of the region's need and half that neighbour's army, and
    /// returns a copy of regionsNeeds in which the neighbour's need rises and the region's need
    /// falls by the amount sent. With a need of 12 and a best neighbour of 30, min(12, 15) = 12 is
    /// sent. Returns regionsNeeds itself, unchanged, when nothing can be sent.
    /// </summary>
    protected Dictionary<RegionId, uint> populateUnapprovisionedRegion(ScenarioController sController, Region unapprovisionedRegion, Dictionary<RegionId, uint> regionsNeeds)
    {
		// The region must already have a need entry, since its value is read below.
		if (sController == null || unapprovisionedRegion == null || regionsNeeds == null || !regionsNeeds.ContainsKey(unapprovisionedRegion.id))
        {	return regionsNeeds;	}

        this.logToFile("\tTry to populate region without provision center : " + unapprovisionedRegion.name + "\n");

		uint unitNeeds = regionsNeeds[unapprovisionedRegion.id];
		RegionId[] allyNeighborsRegion = sController.regions.adjacentRegionsForNation(unapprovisionedRegion.id, unapprovisionedRegion.nationId);

		if (allyNeighborsRegion == null)
		{
			this.logToFile("\tRegion has no adjacent allied regions, it can't be populated...");
			return regionsNeeds;
		}

		Region tmpRegion = null;
		RegionId highestArmyRegion = null;

		int count = allyNeighborsRegion.Length;
		uint toSend = 0;
		uint highestArmyPoint = 0;

		for (int i = 0 ; i < count ; i++)
		{
			tmpRegion = allyNeighborsRegion[i].toRegion();

			if (tmpRegion == null)
				continue;

			// Strict comparison keeps the first neighbour on ties, and a neighbour with 0 army is
			// never picked.
			if (highestArmyPoint < tmpRegion.unitLifePointsForType(UnitType.Army))
			{
				highestArmyPoint = tmpRegion.unitLifePointsForType(UnitType.Army);
				highestArmyRegion = tmpRegion.id;
			}

			this.logToFile(string.Format("\t\t- Allied adjacent Region {0, 15} has {1, 4} Army units", tmpRegion.name, tmpRegion.unitLifePointsForType(UnitType.Army)));
		}

		// Integer halving means a neighbour with 1 army yields 0, which sends nothing.
		toSend = Math.Min(unitNeeds, highestArmyPoint / 2);

		if (toSend != 0)
		{
			// A new dictionary is returned, so the input passed by the caller keeps its values.
			Dictionary<RegionId, uint> newDict = new Dictionary<RegionId, uint>(regionsNeeds);

			this.logToFile(string.Format("\n\tMOVE {1} Army units (ArmyUnits/2) from Region {0} to Region {2}.",
				highestArmyRegion.toRegion().name,
				toSend,
				unapprovisionedRegion.name));

			if (regionsNeeds.ContainsKey(highestArmyRegion))
			{
				this.logToFile(string.Format("\tUnit Needs for Region {0} are corrected from {1} to {2}",
				                             highestArmyRegion.toRegion().name, regionsNeeds[highestArmyRegion], regionsNeeds[highestArmyRegion] + toSend));
				// Only a neighbour that already has an entry gets its need raised; a neighbour
				// with no need gets no entry.
				newDict[highestArmyRegion] += toSend;
			}

			if (regionsNeeds.ContainsKey(unapprovisionedRegion.id))
			{
				this.logToFile(string.Format("\tUnit Needs for Region {0} are corrected from {1} to {2}",
				                             unapprovisionedRegion.name, regionsNeeds[unapprovisionedRegion.id], regionsNeeds[unapprovisionedRegion.id] - toSend));
				// The target's need falls by the amount sent and reaches 0 when fully covered.
				newDict[unapprovisionedRegion.id] -= toSend;
			}


			// The move is queued directly, without actionMouvement, so a refused move is not
			// logged and the adjusted needs stay.
			this.executeMoveOrder(sController, highestArmyRegion, unapprovisionedRegion.id, toSend, 0);

			return newDict;
		}

		this.logToFile(string.Format("\n\t No regions found to help Region {0}", unapprovisionedRegion.name));
		return regionsNeeds;//- No random, we failed
    }

    /// <summary>
    /// Fills each region's garrison shortfall in two passes. First, a region whose provision center
    /// is adjacent takes what that center has above its own goal, and any remainder is moved onto
    /// the center's need; a region without a provision center borrows from a neighbour. Second,
    /// every remaining need is filled from the supply centers, overland when adjacent and otherwise
    /// by sea, limited by available army and navy. Work is done on the copy newNeeds, so the
    /// caller's dictionary is not changed.
    /// </summary>
    protected void populateRegionGarrison(ScenarioController sController, Dictionary<RegionId, uint> regionsNeeds)
    {
		this.logToFile("\n ********** POPULATE REGION GARRISON **********");

		if (regionsNeeds == null)
        {
            this.logToFile("\nError, data null ... Quit");
            this.logToFile("\n ********** END POPULATE REGION GARRISON **********");
            return;
        }

        Region provCenter = null;
        Region reg = null;

        // The copy collects adjusted needs; regionsNeeds keeps the values passed in.
        Dictionary<RegionId, uint> newNeeds = new Dictionary<RegionId, uint>(regionsNeeds);
        // Keys are iterated from a snapshot because newNeeds is modified and replaced inside the
        // loop. Each region's own need is read from regionsNeeds, the values as passed in.
        List<RegionId> keyList = new List<RegionId>(regionsNeeds.Keys);

		foreach (RegionId key in keyList)
		{
			reg = key.toRegion();
            
			if (reg == null)
                continue;

            provCenter = reg.provisionCenter.toRegion();

            // A region whose provision center does not resolve borrows from an allied neighbour,
            // which returns an updated copy of the needs.
            if (provCenter == null)
            {
                this.logToFile(string.Format("\n - {0, -20} needs {1, 6} - UNAPPROVISIONNED", reg.name, regionsNeeds[key]));
                //- Look for adjacents region, and send units as needed (/2) to the UNapprovisionned region.
                //- NOT in deserts & jungles (theaters that doesn't permit movements).
                newNeeds = populateUnapprovisionedRegion(sController, reg, newNeeds);
                continue;
            }

            this.logToFile(string.Format("\n - {0, -20} needs {1, 6} {2}", reg.name, regionsNeeds[key], (reg.isProvisionCenter ? " - PROVISION CENTER":string.Empty)));

            //- Check if provCenter is adjacent and can fill the needs
            if (provCenter.isAdjacent(reg.id))
            {
				this.logToFile("\tProvision center " + provCenter.name + " is adjacent");
				uint provCenterArmy = provCenter.unitLifePointsForType(UnitType.Army);
                // compare is positive when the center holds more than its goal of average garrison
                // times the provision-center multiplier, zero when exactly at it, and negative
                // when below.
                int compare = provCenterArmy.CompareTo(this.pAverageGarrisonPerRegion * PreferencesManager.aiProvisionCenterGarrisonMultiplier);

                if (compare > 0)
                {
                    // Spare army of the center; the compare above guarantees it is positive.
                    uint provCenterAvail = provCenter.unitLifePointsForType(UnitType.Army) - (this.pAverageGarrisonPerRegion * PreferencesManager.aiProvisionCenterGarrisonMultiplier); //- Verify if available LP

                    // With enough spare, the whole need is sent. Goal 60, center army 80, spare 20
                    // and need 15 move 15.
                    if (provCenterAvail >= regionsNeeds[key])
                    {
                        this.logToFile(string.Format("\t{0} has {1} units / Goal {2} units / Available units (units - needs) = {3} units, which is enough to populate {4}({5})",
                                                     provCenter.name, provCenter.unitLifePointsForType(UnitType.Army), this.pAverageGarrisonPerRegion * PreferencesManager.aiProvisionCenterGarrisonMultiplier, provCenterAvail, reg.name, regionsNeeds[key]));
                        this.logToFile(string.Format("\t{0} has now {1} units ({2} - {3}) / Available units = {4}",
                                                     provCenter.name, provCenter.unitLifePointsForType(UnitType.Army) - regionsNeeds[key], provCenter.unitLifePointsForType(UnitType.Army), regionsNeeds[key], provCenterAvail - regionsNeeds[key]));

                        //- Populate the region
                        if (!this.actionMouvement(sController, provCenter.id, reg.id, regionsNeeds[key], 0))
                        {
                            this.logToFile(string.Format(" ===> ERROR ! Sending {0} units from {1} to {2} impossible !!!", regionsNeeds[key], provCenter.name, reg.name));
                        }
                    }
                    else
                    {
                        // Without enough spare, all spare is sent and the rest becomes the
                        // center's need. With spare 20 and need 35, 20 move and 15 are added to
                        // the center.
                        uint forecastProvCenterArmy = regionsNeeds[key] - provCenterAvail;

                        this.logToFile(string.Format("\t{0} has {1} units / Goal {2} units / Available units (units - needs) = {3} units, which is NOT enough to populate {4}({5})",
                                                     provCenter.name, provCenter.unitLifePointsForType(UnitType.Army), this.pAverageGarrisonPerRegion * PreferencesManager.aiProvisionCenterGarrisonMultiplier, provCenterAvail, reg.name, regionsNeeds[key]));
                        this.logToFile(string.Format("\t{0} new needs = {1} ({2}) - {3} = {4} units",
                                                     provCenter.name, regionsNeeds[key], reg.name, provCenterAvail, forecastProvCenterArmy));

                        if (this.actionMouvement(sController, provCenter.id, reg.id, provCenterAvail, 0))
                        {
                            if (!newNeeds.ContainsKey(provCenter.id))
                            {
                                newNeeds[provCenter.id] = 0; //- Error check here
                            }

                            // The region's own entry is removed only when the move was accepted;
                            // the center now carries the remainder.
                            newNeeds[provCenter.id] += forecastProvCenterArmy;
                            newNeeds.Remove(reg.id);
                        }
                        else
                        {
                            this.logToFile(string.Format(" ===> ERROR ! Sending {0} units from {1} to {2} impossible !!!", provCenterAvail, provCenter.name, reg.name));
                        }
                    }
                }
                else if (compare == 0)
                {
                    // At or below its goal the center sends nothing; the region's whole need moves
                    // onto the center and is filled in the second pass.
                    if (!newNeeds.ContainsKey(provCenter.id))
                    {
                        newNeeds[provCenter.id] = 0; //- Error check here
                    }

                    this.logToFile(string.Format("\t{0} has {1} units / Goal {2} units / NO Available units",
                                                 provCenter.name, provCenter.unitLifePointsForType(UnitType.Army), this.pAverageGarrisonPerRegion * PreferencesManager.aiProvisionCenterGarrisonMultiplier));

                    // A center that already had a need gets the region's need added to it.
                    newNeeds[provCenter.id] += regionsNeeds[key];
                    this.logToFile(string.Format("\t{0} new needs = {1} + {2} ({3}) = {4} units",
                        provCenter.name, newNeeds[provCenter.id] - regionsNeeds[key], regionsNeeds[key], reg.name, newNeeds[provCenter.id]));
                    newNeeds.Remove(reg.id);
                }
                else
                {
                    if (!newNeeds.ContainsKey(provCenter.id))
                    {
                        newNeeds[provCenter.id] = 0; //- Error check here
                    }

                    this.logToFile(string.Format("\t{0} has {1} units / Goal {2} units / Needs = {3} - {4} = {5} units",
                        provCenter.name, provCenter.unitLifePointsForType(UnitType.Army), this.pAverageGarrisonPerRegion * PreferencesManager.aiProvisionCenterGarrisonMultiplier, this.pAverageGarrisonPerRegion * PreferencesManager.aiProvisionCenterGarrisonMultiplier, provCenter.unitLifePointsForType(UnitType.Army), newNeeds[provCenter.id]));
                    // Below the goal, the handling is the same as at the goal: the region's need
                    // is passed up to the center.
                    newNeeds[provCenter.id] += regionsNeeds[key];
                    this.logToFile(string.Format("\t{0} new needs = {1} + {2} ({3}) = {4} units",
                        provCenter.name, newNeeds[provCenter.id] - regionsNeeds[key], regionsNeeds[key], reg.name, newNeeds[provCenter.id]));
                    newNeeds.Remove(reg.id);
                }
            }
            else
            {
				// When the provision center is not adjacent, the region's need stays in newNeeds
				// for the supply-center pass.
				continue;
            }
        }
        this.logToFile(string.Empty);

        //- On remplit les supply centers en plusieurs mouvements si besoin pour satisfaire les demandes
        RegionId[] supplyCenters = sController.regions.regionsWithAnchorForNation(RegionAnchorType.SupplyCenter, sController.players.current.nationId, true);
        // Supply centers are fetched again here and serve as sources in the second pass.
        int scCount = (supplyCenters == null ? 0: supplyCenters.Length);
        Region tmpSupply = null;

        uint totalAvailable = 0;
        uint availableArmy = 0;

        this.logToFile(string.Format(" ----- SUPPLIES CENTER STATE\n"));

        for (int i = 0 ; i < scCount ; i++)
        {
            tmpSupply = supplyCenters[i].toRegion();
            // armyAvailable keeps each center's garrison goal in place, multiplied when the center
            // is a provision center.
            availableArmy = this.armyAvailable(tmpSupply);
            this.logToFile(string.Format("Supply Center {0, -20} : {1, 6} Availables for invasion / garrison ({1, 6} Units - {2, 6} Fleets)", tmpSupply.name, availableArmy, tmpSupply.unitLifePointsForType(UnitType.Army), tmpSupply.unitLifePointsForType(UnitType.Navy)));
            totalAvailable += availableArmy;
        }
        this.logToFile("---------- ");
        this.logToFile("Total Availables for invasion / garrison : " + totalAvailable);


		uint totalLeftover = 0;
		uint remainingNeed = 0;

		this.logToFile("\n ----- POPULATE MOVEMENTS : ");
		// In the second pass, supply centers are tried in array order for each remaining need
		// until it is met; the target itself is never its own source.
		foreach (var kvp in newNeeds)
		{
			reg = kvp.Key.toRegion();

			if (reg == null)
			{	continue;	}

			this.logToFile(string.Format("\n - {0, -20} needs {1, 6} units {2}", reg.name, kvp.Value, (reg.isProvisionCenter ? " - PROVISION CENTER" : string.Empty)));

			// remainingNeed falls with each accepted move and decides when to stop.
			remainingNeed = kvp.Value;
			for (int i = 0 ; i < scCount ; i++)
			{
				tmpSupply = supplyCenters[i].toRegion();
				if (tmpSupply == null || tmpSupply.id == reg.id)
				{	continue;	}

				availableArmy = this.armyAvailable(tmpSupply);
				if (availableArmy == 0)
				{
					this.logToFile(string.Format("\t[NO UNITS] Supply {0} has no more units to move.", tmpSupply.name));
					continue;
				}

				// A center with enough spare army first tries an overland move if adjacent. If
				// that fails or the center is not adjacent, it ships by sea: all at once when navy
				// covers the need, or as many army as it has navy otherwise.
				if (availableArmy >= remainingNeed)
				{
					// An accepted overland move covers the whole need, and the break ends the
					// search for this region.
					if (reg.isAdjacent(tmpSupply.id))
					{
						this.logToFile(string.Format("\t[MOVE ALL] Supply {0} move ALL needed {1} army to {2} (Available units in supply : {3})", tmpSupply.name, remainingNeed, reg.name, this.armyAvailable(tmpSupply)));
						if (this.actionMouvement(sController, tmpSupply.id, kvp.Key, remainingNeed, 0))
						{
							remainingNeed = 0;
							break; //- All is setted !
						}
						this.logToFile(string.Format(" ===> ERROR ! Sending {0} units from {1} to {2} impossible !!!", remainingNeed, tmpSupply.name, reg.name));
					}

					// The navy test uses remainingNeed, so a center whose navy matches the need
					// ships it all in one move with equal army and navy.
					if (tmpSupply.unitLifePointsForType(UnitType.Navy) >= remainingNeed)
					{
						this.logToFile(string.Format("\t[MOVE ALL] Supply {0} move ALL needed {1} army by fleet to {2} (Available units/fleets in supply : {3}/{4})", tmpSupply.name, remainingNeed, reg.name, this.armyAvailable(tmpSupply), tmpSupply.unitLifePointsForType(UnitType.Navy)));
						if (this.actionMouvement(sController, tmpSupply.id, kvp.Key, remainingNeed, remainingNeed))
						{
							remainingNeed = 0;
							break; //- All is setted !
						}
						else
						{
							this.logToFile(string.Format(" ===> ERROR ! Sending {0} / {3} units from {1} to {2} impossible !!!", remainingNeed, tmpSupply.name, reg.name, remainingNeed));
						}
					}
					else if (tmpSupply.unitLifePointsForType(UnitType.Navy) > 0)
					{
						// With too few fleets, only navy-many army points sail and the rest stays
						// for later centers.
						uint availableNavy = tmpSupply.unitLifePointsForType(UnitType.Navy);

						this.logToFile(string.Format("\t[  PART  ] Supply {0} move PART OF ({1}) needed {2} army to {3}, not enough fleets (Still need {4} units, Available units in supply : {5})", tmpSupply.name, availableNavy, remainingNeed, reg.name, remainingNeed - availableNavy, this.armyAvailable(tmpSupply)));
						if (this.actionMouvement(sController, tmpSupply.id, kvp.Key, availableNavy, availableNavy))
						{
							remainingNeed -= availableNavy;
						}
						else
						{
							this.logToFile(string.Format(" ===> ERROR ! Sending {0} / {3} units from {1} to {2} impossible !!!", availableNavy, tmpSupply.name, reg.name, availableNavy));
						}
					}
					else
					{
						this.logToFile(string.Format("\t[NO FLEET] Supply {0} CANNOT move needed {1} army to {2}, no fleets left.", tmpSupply.name, remainingNeed, reg.name));
					}
				}
				else
				{
					// A center with too little spare army sends all of it. It goes overland when
					// adjacent, and an accepted move goes straight to the next center. Otherwise
					// it goes by sea, limited by the center's navy. With a need of 30, spare 12
					// and navy 8, a non-adjacent center ships 8 and leaves 22.
					if (reg.isAdjacent(tmpSupply.id))
					{
						this.logToFile(string.Format("\t[  PART  ] Supply {0} move PART OF ({1}) needed {2} army to {3}, not enough army (still need {4} units)", tmpSupply.name, availableArmy, remainingNeed, reg.name, remainingNeed - availableArmy));
						if (this.actionMouvement(sController, tmpSupply.id, kvp.Key, availableArmy, 0))
						{
							remainingNeed -= availableArmy;
							// Skips the sea attempt once the overland move succeeded.
							continue;
						}
						else
						{
							this.logToFile(string.Format(" ===> ERROR ! Sending {0} units from {1} to {2} impossible !!!", availableArmy, tmpSupply.name, reg.name));
						}
					}

					// Navy that covers all the spare army ships the whole spare.
					if (tmpSupply.unitLifePointsForType(UnitType.Navy) >= availableArmy)
					{
						this.logToFile(string.Format("\t[  PART  ] Supply {0} move PART OF ({1}) needed {2} army by fleet to {3}, not enough army (Still need {4} units, Available fleets in supply : {5})", tmpSupply.name, availableArmy, remainingNeed, reg.name, remainingNeed - availableArmy, tmpSupply.unitLifePointsForType(UnitType.Navy)));
						if (this.actionMouvement(sController, tmpSupply.id, kvp.Key, availableArmy, availableArmy))
						{
							remainingNeed -= availableArmy;
						}
						else
						{
							this.logToFile(string.Format(" ===> ERROR ! Sending {0} / {3} units from {1} to {2} impossible !!!", availableArmy, tmpSupply.name, reg.name, availableArmy));
						}
					}
					else
					{
						// Navy short of the spare limits the shipment to the navy count.
						if (tmpSupply.unitLifePointsForType(UnitType.Navy) > 0)
						{
							uint availableNavy = tmpSupply.unitLifePointsForType(UnitType.Navy);
							this.logToFile(string.Format("\t[  PART  ] Supply {0} move PART OF ({1}) needed {2} army by fleet to {3}, not enough fleets (Still need {4} units,  Available units in supply : {5})", tmpSupply.name, availableNavy, remainingNeed, reg.name, remainingNeed - availableNavy, tmpSupply.unitLifePointsForType(UnitType.Army)));
							if (this.actionMouvement(sController, tmpSupply.id, kvp.Key, availableNavy, availableNavy))
							{
								remainingNeed -= availableNavy;
							}
							else
							{
								this.logToFile(string.Format(" ===> ERROR ! Sending {0} / {3} units from {1} to {2} impossible !!!", availableNavy, tmpSupply.name, reg.name, availableNavy));
							}
						}
						else
						{
							this.logToFile(string.Format("\t[NO FLEET] Supply {0} CANNOT move needed {1} army to {2}, no fleets left.", tmpSupply.name, remainingNeed, reg.name));
						}
					}
				}
			}
			// The amount no center could supply is summed only for the log.
			totalLeftover += remainingNeed;
		}
		this.logToFile("---------- ");
		this.logToFile("Still need a total of " + totalLeftover + " Army\n");


		this.logToFile("\n ********** END POPULATE REGION GARRISON **********");
	}

	/// <summary>
	/// Returns fleets idling in provision centers to a supply center. Only owned regions that hold
	/// navy, are provision centers and are not supply centers are affected, and all their navy
	/// moves in one order. When no supply center exists, pMainBuildSupplyCenter is cleared to noID
	/// and nothing moves.
	/// </summary>
	protected void sendBackTransports(ScenarioController sController)
	{
		RegionId[] supplyCenters = sController.regions.regionsWithAnchorForNation(RegionAnchorType.SupplyCenter,
                                                                                  sController.players.current.nationId,
                                                                                  true);
		this.logToFile("\n ********** RETURN TRANSPORT TO SUPPLIES **********");

        if (supplyCenters == null || supplyCenters.Length == 0)
        {
            // Losing every supply center also clears the stored main center for the next turn.
            this.pMainBuildSupplyCenter = (RegionId)TallenorId.noID;

            this.logToFile("\nNo More Supply Center available ... Quit");
            this.logToFile( "\n ********** END RETURN TRANSPORT TO SUPPLIES **********\n");
            return;
        }

		int scCount = supplyCenters.Length;

		RegionId[] regionInPossession = sController.regions.regionsForNation(sController.players.current.nationId);

		int count = (regionInPossession == null ? 0 : regionInPossession.Length);

		Region mainSupply = this.pMainBuildSupplyCenter.toRegion();

		Region tmpRegion = null;

		for (int i = 0 ; i < count ; i++)
		{
			tmpRegion = regionInPossession[i].toRegion();

			if (tmpRegion == null)
			{	continue;	}

			// Regions without navy, supply centers and regions that are not provision centers keep
			// their fleets.
			if (tmpRegion.unitLifePointsForType(UnitType.Navy) == 0 || tmpRegion.supplyCenter || !tmpRegion.isProvisionCenter)
			{	continue;	}

			// A missing main build supply center is replaced, for this move only, by one from the
			// supply-center list; the stored field is not changed.
			if (mainSupply == null)
			{
				for (int j = 0 ; j < scCount ; j++)
				{
					mainSupply = supplyCenters[j].toRegion();

					if (mainSupply == null)
					{	continue;	}
				}
			}

			if (mainSupply == null)
			{
				this.logToFile("\n ********** END RETURN TRANSPORT TO SUPPLIES **********");
				return;
			}

			if (mainSupply.unitLifePointsForType(UnitType.Navy) >= mainSupply.unitLifePointsForType(UnitType.Army))
			{
				for (int j = 0 ; j < scCount ; j++)
				{
					mainSupply = supplyCenters[j].toRegion();

					if (mainSupply == null || (mainSupply.unitLifePointsForType(UnitType.Navy) >= mainSupply.unitLifePointsForType(UnitType.Army)))
					{	continue;	}
				}
			}

			// When the chosen destination still holds at least as much navy as army, the
			// destination reverts to the main build supply center when it resolves.
			if (mainSupply.unitLifePointsForType(UnitType.Navy) >= mainSupply.unitLifePointsForType(UnitType.Army))
			{

				mainSupply = this.pMainBuildSupplyCenter.toRegion();

				if (mainSupply == null)
				{
					for (int j = 0 ; j < scCount ; j++)
					{
						mainSupply = supplyCenters[j].toRegion();

						if (mainSupply == null)
						{	continue;	}
					}
				}

				if (mainSupply == null)
				{
					this.logToFile("\n ********** END RETURN TRANSPORT TO SUPPLIES **********");
					return;
				}
			}

			this.logToFile("Sending back all Navy (" + tmpRegion.unitLifePointsForType(UnitType.Navy) + ") from " + tmpRegion.name + " to supply " + mainSupply.name);

			// The navy moves without army, so only the fleet relocates.
			if (!this.actionMouvement(sController, tmpRegion.id, mainSupply.id, 0, tmpRegion.unitLifePointsForType(UnitType.Navy)))
			{
				this.logToFile(string.Format(" ===> ERROR ! Sending {0} units (Navy) from {1} to {2} impossible !!!", tmpRegion.unitLifePointsForType(UnitType.Navy), mainSupply.name, tmpRegion.name));
			}
		}

		this.logToFile("\n ********** END RETURN TRANSPORT TO SUPPLIES **********");
    }
    #endregion

    #region Utility
    /// <summary>
    /// True when the region's owner is one of the nations in pMajorEnemies; false for null or when
    /// there are no enemies.
    /// </summary>
    protected bool majorEnemyRegion(Region region)
    {
        if (region == null)
        {	return false;	}

        int count = (this.pMajorEnemies == null ? 0 : this.pMajorEnemies.Length);

        for (int i = 0; i < count; i++)
        {
            if (region.nationId == this.pMajorEnemies[i].nation)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Formats an amount with the localized currency format.
    /// </summary>
    protected string formatPrice(ulong price)
    {
        return LocalizeManager.formatLocalDevise(price);
    }

    /// <summary>
    /// Army above the region's garrison goal, floored at 0. With a target of 20 and a multiplier of
    /// 3, a provision center with 70 army has 10 available, one with 50 has 0, and an ordinary
    /// region with 50 has 30.
    /// </summary>
    protected uint armyAvailable(Region region)
    {
        if (region == null)
        {	return 0;	}

        uint garrisonTarget = this.pAverageGarrisonPerRegion;
        if (region.isProvisionCenter)
        {
            garrisonTarget *= PreferencesManager.aiProvisionCenterGarrisonMultiplier;
        }

        return (region.unitLifePointsForType(UnitType.Army) > garrisonTarget ? region.unitLifePointsForType(UnitType.Army) - garrisonTarget : 0);
    }

    /// <summary>
    /// Chooses the main build supply center at random among the nation's supply centers, preferring
    /// those with a port, since actionBuild can only build navy at a port. Returns noID when there
    /// are none.
    /// </summary>
    protected RegionId mainSupplyCenter(ScenarioController sController)
    {
        if (sController == null || sController.regions == null || sController.players == null || sController.players.current == null)
            return (RegionId)TallenorId.noID;

        this.logToFile("\n ********** DETERMINE MAIN SUPPLY CENTER **********");

        RegionId[] supplyCenters = sController.regions.regionsWithAnchorForNation(RegionAnchorType.SupplyCenter, sController.players.current.nationId, true);

        if (supplyCenters == null)
            return (RegionId)TallenorId.noID;

        RegionId supplyMainBuild = (RegionId)TallenorId.noID;

        BetterList<RegionId> portList = new BetterList<RegionId>();

        this.logToFile("\nList of supply center : ");
        Region tmpRegion = null;
        for (int i = supplyCenters.Length, j = 0; j < i; j++)
        {
            tmpRegion = supplyCenters[j].toRegion();
            if (tmpRegion == null)
                continue;

            this.logToFile("\t- Region " + tmpRegion.name + " (" + tmpRegion.id + ")", false);

            // Ports are collected separately so they can be preferred below.
            if (tmpRegion.port)
            {
                this.logToFile(" - PORT", false);
                portList.Add(tmpRegion.id);
            }

            this.logToFile("");
        }

        // With no port among the centers, any supply center may be drawn.
        if (portList.size == 0)
        {
            if (supplyCenters.Length == 0)
            {
                return (RegionId)TallenorId.noID;
            }

            supplyMainBuild = supplyCenters[SystemUtil.randomRange(0, supplyCenters.Length - 1)];
        }
        else
        {
            supplyMainBuild = portList[SystemUtil.randomRange(0, portList.size - 1)];
        }


        this.logToFile("\n Main Supply Center : " + supplyMainBuild.toRegion().name);

        this.logToFile("\n ********** END DETERMINE MAIN SUPPLY CENTER **********");

        return supplyMainBuild;
    }

    /// <summary>
    /// Army needed to take target: its army times aiFortifiedDefBasedAttackMultiplier when
    /// fortified, otherwise times aiDefBasedAttackMultiplier. 10 army with multipliers 3 and 2 need
    /// 30 or 20. Returns 0 for an unresolved region or one without army.
    /// </summary>
    protected uint armyNeededToAttack(RegionId target)
    {
        Region tmpRegion = target.toRegion();

        if (tmpRegion == null)
        {	return 0;	}

        uint multiplier = 0;
        if (tmpRegion.fortified)
        {
            multiplier = PreferencesManager.aiFortifiedDefBasedAttackMultiplier;
        }
        else
        {
            multiplier = PreferencesManager.aiDefBasedAttackMultiplier;
        }

        return tmpRegion.unitLifePointsForType(UnitType.Army) * multiplier;
    }

    /// <summary>
    /// Garrison goal of a region: the average garrison, multiplied by
    /// aiProvisionCenterGarrisonMultiplier when the region is a provision center.
    /// updateProvisionCenters must run first for the flag to be current.
    /// </summary>
    protected uint averageGarrisonForRegion(RegionId regionId)
    {
        Region tmpRegion = regionId.toRegion();

        if (tmpRegion == null)
        {	return 0;	}

        if (tmpRegion.isProvisionCenter)
        {
            return this.pAverageGarrisonPerRegion * PreferencesManager.aiProvisionCenterGarrisonMultiplier;
        }

        return this.pAverageGarrisonPerRegion;
    }

    /// <summary>
    /// Returns the first center, in array order, listed for toRegion's theater that the region can
    /// move to; distance is not compared. Returns null when the theater has no entry or none is
    /// reachable.
    /// </summary>
    protected Region closestApproCenter(Dictionary<string, RegionId[]> approCenters, RegionId toRegion)
    {
        Region approCenter = toRegion.toRegion();

        if (approCenters == null || approCenter == null || !approCenters.ContainsKey(approCenter.theater))
        {
            return null;
        }

        RegionId[] approCentersArray = approCenters[approCenter.theater];
        for (int i = approCentersArray.Length, j = 0; j < i; j++)
        {
            if (approCenter.canMoveTo(approCentersArray[j], RegionType.Undefined))
            {
                return approCentersArray[j].toRegion();
            }
        }
        
        return null;
    }

    /// <summary>
    /// Builds the army shortfall per region for the nation: each owned region's goal from
    /// averageGarrisonForRegion minus its current army, keeping only regions that are short. With
    /// an average of 20 and a multiplier of 3, a provision center with 45 army needs 15, while an
    /// ordinary region with 25 needs nothing and gets no entry. The averageGarrison argument is
    /// only logged; the goal comes from pAverageGarrisonPerRegion.
    /// </summary>
    protected Dictionary<RegionId, uint> unitNeeds(ScenarioController sController, uint averageGarrison)
    {
		if (sController == null || sController.regions == null || sController.players == null || sController.players.current == null)
        {	return null;	}

        this.logToFile("\n ********** UNITS NEEDS PER REGIONS **********");
        this.logToFile("\nAverage garrison value : " + averageGarrison);
        this.logToFile("Average garrison provision center multiplier : x" + PreferencesManager.aiProvisionCenterGarrisonMultiplier);

        RegionId[] regionsId = sController.regions.regionsForNation(sController.players.current.nationId); //- Weird case when there's nothing to fill (big crash)

        //- Randomize list for one algorithme
		regionsId = regionsId.shuffle<RegionId>();

        if (regionsId == null)
        {
            return null;
        }


        Dictionary<RegionId, uint> finalDic = new Dictionary<RegionId, uint>();

        int rCount = regionsId.Length;
        Region tmpRegion = null;
        uint regNeeds = 0;
        uint regUnitValue = 0;

        uint averageValue = 0;

        this.logToFile("\nList of needs : ");
        for (int i = 0; i < rCount; i++)
        {
            tmpRegion = regionsId[i].toRegion();

			if (tmpRegion == null)
				continue;

			// The goal depends on the provision-center flag set by updateProvisionCenters earlier
			// in play.
			averageValue = this.averageGarrisonForRegion(tmpRegion.id);
			regUnitValue = tmpRegion.unitLifePointsForType(UnitType.Army); //- Reset UnitLifepoints to get infos only for military Units

            // Regions at or above their goal get no entry, so callers only see real shortfalls.
            regNeeds = (regUnitValue >= averageValue ? 0 : averageValue - regUnitValue);

            if (regNeeds != 0)
            {
                this.logToFile(string.Format("\t - {0, -20} needs {1, 6} units ( actual = {2, 6}, goal = {3, 6} ) {4}", tmpRegion.name, regNeeds, regUnitValue, averageValue, (tmpRegion.isProvisionCenter ? " PROVISION CENTER" : string.Empty)));
                finalDic[tmpRegion.id] = regNeeds;
            }
        }
        this.logToFile(string.Empty);

        return finalDic;
    }
    #endregion

    #region Global

    /// <summary>
    /// The current nation's treasury, or 0 when the controller, player or nation id is unavailable.
    /// </summary>
    protected ulong treasury(ScenarioController scenarioController)
    {
        if (scenarioController == null || scenarioController.players == null || scenarioController.players.current == null || !scenarioController.players.current.nationId.valid())
            return 0;

        return scenarioController.players.current.nationId.toNation().treasury;
    }

    /// <summary>
    /// Regions of the current nation, or null when the controller is incomplete.
    /// </summary>
    protected RegionId[] regionOwned(ScenarioController scenarioController)
    {
        if (scenarioController == null || scenarioController.players == null || scenarioController.regions == null || scenarioController.players.current == null)
            return null;

        return scenarioController.regions.regionsForNation(scenarioController.players.current.nationId);
    }
    #endregion

    #region ProvisionCenter
    /// <summary>
    /// Assigns each owned region in one theater a provision center, the region it draws
    /// reinforcements from. Islands, and ports chosen as hubs, are supplied by the main build
    /// supply center; a supply center chosen as hub supplies itself; neighbours of a hub take the
    /// hub as their center. Hubs are chosen greedily, ports first, by how many regions they can
    /// move to. Regions no hub covers are stored in pUnapprovisionnedRegions.
    /// </summary>
    protected void updateProvisionCenterForTheater(ScenarioController scenarioController, string theater)
    {
        if (scenarioController == null || scenarioController.regions == null || scenarioController.players == null || scenarioController.players.current == null)
            return;

        this.logToFile("\n ********** PROVISION CENTER FOR THEATER " + theater + " **********");

        RegionId[] regionArray = scenarioController.regions.regionsForNationAndTheater(scenarioController.players.current.nationId, theater);
        if (regionArray == null || regionArray.Length == 0)
            return;

        Region thisRegion = null;

        // Without a valid main build supply center, every region in the theater has its provision
        // center cleared to noID.
        if (!this.pMainBuildSupplyCenter.valid())
        {
            for (int j = regionArray.Length, i = 0; i < j; i++)
            {
                thisRegion = regionArray[i].toRegion();

				if (thisRegion == null)
					continue;

                this.logToFile(thisRegion.name + " ==> No Supply Center (No more available Supply Center).");
                thisRegion.setProvisionCenter((RegionId)TallenorId.noID);
            }
            return;
        }

        Region tmpReg = null;
        RegionId[] nearRegions = null;

        // For a lone region in the theater, a port links straight to the main center, and an
        // inland region takes the first reachable region that is a provision or supply center.
        // When neither applies, it falls through to the general pass below.
        if (regionArray.Length == 1)
        {
            thisRegion = regionArray[0].toRegion();
            if (thisRegion != null && thisRegion.port)
            {
                this.logToFile(thisRegion.name + " (Only region in theater) ==> " + pMainBuildSupplyCenter.toRegion().name);
                thisRegion.setProvisionCenter(this.pMainBuildSupplyCenter);
                return;
            }
            else
            if (thisRegion != null && !thisRegion.port)
            {
                // moveToRegionsList lists the regions this one can move to, in any terrain.
                nearRegions = MonoSingleton<GameController>.Instance.regions.moveToRegionsList(thisRegion.id, thisRegion.nationId, RegionType.Undefined);
				for (int i = 0 ; i < nearRegions.Length ; i++)
                {
                    tmpReg = nearRegions[i].toRegion();
                    if (tmpReg == null)
                        continue;

                    if (tmpReg.isProvisionCenter || tmpReg.supplyCenter)
                    {
                        thisRegion.setProvisionCenter(tmpReg.id);
                        this.logToFile(thisRegion.name + " (Only region in theater / No Port) == Near theater Prov. Center ==> " + tmpReg.name);
                        return;
                    }
                }
            }
        }

        // needTheaterCenter holds the regions still waiting for a center.
        List<RegionId> needTheaterCenter = new List<RegionId>(regionArray);

        BetterList<Region> portRegionList = new BetterList<Region>();
        BetterList<Region> supplyCenterList = new BetterList<Region>();
        BetterList<Region> thatCannotBeProvisionCenter = null;

        for (int j = regionArray.Length, i = 0; i < j; i++)
        {
            thisRegion = regionArray[i].toRegion();

            if (thisRegion == null)
                continue;

            // The flag is cleared on every region before hubs are chosen again.
            thisRegion.isProvisionCenter = false;

			// An island is supplied from the main center and needs no hub.
			if (thisRegion.isIsland())
			{
				thisRegion.setProvisionCenter(this.pMainBuildSupplyCenter);
				needTheaterCenter.Remove(thisRegion.id);
				this.logToFile(thisRegion.name + " (Island) == Prov Center ==> " + pMainBuildSupplyCenter.toRegion().name + " (Main Supply Center)");
				continue;
			}
			else
			{
				// Ports that are not supply centers, and supply centers, form the two lists of hub
				// candidates.
				if (thisRegion.port && !thisRegion.supplyCenter)
				{
					portRegionList.Add(thisRegion);
				}
				if (thisRegion.supplyCenter)
				{
					supplyCenterList.Add(thisRegion);
				}
			}
        }

        // With no candidate hub, regions keep the provision center they had.
        if (portRegionList.size == 0 && supplyCenterList.size == 0)
            return;

        int prevRegCount = 0;

        int nearRegionCount = 0;

        // Each pass either picks one hub or gives up on one region, and removes the covered
        // regions from needTheaterCenter.
        while (needTheaterCenter.Count > 0)
        {
            thisRegion = null;
            prevRegCount = 0;

            // The port with the most regions reachable by moveToRegionsList wins; ties keep the
            // earlier port.
            foreach (Region r in portRegionList)
            {
                nearRegions = MonoSingleton<GameController>.Instance.regions.moveToRegionsList(r.id, r.nationId, RegionType.Undefined);
                if (prevRegCount < (nearRegions == null ? 0 : nearRegions.Length))
                {
                    prevRegCount = nearRegions.Length;
                    thisRegion = r;
                }
            }
            // When only one region still waits, the best port is linked to the main center and
            // dropped from the port list.
            if (needTheaterCenter.Count == 1 && thisRegion != null)
            {
                this.logToFile(thisRegion.name + " (Last port region) ==> " + pMainBuildSupplyCenter.toRegion().name);
                needTheaterCenter.Remove(thisRegion.id);
                portRegionList.Remove(thisRegion);
                thisRegion.setProvisionCenter(this.pMainBuildSupplyCenter);
                continue;
            }

            // A port hub is itself supplied by the main build supply center.
            if (thisRegion != null)
            {
                this.logToFile("New Provision Center found (Port) : " + 
                               (thisRegion == null ? "NONE" :
                                                      thisRegion.name + " == Prov Center ==> " + pMainBuildSupplyCenter.toRegion().name + " (Main Supply Center)"));
                thisRegion.setProvisionCenter(this.pMainBuildSupplyCenter);
            }

            // Only when no port qualifies is the best supply center used; it becomes its own
            // provision center.
            if (thisRegion == null)
            {
                foreach (Region r in supplyCenterList)
                {
                    nearRegions = MonoSingleton<GameController>.Instance.regions.moveToRegionsList(r.id, r.nationId, RegionType.Undefined);
                    if (prevRegCount < (nearRegions == null ? 0 : nearRegions.Length))
                    {
                        prevRegCount = nearRegions.Length;
                        thisRegion = r;
                    }
                }
                if (thisRegion != null)
                {
                    this.logToFile("New Provision Center found (Supply) : " + (thisRegion == null ? "NONE" : thisRegion.name));
                    thisRegion.setProvisionCenter(thisRegion.id);
                }
            }
            // With no hub at all, the last region still waiting is recorded as unprovisioned and
            // removed, so the loop keeps shrinking.
            if (thisRegion == null)
            {
                this.logToFile("WARNING !! No Provision Center for region " + needTheaterCenter[needTheaterCenter.Count - 1].toRegion().name);
                if (thatCannotBeProvisionCenter == null)
                {	thatCannotBeProvisionCenter = new BetterList<Region>();	}

                thatCannotBeProvisionCenter.Add(needTheaterCenter[needTheaterCenter.Count - 1].toRegion());
                needTheaterCenter.Remove(needTheaterCenter[needTheaterCenter.Count - 1]);
                continue;
            }

            // The hub leaves every list so it is not picked again.
            needTheaterCenter.Remove(thisRegion.id);
            portRegionList.Remove(thisRegion);
            supplyCenterList.Remove(thisRegion);

            // Allied neighbours of the hub that still wait and are not supply centers take the hub
            // as their center, and leave both the waiting list and the port list.
            nearRegions = MonoSingleton<GameController>.Instance.regions.adjacentRegionsForNation(thisRegion.id, thisRegion.nationId);

            nearRegionCount = (nearRegions == null ? 0 : nearRegions.Length);

            for (int i = 0; i < nearRegionCount; i++)
			{
				tmpReg = nearRegions[i].toRegion();

				// Supply centers are not reassigned here, and neighbours already covered are
				// skipped.
				if (tmpReg.supplyCenter || !needTheaterCenter.Contains(nearRegions[i]))
				{	continue;	}

                needTheaterCenter.Remove(nearRegions[i]);

                if (tmpReg == null)
                    continue;

                portRegionList.Remove(tmpReg);

                this.logToFile(tmpReg.name + " == Prov Center ==> " + thisRegion.name);
                tmpReg.setProvisionCenter(thisRegion.id);
            }
        }

        if (thatCannotBeProvisionCenter != null)
        {
            foreach (Region r in thatCannotBeProvisionCenter)
            {
                this.debug("[updateProvisionCenterForTheater] No Provision Center for region " + r.name);
            }

            // The field is only replaced when this theater left regions uncovered, so otherwise it
            // keeps a list from an earlier theater or call.
            this.pUnapprovisionnedRegions = thatCannotBeProvisionCenter.ToArray();
        }
    }
    #endregion

    /// <summary>
    /// Sets eraType from the scenario's era list for the current year. When that gives None, the
    /// era is estimated from how many minor-nation regions remain compared with what minor nations
    /// started with. Below 33 % is Imperialism, below 66 % EmpireExtension, otherwise Colonialism:
    /// 30 of 100 gives Imperialism and 70 of 100 Colonialism. eraType is left unchanged when a list
    /// is missing or the starting count is 0.
    /// </summary>
    protected void updateScenarioEra(ScenarioController sController)
    {
        if (sController == null || sController.current == null)
            return;

        // A defined era for the year takes priority over the estimate.
        ScenarioEraType ssEraType = sController.current.eraForYear(sController.year);
        if (!ssEraType.Equals(ScenarioEraType.None))
        {
            this.eraType = ssEraType;
            return;
        }

        //- Case where there's no eraList set
        if (sController.nations == null || sController.regions == null)
            return;

        //- Choose minor nation regions
        RegionId[] minorRegions = sController.regions.regionsMinorNation();

        if (minorRegions == null)
            return;

        float percentEra = 0.0f;
        uint initialRegionCount = 0;

        Nation[] nations = sController.nations.list;
        if (nations == null)
            return;

        int nCount = nations.Length;
        // The starting count sums the initial regions of minor nations only.
        for (int i = 0; i < nCount; i++)
        {
            if (nations[i].isMinor)
            {
                initialRegionCount += sController.nations.initialNationRegionCountForNation(nations[i].id);
            }
        }

        if (initialRegionCount == 0)
            return;
        //- End error catching

        percentEra = (float)((double)minorRegions.Length / (double)initialRegionCount);

        // Fewer remaining minor regions means more has been conquered, which maps to the later
        // era.
        if (percentEra < 0.33f)
        {
            eraType = ScenarioEraType.Imperialism;
        }
        else if (percentEra >= 0.33f && percentEra < 0.66f)
        {
            eraType = ScenarioEraType.EmpireExtension;
        }

        if (percentEra >= 0.66f)
        {
            eraType = ScenarioEraType.Colonialism;
        }
    }

    /// <summary>
    /// Sets conflictStateType to War when the current nation has at least one enemy, and rebuilds
    /// pMajorEnemies with those enemies sorted by the turn stored on each relation, earliest first.
    /// With no enemy the state becomes Peace.
    /// </summary>
    protected void updateConflictState(ScenarioController sController)
    {
        if (sController == null || sController.nations == null || sController.players == null || sController.players.current == null)
            return;

        this.logToFile("\n************ UPDATE CONFLICT STATE ************");

        NationId[] enemyNations = sController.nations.relationForType(sController.players.current.nationId.toNation(), NationRelationType.Enemy);
        // An empty enemy array counts as peace, the same as null.
        if (enemyNations != null && enemyNations.Length != 0)
        {
            conflictStateType = NationConflictStateType.War;
            int nationCount = enemyNations.Length;

			List<IANationConflictDuration> conflictList = new List<IANationConflictDuration>(nationCount);

			for (int i = 0 ; i < nationCount ; i++)
			{
				// turn comes from the relation between the current nation and the enemy; the war
				// decisions in this class pass turnCount when they declare war.
				conflictList.Add(new IANationConflictDuration(enemyNations[i], sController.nations.nationRelation(sController.players.current.nationId, enemyNations[i]).turn));
			}

			if (nationCount > 1)
			{
				// Sorting only matters with two or more enemies.
				conflictList.Sort(new IANationConflictDurationComparer());
			}

            this.pMajorEnemies = conflictList.ToArray();

            this.logToFile("\nIn conflict with " + nationCount + " nations : ");
            for (int i = 0; i < nationCount; i++)
            {
                this.logToFile(string.Format("\t- {0} since {1} turn(s)", this.pMajorEnemies[i].nation.toNation().nameAdjF, this.pMajorEnemies[i].turn));
            }
        }
        else
        {
            // conflictStateType is the only field this branch changes.
            conflictStateType = NationConflictStateType.Peace;
        }

        this.logToFile("\nConflict state is " + conflictStateType.ToString());

        this.logToFile("\n************ END UPDATE CONFLICT STATE ************");
    }

    #region DEBUGGING
    /// <summary>
    /// In debug mode on desktop only, opens a fresh log at the log folder under IA, year, season
    /// and player name plus .txt, creating missing folders. File.CreateText overwrites an existing
    /// file of that name. A failure to create leaves logFile null, which silences logToFile;
    /// logFileStr is set either way.
    /// </summary>
    protected void createLogFile(ScenarioController scenarioController)
    {
        if (!PreferencesManager.debugMode)
        {	return;	}

        if (!SystemUtil.isOnDesktopDevice())
        {	return;	}

        // Each level of the path is created separately when missing.
        string fileStr = SystemUtil.combinePath(PreferencesManager.pathToGameLogDir, "IA", string.Empty);

        if (!SystemUtil.dirExists(fileStr))
        {
            SystemUtil.createDir(fileStr);
        }

        fileStr = SystemUtil.combinePath(fileStr, scenarioController.current.year.ToString(), string.Empty);

        if (!SystemUtil.dirExists(fileStr))
        {
            SystemUtil.createDir(fileStr);
        }

        fileStr = SystemUtil.combinePath(fileStr, scenarioController.current.season.ToString(), string.Empty);

        if (!SystemUtil.dirExists(fileStr))
        {
            SystemUtil.createDir(fileStr);
        }

        fileStr = SystemUtil.combinePath(fileStr, scenarioController.players.current.name + ".txt", string.Empty);

        this.logFileStr = fileStr;

        // Any exception while creating the file is swallowed, and logging is skipped for this
        // turn.
        try
        {
            this.logFile = File.CreateText(fileStr);
        }
        catch
        {
            this.logFile = null;
        }
    }

    /// <summary>
    /// Writes info to the open log, ending the line unless cr is false. Does nothing outside debug
    /// mode or when no file is open.
    /// </summary>
    public void logToFile(string info, bool cr = true)
    {
        if (!PreferencesManager.debugMode)
        {	return;	}

        if (this.logFile != null)
        {
			if (cr)
			{
				this.logFile.WriteLine(info);
			}
			else
			{
            	this.logFile.Write(info);
			}
        }
    }

    /// <summary>
    /// Formats a profile's values as text. Arguments left at their defaults fall back to the
    /// current era, conflict state and profile. Loading goes through loadProfileProperties, so it
    /// also overwrites aiProfile, eraType, conflictStateType, pWarDecisionTable and pWarAIBonus.
    /// </summary>
    public string logProfile(bool deathMatch = false, string profil = "", ScenarioEraType era = ScenarioEraType.None, NationConflictStateType conflict = NationConflictStateType.Undefined)
	{
		var logStrBuilder = new StringBuilder();
		// None and Undefined stand for the current era and conflict state.
		AIProperties aiProps = this.loadProfileProperties((era.Equals(ScenarioEraType.None) ? this.eraType : era),
		                                                  (conflict.Equals(NationConflictStateType.Undefined) ? this.conflictStateType : conflict),
		                                                  deathMatch,
		                                                  (string.IsNullOrEmpty(profil) ? this.aiProfile : profil));

		// The header prints the era and state just stored by loadProfileProperties.
		logStrBuilder.Append(string.Format("\n---------- {0} - {1}\n", this.eraType.ToString(), this.conflictStateType.ToString()));
		logStrBuilder.Append("\n|----- Threshold");
		logStrBuilder.Append(string.Format("\n| - Army {0}", aiProps.thresholdProp.army));
		logStrBuilder.Append(string.Format("\n| - Navy {0}", aiProps.thresholdProp.navy));
		logStrBuilder.Append(string.Format("\n| - Fortification {0}", aiProps.thresholdProp.fortification));
		logStrBuilder.Append(string.Format("\n| - Economic Help {0}", aiProps.thresholdProp.ecoHelp));
		logStrBuilder.Append(string.Format("\n| - Spy {0}", aiProps.thresholdProp.spy));
		logStrBuilder.Append(string.Format("\n| - Subversion {0}", aiProps.thresholdProp.subversion));

		logStrBuilder.Append("\n\n|----- Distribution Keys");
		logStrBuilder.Append(string.Format("\n| - Army {0} %", aiProps.distKeyPercentProp.army * 100));
		logStrBuilder.Append(string.Format("\n| - Navy {0} %", aiProps.distKeyPercentProp.navy * 100));
		logStrBuilder.Append(string.Format("\n| - Fortification {0} %", aiProps.distKeyPercentProp.fortification * 100));
		logStrBuilder.Append(string.Format("\n| - Economic Help {0} %", aiProps.distKeyPercentProp.ecoHelp * 100));
		logStrBuilder.Append(string.Format("\n| - Spy {0} %", aiProps.distKeyPercentProp.spy * 100));
		logStrBuilder.Append(string.Format("\n| - Subversion {0} %", aiProps.distKeyPercentProp.subversion * 100));

		if (this.pWarDecisionTable != null)
		{
			logStrBuilder.Append("\n\n|----- WarTable Keys");
			logStrBuilder.Append(string.Format("\n| - DeathMatch {0}", deathMatch.ToString()));

			foreach (var kvp in this.pWarDecisionTable)
			{
				// Keys are shown divided by 100, as ratios, which is the deathmatch reading of the
				// table.
				logStrBuilder.Append(string.Format("\n| - Ratio < {0} / {1} %", kvp.Key/100.0f, kvp.Value));
			}
		}

		logStrBuilder.Append("\n\n|----- Others");
		logStrBuilder.Append(string.Format("\n| - Garrison troops per regions {0}", aiProps.garrisonLPPerRegions));
		logStrBuilder.Append(string.Format("\n| - Protection coeff {0} %", aiProps.protectionCoeff * 100));
		logStrBuilder.Append("\n--------------------");

		return logStrBuilder.ToString();
	}

	/// <summary>
	/// Returns info followed by the whole log file, or an error text when the file is missing or
	/// unreadable.
	/// </summary>
	public string log(string info = "")
	{
        if (string.IsNullOrEmpty(logFileStr) || !SystemUtil.fileExists(logFileStr))
        {
            return "TallenorIA::log - Error log file doesn't exist.";
        }

		try
		{
	        string allPrevLog = File.OpenText(logFileStr).ReadToEnd();
			
			return string.Format("{0} {1}", info, allPrevLog);
        }
        catch
        {
            return "TallenorIA::log - Error reading log.";
        }
	}

    /// <summary>
    /// Closes the log in debug mode; the writer reference itself is kept.
    /// </summary>
    public void closeLogFile()
    {
        if (!PreferencesManager.debugMode)
        {	return;	}

        if (this.logFile != null)
        {
            this.logFile.Close();
        }
    }
    #endregion
    #region DebuggingIA
    /// <summary>
    /// Sends msg to the debugger log in yellow.
    /// </summary>
    protected void debug(string msg)
    {
        Debugger.Log(msg, 12, Debugger.ColorLogType.yellow, true);
    }

	/// <summary>
	/// Logs the expected new treasury: region incomes, plus theaterFullIncomeBonus for each theater
	/// the nation fully holds, plus the nation's own income bonus, plus the current treasury.
	/// Incomes of 500, two full theaters at 100 and a bonus of 50 on a treasury of 1000 give 1750.
	/// Nothing is changed.
	/// </summary>
	protected void logTreasuryComputation(ScenarioController sController)
	{
		if (sController == null || sController.players == null || sController.regions == null || sController.players.current == null)
		{	return;	}

		ulong newTreasury = 0;
		ulong totalNationIncome = 0;

		Nation currNation = sController.players.current.nationId.toNation();
		if (currNation == null)
		{	return;	}

		RegionId[] nRegions = sController.regions.regionsForNation(currNation.id);

		Region tmpReg = null;

		string[] fullTheaters = null;

		int rCount = (nRegions == null ? 0 : nRegions.Length);
		int thCount = 0;

		this.logToFile("\n************ TREASURY COMPUTATION ************");
		// The first turn has no income to account for.
		if (sController.turnCount == 0)
		{
			this.logToFile("First turn, no computation.");
			this.logToFile("************ END TREASURY COMPUTATION ************");
			return;
		}

		this.logToFile("Compute income for nation " + currNation.nameF + "\n");

		for (int i = 0 ; i < rCount ; i++)
		{
			tmpReg = nRegions[i].toRegion();
			// An unresolved region ends the whole log, not just that entry.
			if (tmpReg == null)
			{	return;	}
		
			totalNationIncome += tmpReg.income;
			this.logToFile(string.Format("+ Income {0, -20} -> {1, 12} ( Bonus +{2, 12} / Malus -{3, 12} )", tmpReg.name, this.formatPrice(tmpReg.income), this.formatPrice((ulong)tmpReg.bonuses.addBonusValues(BonusType.Income, false)), this.formatPrice((ulong)tmpReg.bonuses.addMalusValues(BonusType.Income))));
		}

		fullTheaters = sController.regions.theatersFullForNation(currNation.id);

		thCount = (fullTheaters == null ? 0 : fullTheaters.Length);

		var extraIncomeNotATheaterBonus = currNation.bonuses.addBonusValues(BonusType.Income, false);

		// Theater bonuses are counted per fully held theater, so two full theaters add twice
		// theaterFullIncomeBonus.
		newTreasury = totalNationIncome + (ulong)thCount * PreferencesManager.theaterFullIncomeBonus + (ulong)extraIncomeNotATheaterBonus + currNation.treasury;

		this.logToFile("----------");
		this.logToFile(string.Format("TOTAL Income -> {0}", formatPrice(totalNationIncome)));
		this.logToFile(string.Format("\n+ Bonus Theater  -> {0, 12}", formatPrice((ulong)thCount * PreferencesManager.theaterFullIncomeBonus)));
		this.logToFile(string.Format("+ Bonus Other    -> {0, 12}", formatPrice((ulong)extraIncomeNotATheaterBonus)));
		// The old treasury line subtracts the added terms back out of newTreasury, which leaves
		// the current treasury.
		this.logToFile(string.Format("+ Old Treasury   -> {0, 12}", formatPrice(newTreasury-(totalNationIncome + (ulong)extraIncomeNotATheaterBonus + (ulong)thCount * PreferencesManager.theaterFullIncomeBonus))));
		this.logToFile("----------");
		this.logToFile(string.Format("TOTAL -> {0}", formatPrice(newTreasury)));

		this.logToFile("************ END TREASURY COMPUTATION ************");
	}
	#endregion
}
