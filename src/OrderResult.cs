using System;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// What an order did, kept for the statistics: its type, state, origin and destination, and the
/// treasury it cost. Subclasses add the fields of their order type.
/// </summary>
public class OrderResult
{
	public OrderResult()
	{
		this.clear();
	}
	public bool done{ get; set; }
	public bool canceled{ get; set; }
	public OrderType orderType{ get; set; }
	public RegionId originRegion{ get; set; }
	public RegionId destinationRegion{ get; set; }
	public NationId originNation{ get; set; }
	public NationId destinationNation{ get; set; }
	public UInt32 treasuryCost{ get; set; }

	/// <summary>
	/// Resets every field, the order type included, so subclasses set their type after calling it.
	/// </summary>
	public virtual void clear()
	{
		this.done = false;
		this.canceled = false;
		this.orderType = OrderType.Undefined;
		this.originRegion = (RegionId)TallenorId.noID;
		this.destinationRegion = (RegionId)TallenorId.noID;
		this.originNation = (NationId)TallenorId.noID;
		this.destinationNation = (NationId)TallenorId.noID;
		this.treasuryCost = 0;
	}

	// Serialization
	/// <summary>
	/// The order type is written as an int: the statistics read it back before choosing the
	/// subclass to fill.
	/// </summary>
	public virtual Dictionary<string, System.Object> toDictionary()
	{
		Dictionary<string, System.Object> parser = new Dictionary<string, System.Object>();
		parser["orderType"] = LocalTypes.orderType2Int(this.orderType);
		parser["done"] = this.done;
		parser["canceled"] = this.canceled;
		parser["treasuryCost"] = this.treasuryCost;
		if (this.originRegion.valid())
			parser["originRegion"] = this.originRegion.value;
		if (this.destinationRegion.valid())
			parser["destinationRegion"] = this.destinationRegion.value;
		if (this.originNation.valid())
			parser["originNation"] = this.originNation.value;
		if (this.destinationNation.valid())
			parser["destinationNation"] = this.destinationNation.value;
		return parser;
	}
	/// <summary>
	/// Missing keys keep the value already held.
	/// </summary>
	public virtual void fromDictionary(Dictionary<string, System.Object> parser)
	{
		if (parser == null)
			return;
		this.orderType = LocalTypes.int2OrderType(ParserUtil.getInt32FromDict(parser, "orderType", LocalTypes.orderType2Int(this.orderType)));
		this.done = ParserUtil.getBooleanFromDict(parser, "done", this.done);
		this.canceled = ParserUtil.getBooleanFromDict(parser, "canceled", this.canceled);
		this.treasuryCost = ParserUtil.getUInt32FromDict(parser, "treasuryCost", this.treasuryCost);
		this.originRegion = ParserUtil.getRegionIdFromDict(parser, "originRegion", this.originRegion);
		this.destinationRegion = ParserUtil.getRegionIdFromDict(parser, "destinationRegion", this.destinationRegion);
		this.originNation = ParserUtil.getNationIdFromDict(parser, "originNation", this.originNation);
		this.destinationNation = ParserUtil.getNationIdFromDict(parser, "destinationNation", this.destinationNation);
	}

	public virtual string log(string info = null)
	{
		var builder = new StringBuilder();
		builder.Append(info + " [OrderResult]" +
                       "\n orderType ............ " + this.orderType.ToString() +
                       "\n done ................. " + this.done +
                       "\n canceled ............. " + this.canceled +
                       "\n originRegion ......... " + this.originRegion +
                       "\n destinationRegion .... " + this.destinationRegion +
                       "\n originNation ......... " + this.originNation +
                       "\n destinationNation .... " + this.destinationNation +
                       "\n treasuryCost ......... " + this.treasuryCost);
		return builder.ToString();
	}
}
