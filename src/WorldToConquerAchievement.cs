/*
 * World-conquest achievement that finds the nation whose alias is leaderNationAlias and passes
 * when that nation fully holds at least as many theaters as the map lists as conquerable. It tests
 * the aliased nation, not the current player's nation, so each subclass chooses whose domination
 * counts.
 */
using System.Text;
using UnityEngine;

public class WorldToConquerAchievement : TallenorAchievement
{
	#region members
    public string leaderNationAlias;
    public string[] theaterNamesToConquer;
    #endregion
    
	
    #region constructor / destructor
    public WorldToConquerAchievement()
    {
        type = AchievementType.WorldToConquer;
    }
    #endregion

    #region for debug
    public override string log()
    {
        StringBuilder logString = new StringBuilder();

        logString.AppendLine(base.log());
        logString.AppendFormat("\tleaderNationAlias : {0}", leaderNationAlias);
				
        return logString.ToString();
    }
    #endregion

	#region test achievement
    public override bool testAchievement(ScenarioController sController)
    {
        if (!base.testAchievement(sController))
        {
            return false;
        }

        if (!worldConquered(sController))
        {
            return false;
        }

        return true;
    }

    public bool worldConquered(ScenarioController sController)
    {		
		if(sController.regions == null)
		{
			return false;
		}
		
		// An alias with no matching nation fails the test.
		Nation leaderNation = sController.nations.nationsWithAlias(leaderNationAlias);
        if (leaderNation == null)
        {
            return false;
        }
		
        string[] conquereedTheatersNames = sController.regions.theatersFullForNation(leaderNation.id);
        // A nation with no fully held theater fails here, before the conquerable list is fetched.
        if (conquereedTheatersNames == null || conquereedTheatersNames.Length == 0)
        {
            return false;
        }
		
		string[] conquerableTheaters = sController.regions.listConquerableTheaters();
        if (conquerableTheaters == null || conquerableTheaters.Length == 0)
        {
            return false;
        }
		
        // Only counts are compared, not names: 7 fully held theaters against 7 conquerable ones
        // passes, while 6 fails.
        return conquereedTheatersNames.Length >= conquerableTheaters.Length;
    }
    #endregion
}
