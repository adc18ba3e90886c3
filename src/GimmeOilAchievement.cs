/*
 * Region-list achievement that succeeds once the current player's nation owns every one of these
 * eight region IDs.
 */
using UnityEngine;

public class GimmeOilAchievement : RegionsToConquerAchievement
{
    public GimmeOilAchievement()
    {
        apiName = "ACH_GIMME_OIL";
        regionIdsToConquer = new uint[] {
            21,
            17,
            78,
            79,
            80,
            62,
            94,
            42,
        };
    }
}
