/*
 * Region-list achievement that passes when the current player's nation holds all five listed
 * region IDs.
 */
using UnityEngine;

public class GamingPassionAchievement : RegionsToConquerAchievement
{
    public GamingPassionAchievement()
    {
        apiName = "ACH_GAMING_PASSION";
        regionIdsToConquer = new uint[] {
            115,
            113,
            114,
            19,
            6,
        };
    }
}
