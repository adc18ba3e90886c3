/*
 * Succeeds when, in the previous turn's statistics for the current player, some gained region cost
 * the attacker no army life points.
 */
using UnityEngine;

public class PerfectAchievement : TallenorAchievement
{
    public PerfectAchievement()
    {
        apiName = "ACH_PERFECT";
        type = AchievementType.CombatStatistics;
    }

    public override bool testAchievement(ScenarioController sController)
    {
        if (!base.testAchievement(sController))
        {
            return false;
        }

		// turnCount - 1 selects the turn just played; missing statistics or no gained regions fail
		// the test.
		StatisticsPlayer stat = MonoSingleton<StatisticsManager>.Instance.statForPlayerId(sController.turnCount - 1, sController.players.current.id);
        if (stat == null)
        {
            return false;
        }

		RegionId[] gainedRegions = stat.regionGained();
        if (gainedRegions == null || gainedRegions.Length == 0)
        {
            return false;
        }

		foreach (RegionId rid in gainedRegions)
		{
			uint attackerLost = stat.attackerLifePointsLost(UnitType.Army, rid);

			// One loss-free capture is enough: if regions were gained with losses of 5 and 0, the
			// second one returns true.
			if(attackerLost == 0)
			{
				return true;
			}
		}

        return false;
    }
}
