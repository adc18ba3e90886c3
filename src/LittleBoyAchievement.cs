/*
 * Region-list achievement for three region IDs, which also sets the inherited
 * requiredPlayerNationId to 3.
 */
using UnityEngine;

public class LittleBoyAchievement : RegionsToConquerAchievement
{
    public LittleBoyAchievement()
    {
        apiName = "ACH_LITTLE_BOY";
        regionIdsToConquer = new uint[] {
            113,
            114,
            115,
        };
        requiredPlayerNationId = 3;
    }
}
