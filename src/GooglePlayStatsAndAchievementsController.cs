using System.Text;

using UnityEngine;
using UnityEngine.Scripting;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

using UnityEngine.SocialPlatforms.Impl;

using AOT;

/// <summary>
/// GooglePlayStatsAndAchievementsController
/// </summary>
public class GooglePlayStatsAndAchievementsController : TalleNorStatAndAchievementController
{
	/// <summary>
	/// True from issuing Authenticate until its callback runs, which blocks a second request
	/// meanwhile.
	/// </summary>
	private bool mAuthenticating;
	/// <summary>
	/// True once a failed sign-in has been tried again, so that a refusal or an offline device
	/// does not start new requests without end.
	/// </summary>
	private bool mAuthenticationRetried;

	public GooglePlayStatsAndAchievementsController()
	{
	}

	#region Unity > Awake / Start / Update / Close...
	private void Awake()
	{
		mAuthenticating = false;
		// Survives scene loads, so this instance and its pending callbacks persist for the
		// session.
		DontDestroyOnLoad(this.gameObject);
	}
	private void Start()
	{
	}
	private void OnEnable()
	{
		if (!initialized)
		{
			return;
		}
	}
	private void Update()
	{
		if (!initialized)
		{
			return;
		}
	}
	#endregion

	#region Web / platform specific
	/// <summary>
	/// Activate this instance. Initialise if not already initialized.
	/// </summary>
	public override void activate()
	{
		launchGooglePlayInit();
	}
	#endregion

	#region Initialisation functions
	/// <summary>
	/// Initialises the module
	/// </summary>
	/// <value>The is supported.</value>
	public override bool initialized
	{
		get 
		{
			// True only once the local user is authenticated. Before that it is false even when
			// Social.Active exists.
			return ((Social.Active != null) && Social.Active.localUser.authenticated);
		}
	}
	
	private void launchGooglePlayInit()
	{
		// Skips the request when the user is already signed in or a request is still pending.
		if (initialized || mAuthenticating)
		{
			Debug.LogWarning("Ignoring repeated call to Authenticate().");
			return;
		}
		mAuthenticating = true;
		Social.localUser.Authenticate(authenticate_Callback);
	}

	private void authenticate_Callback(bool success)
	{
		// Cleared before the retry below, so that retry is not rejected as a repeat.
		mAuthenticating = false;
		if(success)
		{
			Debugger.Log(">> InitGameOnMobile >> authenticate_Callback : Successed.");
			MonoSingleton<TallenorStatAndAchievementManager>.Instance.onUserDatasReceived();
		}
		else
		{
			Debugger.LogWarning(">> InitGameOnMobile >> authenticate_Callback : Failed to authenticate");
			// A failed sign-in is tried once more straight away, and not again after that.
			if (!mAuthenticationRetried)
			{
				mAuthenticationRetried = true;
				launchGooglePlayInit();
			}
		}
	}
	#endregion

	#region Achievements functions
	/// <summary>
	/// The two loads are separate requests whose callbacks may arrive in either order. Descriptions
	/// are only logged.
	/// </summary>
	public override void updateAchievementList()
	{
		Social.LoadAchievements(loadAchievements_Callback);
		
		Social.LoadAchievementDescriptions(loadAchievementDescriptions_Callback);
	}
	private void loadAchievements_Callback(IAchievement[] iAchievements)
	{
		TallenorAchievement[] achievements = MonoSingleton<TallenorStatAndAchievementManager>.Instance.listAchievements();
		// With no local achievements, setAchievementList is never called.
		if(achievements == null || achievements.Length == 0)
		{
			return;
		}
		
		if(iAchievements.Length == 0)
		{
			Debugger.LogWarning(">> InitGameOnMobile >> loadAchievements_Callback : Error: no achievements Unlocked or In progress");
		}
		else
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.AppendLine(">> InitGameOnMobile >> loadAchievements_Callback : Has Unlocked or In progress" + iAchievements.Length + " achievements");
			foreach (IAchievement iAchievement in iAchievements) 
			{
				sb.AppendLine(string.Format("- achievement id={0}, %completed={1}, completed={2}, lastReportDate={3}, ", 
				                      iAchievement.id, iAchievement.percentCompleted, iAchievement.completed, iAchievement.lastReportedDate));
				foreach(TallenorAchievement achievement in achievements)
				{
					// Exact id match. Local achievements with no matching service entry keep their
					// state, but still go back to the manager below.
					if (iAchievement.id == achievement.apiName)
					{
						updateAchievement(achievement, iAchievement);
					}
				}
			}
			Debugger.Log(sb.ToString());
		}
		
		MonoSingleton<TallenorStatAndAchievementManager>.Instance.setAchievementList(achievements);
		
	}
	
	private void loadAchievementDescriptions_Callback(IAchievementDescription[] descriptions)
	{
		if (descriptions.Length > 0)
		{
			Debugger.Log("Got " + descriptions.Length + " achievement descriptions");
			string message = "Achievement Descriptions:\n";
			foreach (var description in descriptions)
			{
				message += "\t" + description.id + " " + description.title + " " +
						description.unachievedDescription + "\n";
			}
			Debugger.Log(message);
		}
		else
		{
			Debugger.Log("Failed to load achievement descriptions");
		}
	}

	/// <summary>
	/// Resets all stats to default values
	/// </summary>
	/// <returns><c>true</c>, if stats was reset, <c>false</c> otherwise.</returns>
	public override bool resetAllStats(bool achievementsTo = true)
	{
		GameCenterPlatform.ResetAllAchievements(resetAllStats_Callback);
		// Returns true as soon as the request is issued. The outcome reaches only the callback's
		// log.
		return true;
	}
	public void resetAllStats_Callback(bool status)
	{
		Debugger.Log(">> GameCenterStatsAndAchievementsController >> resetAllStats_Callback : " + status);
	}

	/// <summary>
	/// update an achievement 
	/// </summary>
	/// <param name="achievement">achievement</param>
	public override void updateAchievement(TallenorAchievement achievement)
	{
		base.updateAchievement(achievement);
	}

	public void updateAchievement(TallenorAchievement achievement, IAchievement iAchievement)
	{
		base.updateAchievement(achievement);
		// Set after the base call, so the service's completed flag wins.
		achievement.achieved = iAchievement.completed;
	}

	/// <summary>
	/// unlocks an achievement
	/// </summary>
	/// <param name="achievement">Achievement</param>
	public override void unlockAchievement(TallenorAchievement achievement)
	{
		base.unlockAchievement(achievement);
		// Reports 100 percent progress. Local state was already updated by the base call, and the
		// service result is only logged.
		Social.ReportProgress(achievement.apiName, 100.0, (bool success) =>
	    {
			if (!success)
			{
				Debugger.Log("No achievement found with APIName:" + achievement.apiName);
			}
			else
			{
				Debugger.Log("Achievement unlocked : " + achievement.apiName);
			}
	    });
	}

	/// <summary>
	/// Shows the leaderboards home page.
	/// </summary>
	public override void showAchievementsHomePage()
	{
		Social.ShowAchievementsUI();
	}
	#endregion

	#region Statistics functions
	/// <summary>
	/// Gets the stat as a float.
	/// if you don't want to use a predefined stat amongst the list, please config stats here : initStat()
	/// </summary>
	/// <returns><c>true</c>, if stat was gotten, <c>false</c> otherwise.</returns>
	/// <param name="pchName">Name of the stat.</param>
	/// <param name="pData">P data.</param>
	public override bool getStat(string pchName, out float pData)
	{
		// This service keeps no stats, so this always returns false and pData must be ignored.
		pData = -666.666f;
		return false;
	}

	public override void setStat(TallenorOnlineStat stat, float value)
	{
	}

	public override void UpdateAvgRateStat(string apiName, float value1, double value2)
	{
	}
	#endregion

	#region Tool and debugs
	public override void logUserInfos()
	{
		Debugger.Log("User authentificated="+Social.localUser.authenticated + ", userName=" + Social.localUser.userName + 
		             "; id=" + Social.localUser.id + "; friends Count=" + Social.localUser.friends.Length + 
		             "; state=" + Social.localUser.state + ", underage=" + Social.localUser.underage);
	}
	
	public override string getUserName()
	{
		// Name and id are read only once authenticated. Otherwise a fixed text is returned.
		return initialized ? string.Format("{0} (id={1})", Social.localUser.userName, Social.localUser.id) : "Game Center not initialized yet";
	}
	#endregion
}
