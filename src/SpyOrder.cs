using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Order that pays a spy to report on a region: its income and its army and navy life points,
/// each off by a random percentage within the preference range. The report, dated with the year
/// given, reaches the player when the order is executed.
/// </summary>
public class SpyOrder : Order
{
	public SpyOrder(PlayerId playerId, RegionId regionSpied, int year)
	{
		if (!regionSpied.valid())
			throw new UnvalidRegionException("UnvalidRegionException : Region is not valid.");
		if (!playerId.valid())
			throw new UnvalidPlayerException("UnvalidPlayerException : Player is not valid.");
		else if (!playerId.toPlayer().nationId.valid())
			throw new UnvalidNationException("UnvalidNationException : Nation origin is not valid.");
		Nation nation = playerId.toPlayer().nationId.toNation();
		Region regionSpiedVal = regionSpied.toRegion();
		// A fortified region costs more to spy on.
		UInt32 cost = regionSpiedVal.fortified ? PreferencesManager.spyFortifiedRegionCost : PreferencesManager.spyUnfortifiedRegionCost;
		if (nation.treasury < cost)
			throw new NotEnoughTreasuryException("NotEnoughTreasuryException : Nation treasury (" + nation.treasury + ") is unsufficient for this order.");
		// Charged at creation; cancel refunds it to the player's nation.
		nation.treasury -= cost;
		SpyOrderResult spyOrderResult = new SpyOrderResult();
		spyOrderResult.destinationNation = regionSpiedVal.nationId;
		spyOrderResult.destinationRegion = regionSpiedVal.id;
		spyOrderResult.originNation = nation.id;
		spyOrderResult.treasuryCost = cost;

		this.regionDestinationId = regionSpied;
		this.spyCost = cost;
		// The spy looks at the region as it is when the order is given.
		float economicCoef = approxCoef(PreferencesManager.spyApproxPercentIncomeValueMin, PreferencesManager.spyApproxPercentIncomeValueMax);
		float armyCoef = approxCoef(PreferencesManager.spyApproxPercentArmyCountMin, PreferencesManager.spyApproxPercentArmyCountMax);
		float navyCoef = approxCoef(PreferencesManager.spyApproxPercentNavyCountMin, PreferencesManager.spyApproxPercentNavyCountMax);
		this.spyData = new SpyData(approximate(regionSpiedVal.income, economicCoef),
			approximate(regionSpiedVal.unitLifePointsForType(UnitType.Army), armyCoef),
			approximate(regionSpiedVal.unitLifePointsForType(UnitType.Navy), navyCoef),
			economicCoef, armyCoef, navyCoef, year);
		this.type = OrderType.Spy;
		this.result = spyOrderResult;
	}
	public SpyOrder(Order order)
		:base(order)
	{
	}
	public UInt32 spyCost{ get; protected set; }
	public SpyData spyData{ get; protected set; }

	/// <summary>
	/// A coefficient drawn between two percentages: 10 and 30 give 0.1 to 0.3.
	/// </summary>
	protected static float approxCoef(int percentMin, int percentMax)
	{
		return SystemUtil.randomRange(Math.Min(percentMin, percentMax), Math.Max(percentMin, percentMax)) / 100f;
	}

	/// <summary>
	/// The value off by the coefficient, up or down at random: 100 with 0.2 gives 80 or 120.
	/// </summary>
	protected static UInt32 approximate(UInt32 value, float coef)
	{
		double factor = SystemUtil.randomRange(0, 1) == 0 ? 1d - coef : 1d + coef;
		return (UInt32)Math.Max(0d, Math.Round(value * factor));
	}

	public override void execute(PlayerId playerId)
	{
		if (!this.canBeExecuted())
			return;
		base.execute(playerId);
		Player player = playerId.toPlayer();
		Region regionDestVal = this.regionDestinationId.toRegion();
		if (player == null || regionDestVal == null)
			return;
		// A new report replaces the player's previous one on this region.
		player.addSpyDatas(regionDestVal.id, this.spyData);
		regionDestVal.spied = true;
		this.done = true;
		this.result.done = true;
	}
	public override void cancel(PlayerId playerId)
	{
		base.cancel(playerId);
		Player player = playerId.toPlayer();
		if (player != null && player.nationId.valid())
			player.nationId.toNation().treasury += this.spyCost;
		if (this.result != null)
			this.result.canceled = true;
	}

	// SERIALIZABLE
	public override Dictionary<string, System.Object> toDictionary()
	{
		Dictionary<string, System.Object> parser = base.toDictionary();
		parser["spyCost"] = this.spyCost;
		if (this.spyData != null)
			parser["spyData"] = this.spyData.toDictionary();
		return parser;
	}

	public override bool fromDictionary(Dictionary<string, System.Object> parser)
	{
		if (parser == null)
			return false;
		base.fromDictionary(parser);
		this.spyCost = ParserUtil.getUInt32FromDict(parser, "spyCost", this.spyCost);
		if (parser.ContainsKey("spyData"))
			this.spyData = SpyData.fromDictionary(parser["spyData"] as Dictionary<string, System.Object>);
		return true;
	}
	public override string log(string info = null)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(base.log(info + " [SpyOrder]"));
		builder.Append(info + " [SpyOrder] Spy Cost : " + this.spyCost);
		return builder.ToString();
	}
}
