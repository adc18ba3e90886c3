// Tests of the game scene's map as the host program joins it: region clicks, the commands they allow,
// the move targeting, the move's arrow, and the anchor views that follow their regions.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using static TestGame;

public class MapTests : IDisposable
{
	public void Dispose()
	{
		UICamera.lastEventPosition = Vector2.zero;
	}

	static GameController game { get { return GameController.Instance; } }

	// A click on the map at that screen point (the map's camera shows the point (x, y) of the map there).
	static bool clickAt(GameScene scene, float x, float y)
	{
		UICamera.lastEventPosition = new Vector2(x, y);
		Input.mousePosition = new Vector3(x, y, 0f);
		Input.SetMouseButton(0);
		bool clicked = UICamera.Click(scene.map.gameObject);
		TestGame.frames(2);
		return clicked;
	}

	// A click a little off the region's centre (each zone fans out from its region's position).
	static void clickOn(GameScene scene, Region region)
	{
		Assert.True(clickAt(scene, region.position.x + 100f, region.position.y + 50f));
	}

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

		clickOn(scene, kingsport);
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
		clickOn(scene, hafenmark);
		Assert.Same(hafenmark, game.regions.currentSelected);
		Assert.False(kingsport.selected);
		Assert.True(scene.commands.commandInfosEnabled());
		Assert.False(scene.commands.move.gameObject.activeSelf);
	}

	/// <summary>
	/// The second click opens the move window (after its help alert), whose Validate gives the order
	/// and draws its arrow from the origin.
	/// </summary>
	[Fact]
	public void aMoveCommandThenAClickOnANeighbourOpensTheMoveWindowAndTheOrderDrawsItsArrow()
	{
		GameScene scene = newGame();
		Region kingsport = region("Kingsport");
		Region ashdale = region("Ashdale");
		clickOn(scene, kingsport);

		click("Move");
		Assert.True(scene.map.highlighted);
		Assert.True(ashdale.highlighted);
		Assert.False(game.allowUserInteraction);

		clickOn(scene, ashdale);
		Assert.Contains(SceneUtil.guiMoveForces, Application.loadRequests);
		Assert.False(scene.map.highlighted);
		Assert.False(ashdale.highlighted);
		Assert.True(game.allowUserInteraction);

		// 3 of Kingsport's 8 army life points
		click("OK");
		UnityEngine.Object.FindObjectOfType<GUIMoveForces>().armySlider.value = 3f / 8f;
		click("Validate");

		Player player = game.players.current;
		MoveOrder order = Assert.IsType<MoveOrder>(Assert.Single(game.orders.ordersForPlayer(player.id)));
		Assert.Equal(3u, order.movedArmyUnitLifePoints);
		Assert.Equal(5u, kingsport.unitIdForType(UnitType.Army).toUnit().lifePoints);
		Assert.Same(kingsport, game.regions.currentSelected);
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
			clickOn(scene, kingsport);
			Assert.True(clickAt(scene, point.x, point.y));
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
		Assert.True(clickAt(scene, Screen.width / 2f, Screen.height / 2f));
		Assert.Same(hafenmark, game.regions.currentSelected);
	}

	[Fact]
	public void whileAMoveWaitsForItsDestinationOnlyAHighlightedRegionTakesTheClickAndEscapeCancels()
	{
		GameScene scene = newGame();
		Region kingsport = region("Kingsport");
		clickOn(scene, kingsport);
		click("Move");
		int loads = Application.loadRequests.Count;

		// the origin itself, a region out of reach, a point outside every region
		foreach (Region target in new[] { kingsport, region("Kronwald") })
			clickOn(scene, target);
		Assert.True(clickAt(scene, 100f, 100f));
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
		clickOn(scene, region("Ashdale"));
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
