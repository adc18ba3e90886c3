// The order windows (issue 14) as the host program builds them: each opened from the game scene's
// command on a region found in the running game, its order given by its Validate button, its
// effect seen; and the alert of a treasury short of the order's cost.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class OrderWindowsTests : IDisposable
{
	public void Dispose()
	{
		UICamera.lastEventPosition = Vector2.zero;
	}

	static GameController game { get { return GameController.Instance; } }

	static Player human { get { return game.players.current; } }

	static Nation nation { get { return human.nationId.toNation(); } }

	static void slide(string name, float value)
	{
		find(name).GetComponent<UISlider>().value = value;
		TestGame.frames(2);
	}

	// A click on the map a little off the region's centre, where its zone lies.
	static void clickOn(GameScene scene, Region region)
	{
		UICamera.lastEventPosition = new Vector2(region.position.x + 100f, region.position.y + 50f);
		Input.mousePosition = new Vector3(region.position.x + 100f, region.position.y + 50f, 0f);
		Input.SetMouseButton(0);
		Assert.True(UICamera.Click(scene.map.gameObject));
		TestGame.frames(30);
	}

	// The region's command, then the window's help alert, shown the first time on a new profile.
	static void command(GameScene scene, Region region, string name)
	{
		clickOn(scene, region);
		Assert.Same(region, game.regions.currentSelected);
		click(name);
		click("OK");
	}

	static Region minorRegion()
	{
		return game.regions.list.First(r => r is GroundRegion && r.playable && r.nationId.valid() && r.nationId.toNation().isMinor);
	}

	static T lastResult<T>(int turn) where T : OrderResult
	{
		int count = StatisticsManager.Instance.orderResultCount(turn, human.id);
		return Assert.IsType<T>(StatisticsManager.Instance.orderResultAtIndex(turn, human.id, count - 1));
	}

	[Fact]
	public void theMoveWindowQueuesTheMoveThatRunsAtTheEndOfTheTurn()
	{
		GameScene scene = newGame();
		Player player = human;
		// a region of the player's with an army, next to another of his
		Region origin = null, destination = null;
		foreach (Region r in game.regions.list.Where(r => r is GroundRegion && r.nationId == player.nationId && r.unitLifePointsForType(UnitType.Army) > PreferencesManager.groundRegionsMinArmyAllowedInLifePoints + 1))
		{
			RegionConnection next = r.connectionsForType(RegionConnectionType.AdjacentGround)?.FirstOrDefault(c => c.idRegion.toRegion().nationId == player.nationId);
			if (next != null)
			{
				origin = r;
				destination = next.idRegion.toRegion();
				break;
			}
		}
		Assert.NotNull(origin);
		uint originArmy = origin.unitLifePointsForType(UnitType.Army);
		uint movable = originArmy - PreferencesManager.groundRegionsMinArmyAllowedInLifePoints;

		// Move lights the regions within reach; the destination's click opens the window (and its help)
		clickOn(scene, origin);
		click("Move");
		clickOn(scene, destination);
		click("OK");
		Assert.Equal(origin.name, find("OriginName").GetComponent<UILabel>().text);
		Assert.Equal(destination.name, find("DestinationName").GetComponent<UILabel>().text);
		slide("ArmySlider", 1.5f / movable);
		click("Validate");

		MoveOrder order = Assert.IsType<MoveOrder>(Assert.Single(game.orders.ordersForPlayer(player.id)));
		Assert.Equal(1u, order.movedArmyUnitLifePoints);
		Assert.Equal(destination.id, order.regionDestinationId);
		Assert.Equal(originArmy - 1, origin.unitLifePointsForType(UnitType.Army));
		// the map's arrow from the origin, as a loaded save has it
		Assert.Equal(destination.id, origin.connectionForOrderId(order.id).idRegion);
		Assert.Same(origin, game.regions.currentSelected);
		Assert.Null(find(SceneUtil.guiMoveForces));

		click("EndTurn");
		click("OK");
		for (int frame = 0; !(order.done && human == player && player.playing); frame++)
		{
			Assert.True(frame < 3000, "the game stopped moving");
			InfoBox box = scene.infoBox;
			if (box.isVisible)
				UICamera.Click(box.gameObject);
			TestGame.frames(1);
		}
		MoveOrderResult result = lastResult<MoveOrderResult>(game.scenario.current.turnCount - 1);
		Assert.Equal(OrderType.Move, result.orderType);
		Assert.Equal(destination.id, result.destinationRegion);
		Assert.Equal(1u, result.movedArmyUnitLifePoints);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void theSpyWindowSpiesOnAForeignRegionForItsCost()
	{
		GameScene scene = newGame();
		Region region = minorRegion();
		ulong treasury = nation.treasury;

		command(scene, region, "Spy");
		Assert.Equal(LocalizeManager.formatLocalDevise(PreferencesManager.spyUnfortifiedRegionCost), find("Cost").GetComponent<UILabel>().text);
		click("Validate");

		Assert.Null(find(SceneUtil.guiSpy));
		Assert.True(region.spied);
		Assert.True(human.spiedOnYear(region.id, game.scenario.year));
		Assert.Equal(treasury - PreferencesManager.spyUnfortifiedRegionCost, nation.treasury);
		Assert.Equal(region.id, lastResult<SpyOrderResult>(game.scenario.turnCount).destinationRegion);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void theFortifyWindowFortifiesTheSelectedRegion()
	{
		GameScene scene = newGame();
		Region region = game.regions.list.First(r => r is GroundRegion && r.nationId == human.nationId && !r.fortified);
		ulong treasury = nation.treasury;

		command(scene, region, "Fortify");
		click("Validate");

		Assert.True(region.fortified);
		Assert.Equal(treasury - PreferencesManager.fortifyAmount, nation.treasury);
		Assert.Equal(region.id, lastResult<FortifyOrderResult>(game.scenario.turnCount).destinationRegion);
		// the region's commands are offered again, fortify no more
		Assert.False(scene.commands.fortify.gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void theEconomicHelpWindowGivesTheChosenAmountToAMinorNationsRegion()
	{
		GameScene scene = newGame();
		Region region = minorRegion();
		ulong treasury = nation.treasury;
		uint army = region.unitLifePointsForType(UnitType.Army);

		command(scene, region, "EcoHelp");
		slide("AmountSlider", 0.5f);
		ulong amount = (ulong)Mathf.Floor(treasury / PreferencesManager.economicHelpLoanStep * 0.5f) * PreferencesManager.economicHelpLoanStep;
		Assert.Equal(LocalizeManager.formatLocalDevise(amount), find("Amount").GetComponent<UILabel>().text);
		click("Validate");

		Assert.Equal(treasury - amount, nation.treasury);
		Assert.True(region.ecoHelped);
		// the minor nation raises troops with it
		Assert.True(region.unitLifePointsForType(UnitType.Army) > army);
		Assert.Equal(amount, lastResult<EconomicHelpOrderResult>(game.scenario.turnCount).treasuryCost);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void theSubversionWindowSpendsWholeStepsOnTheRegionsArmyAndShowsTheResult()
	{
		GameScene scene = newGame();
		Region region = minorRegion();
		ulong treasury = nation.treasury;
		uint army = region.unitLifePointsForType(UnitType.Army);

		command(scene, region, "Subversion");
		slide("AmountSlider", 1f);
		click("Validate");

		ulong amount = treasury / PreferencesManager.subversionAmountStep * PreferencesManager.subversionAmountStep;
		Assert.Equal(treasury - amount, nation.treasury);
		Assert.True(region.subverted);
		SubversionOrderResult result = lastResult<SubversionOrderResult>(game.scenario.turnCount);
		Assert.Equal(army - region.unitLifePointsForType(UnitType.Army), result.unitLifePointsRemoved);
		Assert.Equal(result.succeed, region.nationId == human.nationId);
		Assert.StartsWith(LocalizeManager.Instance.strFor(result.succeed ? LocalizedStrCode.GUISubversion_RegionSubverted : LocalizedStrCode.GUISubversion_ArmySubverted),
			find("Result").GetComponent<UILabel>().text);
		click("Close");
		Assert.Null(find(SceneUtil.guiSubversion));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void aTreasuryShortOfTheSpysCostGivesTheAlertAndNoOrder()
	{
		GameScene scene = newGame();
		Region region = minorRegion();

		command(scene, region, "Spy");
		nation.treasury = PreferencesManager.spyUnfortifiedRegionCost - 1;
		click("Validate");

		Assert.Equal(LocalizeManager.Instance.strFor(LocalizedStrCode.Alert_SpyNotEnoughTreasury_Title), find("AlertTitle").GetComponent<UILabel>().text);
		click("OK");
		Assert.NotNull(find(SceneUtil.guiSpy));
		Assert.False(region.spied);
		Assert.Equal(PreferencesManager.spyUnfortifiedRegionCost - 1, nation.treasury);
		Assert.Equal(0, StatisticsManager.Instance.orderResultCount(game.scenario.turnCount, human.id));
		Assert.Empty(Engine.exceptions);
	}
}
