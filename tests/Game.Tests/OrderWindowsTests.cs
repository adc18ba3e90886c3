// The order windows as the host program builds them: each opened from the game scene's
// command on a region found in the running game, its order given by its Validate button, its
// effect seen; and the alert of a treasury short of the order's cost. The move window, opened from
// the map, is in MapTests.
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Its properties read the controller each time, so they follow the game that each test's newGame
/// creates and whichever player is current.
/// </summary>
public class OrderWindowsTests
{
	static GameController game { get { return GameController.Instance; } }

	static Player human { get { return game.players.current; } }

	static Nation nation { get { return human.nationId.toNation(); } }

	// The region's command, then the window's help alert, shown the first time on a new profile.
	static void command(Region region, string name)
	{
		clickOn(region);
		// This is checked so that a click that misses the region fails here rather than later in
		// the window.
		Assert.Same(region, game.regions.currentSelected);
		click(name);
		click("OK");
	}

	static Region minorRegion()
	{
		// Picks the first playable ground region owned by a valid minor nation; First throws if
		// there is none.
		return game.regions.list.First(r => r is GroundRegion && r.playable && r.nationId.valid() && r.nationId.toNation().isMinor);
	}

	static T lastResult<T>(int turn) where T : OrderResult
	{
		// The last result of the turn belongs to the order just validated, and IsType fails if it
		// is of another kind.
		int count = StatisticsManager.Instance.orderResultCount(turn, human.id);
		return Assert.IsType<T>(StatisticsManager.Instance.orderResultAtIndex(turn, human.id, count - 1));
	}

	[Fact]
	public void theSpyWindowSpiesOnAForeignRegionForItsCost()
	{
		newGame();
		Region region = minorRegion();
		ulong treasury = nation.treasury;

		command(region, "Spy");
		Assert.Equal(LocalizeManager.formatLocalDevise(PreferencesManager.spyUnfortifiedRegionCost), find("Cost").GetComponent<UILabel>().text);
		click("Validate");

		Assert.Null(find(SceneUtil.guiSpy));
		Assert.True(region.spied);
		// Spying also records the year on the player, not only the flag on the region.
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

		command(region, "Fortify");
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
		newGame();
		Region region = minorRegion();
		ulong treasury = nation.treasury;
		uint army = region.unitLifePointsForType(UnitType.Army);

		command(region, "EcoHelp");
		slide("AmountSlider", 0.5f);
		// Integer division counts the whole steps, half of them are taken and floored, then
		// multiplied back; with a treasury of 3000 and a step of 100, 30 × 0.5 gives 15 steps, so
		// 1500.
		ulong amount = (ulong)Mathf.Floor(treasury / PreferencesManager.economicHelpLoanStep * 0.5f) * PreferencesManager.economicHelpLoanStep;
		Assert.Equal(LocalizeManager.formatLocalDevise(amount), find("Amount").GetComponent<UILabel>().text);
		click("Validate");

		Assert.Equal(treasury - amount, nation.treasury);
		Assert.True(region.ecoHelped);
		// the minor nation raises troops with it
		Assert.True(region.unitLifePointsForType(UnitType.Army) > army);
		Assert.Equal(amount, lastResult<EconomicHelpOrderResult>(game.scenario.turnCount).treasuryCost);

		// a second region helped in the same turn: the first one's infos show only its own help
		Region other = game.regions.list.Last(r => r is GroundRegion && r.playable && r.nationId.valid() && r.nationId.toNation().isMinor);
		clickOn(other);
		// The command helper is not used here because the help alert appears only the first time
		// the window opens.
		click("EcoHelp");
		slide("AmountSlider", 0.5f);
		click("Validate");
		Assert.True(other.ecoHelped);
		command(region, "Infos");
		// The first region's infos must show only its own amount, not the sum of both helps.
		Assert.Equal(string.Format(str(LocalizedStrCode.GUIRegionInfos_EconomicHelpCashAmount), LocalizeManager.formatLocalDevise(amount)), find("EcoHelpCash").GetComponent<UILabel>().text);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void theSubversionWindowSpendsWholeStepsOnTheRegionsArmyAndShowsTheResult()
	{
		newGame();
		Region region = minorRegion();
		ulong treasury = nation.treasury;
		uint army = region.unitLifePointsForType(UnitType.Army);

		command(region, "Subversion");
		slide("AmountSlider", 1f);
		click("Validate");

		// A full slider spends only whole steps; with 3050 and a step of 100, 3000 is spent and 50
		// is kept.
		ulong amount = treasury / PreferencesManager.subversionAmountStep * PreferencesManager.subversionAmountStep;
		Assert.Equal(treasury - amount, nation.treasury);
		Assert.True(region.subverted);
		SubversionOrderResult result = lastResult<SubversionOrderResult>(game.scenario.turnCount);
		Assert.Equal(army - region.unitLifePointsForType(UnitType.Army), result.unitLifePointsRemoved);
		// The subversion succeeds exactly when the region changes hands to the human's nation.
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
		newGame();
		Region region = minorRegion();

		command(region, "Spy");
		// The treasury is lowered after the window opens, to one below the cost, so Validate must
		// refuse.
		nation.treasury = PreferencesManager.spyUnfortifiedRegionCost - 1;
		click("Validate");

		Assert.Equal(LocalizeManager.Instance.strFor(LocalizedStrCode.Alert_SpyNotEnoughTreasury_Title), find("AlertTitle").GetComponent<UILabel>().text);
		click("OK");
		Assert.NotNull(find(SceneUtil.guiSpy));
		Assert.False(region.spied);
		Assert.Equal(PreferencesManager.spyUnfortifiedRegionCost - 1, nation.treasury);
		// No order result may be recorded for the refused spy order.
		Assert.Equal(0, StatisticsManager.Instance.orderResultCount(game.scenario.turnCount, human.id));
		Assert.Empty(Engine.exceptions);
	}
}
