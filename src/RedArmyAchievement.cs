/*
 * Nation-statistics achievement that adds the army count of nation requiredPlayerNationId on the
 * map to the army life points in the current player's move orders, then compares the sum with a
 * fixed limit.
 */
using UnityEngine;

public class RedArmyAchievement : TallenorAchievement
{
    protected int armyCountLimit;

    public RedArmyAchievement()
    {
        if (PreferencesManager.enableGooglePlay)
        {
            apiName = "GOOGLE_PLAY_ACHIEVEMENT_ID_RED_ARMY";
        }
        else
        {
            apiName = "ACH_RED_ARMY";
        }

        type = AchievementType.NationStatistics;

        armyCountLimit = 100000;

        requiredPlayerNationId = 5;
    }

    public override bool testAchievement(ScenarioController sController)
    {
        if (!base.testAchievement(sController))
        {
            return false;
        }

		// The current nation is looked up only as a guard, and a null result fails the test.
		Nation currentNation = sController.players.current.nationId.toNation();

        if (currentNation == null)
        {
            return false;
        }

		// The count uses requiredPlayerNationId, not the current player's nation.
		uint totalArmy = sController.units.unitCountForNation((NationId)(uint)requiredPlayerNationId, UnitType.Army);

		Order[] ordersForPlayer = sController.orders.ordersForPlayer(sController.players.current.id);
        if (ordersForPlayer != null && ordersForPlayer.Length > 0)
        {
			OrderId[] ordersForPlayerId = DraftUtils.ordersToOrderIds(ordersForPlayer);
			totalArmy += DraftUtils.totalUnitLifePointsInMoveOrders(ordersForPlayerId, UnitType.Army, true);
        }

		// For example, 80000 on the map plus 25000 in moves gives 105000, which meets the 100000
		// limit.
		return totalArmy >= armyCountLimit;
    }

    public override string log()
    {
        string logString = base.log();
        logString += string.Format("\tarmyCountLimit: {0}", armyCountLimit);
        return logString;
    }
}
