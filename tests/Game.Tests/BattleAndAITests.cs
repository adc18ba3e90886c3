// A battle fought at the end of the turn and counted in the statistics, and a
// computer player's turn, on the small game of SmallGame (OrdersTests.cs).
using System.Linq;
using Xunit;

public class BattleAndAITests : SmallGame
{
	[Fact]
	public void anAttackIsFoughtAtTurnEndToAWinnerAndCountedInTheStatistics()
	{
		// 23 English armies from Ashdale against the 3 of French Port Solenne.
		new BuildOrder(england.id, 2u, UnitType.Army, 20).execute(england.id);
		game.orders.addOrderForPlayer(new MoveOrder(england.id, 2u, 5u, 23, 0), england.id);

		GameController.Instance.turnEndedEvent();

		Nation france = ((NationId)2u).toNation();
		Assert.Equal(england.nationId, region(5).nationId);
		Assert.Equal(NationRelationType.Enemy, game.nations.nationsRelation(nation(england), france));
		StatisticsManager statistics = StatisticsManager.Instance;
		int turn = game.turnCount - 1;
		Assert.Equal(1, statistics.nbBattle(turn, england.id));
		Assert.Contains((RegionId)5u, statistics.gainedRegion(turn, england.id));
		BattleStats battle = statistics.statsForAttackedRegion(turn, england.id, 5u);
		Assert.True(battle.attackerWonLastBattle());
		Assert.Equal(23u - battle.totalAttackerUnitLost(UnitType.Army), armies(5));
		Assert.Equal(0u, armies(2));
		// the battle's points, then the turn's end adds the values of the regions held
		int held = game.regions.list.Where(r => !(r is SeaRegion) && r.nationId == england.nationId).Sum(r => (int)r.pvValue);
		Assert.Equal(PreferencesManager.pvAmountWinBattle + (int)region(5).pvValue + held, england.score);
	}

	[Fact]
	public void aComputerTurnSpendsItsBudgetOnRecordedOrdersAndLosesNoArmy()
	{
		// No human to declare war on, so no war bonus changes the treasury.
		england.playerType = PlayerType.Computer;
		game.players.current = germany;
		germany.playIA(game);

		Assert.False(germany.isIAWorking());
		StatisticsManager statistics = StatisticsManager.Instance;
		ulong spent = 3000ul - nation(germany).treasury;
		uint built = statistics.builtUnitsLifePoints(game.turnCount, germany.id, UnitType.Army);
		Assert.True(spent > 0 && built > 0);
		Assert.Equal(spent, (ulong)statistics.treasurySpent(game.turnCount, germany.id));
		// Every army is in a German region or on its way in a queued move: 3 + 8 + 3 + built.
		Order[] moves = game.orders.ordersForPlayer(germany.id);
		Assert.NotNull(moves);
		uint moving = (uint)moves.Cast<MoveOrder>().Sum(move => move.movedArmyUnitLifePoints);
		uint standing = (uint)game.regions.list.Where(r => r.nationId == germany.nationId).Sum(r => r.unitLifePointsForType(UnitType.Army));
		Assert.Equal(14 + built, standing + moving);
	}

	[Fact]
	public void aComputerAtWarThatHasSpiedNoRegionAttacksAnEnemyRegionInReach()
	{
		// Easy: targets come from the spied regions, and Germany has spied none. Hafenmark can carry
		// enough armies by sea to Kingsport.
		PreferencesManager.gameDifficultyLevel = DifficultyLevel.Easy;
		nation(germany).setRelationWithNation(england.nationId, NationRelationType.Enemy, game.turnCount);
		region(6).unitIdForType(UnitType.Army).toUnit().addLifePoints(40);
		region(6).unitIdForType(UnitType.Navy).toUnit().addLifePoints(40);
		game.players.current = germany;
		germany.playIA(game);

		Assert.Contains(game.orders.ordersForPlayer(germany.id), order => order.type == OrderType.Attack && order.regionDestinationId.toRegion().nationId == england.nationId);
	}

	[Fact]
	public void aComputersPredilectionTheatersWhereItHoldsSeveralRegionsAreNamedOnce()
	{
		// England's one predilection theater, the West, holds its three regions
		Assert.Equal(new[] { "West" }, game.regions.theatersForNationAndPredilected(england.nationId));
	}
}
