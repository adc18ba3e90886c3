// The orders of a player on the shipped Narrows scenario: each kind given, costed, executed
// and refused; the small game they are played on is shared by the battle, AI, flash-info and
// achievement tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

/// <summary>
/// Narrows started as a new game the way the game does it: player types from the profile (0 human,
/// 1 to 5 computers), ScenarioController.load, computer AIs, player 0 current. England (player and
/// nation 0, 3000 in treasury, armies at 100 a life point) holds Northmarch 0, Kingsport 1 (supply
/// centre, fortified, port; 8 armies, 4 fleets) and Ashdale 2 (3 armies); Germany (1) holds Hafenmark
/// 6 (supply centre, port), Kronwald 7 (fortified, 8 armies) and Steinfeld 8 (3 armies); France (2)
/// Valmont 4, Port Solenne 5 (supply centre; 3 armies, 4 fleets) and Amar 10; the United States (3),
/// Japan (4) and Russia (5) hold two regions each, 14 to 19; the minor Free Cities (6) Greywater 3,
/// Saltcliff 9, Kell 11 and one region beside each of the last three nations, 22 to 24.
/// </summary>
public abstract class SmallGame
{
	/// <summary>
	/// The scenario every test plays, assigned to the controller before it loads so that it is the
	/// running one the region, nation and player ids resolve through.
	/// </summary>
	protected readonly ScenarioController game;
	protected readonly Player england, germany;

	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own reset and a freshly
	/// loaded Narrows, and no test sees another's treasury or forces.
	/// </summary>
	protected SmallGame()
	{
		TestGame.reset();
		GameController controller = GameController.Instance;
		// The statistics and flash-info managers are cleared here too, since the battle, AI,
		// flash-info and achievement tests read them from this same setup.
		StatisticsManager.Instance.reset();
		TallenorFlashInfoManager.Instance.reset();
		game = new ScenarioController();
		controller.scenario = game;
		// Player types are set before the load, and the computer AIs are attached after it.
		foreach (Player player in game.players.list)
			player.playerType = controller.userProfile.typeForPlayer(player.id);
		game.scenarioBaseDirPath = Path.Combine(PreferencesManager.pathToGameMapsDir, "Narrows");
		Assert.True(game.load(true));
		foreach (Player player in game.players.list)
			if (player.playerType == PlayerType.Computer)
				player.setIA(new TallenorIA());
		game.players.current = england = game.players.playerAtIndex(0);
		germany = game.players.playerAtIndex(1);
	}

	protected static Region region(uint id) { return ((RegionId)id).toRegion(); }

	/// <summary>
	/// The army life points of a region, the count that build, move, help and subversion change.
	/// </summary>
	protected static uint armies(uint regionId) { return region(regionId).unitLifePointsForType(UnitType.Army); }

	protected static Nation nation(Player player) { return player.nationId.toNation(); }
}

public class OrdersTests : SmallGame
{
	[Fact]
	public void buildChargesTheRegionOwnerAtOnceAndRaisesTheForcesWhenExecuted()
	{
		// Treasury is charged when the order is built, not when it runs: five armies at 100 cost
		// 500, and two fleet life points cost 400, so 3000 becomes 2100 while Kingsport still has
		// 8 armies.
		BuildOrder army = new BuildOrder(england.id, 1u, UnitType.Army, 5);
		BuildOrder navy = new BuildOrder(england.id, 2u, UnitType.Navy, 2); // Ashdale has no fleet: a new unit
		Assert.Equal(3000ul - 500 - 400, nation(england).treasury);
		Assert.Equal(8u, armies(1));

		army.execute(england.id);
		navy.execute(england.id);
		// The 5 built armies join the 8 already in Kingsport, making 13.
		Assert.Equal(13u, armies(1));
		Assert.Equal(2u, region(2).unitLifePointsForType(UnitType.Navy));
		BuildOrderResult result = (BuildOrderResult)army.result;
		Assert.True(result.done);
		Assert.Equal(500u, result.treasuryCost);
		Assert.Equal(5u, result.nbUnitLifePoints);
	}

	[Fact]
	public void moveTakesForcesAtOnceDeliversThemWhenExecutedAndCancelGivesThemBack()
	{
		// Building the orders takes the forces out of Kingsport at once: 8 - 5 - 2 leaves 1, and
		// two orders leave one of the turn's three army moves.
		MoveOrder move = new MoveOrder(england.id, 1u, 0u, 5, 0);
		MoveOrder cancelled = new MoveOrder(england.id, 1u, 2u, 2, 0);
		Assert.Equal(OrderType.Move, move.type);
		Assert.Equal(1u, armies(1));
		Assert.Equal(1u, england.orderCountLeft(UnitType.Army));

		move.execute(england.id);
		cancelled.cancel(england.id);
		// The 5 reach Northmarch, which had 3, making 8; the cancel puts its 2 back in Kingsport
		// (1 + 2 = 3) and returns its move, while Ashdale keeps its 3.
		Assert.Equal(8u, armies(0));
		Assert.Equal(3u, armies(1));
		Assert.Equal(3u, armies(2));
		Assert.Equal(2u, england.orderCountLeft(UnitType.Army));
		Assert.True(move.result.done);
		Assert.False(cancelled.canBeExecuted());
		// A move into Greywater, a Free Cities region, is typed as an attack.
		Assert.Equal(OrderType.Attack, new MoveOrder(england.id, 2u, 3u, 1, 0).type);
	}

	[Fact]
	public void fortifyChargesTheFixedAmountAndFortifiesWhenExecuted()
	{
		// Northmarch starts unfortified; the fixed amount is charged at construction.
		FortifyOrder order = new FortifyOrder(england.id, 0u);
		Assert.Equal(3000ul - PreferencesManager.fortifyAmount, nation(england).treasury);
		Assert.False(region(0).fortified);

		order.execute(england.id);
		Assert.True(region(0).fortified);
		Assert.True(order.result.done);
		Assert.Equal(PreferencesManager.fortifyAmount, order.result.treasuryCost);
	}

	[Fact]
	public void economicHelpGivesAMinorArmiesAtItsPriceAndAMajorTheMoney()
	{
		// Greywater belongs to the minor Free Cities and Valmont to France, a major; 250 + 300 =
		// 550 leaves the construction.
		EconomicHelpOrder toMinor = new EconomicHelpOrder(england.id, 3u, 250);
		EconomicHelpOrder toMajor = new EconomicHelpOrder(england.id, 4u, 300);
		Assert.Equal(3000ul - 550, nation(england).treasury);
		uint greywater = armies(3);

		toMinor.execute(england.id);
		toMajor.execute(england.id);
		Assert.Equal(greywater + 3, armies(3)); // 250 at 100 a life point, rounded up
		// France's 3000 plus the 300 given.
		Assert.Equal(3300ul, ((NationId)2u).toNation().treasury);
		Assert.True(region(3).ecoHelped);
		Assert.Equal(250u, toMinor.result.treasuryCost);
		Assert.True(toMajor.result.done);
	}

	[Fact]
	public void spyCostsMoreOnAFortifiedRegionAndItsReportReachesThePlayer()
	{
		// Kronwald is fortified and Steinfeld is not; both orders are charged as they are built,
		// before either runs.
		SpyOrder fortified = new SpyOrder(england.id, 7u, game.year);
		new SpyOrder(england.id, 8u, game.year);
		Assert.Equal(3000ul - PreferencesManager.spyFortifiedRegionCost - PreferencesManager.spyUnfortifiedRegionCost, nation(england).treasury);
		Assert.False(england.spied(7u));

		fortified.execute(england.id);
		SpyData report = england.spyDataForRegionId(7u);
		Assert.True(region(7).spied);
		// The report carries the scenario's year.
		Assert.Equal(1850, report.year);
		Assert.InRange(report.armyCount, 6u, 10u); // 8 armies, off by 10 to 30 %
		Assert.Equal(PreferencesManager.spyFortifiedRegionCost, fortified.result.treasuryCost);
	}

	[Fact]
	public void subversionRemovesArmiesPerAmountStepAndSucceedsWhenNoneIsLeft()
	{
		// Steinfeld has 3 armies; each amount step removes one, so two steps leave 1 and the order
		// does not succeed.
		SubversionOrder twoSteps = new SubversionOrder(england.id, 8u, 2 * PreferencesManager.subversionAmountStep);
		twoSteps.execute(england.id);
		Assert.Equal(1u, armies(8));
		Assert.False(((SubversionOrderResult)twoSteps.result).succeed);

		SubversionOrder lastStep = new SubversionOrder(england.id, 8u, PreferencesManager.subversionAmountStep);
		lastStep.execute(england.id);
		SubversionOrderResult result = (SubversionOrderResult)lastStep.result;
		Assert.Equal(0u, armies(8));
		Assert.True(result.succeed);
		// The last step removes the last army, which counts as success and marks the region
		// subverted; three steps are charged in all.
		Assert.Equal(1u, result.unitLifePointsRemoved);
		Assert.True(region(8).subverted);
		Assert.Equal(3000ul - 3 * PreferencesManager.subversionAmountStep, nation(england).treasury);
	}

	[Fact]
	public void ordersRefuseAWrongRegionOrPlayerAShortTreasuryOrNoMoveLeftAndChargeNothing()
	{
		// The same invalid id stands for both a region and a player.
		RegionId noRegion = TallenorId.noID;
		PlayerId noPlayer = TallenorId.noID;
		PlayerId id = england.id;
		Assert.Throws<UnvalidRegionException>(() => new BuildOrder(id, noRegion, UnitType.Army, 1));
		Assert.Throws<UnvalidRegionException>(() => new MoveOrder(id, 1u, noRegion, 1, 0));
		Assert.Throws<UnvalidRegionException>(() => new FortifyOrder(id, noRegion));
		Assert.Throws<UnvalidRegionException>(() => new EconomicHelpOrder(id, noRegion, PreferencesManager.economicHelpLoanStep));
		Assert.Throws<UnvalidRegionException>(() => new SpyOrder(id, noRegion, 1850));
		Assert.Throws<UnvalidRegionException>(() => new SubversionOrder(id, noRegion, PreferencesManager.subversionAmountStep));

		Assert.Throws<UnvalidPlayerException>(() => new BuildOrder(noPlayer, 1u, UnitType.Army, 1));
		Assert.Throws<UnvalidPlayerException>(() => new MoveOrder(noPlayer, 1u, 0u, 1, 0));
		Assert.Throws<UnvalidPlayerException>(() => new FortifyOrder(noPlayer, 0u));
		Assert.Throws<UnvalidPlayerException>(() => new EconomicHelpOrder(noPlayer, 3u, PreferencesManager.economicHelpLoanStep));
		Assert.Throws<UnvalidPlayerException>(() => new SpyOrder(noPlayer, 7u, 1850));
		Assert.Throws<UnvalidPlayerException>(() => new SubversionOrder(noPlayer, 8u, PreferencesManager.subversionAmountStep));

		// 99 is one short of a single army at 100 and below every other order's cost; the refused
		// orders take nothing from it.
		nation(england).treasury = 99;
		Assert.Throws<NotEnoughTreasuryException>(() => new BuildOrder(id, 1u, UnitType.Army, 1));
		Assert.Throws<NotEnoughTreasuryException>(() => new FortifyOrder(id, 0u));
		Assert.Throws<NotEnoughTreasuryException>(() => new EconomicHelpOrder(id, 3u, PreferencesManager.economicHelpLoanStep));
		Assert.Throws<NotEnoughTreasuryException>(() => new SpyOrder(id, 8u, 1850));
		Assert.Throws<NotEnoughTreasuryException>(() => new SubversionOrder(id, 8u, PreferencesManager.subversionAmountStep));
		Assert.Equal(99ul, nation(england).treasury);

		// Moves cost no treasury, so they still pass at 99, and three of them use up the turn's
		// army moves.
		for (int i = 0; i < 3; i++)
			new MoveOrder(id, 1u, 0u, 1, 0);
		Assert.Throws<NoMouvementLeftException>(() => new MoveOrder(id, 1u, 0u, 1, 0));
		// 8 - 3 = 5: the refused fourth move took no army.
		Assert.Equal(5u, armies(1));
	}
}
