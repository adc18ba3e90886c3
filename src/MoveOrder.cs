/*
 * Moves army and navy life points from one region to another, or sends them into battle when the
 * destination belongs to another nation. The constructor takes the life points out of the origin
 * units and spends one of the player's movements at once. execute records the destination's life
 * points in a fresh MoveOrderResult. It then adds the moved points to the destination's units, or
 * puts them in an offense group on its battlefield. cancel returns both the points and the
 * movement. round is set from outside and goes into both the result and the offense group.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;
using System.Linq;

public class MoveOrder : Order
{
	public MoveOrder(PlayerId playerId, RegionId fromRegionId, RegionId toRegionId, UInt32 movedArmyUnitLifePoints, UInt32 movedNavyUnitLifePoints)
	{
		if (!fromRegionId.valid())
			throw new UnvalidRegionException("UnvalidRegionException : Origin Region is not valid.");
		if (!toRegionId.valid())
			throw new UnvalidRegionException("UnvalidRegionException : Destination Region is not valid.");
		// Origin and destination are checked before the player; a player id that resolves to null
		// throws UnvalidPlayerException.
		Player player = playerId.toPlayer();
		if (player == null)
			throw new UnvalidPlayerException("UnvalidPlayerException : Player is not valid.");
		// Check movements (before any life point leaves the origin)
		if (player.orderCountLeft(UnitType.Army) == 0)
		{
			throw new NoMouvementLeftException("NoMouvementLeftException : No enough mouvement left.");
		}
		Unit unit = null;
		Region regionOriginVal = fromRegionId.toRegion();
		UnitId unitId = TallenorId.noID;
		// A zero amount skips that type entirely, so the origin does not need a unit of it.
		if (movedArmyUnitLifePoints > 0)
		{
			unitId = regionOriginVal.unitIdForType(UnitType.Army);
			unit = unitId.valid() ? unitId.toUnit() : null;
			// A missing unit throws UnvalidRegionException, with a unit message in its text.
			if (unit == null)
				throw new UnvalidRegionException("UnvalidUnitException : Unit Army to move is not valid.");
			// Life points leave the origin now, at creation; neither execute path removes them
			// again.
			unit.removeLifePoints(movedArmyUnitLifePoints);
		}
		if (movedNavyUnitLifePoints > 0)
		{
			unitId = regionOriginVal.unitIdForType(UnitType.Navy);
			unit = unitId.valid() ? unitId.toUnit() : null;
			if (unit == null)
				throw new UnvalidRegionException("UnvalidUnitException : Unit Navy to move is not valid.");
			unit.removeLifePoints(movedNavyUnitLifePoints);
		}
		// One movement is counted for the player even when only navy moves.
		if (!playerId.toPlayer().orderAdd(UnitType.Army))
			throw new NoMouvementLeftException("NoMouvementLeftException : No enough mouvement left.");
		this.regionDestinationId = toRegionId;
		this.regionOriginId = fromRegionId;
		this.nationOriginId = regionOriginVal.nationId;
		this.movedArmyUnitLifePoints = movedArmyUnitLifePoints;
		this.movedNavyUnitLifePoints = movedNavyUnitLifePoints;
		// Move when the destination's nation equals the origin's, Attack otherwise; execute
		// decides again using ownership at that time.
		this.type = this.nationOriginId == toRegionId.toRegion().nationId ? OrderType.Move : OrderType.Attack;
	}
	/// <summary>
	/// Copies the base fields; origin, moved life points and round keep their defaults.
	/// </summary>
	public MoveOrder(Order order)
		:base(order)
	{
	}

	public RegionId regionOriginId{ get; protected set; }
	public NationId nationOriginId{ get; protected set; }
	public UInt32 movedArmyUnitLifePoints{ get; protected set; }
	public UInt32 movedNavyUnitLifePoints{ get; protected set; }
	/// <summary>
	/// The offense round the order runs in; within this class only fromDictionary sets it.
	/// </summary>
	public int round{ get; set; }

	public override void execute(PlayerId playerId)
	{
		// DEBUG
		Debugger.Log("ORDER ID = "+this.id+" / PLAYER = "+playerId+" / ORDER DONE = "+this.done.ToString());
		base.execute(playerId);
		Region regionDestinationVal = this.regionDestinationId.toRegion();
		// Each execute builds a fresh result and replaces any earlier one, including one restored
		// by fromDictionary.
		MoveOrderResult result = new MoveOrderResult();
		result.originRegion = this.regionOriginId;
		result.destinationRegion = this.regionDestinationId;
		result.originNation = this.nationOriginId;
		result.destinationNation = regionDestinationVal.nationId;
		result.executionRound = this.round;
		result.movedNavyUnitLifePoints = this.movedNavyUnitLifePoints;
		result.movedArmyUnitLifePoints = this.movedArmyUnitLifePoints;
		// The destination's life points are read before any moved point is added, so the result
		// shows the state before the move.
		result.initialDestRegionArmyUnitLifePoints = regionDestinationVal.unitLifePointsForType(UnitType.Army);
		result.initialDestRegionNavyUnitLifePoints = regionDestinationVal.unitLifePointsForType(UnitType.Navy);
		this.result = result;
		// Example: an order from nation A into a region now held by B becomes an Attack even if it
		// was created as a Move.
		if (this.nationOriginId == regionDestinationVal.nationId)
		{
			this.type = result.orderType = OrderType.Move;
			this.executeMoveOrder(playerId);
		}
		else
		{
			this.type = result.orderType = OrderType.Attack;
			this.executeAttackOrder(playerId);
		}
	}
	public override void cancel(PlayerId playerId)
	{
		base.cancel(playerId);
		// Canceling
		Region regionOriginVal = regionOriginId.toRegion();
		if (movedArmyUnitLifePoints > 0 && regionOriginVal.unitIdForType(UnitType.Army).valid())
			regionOriginVal.unitIdForType(UnitType.Army).toUnit().addLifePoints(movedArmyUnitLifePoints);
		if (movedNavyUnitLifePoints > 0 && regionOriginVal.unitIdForType(UnitType.Navy).valid())
			regionOriginVal.unitIdForType(UnitType.Navy).toUnit().addLifePoints(movedNavyUnitLifePoints);
		// Gives back the one movement the constructor spent with orderAdd.
		playerId.toPlayer().orderRemove(UnitType.Army);
		if (this.result != null)
		{
			this.result.canceled = true;
			this.result.done = this.done;
		}
	}

	protected void executeMoveOrder(PlayerId playerId)
	{
		Region regionDestinationVal = this.regionDestinationId.toRegion();
		// Life points join the destination's unit of that type; where there is none, a new unit
		// of the region's nation holds them.
		if (this.movedArmyUnitLifePoints > 0 && regionDestinationVal.unitIdForType(UnitType.Army).valid())
			regionDestinationVal.unitIdForType(UnitType.Army).toUnit().addLifePoints(movedArmyUnitLifePoints);
		else if (this.movedArmyUnitLifePoints > 0)
			regionDestinationVal.addUnit(MonoSingleton<GameController>.Instance.units.addUnit<Army>(movedArmyUnitLifePoints, regionDestinationVal.nationId), false);
		if (this.movedNavyUnitLifePoints > 0 && regionDestinationVal.unitIdForType(UnitType.Navy).valid())
			regionDestinationVal.unitIdForType(UnitType.Navy).toUnit().addLifePoints(movedNavyUnitLifePoints);
		else if (this.movedNavyUnitLifePoints > 0)
			regionDestinationVal.addUnit(MonoSingleton<GameController>.Instance.units.addUnit<Navy>(movedNavyUnitLifePoints, regionDestinationVal.nationId), false);
		this.result.done = this.done = true;
	}
	protected void executeAttackOrder(PlayerId playerId)
	{
		Region regionDestinationVal = this.regionDestinationId.toRegion();
		Region regionOriginVal = this.regionOriginId.toRegion();
		//Create OffenseGroup
		UnitId armyUnitId = regionOriginVal.unitIdForType(UnitType.Army);
		UnitId navyUnitId = regionOriginVal.unitIdForType(UnitType.Navy);
		Navy navyUnit = null;
		Army armyUnit = null;
		// The attacking units are new Navy and Army objects built from the origin units, each set
		// to the moved life points rather than the origin unit's total.
		if (this.movedNavyUnitLifePoints > 0 && navyUnitId.valid())
		{
			navyUnit = new Navy(navyUnitId.toUnit());
			navyUnit.setLifePoints(this.movedNavyUnitLifePoints);
		}
		if (this.movedArmyUnitLifePoints > 0 && armyUnitId.valid())
		{
			armyUnit = new Army(armyUnitId.toUnit());
			armyUnit.setLifePoints(this.movedArmyUnitLifePoints);
			// When both types move, the navy carries the army through the origin army's id.
			if (navyUnit != null)
				navyUnit.addUnit(armyUnitId);
		}
		List<Unit> groupListUnit = new List<Unit>();
		groupListUnit.Add(armyUnit);
		if (navyUnit != null)
			groupListUnit.Add(navyUnit);
		UnitOffenseGroup offensiveGroup = new UnitOffenseGroup(round, groupListUnit.ToArray(), this.regionOriginId);
		// Create battlefield
		if (regionDestinationVal.battlefield == null)
			regionDestinationVal.createBattlefield();
		regionDestinationVal.battlefield.addBattlefieldGroupUnit(playerId, offensiveGroup);
		this.result.done = this.done = true;
	}

	// SERIALIZABLE
	public override Dictionary<string, System.Object> toDictionary()
	{
		Dictionary<string, System.Object> parser = base.toDictionary();
		parser["regionOriginId"] = this.regionOriginId.value;
		parser["nationOriginId"] = this.nationOriginId.value;
		parser["movedArmyUnitLifePoints"] = this.movedArmyUnitLifePoints;
		parser["movedNavyUnitLifePoints"] = this.movedNavyUnitLifePoints;
		parser["round"] = this.round;
		// The result is nested as its own dictionary under orderMoveResult.
		if (result != null)
			parser["orderMoveResult"] = this.result.toDictionary();
		return parser;
	}
	public override bool fromDictionary(Dictionary<string, System.Object> parser)
	{
		if (parser == null)
			return false;
		base.fromDictionary(parser);
		this.regionOriginId = ParserUtil.getRegionIdFromDict(parser, "regionOriginId");
		this.nationOriginId = ParserUtil.getNationIdFromDict(parser, "nationOriginId");
		// Missing keys keep the current values; the origin ids are read with no fallback.
		this.movedArmyUnitLifePoints = ParserUtil.getUInt32FromDict(parser, "movedArmyUnitLifePoints", this.movedArmyUnitLifePoints);
		this.movedNavyUnitLifePoints = ParserUtil.getUInt32FromDict(parser, "movedNavyUnitLifePoints", this.movedNavyUnitLifePoints);
		this.round = ParserUtil.getInt32FromDict(parser, "round", this.round);
		if (parser.ContainsKey("orderMoveResult"))
		{
			MoveOrderResult moveOrderResult = new MoveOrderResult();
			// The nested result entry is passed, so the result reads its own keys.
			moveOrderResult.fromDictionary(parser["orderMoveResult"] as Dictionary<string, System.Object>);
			this.result = moveOrderResult;
		}
		return true;
	}

	public override string log(string info = null)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(base.log(info + " [MoveOrder]"));
		builder.Append(", Movements From Region " + this.regionOriginId + " To Region " + this.regionDestinationId + ", " + this.movedArmyUnitLifePoints + "LifePoints of Army and " + this.movedNavyUnitLifePoints + " LifePoints of Navy");
		return builder.ToString();
	}
}
