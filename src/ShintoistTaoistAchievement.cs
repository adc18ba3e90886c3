/*
 * Region-list achievement with five region IDs to own, which also sets the inherited
 * requiredPlayerNationId to 4.
 */
using UnityEngine;

public class ShintoistTaoistAchievement : RegionsToConquerAchievement
{
    public ShintoistTaoistAchievement()
    {
        apiName = "ACH_SHINTOIST_TAOIST";
        regionIdsToConquer = new uint[] {
            100,
            101,
            102,
            103,
            98,
        };
        requiredPlayerNationId = 4;
    }
}
