/*
 * Base class for player orders. It holds the id, the destination region, the enabled, done and
 * canceled flags, the type and an attached result. Subclasses override execute, cancel, log and
 * the dictionary methods.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class Order
{
	public Order()
	{
		this.id = OrderId.lastId();
		this.enabled = true;
		this.done = false;
		this.canceled = false;
		this.type = OrderType.Undefined;
		this.result = null;
	}
	/// <summary>
	/// Copies the flags, id and destination and shares the same result object; the type goes back
	/// to Undefined.
	/// </summary>
	public Order(Order order)
	{
		this.id = order.id;
		this.enabled = order.enabled;
		this.done = order.done;
		this.canceled = order.canceled;
		this.regionDestinationId = order.regionDestinationId;
		this.type = OrderType.Undefined;
		this.result = order.result;
	}
	public bool done{ get; protected set; }

	public OrderId id{ get; protected set; }

	public OrderType type{ get; protected set; }

	public OrderResult result{ get; set; }

	public bool enabled{ get; set; }

	public bool canceled{ get; protected set; }

	public RegionId regionDestinationId{ get; protected set; }

	public virtual void execute(PlayerId playerId)
	{
	}

	public virtual void cancel(PlayerId playerId)
	{
		// Canceling also marks the order done, so canBeExecuted returns false afterwards.
		this.canceled = true;
		this.done = true;
	}

	public bool canBeExecuted()
	{
		return this.enabled && !this.done && !this.canceled;
	}

	// SERIALIZABLE
	public virtual Dictionary<string, System.Object> toDictionary()
	{
		Dictionary<string, System.Object> parser = new Dictionary<string, System.Object>();
		// Only values that differ from fromDictionary's defaults are written; those defaults are
		// enabled true, done true and canceled false. A done, enabled, uncanceled order therefore
		// stores only its id, destination and type.
		if (!this.enabled)
			parser["enabled"] = this.enabled;
		if (!this.done)
			parser["done"] = this.done;
		if (this.canceled)
			parser["canceled"] = this.canceled;
		if (this.id != TallenorId.noID)
			parser["id"] = this.id.value;
		if (this.regionDestinationId != TallenorId.noID)
			parser["regionDestinationId"] = this.regionDestinationId.value;
		// The type is stored by name and read back with str2OrderType.
		parser["type"] = this.type.ToString();
		return parser;
	}
	public virtual bool fromDictionary(Dictionary<string, System.Object> parser)
	{
		if (parser == null)
			return false;
		this.enabled = ParserUtil.getBooleanFromDict(parser, "enabled", true);
		this.done = ParserUtil.getBooleanFromDict(parser, "done", true);
		this.canceled = ParserUtil.getBooleanFromDict(parser, "canceled", false);
		this.id = ParserUtil.getOrderIdFromDict(parser, "id");
		this.regionDestinationId = ParserUtil.getRegionIdFromDict(parser, "regionDestinationId");
		this.type = LocalTypes.str2OrderType(ParserUtil.getStringFromDict(parser, "type", OrderType.Undefined.ToString()));
		return true;
	}

	public virtual string log(string info = null)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(info + " [Order] ID : " + this.id + ", Destination ID : " + this.regionDestinationId + ", Enabled : " + this.enabled + ", Done : " + this.done);
		return builder.ToString();
	}
}
