/*
 * Achievement that passes when the base test passes and each named theater is held by the current
 * player's nation alone, judged by the nations that nationsForTheater reports for that theater.
 */
using System.Text;
using UnityEngine;

public class TheaterListToConquerAchievement : TallenorAchievement
{
	#region members
    public string[] theaterNamesToConquer;
    #endregion
    
	
    #region constructor / destructor
    public TheaterListToConquerAchievement()
    {
        type = AchievementType.TheaterListToConquer;
    }
    #endregion

    #region for debug
    public override string log()
    {
        StringBuilder logString = new StringBuilder();

        logString.AppendLine(base.log());
        // Theater names are appended to the log with no separator between them.
        logString.AppendFormat("\tTheaterListToConquerAchievement, Count={0}: ", theaterNamesToConquer.Length);
		
        foreach (string theaterName in theaterNamesToConquer)
        {
			
			logString.Append(string.Format("{0}",theaterName ));
        }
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

        if (!theatersConquered(sController))
        {
            return false;
        }

        return true;
    }

    public bool theatersConquered(ScenarioController sController)
    {		
		// Without a region set nothing can be checked, so the test fails.
		if(sController.regions == null)
		{
			return false;
		}
		
        // An empty name list passes; a theater shared by two nations, or held by another nation,
        // fails at once.
        foreach (string theaterName in theaterNamesToConquer)
        {
			NationId[] nids = sController.regions.nationsForTheater(theaterName);
			// The check is short-circuited, so nids[0] is read only when there is exactly one
			// entry.
			if(nids.Length != 1 || nids[0] != sController.players.current.nationId)
			{
	            return false;
			}
        }
        return true;
    }
    #endregion
}
