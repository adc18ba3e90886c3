/*
 * Theater-list achievement requiring the current player's nation to hold both named theaters with
 * no other nation present.
 */
using UnityEngine;

public class ZuluEmpireAchievement : TheaterListToConquerAchievement
{
    public ZuluEmpireAchievement()
    {
        apiName = "ACH_ZULU_EMPIRE";
        theaterNamesToConquer = new string[] {                                   
		    "Northern_Africa", 
			"South_Africa"			
        };        
    }
}
