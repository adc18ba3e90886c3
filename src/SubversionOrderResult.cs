using System;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Result record for a subversion: the army life points it removed and whether the region was left
/// without an army, which hands it to the subverting nation.
/// </summary>
public class SubversionOrderResult : OrderResult
{
	public SubversionOrderResult()
	{
		// clear() resets the inherited fields too, so the order type must be set after it.
		this.clear();
		this.orderType = OrderType.Subversion;
	}
	public bool succeed{ get; set; }
	public UInt32 unitLifePointsRemoved{ get; set; }

	public override void clear()
	{
		base.clear();
		this.succeed = false;
		this.unitLifePointsRemoved = 0;
	}

	// Serialization
	public override Dictionary<string, System.Object> toDictionary()
	{
		Dictionary<string, System.Object> parser = base.toDictionary();
		parser["succeed"] = this.succeed;
		parser["unitLifePointsRemoved"] = this.unitLifePointsRemoved;
		return parser;
	}
	public override void fromDictionary(Dictionary<string, System.Object> parser)
	{
		if (parser == null)
			return;
		base.fromDictionary(parser);
		this.succeed = ParserUtil.getBooleanFromDict(parser, "succeed", this.succeed);
		this.unitLifePointsRemoved = ParserUtil.getUInt32FromDict(parser, "unitLifePointsRemoved", this.unitLifePointsRemoved);
	}
	public override string log(string info = null)
	{
		var builder = new StringBuilder();
		builder.Append(base.log(info));
		builder.Append("\n" + info + " [" + ToString() + "]" +
                       "\n succeed .............. " + this.succeed +
                       "\n unitLifePointsRemoved  " + this.unitLifePointsRemoved);
		return builder.ToString();
	}
}
