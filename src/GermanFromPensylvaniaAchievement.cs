/*
 * Region-list achievement on a single region ID, 16, which also sets the inherited
 * requiredPlayerNationId to 1.
 */
using UnityEngine;

public class GermanFromPensylvaniaAchievement : RegionsToConquerAchievement
{
    public GermanFromPensylvaniaAchievement()
    {
        apiName = "ACH_GERMAN_FROM_PENSYLVANIA";
        regionIdsToConquer = new uint[] {
            16,
        };
        requiredPlayerNationId = 1;
    }
}
