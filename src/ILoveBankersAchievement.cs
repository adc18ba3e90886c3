/*
 * Region-list achievement requiring the current player's nation to hold all six region IDs given
 * here.
 */
using UnityEngine;

public class ILoveBankersAchievement : RegionsToConquerAchievement
{
    public ILoveBankersAchievement()
    {
        apiName = "ACH_I_LOVE_BANKERS";
        regionIdsToConquer = new uint[] {
            16,
            47,
            78,
            116,
            52,
            113,
        };
    }
}
