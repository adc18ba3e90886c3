/*
 * Takes a subversion order's cost from the ordering nation's treasury when the order is created.
 * On execution it turns that amount into army life points removed from the target region. The
 * constructor checks region, player, nation and funds before touching the treasury, so a thrown
 * exception leaves the treasury as it was, and cancel pays the amount back. The outcome goes into
 * the SubversionOrderResult made at construction, and amount and removed points are saved with the
 * order.
 */
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Order that pays an amount to turn a region's army: each subversion amount step removes a fixed
/// number of army life points. The order succeeds when the region is left without an army; handing
/// the region over is then up to the caller.
/// </summary>
public class SubversionOrder : Order
{
	public SubversionOrder(PlayerId playerId, RegionId regionSubverted, UInt32 amount)
	{
		if (!regionSubverted.valid())
			throw new UnvalidRegionException("UnvalidRegionException : Region is not valid.");
		if (!playerId.valid())
			throw new UnvalidPlayerException("UnvalidPlayerException : Player is not valid.");
		else if (!playerId.toPlayer().nationId.valid())
			throw new UnvalidNationException("UnvalidNationException : Nation origin is not valid.");
		Nation nation = playerId.toPlayer().nationId.toNation();
		if (nation.treasury < amount)
			throw new NotEnoughTreasuryException("NotEnoughTreasuryException : Nation treasury (" + nation.treasury + ") is unsufficient for this order.");
		// Paid up front: a treasury of 500 and an amount of 300 leave 200 at once, before the
		// order runs.
		nation.treasury -= amount;
		Region regionSubvertedVal = regionSubverted.toRegion();
		SubversionOrderResult orderResult = new SubversionOrderResult();
		orderResult.destinationNation = regionSubvertedVal.nationId;
		orderResult.destinationRegion = regionSubvertedVal.id;
		orderResult.originNation = nation.id;
		orderResult.treasuryCost = amount;

		this.regionDestinationId = regionSubverted;
		this.amount = amount;
		this.type = OrderType.Subversion;
		this.result = orderResult;
	}
	public SubversionOrder(Order order)
		:base(order)
	{
	}
	public UInt32 amount{ get; protected set; }
	public UInt32 unitLifePointsRemoved{ get; protected set; }

	public override void execute(PlayerId playerId)
	{
		if (!this.canBeExecuted())
			return;
		base.execute(playerId);
		Region regionDestVal = this.regionDestinationId.toRegion();
		if (regionDestVal == null)
			return;
		// Whole steps only: 250 with a step of 100 removes two steps' worth of life points.
		UInt32 steps = PreferencesManager.subversionAmountStep == 0 ? 0 : this.amount / PreferencesManager.subversionAmountStep;
		// With 30 points per step, 2 steps give 60 life points.
		UInt32 lifePoints = steps * PreferencesManager.subversionArmyLifePointsRemovedPerStep;
		UnitId armyId = regionDestVal.unitIdForType(UnitType.Army);
		Unit army = armyId.valid() ? armyId.toUnit() : null;
		if (army != null)
		{
			// Capped at what the army has, so an army of 40 loses 40, not 60, and the recorded
			// value is what was actually taken.
			this.unitLifePointsRemoved = Math.Min(army.lifePoints, lifePoints);
			army.removeLifePoints(this.unitLifePointsRemoved);
		}
		// The region is marked subverted even when it holds no army or nothing was removed.
		regionDestVal.subverted = true;
		SubversionOrderResult result = this.result as SubversionOrderResult;
		if (result != null)
		{
			result.unitLifePointsRemoved = this.unitLifePointsRemoved;
			// A region with no army at all also counts as a success here.
			result.succeed = regionDestVal.unitLifePointsForType(UnitType.Army) == 0;
		}
		this.done = true;
		this.result.done = true;
	}
	public override void cancel(PlayerId playerId)
	{
		base.cancel(playerId);
		Player player = playerId.toPlayer();
		if (player != null && player.nationId.valid())
			player.nationId.toNation().treasury += this.amount;
		if (this.result != null)
			this.result.canceled = true;
	}

	// SERIALIZABLE
	public override Dictionary<string, System.Object> toDictionary()
	{
		Dictionary<string, System.Object> parser = base.toDictionary();
		parser["amount"] = this.amount;
		parser["unitLifePointsRemoved"] = this.unitLifePointsRemoved;
		return parser;
	}
	public override bool fromDictionary(Dictionary<string, System.Object> parser)
	{
		if (parser == null)
			return false;
		base.fromDictionary(parser);
		// A missing key keeps the current value.
		this.amount = ParserUtil.getUInt32FromDict(parser, "amount", this.amount);
		this.unitLifePointsRemoved = ParserUtil.getUInt32FromDict(parser, "unitLifePointsRemoved", this.unitLifePointsRemoved);
		return true;
	}
	public override string log(string info = null)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(base.log(info + " [SubversionOrder]"));
		builder.Append(info + " [SubversionOrder] Amount : " + this.amount + " Army life points removed : " + this.unitLifePointsRemoved);
		return builder.ToString();
	}
}
