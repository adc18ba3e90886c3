/*
 * Awards when every playable, non-port ground region belongs to the current player's nation, after
 * the base test passes.
 */
using UnityEngine;

public class HydropathAchievement : TallenorAchievement
{
    public HydropathAchievement()
    {
        apiName = "ACH_HYDROPATH";
        type = AchievementType.RegionStatistics;
    }

    public override bool testAchievement(ScenarioController sController)
    {
        if (!base.testAchievement(sController))
        {
            return false;
        }

		RegionId[] allGroundRegions = sController.regions.regionsForType(RegionType.Ground);

		foreach (RegionId rid in allGroundRegions)
		{
			// Ports and unplayable regions are skipped, so a map with no other ground regions
			// passes, while a single region held by another nation fails at once.
			if (rid.toRegion().port)
			{
				continue;
			}

			if (!rid.toRegion().playable)
			{
				continue;
			}

			if (rid.toRegion().nationId != sController.players.current.nationId)
			{
				return false;
			}
		}

        return true;
    }
}
