/*
 * Lets a player give money to a region's nation. The constructor takes the amount from the
 * player's own nation at once. For a minor nation, execute turns the money into army life points.
 * For a nation run by a player, it adds the money to that nation's treasury. If that receiver is a
 * computer-run enemy and the amount reaches a computed price, peace is made and every remaining
 * human player is notified. loanAIEndWar and its two static helpers compute that price, and cancel
 * returns the amount to the player's nation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class EconomicHelpOrder : Order
{
	public EconomicHelpOrder(PlayerId playerId, RegionId regionHelped, UInt64 amount)
	{
		if (!regionHelped.valid())
			throw new UnvalidRegionException("UnvalidRegionException : Region is not valid.");
		if (!playerId.valid())
			throw new UnvalidPlayerException("UnvalidPlayerException : Player is not valid.");
		else if (!playerId.toPlayer().nationId.valid())
			throw new UnvalidNationException("UnvalidNationException : Nation destination is not valid.");
		// The donor is the player's own nation, unlike BuildOrder and FortifyOrder, which charge
		// the nation holding the region.
		Nation nation = playerId.toPlayer().nationId.toNation();
		if (nation.treasury < amount)
			throw new NotEnoughTreasuryException("NotEnoughTreasuryException : Nation treasury (" + nation.treasury + ") is unsufficient for this order.");
		nation.treasury -= amount;
		EconomicHelpOrderResult orderResult = new EconomicHelpOrderResult();
		Region regionHelpedValue = regionHelped.toRegion();
		orderResult.destinationNation = regionHelpedValue.nationId;
		orderResult.destinationRegion = regionHelpedValue.id;
		orderResult.originNation = nation.id;
		orderResult.treasuryCost = (UInt32)amount;

		this.regionDestinationId = regionHelped;
		this.amount = amount;
		this.type = OrderType.EconomicHelp;
		this.result = orderResult;
	}
	public EconomicHelpOrder(Order order)
		:base(order)
	{
	}
	public UInt64 amount{ get; protected set; }

	public override void execute(PlayerId playerId)
	{
		// Same test as canBeExecuted.
		if (!this.enabled || this.done || this.canceled)
			return;
		base.execute(playerId);
		EconomicHelpOrderResult result = this.result is EconomicHelpOrderResult ? (EconomicHelpOrderResult)this.result : null;
		Region regionDestVal = this.regionDestinationId.toRegion();
		Nation nationDest = regionDestVal.nationId.toNation();
		if (nationDest == null)
			return;
		if (nationDest.isMinor)
		{
			// The price of one army life point, with 0 replaced by 1 so the division below cannot
			// divide by zero.
			UInt32 soliderPrice = (nationDest.costForUnitType(UnitType.Army, 1) != 0 ? nationDest.costForUnitType(UnitType.Army, 1) : 1);
			// Rounds up: an amount of 250 at a price of 100 gives 2.5, so 3 life points.
			UInt32 nbArmyBonus = (UInt32)Mathf.CeilToInt((float)((decimal)amount / soliderPrice));
			if (regionDestVal.unitTypePresent(UnitType.Army))
			{
				if (regionDestVal.unitIdForType(UnitType.Army).valid())
					regionDestVal.unitIdForType(UnitType.Army).toUnit().addLifePoints(nbArmyBonus);
			}
			else
				regionDestVal.addUnit(MonoSingleton<GameController>.Instance.units.addUnit<Army>(nbArmyBonus, nationDest.id), false);

		}
		else
		{
			Player ennemyPlayer = MonoSingleton<GameController>.Instance.players.playerForNation(nationDest.id);
			Player donorPlayer = playerId.toPlayer();
			// Without a player for either nation it returns before ecoHelped and done are set.
			if (ennemyPlayer == null || donorPlayer == null)
				return;
			if (ennemyPlayer.playerType == PlayerType.Computer && ennemyPlayer.computerIA != null)
			{
				NationRelation relation = MonoSingleton<GameController>.Instance.nations.nationRelation(donorPlayer.nationId, ennemyPlayer.nationId);
				if (relation.type == NationRelationType.Enemy)
				{
					// When loanAIEndWar cannot find statistics it returns 0, so any amount meets
					// the price.
					UInt64 loan = loanAIEndWar(relation, donorPlayer, ennemyPlayer);
					if (amount >= loan)
					{
						// Peace is applied in two places: the AI's own peace setting and the
						// shared nation relation table.
						ennemyPlayer.computerIA.setPeace(donorPlayer.nationId, PreferencesManager.aiStandardPeaceTurnDuration);
						relation = new NationRelation(NationRelationType.Neutral, MonoSingleton<GameController>.Instance.scenario.turnCount);
						MonoSingleton<GameController>.Instance.nations.setRelation(donorPlayer.nationId, ennemyPlayer.nationId, relation);
						Player[] players = MonoSingleton<GameController>.Instance.players.humanPlayerList;
						int playersCount = players != null ? players.Length : 0;
						for (int i = 0; i < playersCount; i++)
						{
							if (!players[i].eliminated)
							{
								TallenorFlashInfoPeaceTreaty flashInfo = new TallenorFlashInfoPeaceTreaty(MonoSingleton<GameController>.Instance.scenario.turnCount);
								flashInfo.nationA = donorPlayer.nationId;
								flashInfo.nationB = ennemyPlayer.nationId;
								MonoSingleton<TallenorFlashInfoManager>.Instance.addFlashInfo(players[i].id, flashInfo);
							}
						}
					}
				}
			}
			// Reached for every non-minor receiver that has a player, whether or not peace was
			// bought.
			nationDest.treasury += amount;
		}
		regionDestVal.ecoHelped = true;
		this.done = this.result.done = true;
		this.result = result;
	}
	/// <summary>
	/// Compares how each side's score changed since the turn stored in the relation, then scales
	/// the configured base price by the clamped ratio from peacePriceRatio, rounded with Math.Round
	/// (halves go to the even number).
	/// </summary>
	public static UInt64 loanAIEndWar(NationRelation relation, Player human, Player computer)
	{
		StatisticsPlayer player0 = MonoSingleton<StatisticsManager>.Instance.statForPlayerId(relation.turn, human.id);
		if (player0 == null)
		{
			Debugger.LogError("computeLoanAIEndWar : PlayerData NULL for turn " + relation.turn);
			return 0;
		}
		double playerRatio = peaceLoanDeltaRatio(player0.pvScore, human.score);
		player0 = MonoSingleton<StatisticsManager>.Instance.statForPlayerId(relation.turn, computer.id);
		if (player0 == null)
		{
			Debugger.LogError("computeLoanAIEndWar : EnemyData NULL for turn " + relation.turn);
			return 0;
		}
		double enemyRatio = peaceLoanDeltaRatio(player0.pvScore, computer.score);
		UInt64 loan = (UInt64)Math.Round(PreferencesManager.economicHelpAILoanEndWar * peacePriceRatio(playerRatio, enemyRatio));
		return loan;
	}
	protected static double peaceLoanDeltaRatio(int pvScoreBegin, int pvScoreEnd)
	{
		// Percent change from begin to end: a begin of 200 and an end of 250 give 125 − 100 = 25;
		// a begin of 0 is treated as 1.
		return pvScoreEnd * 100d / (pvScoreBegin == 0 ? 1 : pvScoreBegin) - 100d;
	}
	protected static double peacePriceRatio(double playerRatio, double enemyRatio)
	{
		// Enemy gain raises the price and player gain lowers it: enemy 25 and player −10 give
		// 1.35, which a margin of 0.2 clamps to 1.2.
		double result = 1d + (enemyRatio / 100d - playerRatio / 100d);
		double max = (1d + PreferencesManager.economicHelpAILoanRatioPeaceMargin);
		double min = (1d - PreferencesManager.economicHelpAILoanRatioPeaceMargin);
		if (result > max)
			result = max;
		else if (result < min)
			result = min;
		return result;
	}
	public override void cancel(PlayerId playerId)
	{
		if (!playerId.valid())
			throw new UnvalidPlayerException("UnvalidPlayerException : Player is not valid.");
		Player playerVal = playerId.toPlayer();
		if (!playerVal.nationId.valid())
			throw new UnvalidNationException("UnvalidNationException : Nation is not valid.");
		Nation nationVal = playerVal.nationId.toNation();
		// The refund goes to the canceling player's current nation, which is the nation the
		// constructor charged as long as the player keeps it.
		nationVal.treasury += this.amount;
	}

	// SERIALIZABLE
	public override Dictionary<string, System.Object> toDictionary()
	{
		Dictionary<string, System.Object> parser = base.toDictionary();
		parser["amount"] = this.amount;
		return parser;
	}
	public override bool fromDictionary(Dictionary<string, System.Object> parser)
	{
		if (parser == null)
			return false;
		base.fromDictionary(parser);
		this.amount = ParserUtil.getUInt32FromDict(parser, "amount");
		return true;
	}
	public override string log(string info = null)
	{
		StringBuilder builder = new StringBuilder();
		builder.Append(base.log(info + " [EconomicHelpOrder]"));
		builder.Append(info + " [EconomicHelpOrder] Amount Val : " + this.amount);
		return builder.ToString();
	}
}
