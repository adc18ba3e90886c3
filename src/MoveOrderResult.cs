/*
 * Records one move or attack: the army and navy life points moved, the life points of each type
 * the destination held before the move, and the round of execution. The two lookup methods pick
 * the army or navy figure by unit type. The dictionary methods write and read these five values on
 * top of the base result fields.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

public class MoveOrderResult : OrderResult
{
	public MoveOrderResult()
	{
		this.clear();
		// Starts tagged Move; MoveOrder.execute changes the tag to Attack when the destination
		// belongs to another nation.
		this.orderType = OrderType.Move;
	}
	public UInt32 movedArmyUnitLifePoints{ get; set; }
	public UInt32 movedNavyUnitLifePoints{ get; set; }
	public UInt32 initialDestRegionNavyUnitLifePoints{ get; set; }
	public UInt32 initialDestRegionArmyUnitLifePoints{ get; set; }
	public int executionRound{ get; set; }

	/// <summary>
	/// Army and Navy map to their fields; every other type, such as None, gives 0.
	/// </summary>
	public UInt32 movedLifePoints(UnitType type)
	{
		switch (type)
		{
			case UnitType.Army:
				return this.movedArmyUnitLifePoints;
			case UnitType.Navy:
				return this.movedNavyUnitLifePoints;
			default:
				break;
		}
		return 0;
	}
	/// <summary>
	/// Same mapping as movedLifePoints, but for the destination's life points captured before the
	/// move.
	/// </summary>
	public UInt32 initialDestRegionUnitLifePoints(UnitType type)
	{
		switch (type)
		{
			case UnitType.Army:
				return this.initialDestRegionArmyUnitLifePoints;
			case UnitType.Navy:
				return this.initialDestRegionNavyUnitLifePoints;
			default:
				break;
		}
		return 0;
	}
	// Serialization
	public override Dictionary<string, System.Object> toDictionary()
	{
		Dictionary<string, System.Object> parser = base.toDictionary();
		parser["movedArmyUnitLifePoints"] = this.movedArmyUnitLifePoints;
		parser["movedNavyUnitLifePoints"] = this.movedNavyUnitLifePoints;
		parser["initialDestRegionArmyUnitLifePoints"] = this.initialDestRegionArmyUnitLifePoints;
		parser["initialDestRegionNavyUnitLifePoints"] = this.initialDestRegionNavyUnitLifePoints;
		parser["executionRound"] = this.executionRound;

		return parser;
	}
	public override void fromDictionary(Dictionary<string, System.Object> parser)
	{
		if (parser == null)
			return;
		base.fromDictionary(parser);
		// Each key falls back to the current value, so a partial dictionary leaves the other
		// fields unchanged.
		this.movedArmyUnitLifePoints = ParserUtil.getUInt32FromDict(parser, "movedArmyUnitLifePoints", this.movedArmyUnitLifePoints);
		this.movedNavyUnitLifePoints = ParserUtil.getUInt32FromDict(parser, "movedNavyUnitLifePoints", this.movedNavyUnitLifePoints);
		this.initialDestRegionArmyUnitLifePoints = ParserUtil.getUInt32FromDict(parser, "initialDestRegionArmyUnitLifePoints", this.initialDestRegionArmyUnitLifePoints);
		this.initialDestRegionNavyUnitLifePoints = ParserUtil.getUInt32FromDict(parser, "initialDestRegionNavyUnitLifePoints", this.initialDestRegionNavyUnitLifePoints);
		this.executionRound = ParserUtil.getInt32FromDict(parser, "executionRound", this.executionRound);
	}


	public override string log(string info = null)
	{
		var builder = new StringBuilder();
		builder.Append(base.log(info));
		builder.Append(info + " [" + ToString() + "]" +
                       "\n movedArmyUnitLifePoints .......................... " + this.movedArmyUnitLifePoints +
                       "\n movedNavyUnitLifePoints .......................... " + this.movedNavyUnitLifePoints +
                       "\n initialDestRegionArmyUnitLifePoints .............. " + this.initialDestRegionArmyUnitLifePoints +
                       "\n initialDestRegionNavyUnitLifePoints .............. " + this.initialDestRegionNavyUnitLifePoints +
                       "\n executionRound ................................... " + this.executionRound);
		return builder.ToString();
	}
}
