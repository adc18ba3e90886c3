/*
 * Region-list achievement with fourteen region IDs, all of which must appear among the current
 * player's regions; exclusiveConquests is not set, so holding extra regions does not matter.
 */
using UnityEngine;

public class HappyForeverAchievement : RegionsToConquerAchievement
{
    public HappyForeverAchievement()
    {
        apiName = "ACH_HAPPY_FOREVER";
        regionIdsToConquer = new uint[] {
            33,
            34,
            35,
            6,
            4,
            5,
            0,
            1,
            3,
            126,
            125,
            127,
            128,
            123,
        };
    }
}
