/*
 * Charges a nation for new unit life points when the order is created and adds those life points
 * to a region when it executes. The constructor validates the region and player, takes the cost at
 * once from the treasury of the nation holding the region, and fills a BuildOrderResult. execute
 * grows the region's existing unit of that type or creates one, and cancel only flags the result.
 * The dictionary methods add the three build fields to the base Order keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

public class BuildOrder : Order
{
	public BuildOrder(PlayerId playerId, RegionId regionDestination, UnitType unitType, uint nbUnitLifePoints)
	{
		// The region is checked before the player, so an order where both are invalid throws
		// UnvalidRegionException.
		if (!regionDestination.valid())
			throw new UnvalidRegionException("UnvalidRegionException : Region is not valid.");
		if (!playerId.valid())
			throw new UnvalidPlayerException("UnvalidPlayerException : Player is not valid.");
		Region regionDestinationVal = regionDestination.toRegion();
		// The cost is charged to the nation that holds the destination region, not to the player's
		// nation; a region with no valid nation ends here with UnvalidPlayerException.
		Nation nationDestinationVal = regionDestinationVal.nationId.valid() ? regionDestinationVal.nationId.toNation() : null;
		if (nationDestinationVal == null)
			throw new UnvalidPlayerException("UnvalidPlayerException : Player's Nation is not valid.");
		// Calcul treasury cost
		this.totalCost = nationDestinationVal.costForUnitType(unitType, nbUnitLifePoints);
		// Payment happens at construction: with a treasury of 100 and a cost of 30 the treasury
		// drops to 70; with a cost of 120 the constructor throws and the treasury is untouched.
		if (nationDestinationVal.treasury < this.totalCost)
			throw new NotEnoughTreasuryException("NotEnoughTreasuryException : Nation treasury (" + nationDestinationVal.treasury + ") is unsufficient for this order (" + this.totalCost + ").");
		nationDestinationVal.treasury -= this.totalCost;
		this.regionDestinationId = regionDestination;
		this.nbUnitLifePoints = nbUnitLifePoints;
		this.unitType = unitType;
		this.type = OrderType.Build;
		BuildOrderResult result = new BuildOrderResult();
		result.destinationNation = nationDestinationVal.id;
		// originNation is the player's own nation, so it can differ from destinationNation, which
		// is the nation that paid.
		result.originNation = playerId.toPlayer().nationId;
		result.destinationRegion = regionDestination;
		result.nbUnitLifePoints = nbUnitLifePoints;
		result.type = unitType;
		result.treasuryCost = this.totalCost;
		this.result = result;
	}
	/// <summary>
	/// Copies only the base Order fields; nbUnitLifePoints, totalCost and unitType keep their
	/// defaults.
	/// </summary>
	public BuildOrder(Order order)
		:base(order)
	{
	}
	public UInt32 nbUnitLifePoints{ get; protected set; }
	public UInt32 totalCost{ get; protected set; }
	public UnitType unitType{ get; protected set; }

	public override void execute(PlayerId playerId)
	{
		if (!this.canBeExecuted())
			return;
		base.execute(playerId);
		Region regionDestVal = this.regionDestinationId.toRegion();
		// A missing region returns without marking the order done, so canBeExecuted stays true.
		if (regionDestVal == null)
			return;
		// Spawn Unit
		if (MonoSingleton<GameController>.Instance.units != null)
		{
			// An existing unit of the type receives the life points; only Army and Navy can be
			// created new, so any other type creates nothing, yet the order is still marked done.
			if (regionDestVal.unitTypeExist(unitType))
			{
				if (regionDestVal.unitIdForType(unitType).valid())
					regionDestVal.unitIdForType(unitType).toUnit().addLifePoints(this.nbUnitLifePoints);
			}
			else
			{
				Nation nationDest = regionDestVal.nationId.toNation();
				if (nationDest == null)
					return;
				if (unitType == UnitType.Army)
					regionDestVal.addUnit(MonoSingleton<GameController>.Instance.units.addUnit<Army>(this.nbUnitLifePoints, nationDest.id), false);
				else if (unitType == UnitType.Navy)
					regionDestVal.addUnit(MonoSingleton<GameController>.Instance.units.addUnit<Navy>(this.nbUnitLifePoints, nationDest.id), false);
			}
		}
		this.done = true;
		this.result.done = true;
	}

	public override void cancel(PlayerId playerId)
	{
		base.cancel(playerId);
		this.result.canceled = true;
	}

	// SERIALIZABLE
	public override Dictionary<string, System.Object> toDictionary()
	{
		Dictionary<string, System.Object> parser = base.toDictionary();
		parser["nbUnitLifePoints"] = this.nbUnitLifePoints;
		parser["totalCost"] = this.totalCost;
		parser["unitType"] = LocalTypes.unitType2Int(this.unitType);
		return parser;
	}
	public override bool fromDictionary(Dictionary<string, System.Object> parser)
	{
		if (parser == null)
			return false;
		base.fromDictionary(parser);
		this.nbUnitLifePoints = ParserUtil.getUInt32FromDict(parser, "nbUnitLifePoints");
		this.totalCost = ParserUtil.getUInt32FromDict(parser, "totalCost");
		this.unitType = LocalTypes.int2UnitType(ParserUtil.getInt32FromDict(parser, "unitType"));
		return true;
	}
	public override string log(string info = null)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(base.log(info + " [BuildOrder]"));
		builder.Append("\n" + info + " [BuildOrder] nbUnitLifePoints : " + this.nbUnitLifePoints + " Total Cost : " + this.totalCost + " Unit Type : " + this.unitType.ToString() );
		return builder.ToString();
	}
}
