// Tests of the game scene's map as the host program joins it: region clicks, the commands they allow,
// the move targeting, the move window and its arrow, and the anchor views that follow their regions.
using UnityEngine;
using Xunit;
using static TestGame;

public class MapTests
{
	static GameController game { get { return GameController.Instance; } }

	static Region region(string name)
	{
		return game.regions.regionWithName(name, true);
	}

	static RegionView viewOf(Region region)
	{
		return game.regions.viewForRegion(region)[0];
	}

	[Fact]
	public void aClickInARegionSelectsItAndShowsTheCommandsAllowedThere()
	{
		GameScene scene = newGame();
		Region kingsport = region("Kingsport");

		clickOn(kingsport);
		Assert.Same(kingsport, game.regions.currentSelected);
		Assert.True(kingsport.selected);
		Assert.False(scene.commands.hidden);
		Assert.True(scene.commands.commandMoveEnabled());
		Assert.True(scene.commands.commandInfosEnabled());
		// the scenario allows the advanced commands from the first turn: a build in this supply
		// centre, no fortification since it is fortified already
		Assert.True(scene.commands.build.gameObject.activeSelf);
		Assert.False(scene.commands.fortify.gameObject.activeSelf);
		Assert.Equal(kingsport.name, scene.gameHUD.regionInfos.regionName.text);

		// another nation's region: its infos, no move
		Region hafenmark = region("Hafenmark");
		clickOn(hafenmark);
		Assert.Same(hafenmark, game.regions.currentSelected);
		Assert.False(kingsport.selected);
		Assert.True(scene.commands.commandInfosEnabled());
		Assert.False(scene.commands.move.gameObject.activeSelf);
	}

	/// <summary>
	/// The second click opens the move window (after its help alert), whose Validate queues the order
	/// and draws its arrow from the origin to the destination.
	/// </summary>
	[Fact]
	public void aMoveCommandThenAClickOnANeighbourOpensTheMoveWindowWhoseOrderDrawsItsArrow()
	{
		GameScene scene = newGame();
		Region kingsport = region("Kingsport");
		Region ashdale = region("Ashdale");
		clickOn(kingsport);

		click("Move");
		Assert.True(scene.map.highlighted);
		Assert.True(ashdale.highlighted);
		Assert.False(game.allowUserInteraction);

		clickOn(ashdale);
		Assert.False(scene.map.highlighted);
		Assert.False(ashdale.highlighted);
		Assert.True(game.allowUserInteraction);

		// the window names both regions; 3 of Kingsport's 8 army life points
		click("OK");
		Assert.Equal(kingsport.name, find("OriginName").GetComponent<UILabel>().text);
		Assert.Equal(ashdale.name, find("DestinationName").GetComponent<UILabel>().text);
		slide("ArmySlider", 3f / 8f);
		click("Validate");
		Assert.Null(find(SceneUtil.guiMoveForces));

		Player player = game.players.current;
		MoveOrder order = Assert.IsType<MoveOrder>(Assert.Single(game.orders.ordersForPlayer(player.id)));
		Assert.Equal(3u, order.movedArmyUnitLifePoints);
		Assert.Equal(ashdale.id, order.regionDestinationId);
		Assert.Equal(5u, kingsport.unitIdForType(UnitType.Army).toUnit().lifePoints);
		Assert.Same(kingsport, game.regions.currentSelected);
		// the origin's connection carries the order, as a loaded save has it, and its view draws the arrow
		Assert.Equal(ashdale.id, kingsport.connectionForOrderId(order.id).idRegion);
		GroundMoveView move = Assert.Single(viewOf(kingsport).GetComponentsInChildren<GroundMoveView>());
		Assert.True(move.gameObject.activeInHierarchy);
		Assert.Equal(new[] { order.id }, move.ordersId);
		MoveArrow arrow = move.moveOrderArrowView.moveArrow;
		Assert.NotNull(arrow);
		// from the origin's fortification to the destination's, each end short of it by the spacing
		Vector3 from = (Vector2)viewOf(kingsport).fortified.transform.position;
		Vector3 to = (Vector2)viewOf(ashdale).fortified.transform.position;
		Assert.Equal(PreferencesManager.moveArrowSpacing, Vector3.Distance((Vector2)arrow.start, from), 1);
		Assert.Equal(PreferencesManager.moveArrowSpacing, Vector3.Distance((Vector2)arrow.end, to), 1);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void aRegionsFortificationIconFollowsItsFortifiedStateWhenTheMapUpdatesItsAnchors()
	{
		GameScene scene = newGame();
		Region northmarch = region("Northmarch");
		RegionAnchorView fortification = viewOf(northmarch).fortified;
		Assert.False(fortification.gameObject.activeSelf);

		northmarch.fortified = true;
		scene.map.updateRegionsAnchors();
		Assert.True(fortification.gameObject.activeSelf);

		northmarch.fortified = false;
		scene.map.updateRegionsAnchors();
		Assert.False(fortification.gameObject.activeSelf);
	}

	[Fact]
	public void aClickOutsideEveryRegionOrOnASeaZoneSelectsNothingAndHidesTheCommands()
	{
		GameScene scene = newGame();
		Region kingsport = region("Kingsport");
		Region strait = region("Northern_Strait");
		Assert.Null(scene.map.getRegionViewTouched(new Vector2(100f, 100f)));
		// a sea zone is touched nowhere, not even on its port
		Assert.Null(scene.map.getRegionViewTouched(new Vector2(strait.position.x, strait.position.y)));

		foreach (Vector2 point in new[] { new Vector2(100f, 100f), new Vector2(strait.position.x, strait.position.y) })
		{
			clickOn(kingsport);
			Assert.True(clickAt(point.x, point.y));
			Assert.Null(game.regions.currentSelected);
			Assert.False(kingsport.selected);
			Assert.True(scene.commands.hidden);
			Assert.False(scene.commands.commandInfosEnabled());
		}
	}

	[Fact]
	public void aDoubleClickCentresTheMapOnTheRegionAndLaterClicksFollowTheCamera()
	{
		GameScene scene = newGame();
		Region hafenmark = region("Hafenmark");
		UICamera.lastEventPosition = new Vector2(hafenmark.position.x + 100f, hafenmark.position.y + 50f);
		UICamera.Notify(scene.map.gameObject, "OnDoubleClick", null);

		// the screen's centre now shows the region
		Assert.True(clickAt(Screen.width / 2f, Screen.height / 2f));
		Assert.Same(hafenmark, game.regions.currentSelected);
	}

	[Fact]
	public void whileAMoveWaitsForItsDestinationOnlyAHighlightedRegionTakesTheClickAndEscapeCancels()
	{
		GameScene scene = newGame();
		Region kingsport = region("Kingsport");
		clickOn(kingsport);
		click("Move");
		int loads = Application.loadRequests.Count;

		// the origin itself, a region out of reach, a point outside every region
		foreach (Region target in new[] { kingsport, region("Kronwald") })
			clickOn(target);
		Assert.True(clickAt(100f, 100f));
		Assert.Equal(loads, Application.loadRequests.Count);
		Assert.True(scene.map.highlighted);
		Assert.Same(kingsport, game.regions.currentSelected);

		Input.PressKey(KeyCode.Escape);
		TestGame.frames(1);
		Assert.False(scene.map.highlighted);
		Assert.False(region("Ashdale").highlighted);
		Assert.True(game.allowUserInteraction);
		Assert.True(scene.commands.commandMoveEnabled());

		// no command waits: a click selects again
		clickOn(region("Ashdale"));
		Assert.Same(region("Ashdale"), game.regions.currentSelected);
		Assert.Equal(loads, Application.loadRequests.Count);
	}

	[Fact]
	public void theFleetsBesideAStraitGiveItsPortTheirFlagAndACounterHidesWithItsLastLifePoint()
	{
		GameScene scene = newGame();
		RegionAnchorSeaPortView port = (RegionAnchorSeaPortView)((SeaRegionView)viewOf(region("Northern_Strait"))).seaPortAnchorView();
		Unit kingsportNavy = region("Kingsport").unitIdForType(UnitType.Navy).toUnit();
		Unit hafenmarkNavy = region("Hafenmark").unitIdForType(UnitType.Navy).toUnit();
		Assert.True(port.gameObject.activeSelf);
		Assert.Equal(ResourceManager.flagNameForNation(region("Kingsport").nationId.toNation()), port.nationFlag.spriteName);

		// the bigger fleet's nation
		kingsportNavy.removeLifePoints(kingsportNavy.lifePoints - 1);
		scene.map.updateRegionsAnchors();
		Assert.Equal(ResourceManager.flagNameForNation(region("Hafenmark").nationId.toNation()), port.nationFlag.spriteName);

		// no major fleet beside it (the third neighbour's nation is minor)
		kingsportNavy.removeLifePoints(kingsportNavy.lifePoints);
		hafenmarkNavy.removeLifePoints(hafenmarkNavy.lifePoints);
		scene.map.updateRegionsAnchors();
		Assert.False(port.gameObject.activeSelf);
		Assert.False(viewOf(region("Kingsport")).navy.gameObject.activeSelf);
		Assert.True(viewOf(region("Kingsport")).army.gameObject.activeSelf);
	}
}
