/*
 * Profile-counter achievement that succeeds once enough new games have been launched, with an API
 * identifier chosen by a platform setting.
 */
using UnityEngine;

public class JuniorGeneralAchievement : TallenorAchievement
{
    protected int newGameLaunchedLimit;

    public JuniorGeneralAchievement()
    {
        // The identifier is picked from enableGooglePlay once, when the object is constructed.
        if (PreferencesManager.enableGooglePlay)
        {
            apiName = "GOOGLE_PLAY_ACHIEVEMENT_ID_JUNIOR_GENERAL";
        }
        else
        {
            apiName = "ACH_JUNIOR_GENERAL";
        }
        type = AchievementType.UserProfileStatistics;

        newGameLaunchedLimit = 3;
    }

    public override bool testAchievement(ScenarioController sController)
    {
        // Reads only the profile counter, without calling base.testAchievement; with the limit of
        // 3, a count of 2 fails and a count of 3 passes.
        return ((ulong)GameController.Instance.userProfile.newGameLaunchedCount >= (ulong)newGameLaunchedLimit);
    }

    public override string log()
    {
        string logString = base.log();
        logString += string.Format("\tnewGameLaunchedLimit: {0}", newGameLaunchedLimit);
        return logString;
    }
}
