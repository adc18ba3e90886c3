/*
 * Gives the world-conquest test its API name and the leader alias "De".
 */
using UnityEngine;

public class GermanWorldDominationAchievement : WorldToConquerAchievement
{
    public GermanWorldDominationAchievement()
    {
        apiName = "ACH_GERMAN_WORLD_DOMINATION";
        leaderNationAlias = "De";
    }
}
