/*
 * Region-list achievement whose six region IDs must each be among the regions of the current
 * player's nation.
 */
using UnityEngine;

public class ILoveDesertAchievement : RegionsToConquerAchievement
{
    public ILoveDesertAchievement()
    {
        apiName = "ACH_I_LOVE_DESERT";
        regionIdsToConquer = new uint[] {
            59,
            60,
            64,
            66,
            80,
            97,
        };
    }
}
