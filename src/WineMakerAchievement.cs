/*
 * Region-list achievement with ten region IDs that must all be among the current player's regions.
 */
using UnityEngine;

public class WineMakerAchievement : RegionsToConquerAchievement
{
    public WineMakerAchievement()
    {
        apiName = "ACH_WINEMAKER";
        regionIdsToConquer = new uint[] {
            19,
            48,
            49,
            50,
            77,
            40,
            29,
            128,
            39,
            38
        };
    }
}
