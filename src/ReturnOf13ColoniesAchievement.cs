/*
 * Region-list achievement needing region IDs 6 and 16, which also sets the inherited
 * requiredPlayerNationId to 0.
 */
using UnityEngine;

public class ReturnOf13ColoniesAchievement : RegionsToConquerAchievement
{
    public ReturnOf13ColoniesAchievement()
    {
        apiName = "ACH_RETURN_OF_13_COLONIES";
        regionIdsToConquer = new uint[] {
            6,
            16
        };
        requiredPlayerNationId = 0;
    }
}
