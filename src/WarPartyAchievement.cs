/*
 * Profile-counter achievement that passes, after the base test, once at least three multiplayer
 * games have been launched; its API identifier depends on the Google Play setting at construction.
 */
using UnityEngine;

public class WarPartyAchievement : TallenorAchievement
{
    protected string statAPIName;
    protected int newMultiplayerGameLaunchedLimit;

    public WarPartyAchievement()
    {
        if (PreferencesManager.enableGooglePlay)
        {
            apiName = "GOOGLE_PLAY_ACHIEVEMENT_ID_WAR_PARTY";
        }
        else
        {
            apiName = "ACH_WAR_PARTY";
        }
        type = AchievementType.UserProfileStatistics;

        newMultiplayerGameLaunchedLimit = 3;
    }

    public override bool testAchievement(ScenarioController sController)
    {
        if (!base.testAchievement(sController))
        {
            return false;
        }

        // Both sides are widened to ulong before the comparison; with the limit of 3, a count of 3
        // passes and 2 fails.
        return (ulong)GameController.Instance.userProfile.newMultiplayerGameLaunchedCount >= (ulong)newMultiplayerGameLaunchedLimit;
    }
    public override string log()
    {
        string logString = base.log();
        logString += string.Format("\tnewMultiplayerGameLaunchedLimit: {0}", newMultiplayerGameLaunchedLimit);
        return logString;
    }
}
