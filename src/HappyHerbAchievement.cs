/*
 * Region-list achievement in which the current player's nation must own each of the six region IDs
 * listed below.
 */
using UnityEngine;

public class HappyHerbAchievement : RegionsToConquerAchievement
{
    public HappyHerbAchievement()
    {
        apiName = "ACH_HAPPY_HERB";
        regionIdsToConquer = new uint[]
        {
            55,
            106,
            20,
            7,
            9,
            81,
        };
    }
}
