/*
 * Base for a stat and achievement bridge that stays alive across scene loads. Most members are
 * empty virtual hooks. The list methods pull achievements or stats from
 * TallenorStatAndAchievementManager, pass each item through its per-item hook, then hand the same
 * array back. Subclasses provide the real service calls by overriding getStat, updateAchievement,
 * setStat and the other virtuals.
 */
using System;
using UnityEngine;

public class TalleNorStatAndAchievementController:MonoBehaviour
{
    /// <summary>
    /// The base returns false, so the controller never reports itself initialized unless a subclass
    /// overrides this.
    /// </summary>
    public virtual bool initialized
    {
        get{ return false;}
    }
    public bool isReady = true;

    void Awake()
    {
        // Do not destroy this Object when switching scenes.
        DontDestroyOnLoad(this.gameObject); 
    }

    void Start()
    {

    }

    void Update()
    {
    }

    public virtual void activate()
    {
        // This is called when we are about to start communication with
        // the online stat service.
    }

    public virtual bool resetAllStats(bool achievementsTo = true)
    {
       return true;
    }

    #region Achievements
    public virtual void updateAchievementList()
    {
        // The elements are shared objects, so any change made by updateAchievement shows up in the
        // array passed back to setAchievementList.
        TallenorAchievement[] achievements = TallenorStatAndAchievementManager.Instance.listAchievements();

        if ( (achievements == null ) || (achievements.Length == 0) )
            return;

        foreach ( TallenorAchievement achievement in achievements)
        {
           updateAchievement (achievement);
        }
        TallenorStatAndAchievementManager.Instance.setAchievementList(achievements);
    }
    // Call to update just one achievement.
    public virtual void updateAchievement (TallenorAchievement achievement)
    {
    }

    // Call to unlock an achievement.
    public virtual void unlockAchievement (TallenorAchievement achievement)
    {
        // Only sets the local flag; the base does not report anything to an online service.
        achievement.achieved = true;
    }

    public virtual void showAchievementsHomePage()
    {
    }
    #endregion

    #region Stats
    // Call once to update the local stat list with the current values
    public void updateStatsList()
    {
        TallenorOnlineStat[] stats = TallenorStatAndAchievementManager.Instance.listStats();


        if ((stats == null) || (stats.Length == 0))
            return;

        foreach (TallenorOnlineStat stat in stats)
        {
            // The returned value is discarded; this loop only triggers whatever updateFloatStat
            // does.
            updateFloatStat(stat);
        }
        TallenorStatAndAchievementManager.Instance.setStatList(stats);
    }

    // Update one stat using its apiName.
    public float updateFloatStatWithName(string apiName)
    {
        // Keeps the value getStat writes on failure; the base getStat writes -666.666 and returns
        // false, so that number reaches the caller, along with a log line.
        float pData = -666.666f;
        bool fetchStats = getStat(apiName, out pData);

        if (!fetchStats)
        {
            Debugger.Log("No stat found with APIName:" + apiName);
        }
        return pData;
    }

    public virtual bool getStat(string pchName, out float pData)
    {
        pData = -666.666f;
        return false;
    }

    // Update one stat
    public float updateFloatStat(TallenorOnlineStat stat)
    {
        return updateFloatStatWithName(stat.apiName);
    }
    public virtual void setStat(TallenorOnlineStat stat, float value)
    {
    }

    public virtual void setAvgRateStat(TallenorOnlineStat stat, float value1, float value2)
    {
        // Reads the stat back after the update, but the value read is not used; value2 is widened
        // from float to double for UpdateAvgRateStat.
        UpdateAvgRateStat(stat.apiName, value1, value2);
        float pData = 0.0f;
        getStat(stat.apiName, out pData);
    }
    #endregion

    public virtual void UpdateAvgRateStat(string apiName, float value1, double value2)
    {
    }

	public virtual void logUserInfos()
	{
	}

    public virtual string getUserName()
    {
        return "";
    }
}
