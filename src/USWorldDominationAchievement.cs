/*
 * Sets the world-conquest test's API name and leader alias "Us".
 */
using UnityEngine;

public class USWorldDominationAchievement : WorldToConquerAchievement
{
    public USWorldDominationAchievement()
    {
        apiName = "ACH_US_WORLD_DOMINATION";
        leaderNationAlias = "Us";
    }
}
