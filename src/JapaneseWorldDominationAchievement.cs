/*
 * Sets the world-conquest test's API name and leader alias "Jp".
 */
using UnityEngine;

public class JapaneseWorldDominationAchievement : WorldToConquerAchievement
{
    public JapaneseWorldDominationAchievement()
    {
        apiName = "ACH_JAPANESE_WORLD_DOMINATION";
        leaderNationAlias = "Jp";
    }
}
