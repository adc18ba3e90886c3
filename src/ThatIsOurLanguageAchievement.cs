/*
 * Region-list achievement for three region IDs, which also sets the inherited
 * requiredPlayerNationId to 3.
 */
using UnityEngine;

public class ThatIsOurLanguageAchievement : RegionsToConquerAchievement
{
    public ThatIsOurLanguageAchievement()
    {
        apiName = "ACH_THAT_IS_OUR_LANGUAGE";
        regionIdsToConquer = new uint[] {
            45,
            46,
            47,
        };
        requiredPlayerNationId = 3;
    }
}
