/*
 * Sets the world-conquest test's API name and its leader alias "Ru".
 */
using UnityEngine;

public class RussianWorldDominationAchievement : WorldToConquerAchievement
{
    public RussianWorldDominationAchievement()
    {
        apiName = "ACH_RUSSIAN_WORLD_DOMINATION";
        leaderNationAlias = "Ru";
    }
}
