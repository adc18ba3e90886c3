/*
 * Region-list achievement over seventeen region IDs, all of which the current player's nation must
 * hold; it also sets the inherited requiredPlayerNationId to 5.
 */
using UnityEngine;

public class JeBinPutinAchievement : RegionsToConquerAchievement
{
    public JeBinPutinAchievement()
    {
        apiName = "ACH_JE_BIN_PUTIN";
        regionIdsToConquer = new uint[] {
            37,
            48,
            50,
            49,
            39,
            36,
            51,
            52,
            53,
            40,
            41,
            44,
            33,
            34,
            42,
            93,
            94
        };
        requiredPlayerNationId = 5;
    }
}
