/*
 * Fortifies a region for a fixed price. The constructor charges PreferencesManager.fortifyAmount
 * at once to the nation holding the region, and records that region and nation as both origin and
 * destination. execute flags the region as fortified, and cancel refunds the price. Only the base
 * Order fields are serialized.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

public class FortifyOrder : Order
{
	public FortifyOrder(PlayerId currentPlayerId, RegionId regionFortified)
	{
		if (!regionFortified.valid())
			throw new UnvalidRegionException("UnvalidRegionException : Region is not valid.");
		if (!currentPlayerId.valid())
			throw new UnvalidPlayerException("UnvalidPlayerException : Player is not valid.");
		Region regionFortifiedVal = regionFortified.toRegion();
		// A region without a valid nation has nobody to charge, so the order is refused.
		if (!regionFortifiedVal.nationId.valid())
			throw new UnvalidNationException("UnvalidNationException : Nation origin is not valid.");
		Nation nation = regionFortifiedVal.nationId.toNation();
		// Same pay-on-creation rule as BuildOrder: the treasury drops only when it holds at least
		// fortifyAmount.
		if (nation.treasury < PreferencesManager.fortifyAmount)
			throw new NotEnoughTreasuryException("NotEnoughTreasuryException : Nation treasury (" + nation.treasury + ") is unsufficient for this order.");
		nation.treasury -= PreferencesManager.fortifyAmount;
		FortifyOrderResult fortifyOrderResult = new FortifyOrderResult();
		fortifyOrderResult.destinationNation = nation.id;
		fortifyOrderResult.destinationRegion = regionFortifiedVal.id;
		fortifyOrderResult.originNation = nation.id;
		fortifyOrderResult.originRegion = regionFortifiedVal.id;
		fortifyOrderResult.treasuryCost = PreferencesManager.fortifyAmount;

		this.regionDestinationId = regionFortified;
		this.type = OrderType.Fortify;
		this.result = fortifyOrderResult;
	}
	/// <summary>
	/// Copies the base fields; a fortify order has none of its own.
	/// </summary>
	public FortifyOrder(Order order)
		:base(order)
	{
	}
	public override void execute(PlayerId playerId)
	{
		if (!this.canBeExecuted())
			return;
		base.execute(playerId);
		Region regionDestVal = this.regionDestinationId.toRegion();
		regionDestVal.fortified = true;
		this.done = true;
		this.result.done = true;
	}
	public override void cancel(PlayerId playerId)
	{
		base.cancel(playerId);
		Region regionDestVal = this.regionDestinationId.toRegion();
		// The refund goes to whichever nation holds the region when cancel runs, since the nation
		// is read afresh rather than stored.
		Nation nation = regionDestVal.nationId.toNation();
		nation.treasury += PreferencesManager.fortifyAmount;
	}

	// SERIALIZABLE
	public override Dictionary<string, System.Object> toDictionary()
	{
		Dictionary<string, System.Object> parser = base.toDictionary();
		return parser;
	}

	public override bool fromDictionary(Dictionary<string, System.Object> parser)
	{
		if (parser == null)
			return false;
		base.fromDictionary(parser);
		return true;
	}
	public override string log(string info = null)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(base.log(info + " [FortifyOrder]"));
		builder.Append(info + " [FortifyOrder]");
		return builder.ToString();
	}
}
