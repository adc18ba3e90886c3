/*
 * Region-list achievement over seven region IDs, which also sets the inherited
 * requiredPlayerNationId to 0 alongside the list.
 */
using UnityEngine;

public class HouseOfHannoverAchievement : RegionsToConquerAchievement
{
    public HouseOfHannoverAchievement()
    {
        apiName = "ACH_HOUSE_OF_HANNOVER";
        regionIdsToConquer = new uint[] {
            47,
            46,
            51,
            52,
            53,
            33,
            35,
        };
        requiredPlayerNationId = 0;
    }
}
