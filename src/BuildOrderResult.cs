/*
 * Records what a build order did: the life points and unit type added, on top of the base result
 * fields. It is tagged as a Build result and can be written to and read from a dictionary.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

public class BuildOrderResult : OrderResult
{
	public BuildOrderResult()
	{
		// orderType is assigned after clear(), so the Build tag is the last value written.
		this.clear();
		this.orderType = OrderType.Build;
	}
	public UInt32 nbUnitLifePoints{ get; set; }
	public UnitType type{ get; set; }

	public override void clear()
	{
		base.clear();
		this.nbUnitLifePoints = 0;
		this.type = UnitType.None;
	}

	// Serialization
	public override Dictionary<string, System.Object> toDictionary()
	{
		Dictionary<string, System.Object> parser = base.toDictionary();
		parser["nbUnitLifePoints"] = this.nbUnitLifePoints;
		parser["type"] = LocalTypes.unitType2Int(this.type);
		return parser;
	}
	public override void fromDictionary(Dictionary<string, System.Object> parser)
	{
		if (parser == null)
			return;
		base.fromDictionary(parser);
		// Missing keys fall back to the current values, which after construction are 0 and
		// UnitType.None from clear().
		this.nbUnitLifePoints = ParserUtil.getUInt32FromDict(parser, "nbUnitLifePoints", this.nbUnitLifePoints);
		this.type = LocalTypes.int2UnitType(ParserUtil.getInt32FromDict(parser, "type", LocalTypes.unitType2Int(this.type)));
	}
	public override string log(string info = null)
	{
		var builder = new StringBuilder();
		builder.Append(base.log(info));
		builder.Append("\n+" + info + " [" + ToString() + "]" +
                       "\n nbUnitLifePoints ..... " + this.nbUnitLifePoints +
                       "\n type ................. " + this.type.ToString()
		);
		return builder.ToString();
	}
}
