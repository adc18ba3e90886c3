/*
 * Sets the API name and leader alias "Fr" for the world-conquest achievement test.
 */
using UnityEngine;

public class FrenchWorldDominationAchievement : WorldToConquerAchievement
{
    public FrenchWorldDominationAchievement()
    {
        apiName = "ACH_FRENCH_WORLD_DOMINATION";
        leaderNationAlias = "Fr";
    }
}
