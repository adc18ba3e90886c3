using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the game's achievements and online stats. The achievements are checked at game start, at
/// the start of a player's turn and when a build, move or subversion command is validated; the
/// unlocked ones are kept in the user's folder and handed to the online controller, so they stay
/// unlocked when the online service can't be reached.
/// </summary>
public class TallenorStatAndAchievementManager : MonoSingleton<TallenorStatAndAchievementManager>
{
	/// <summary>
	/// File of the unlocked achievements' apiNames, in the user's config folder.
	/// </summary>
	public const string unlockedAchievementsFileName = "achievements" + PreferencesManager.dataFileExt;

	protected TallenorAchievement[] pAchievements;
	protected TallenorOnlineStat[] pStats;
	protected List<string> pUnlocked;
	protected TalleNorStatAndAchievementController pController;

	public static string unlockedAchievementsFilePath
	{
		get { return SystemUtil.combinePath(PreferencesManager.pathToGameUserConfigDir, unlockedAchievementsFileName); }
	}

	/// <summary>
	/// The online controller: Google Play when enabled, Game Center on other handheld devices, and
	/// the base controller (no online service) elsewhere. Created and activated on first use.
	/// </summary>
	public TalleNorStatAndAchievementController controller
	{
		get
		{
			createController();
			return pController;
		}
	}

	protected void createController()
	{
		if (pController != null)
		{
			return;
		}
		if (PreferencesManager.enableGooglePlay)
		{
			pController = gameObject.AddComponent<GooglePlayStatsAndAchievementsController>();
		}
		else if (SystemUtil.isOnHandheldDevice() && !SystemUtil.isOnAndroidDevice())
		{
			pController = gameObject.AddComponent<GameCenterStatsAndAchievementsController>();
		}
		else
		{
			pController = gameObject.AddComponent<TalleNorStatAndAchievementController>();
		}
		pController.activate();
	}

	void Start()
	{
		init();
		// Signs in to the online service as soon as the manager exists.
		createController();
	}

	protected void init()
	{
		if (pAchievements != null)
		{
			return;
		}
		pStats = new TallenorOnlineStat[0];
		pAchievements = new TallenorAchievement[]
		{
			new AllNationsWorldDominationAchievement(), new BerlinBlockadeAchievement(), new BetaTesterGratitudeAchievement(),
			new BlackPresidentAchievement(), new BlitzkriegAchievement(), new BushOnFireAchievement(), new CalifateAchievement(),
			new CarMonopolyAchievement(), new CoffeeProducerAchievement(), new CommandCenterAchievement(), new ConquistadorAchievement(),
			new CopaDelMondoAchievement(), new CresusAchievement(), new EmpireSunNeverSetsAchievement(), new EnglishWorldDominationAchievement(),
			new FinallyIndependentAchievement(), new FrenchWorldDominationAchievement(), new GamingPassionAchievement(),
			new GermanFromPensylvaniaAchievement(), new GermanWorldDominationAchievement(), new GimmeOilAchievement(),
			new HappyForeverAchievement(), new HappyHerbAchievement(), new HouseOfHannoverAchievement(), new HydropathAchievement(),
			new ILoveBankersAchievement(), new ILoveDesertAchievement(), new JapaneseWorldDominationAchievement(), new JeBinPutinAchievement(),
			new JuniorGeneralAchievement(), new LittleBoyAchievement(), new PerfectAchievement(), new RedArmyAchievement(),
			new ReturnOf13ColoniesAchievement(), new RussianWorldDominationAchievement(), new ShintoistTaoistAchievement(),
			new ThatIsOurLanguageAchievement(), new USWorldDominationAchievement(), new WarPartyAchievement(), new WineMakerAchievement(),
			new ZuluEmpireAchievement()
		};
		loadUnlocked();
		for (int i = 0; i < pAchievements.Length; ++i)
		{
			if (pUnlocked.Contains(pAchievements[i].apiName))
			{
				pAchievements[i].achieved = true;
			}
		}
	}

	#region unlock state
	protected void loadUnlocked()
	{
		pUnlocked = new List<string>();
		// A missing or unreadable file means nothing unlocked yet.
		Dictionary<string, object> dict = ParserUtil.load(unlockedAchievementsFilePath);
		List<object> names = (dict != null && dict.ContainsKey("achievements")) ? dict["achievements"] as List<object> : null;
		if (names == null)
		{
			return;
		}
		for (int i = 0; i < names.Count; ++i)
		{
			string apiName = names[i] as string;
			if (!string.IsNullOrEmpty(apiName) && !pUnlocked.Contains(apiName))
			{
				pUnlocked.Add(apiName);
			}
		}
	}

	protected void saveUnlocked()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["achievements"] = new List<object>(pUnlocked.ToArray());
		try
		{
			ParserUtil.save(dict, unlockedAchievementsFilePath, true);
		}
		catch (Exception e)
		{
			Debugger.LogWarning("Error while saving " + unlockedAchievementsFilePath + " (" + e.Message + ")");
		}
	}

	public bool isAchievementUnlocked(string apiName)
	{
		init();
		return pUnlocked.Contains(apiName);
	}

	/// <summary>
	/// Marks the achievement unlocked, keeps it, hands it to the online controller and shows the
	/// HUD's achievement popup when the scene has one.
	/// </summary>
	protected void unlock(TallenorAchievement achievement)
	{
		controller.unlockAchievement(achievement);
		achievement.achieved = true;
		if (!pUnlocked.Contains(achievement.apiName))
		{
			pUnlocked.Add(achievement.apiName);
			saveUnlocked();
		}
		Debugger.Log("Achievement unlocked : " + achievement.apiName);

		HUDAchievementEvent hudEvent = FindObjectOfType<HUDAchievementEvent>();
		if (hudEvent != null)
		{
			if (hudEvent.titleLabel != null)
			{
				hudEvent.titleLabel.text = string.IsNullOrEmpty(achievement.name) ? achievement.apiName : achievement.name;
			}
			if (hudEvent.infosLabel != null)
			{
				hudEvent.infosLabel.text = achievement.description;
			}
			hudEvent.show();
		}
	}
	#endregion

	#region checks
	/// <summary>
	/// Tests each achievement still locked whose type is in types, then the collections, which may
	/// be completed by what was just unlocked. A test that fails on this scenario's data counts as
	/// not achieved. Returns how many were unlocked.
	/// </summary>
	protected int checkAchievements(ScenarioController sController, params AchievementType[] types)
	{
		init();
		int unlocked = 0;
		List<AchievementType> typeList = new List<AchievementType>(types);
		typeList.Add(AchievementType.AchievementsCollection);
		for (int t = 0; t < typeList.Count; ++t)
		{
			for (int i = 0; i < pAchievements.Length; ++i)
			{
				TallenorAchievement achievement = pAchievements[i];
				if (achievement.achieved || achievement.type != typeList[t])
				{
					continue;
				}
				bool achieved = false;
				try
				{
					achieved = achievement.testAchievement(sController);
				}
				catch (Exception e)
				{
					Debugger.LogWarning("Achievement " + achievement.apiName + " can't be tested : " + e.Message);
				}
				if (achieved)
				{
					unlock(achievement);
					++unlocked;
				}
			}
		}
		return unlocked;
	}

	/// <summary>
	/// The user-profile achievements (games launched).
	/// </summary>
	public int checkAchievementsOnGameStart(ScenarioController sController)
	{
		return checkAchievements(sController, AchievementType.UserProfileStatistics);
	}

	/// <summary>
	/// What the map, the nation and the last turn's battles give.
	/// </summary>
	public int checkAchievementsOnPlayerBeginPlay(ScenarioController sController)
	{
		return checkAchievements(sController, AchievementType.RegionListToConquer, AchievementType.TheaterListToConquer,
			AchievementType.WorldToConquer, AchievementType.RegionStatistics, AchievementType.NationStatistics,
			AchievementType.CombatStatistics);
	}

	/// <summary>
	/// The nation's forces and orders left, which a move changes.
	/// </summary>
	public int checkAchievementsOnMoveCommandValidated(ScenarioController sController)
	{
		return checkAchievements(sController, AchievementType.NationStatistics);
	}

	public int checkAchievementsOnBuildCommandValidated(ScenarioController sController)
	{
		return checkAchievements(sController, AchievementType.NationStatistics);
	}

	/// <summary>
	/// The orders of the turn, among them the subversion just made.
	/// </summary>
	public int checkAchievementsOnSubvertCommandValidated(ScenarioController sController)
	{
		return checkAchievements(sController, AchievementType.OrdersStatistics);
	}
	#endregion

	#region online controller
	/// <summary>
	/// The achievements themselves; the online controller updates them and hands them back with
	/// setAchievementList.
	/// </summary>
	public TallenorAchievement[] listAchievements()
	{
		init();
		return pAchievements;
	}

	/// <summary>
	/// Takes the list back from the online controller. An achievement the service has unlocked is
	/// kept here too; one unlocked here and not there stays unlocked and is handed to the service.
	/// </summary>
	public void setAchievementList(TallenorAchievement[] achievements)
	{
		init();
		if (achievements == null)
		{
			return;
		}
		pAchievements = achievements;
		bool changed = false;
		for (int i = 0; i < pAchievements.Length; ++i)
		{
			TallenorAchievement achievement = pAchievements[i];
			if (achievement.achieved && !pUnlocked.Contains(achievement.apiName))
			{
				pUnlocked.Add(achievement.apiName);
				changed = true;
			}
			else if (!achievement.achieved && pUnlocked.Contains(achievement.apiName))
			{
				controller.unlockAchievement(achievement);
				achievement.achieved = true;
			}
		}
		if (changed)
		{
			saveUnlocked();
		}
	}

	public TallenorOnlineStat[] listStats()
	{
		init();
		return pStats;
	}

	public void setStatList(TallenorOnlineStat[] stats)
	{
		pStats = stats;
	}

	/// <summary>
	/// Called by the online controller once the user is signed in: the service's achievements and
	/// stats are fetched.
	/// </summary>
	public void onUserDatasReceived()
	{
		init();
		controller.updateAchievementList();
		controller.updateStatsList();
	}
	#endregion
}
