/*
 * Base for achievements defined by a list of region IDs. The test passes when the base test passes
 * and the current player's nation owns every listed region; with exclusiveConquests set, that
 * nation must also own exactly as many regions as the list has entries. Subclasses fill
 * regionIdsToConquer in their constructors. Both log and the test ignore entries equal to
 * TallenorId.noID.
 */
using System.Text;
using UnityEngine;



public class RegionsToConquerAchievement : TallenorAchievement
{
	#region members
    public uint[] regionIdsToConquer;
    /// <summary>
    /// Defaults to false; when true, the owned-region count must also match the list length.
    /// </summary>
    public bool exclusiveConquests;
    #endregion

    #region constructor / destructor
    public RegionsToConquerAchievement()
    {
        type = AchievementType.RegionListToConquer;
    }
    #endregion

    #region for debug
    public override string log()
    {
        StringBuilder logString = new StringBuilder();

        logString.AppendLine(base.log());
        logString.AppendFormat("\tRegionsToConquerAchievement, Count={0}: ", regionIdsToConquer.Length);
		
        foreach (uint regionId in regionIdsToConquer)
        {
            RegionId rid = (RegionId)regionId;
            // Entries equal to TallenorId.noID are skipped in the log and in the test alike.
            if (rid == null || regionId == TallenorId.noID)
            {
                continue;
            }

			logString.Append(string.Format("{0}({1})",
				rid.toRegion() != null ? rid.toRegion().name : string.Empty,
				regionId.ToString()));
        }
        return logString.ToString();
    }
    #endregion

	#region test achievement
    public override bool testAchievement(ScenarioController sController)
    {
        if (!base.testAchievement(sController))
        {
            return false;
        }

        if (!regionsConquered(sController))
        {
            return false;
        }

        if (exclusiveConquests)
        {
            RegionId[] regions = sController.regions.regionsForNation(sController.players.current.nationId);

            if (regions.Length == 0)
            {
                return false;
            }

            // Combined with regionsConquered, equal counts mean the holdings match a list without
            // duplicates: for the list {6,16}, holdings {6,16} pass and holdings {6,16,20} fail.
            if (regionIdsToConquer.Length != regions.Length)
            {
                return false;
            }
        }

        return true;
    }

    public bool regionsConquered(ScenarioController sController)
    {
        // A nation holding no regions fails, even when the list is empty or holds only skipped
        // entries.
        RegionId[] regions = sController.regions.regionsForNation(sController.players.current.nationId);

        if (regions.Length == 0)
        {
            return false;
        }

        foreach (uint regionId in regionIdsToConquer)
        {
            RegionId rid = (RegionId)regionId;
            if (rid == null || regionId == TallenorId.noID)
            {
                continue;
            }

            bool regionFound = false;
            // Linear search of the holdings for each listed ID; the first missing ID ends the test
            // with false.
            foreach (RegionId regionPlayer in regions)
            {
                uint regionPlayerId = (uint)regionPlayer;
                RegionId rp = (RegionId)regionPlayerId;

                if (rp == rid)
                {
                    regionFound = true;
                    break;
                }
            }

            if (!regionFound)
            {
                return false;
            }
        }

        return true;
    }
    #endregion
}
