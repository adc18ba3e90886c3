/*
 * Collects one player's statistics for a turn: order results, battle stats per attacked region,
 * the regions owned after the turn, and a snapshot of player type, score and treasury. Results
 * come in through addOrdersResults, addBattleStats and addBattlefieldRoundStats, or in bulk
 * through fromDictionary. The query methods then scan the order array or the battle dictionary.
 * Most order queries count only results whose done flag is set, while battle queries pass on to
 * the BattleStats stored under the attacked region. Both collections stay null until first filled,
 * so every query checks for null and returns null, zero or false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StatisticsPlayer {
	/// <summary>
	/// Keyed by the region that was attacked, with one BattleStats per region. Stays null until the
	/// first battle stat is added or read from a dictionary.
	/// </summary>
	protected Dictionary<RegionId, BattleStats> pBattleStats;					// Battle stats
	public RegionId[] regionOwned {get; protected set;}							// Regions owned after this turn
	public ulong treasuryEarned {get; protected set;}

	// Give the opportuinity to have stats per order. Usefull for spy for example
	protected OrderResult[] pOrdersResults;

	// Player can be null, used to add stats without a player.
	public StatisticsPlayer(Player player) {
		// A null player gives a Disabled type, a score of 0 and no treasury, so the entry still
		// serializes with every scalar at its default.
		playerType = player == null ? PlayerType.Disabled : player.playerType;
		pvScore = player == null ? 0 : player.score;
		
		Nation playerNation = player == null ? null : player.nationId.toNation();	// get ability to make income
		// Treasury is read from the player's nation at the moment of the call and cast to ulong. A
		// missing nation gives 0.
		treasuryEarned = playerNation == null ? 0 : (ulong)playerNation.treasury;
	}

	public PlayerType playerType {get; protected set;}
	public int pvScore {get; protected set;}
	/// <summary>
	/// Refreshes only the player snapshot (type, score and treasury), by the same rules as the
	/// constructor. Order results, battle stats and owned regions are kept.
	/// </summary>
	public void updatePlayer(Player player) {	// The player can become non human.
		playerType = player == null ? PlayerType.Disabled : player.playerType;
		pvScore = player == null ? 0 : player.score;
		
		Nation playerNation = player == null ? null : player.nationId.toNation();	// get ability to make income
		treasuryEarned = playerNation == null ? 0 : (ulong)playerNation.treasury;
	}

	// Order result
	public OrderResult orderResultAtIndex(int index) {
		// A missing array, a negative index or an index past the end returns null instead of
		// throwing.
		if(pOrdersResults == null) return null;

		if(index >= pOrdersResults.Length || index < 0) return null;
		return pOrdersResults[index];
	}

	/// <summary>
	/// Stores the array reference given, without copying it, and returns it. Passing null clears
	/// the owned regions, and toDictionary then leaves them out.
	/// </summary>
	public RegionId[] setRegionOwned(RegionId[] regionOwned) {
		this.regionOwned = regionOwned;
		return this.regionOwned;
	}

	public int nbOrdersForType(OrderType type) {
		if(this.pOrdersResults == null) return 0;

		int nbOrders = this.pOrdersResults.Length;
		int result = 0;

		for(int i = 0; i < nbOrders; i++) {
			// Counts only completed orders of the type, whereas ordersForType returns every result
			// of that type, done or not.
			if(this.pOrdersResults[i].orderType == type && pOrdersResults[i].done) result += 1;
		}

		return result;
	}

	/// <summary>
	/// Counts done results, so the count can be below the array length: three results with one not
	/// done give 2.
	/// </summary>
	public int orderResultCount() {
		if(this.pOrdersResults == null) return 0;

		int count = this.pOrdersResults.Length;
		int result = 0;

		for(int i = 0; i < count; i++) {
			if(this.pOrdersResults[i].done) result += 1;
		}
		return result;
	}

	/// <summary>
	/// Both overloads look up the attacked region. The round overload passes the round straight to
	/// battlefieldRoundStatsForRound, so the round range rules are those of BattleStats.
	/// </summary>
	public BattlefieldRoundStats statsForAttackedRegion(RegionId regionId, int round) {
		if(this.pBattleStats == null) return null;
		if(!this.pBattleStats.ContainsKey(regionId)) return null;
		return this.pBattleStats[regionId].battlefieldRoundStatsForRound(round);
	}

	public BattleStats statsForAttackedRegion(RegionId regionId) {
		if(this.pBattleStats == null) return null;
		if(!this.pBattleStats.ContainsKey(regionId)) return null;
		return this.pBattleStats[regionId];
	}

	/// <summary>
	/// Sums treasuryCost over done orders only. An order not marked done adds nothing, whatever its
	/// cost.
	/// </summary>
	public uint treasurySpent() {
		if(this.pOrdersResults == null) return 0;

		int nbOrders = this.pOrdersResults.Length;
		uint result = 0;

		for(int i = 0; i < nbOrders; i++) {
			if(pOrdersResults[i].done) result += this.pOrdersResults[i].treasuryCost;
		}
		return result;
	}

	public uint treasurySpent(OrderType type) {
		if(this.pOrdersResults == null) return 0;

		int nbOrders = this.pOrdersResults.Length;
		uint result = 0;

		for(int i = 0; i < nbOrders; i++) {
			if(this.pOrdersResults[i].orderType == type && pOrdersResults[i].done) result += this.pOrdersResults[i].treasuryCost;
		}
		return result;
	}

	// Regions won and defeat
	public int[] attackerWonRounds(RegionId regionAttacked, RegionId regionAttacker) {
		// The attacked region selects the BattleStats, and the attacker region is passed on to
		// pick that attacker's rounds. Null means no battle was recorded there.
		if(this.pBattleStats == null) return null;
		if(!this.pBattleStats.ContainsKey(regionAttacked)) return null;
		return this.pBattleStats[regionAttacked].roundsAttackerWon(regionAttacker);
	}
	
	public int[] defenderWonRounds(RegionId regionAttacked, RegionId regionAttacker) {
		if(this.pBattleStats == null) return null;
		if(!this.pBattleStats.ContainsKey(regionAttacked)) return null;
		return this.pBattleStats[regionAttacked].roundsDefenderWon(regionAttacker);
	}

	public int[] defenderVP(RegionId regionAttacked) {
		if(this.pBattleStats == null) return null;
		if(!this.pBattleStats.ContainsKey(regionAttacked)) return null;
		return this.pBattleStats[regionAttacked].defenderVP();
	}

	// Units Lifepoints lost.
	public uint attackerLifePointsLost(UnitType type) {
		// Adds up the per-region totals over every attacked region: losses of 30 and 12 in two
		// regions give 42.
		if(this.pBattleStats == null) return 0;

		uint result = 0;
		foreach(KeyValuePair<RegionId, BattleStats> stat in this.pBattleStats) {
			result += stat.Value.totalAttackerUnitLost(type);
		}

		return result;
	}

	public uint attackerLifePointsLost(UnitType type, RegionId defenderRegionId) {
		if(this.pBattleStats == null) return 0;
		if(!this.pBattleStats.ContainsKey(defenderRegionId)) return 0;

		return this.pBattleStats[defenderRegionId].totalAttackerUnitLost(type);
	}

	public uint attackerLifePointsLost(UnitType type, RegionId defenderRegionId, int round) {
		if(this.pBattleStats == null) return 0;
		if(!this.pBattleStats.ContainsKey(defenderRegionId)) return 0;

		// The per-round figure comes from defenderUnitKilledForRound, while the total overloads
		// use totalAttackerUnitLost.
		return this.pBattleStats[defenderRegionId].defenderUnitKilledForRound(type, round);
	}		

	public uint defenderLifePointsLost(UnitType type) {
		if(this.pBattleStats == null) return 0;

		uint result = 0;
		foreach(KeyValuePair<RegionId, BattleStats> stat in this.pBattleStats) {
			result += stat.Value.totalDefenderUnitLost(type);
		}

		return result;
	}

	public uint defenderLifePointsLost(UnitType type, RegionId defenderRegionId) {
		if(this.pBattleStats == null) return 0;
		if(!this.pBattleStats.ContainsKey(defenderRegionId)) return 0;

		return this.pBattleStats[defenderRegionId].totalDefenderUnitLost(type);
	}

	public uint defenderLifePointsLost(UnitType type, RegionId defenderRegionId, int round) {
		if(this.pBattleStats == null) return 0;
		if(!this.pBattleStats.ContainsKey(defenderRegionId)) return 0;

		// The per-round figure comes from attackerUnitKilledForRound, while the total overloads
		// use totalDefenderUnitLost.
		return this.pBattleStats[defenderRegionId].attackerUnitKilledForRound(type, round);
	}

	// Moral lost by attacker
	public uint attackerMoralLost(UnitType type) {
		// Follows the same pattern as the life point sums: a total over all regions, over one
		// region, or over one round of one region, with 0 when nothing was recorded.
		if(this.pBattleStats == null) return 0;

		uint result = 0;
		foreach(KeyValuePair<RegionId, BattleStats> stat in this.pBattleStats) {
			result += stat.Value.totalAttackerMoralLost(type);
		}

		return result;
	}

	public uint attackerMoralLost(UnitType type, RegionId defenderRegionId) {
		if(this.pBattleStats == null) return 0;
		if(!this.pBattleStats.ContainsKey(defenderRegionId)) return 0;

		return this.pBattleStats[defenderRegionId].totalAttackerMoralLost(type);
	}

	public uint attackerMoralLost(UnitType type, RegionId defenderRegionId, int round) {
		if(this.pBattleStats == null) return 0;
		if(!this.pBattleStats.ContainsKey(defenderRegionId)) return 0;

		return this.pBattleStats[defenderRegionId].attackerMoralLostForRound(type, round);
	}
	
	public uint defenderMoralLost(UnitType type) {
		if(this.pBattleStats == null) return 0;

		uint result = 0;
		foreach(KeyValuePair<RegionId, BattleStats> stat in this.pBattleStats) {
			result += stat.Value.totalDefenderMoralLost(type);
		}

		return result;
	}

	public uint defenderMoralLost(UnitType type, RegionId defenderRegionId) {
		if(this.pBattleStats == null) return 0;
		if(!this.pBattleStats.ContainsKey(defenderRegionId)) return 0;

		return this.pBattleStats[defenderRegionId].totalDefenderMoralLost(type);
	}

	public uint defenderMoralLost(UnitType type, RegionId defenderRegionId, int round) {
		if(this.pBattleStats == null) return 0;
		if(!this.pBattleStats.ContainsKey(defenderRegionId)) return 0;

		return this.pBattleStats[defenderRegionId].defenderMoralLostForRound(type, round);
	}

	// regions owned
	public RegionId[] regionGained() {
		// A region counts as gained when its BattleStats returns a non-null roundsAttackerWon().
		// regionAttackedNotTaken keeps the regions for which it is null, so the two split the keys
		// that regionAttacked returns.
		if(this.pBattleStats == null) return null;

		BetterList<RegionId> regionIds = new BetterList<RegionId>();
		foreach(KeyValuePair<RegionId, BattleStats> stat in this.pBattleStats) {
			if(stat.Value.roundsAttackerWon() != null) regionIds.Add(stat.Key);
		}

		return regionIds.ToArray();
	}

	public RegionId[] regionAttacked() {
		if(this.pBattleStats == null) return null;

		// Returns a fresh array of all attacked region keys, in the dictionary's enumeration
		// order.
		List<RegionId> regionIds = new List<RegionId>(this.pBattleStats.Keys);
		return regionIds.ToArray();
	}

	public RegionId[] regionAttackedNotTaken() {
		if(this.pBattleStats == null) return null;

		BetterList<RegionId> regionIds = new BetterList<RegionId>();
		foreach(KeyValuePair<RegionId, BattleStats> stat in this.pBattleStats) {
			if(stat.Value.roundsAttackerWon() == null) regionIds.Add(stat.Key);
		}

		return regionIds.ToArray();
	}

	// spy
	public RegionId[] spiedRegionId() {
		if(this.pOrdersResults == null) return null;

		int count = pOrdersResults.Length;
		List<RegionId> regionIds = new List<RegionId>();
		OrderResult result;

		for(int i = 0; i < count; i++) {
			result = pOrdersResults[i];

			// Each done Spy order adds its destination once. A linear Contains drops duplicates,
			// so the result keeps the order of first appearance.
			if(
				result.orderType == OrderType.Spy && 
				result.done && 
				!regionIds.Contains(result.destinationRegion)
			) {
				regionIds.Add(result.destinationRegion);
			}
		}

		return regionIds.ToArray();
	}

	// Build
	public uint builtUnitsLifePoints(UnitType type) {
		if(this.pOrdersResults == null) return 0;

		int count = pOrdersResults.Length;
		uint result = 0;
		OrderResult orderResult;
		BuildOrderResult buildResult;

		for(int i = 0; i < count; i++) {
			orderResult = pOrdersResults[i];
			
			// The orderType test runs first, so the cast is applied only to Build results. The
			// as-cast would give null for any other result class.
			if(orderResult.orderType == OrderType.Build && (orderResult as BuildOrderResult).type == type &&
				orderResult.done
			) {
				buildResult = orderResult as BuildOrderResult;
				result += buildResult.nbUnitLifePoints;
			}
		}
		return result;
	}

	// Fortified
	public RegionId[] fortifiedRegionId() {
		if(this.pOrdersResults == null) return null;
		
		int count = this.pOrdersResults.Length;
		OrderResult result;
		List<RegionId> regions = new List<RegionId>();

		for(int i = 0; i < count; i++) {
			result = pOrdersResults[i];
			
			// Uses the same deduplicated, first-seen scan as spiedRegionId, here for done Fortify
			// orders.
			if(
				result.orderType == OrderType.Fortify && 
				result.done && 
				!regions.Contains(result.destinationRegion)
			) {
				regions.Add(result.destinationRegion);
			}
		}

		return regions.ToArray();
	}

	// Moved units
	public uint movedUnitsLifePoints(UnitType type) {
		if(this.pOrdersResults == null) return 0;
		
		int count = this.pOrdersResults.Length;
		uint result = 0;
		MoveOrderResult orderResult;

		for(int i = 0; i < count; i++) {			
			// Only Move orders are summed. Attack orders are not counted, even though
			// orderResultFor also builds them as MoveOrderResult.
			if(pOrdersResults[i].orderType == OrderType.Move && pOrdersResults[i].done) {
				orderResult = pOrdersResults[i] as MoveOrderResult;
				result += orderResult.movedLifePoints(type);
			}
		}

		return result;
	}

	// subversion
	public RegionId[] subvertedRegionId(bool onlySucceeded = false) {
		if(this.pOrdersResults == null) return null;

		int count = this.pOrdersResults.Length;
		OrderResult result;
		List<RegionId> regions = new List<RegionId>();

		for(int i = 0; i < count; i++) {
			result = pOrdersResults[i];

			if(result.orderType == OrderType.Subversion && result.done && !regions.Contains(result.destinationRegion)) {
				// With onlySucceeded, an unsuccessful attempt is skipped before it is added, so a
				// later successful subversion of the same region can still add that region.
				if(onlySucceeded && !(result as SubversionOrderResult).succeed) continue;
				regions.Add(result.destinationRegion);
			}
		}

		return regions.ToArray();
	}

	public int subversionAttempt() {
		if(this.pOrdersResults == null) return 0;

		int count = this.pOrdersResults.Length;
		int result = 0;

		for(int i = 0; i < count; i++) {			
			// Counts every done Subversion order, including repeats on one region and unsuccessful
			// attempts, unlike subvertedRegionId.
			if(pOrdersResults[i].orderType == OrderType.Subversion && pOrdersResults[i].done) result += 1;
		}

		return result;
	}


	// EcoHelp
	public RegionId[] ecoHelpedRegionId() {
		if(this.pOrdersResults == null) return null;

		int count = this.pOrdersResults.Length;
		OrderResult result;
		List<RegionId> regions = new List<RegionId>();

		for(int i = 0; i < count; i++) {
			result = pOrdersResults[i];

			if(
				result.orderType == OrderType.EconomicHelp && 
				result.done && 
				!regions.Contains(result.destinationRegion)
			) {
				regions.Add(result.destinationRegion);
			}
		}

		return regions.ToArray();
	}

	public bool ecoHelped(RegionId region) {
		if(this.pOrdersResults == null) return false;

		int count = this.pOrdersResults.Length;

		for(int i = 0; i < count; i++) {
			// Returns as soon as it finds the first done EconomicHelp order aimed at the region.
			if(pOrdersResults[i].orderType == OrderType.EconomicHelp && pOrdersResults[i].done &&
				pOrdersResults[i].destinationRegion == region
			) {
				return true;
			}
		}

		return false;
	}
	
	public OrderResult[] addOrdersResults(OrderResult result) {
		// A null result leaves the array as it is. Otherwise the array is copied into a list,
		// extended and turned into a new array, so arrays returned earlier keep their old
		// contents.
		if(result == null) return this.pOrdersResults;

		List<OrderResult> res = null;
		if(this.pOrdersResults == null) {
			res = new List<OrderResult>();
		} else {
			res = new List<OrderResult>(this.pOrdersResults);
		}

		res.Add(result);
		this.pOrdersResults = res.ToArray();
		return this.pOrdersResults;
	}

	public Dictionary<RegionId, BattleStats> addBattleStats(BattleStats stats, RegionId region) {
		if(stats == null) return this.pBattleStats;
		if(this.pBattleStats == null) this.pBattleStats = new Dictionary<RegionId, BattleStats>();
		// Replaces any stats already stored for the region, including stats built round by round
		// through addBattlefieldRoundStats.
		this.pBattleStats[region] = stats;
		return pBattleStats;
	}

	public Dictionary<RegionId, BattleStats> addBattlefieldRoundStats(BattlefieldRoundStats stats, RegionId region, int round) {
		if(stats == null) return this.pBattleStats;
		if(this.pBattleStats == null) this.pBattleStats = new Dictionary<RegionId, BattleStats>();

		// Creates an empty BattleStats on first use, so the rounds of a new region can be added
		// one at a time.
		if(!this.pBattleStats.ContainsKey(region)) this.pBattleStats[region] = new BattleStats();
		
		this.pBattleStats[region].addBattlefieldRoundStat(stats, round);
		return pBattleStats;
	}


	// ************ Types Conversion *****************************************************************
	public OrderResult[] ordersForType(OrderType type) {
		// Includes results whether or not they are done.
		if(this.pOrdersResults == null) return null;

		List<OrderResult> results = new List<OrderResult>();
		foreach(OrderResult result in this.pOrdersResults) {
			if(result.orderType == type) results.Add(result);
		}
		return results.ToArray();
	}

	// ************ Network management ***************************************************************

	public Dictionary<string, object> toDictionary() {
		Dictionary<string, object> result = new Dictionary<string, object>();

		// Fields equal to their default are left out. fromDictionary fills any missing key with a
		// default, Disabled for playerType.
		if(this.treasuryEarned != 0) result["treasuryEarned"] = this.treasuryEarned;
		if(this.playerType != PlayerType.Disabled) result["playerType"] = this.playerType.ToString();
		if(this.pvScore != 0) result["pvScore"] = this.pvScore;
		
		// Each order result writes its own dictionary. The list keeps the array order, so indices
		// used by orderResultAtIndex survive a round trip through fromDictionary.
		if(this.pOrdersResults != null) {
			List<object> resultsRef = new List<object>(this.pOrdersResults.Length);
			
			int length = this.pOrdersResults.Length;
			for(int i = 0; i < length; i++) {
				resultsRef.Add(this.pOrdersResults[i].toDictionary());
			}

			result["orderResults"] = resultsRef;
		}

		if(this.regionOwned != null) {
			List<RegionId> resultsRef = new List<RegionId>(this.regionOwned);
			result["regionOwned"] = resultsRef;
		}

		if(this.pBattleStats != null) {
			Dictionary<string, object> stats = new Dictionary<string, object>();

			foreach(KeyValuePair<RegionId, BattleStats> stat in this.pBattleStats) {
				// Region keys are written with ToString and read back with RegionId.parse in
				// fromDictionary.
				stats[stat.Key.ToString()] = stat.Value.toDictionary();
			}

			result["battleStats"] = stats;
		}

		return result;
	}

	protected OrderResult orderResultFor(OrderType type) {
		// Picks the result subclass that fromDictionary then fills. Any type without a case falls
		// back to a plain OrderResult.
		if(type == OrderType.Spy) return new SpyOrderResult();
		if(type == OrderType.Move) return new MoveOrderResult();
		if(type == OrderType.Build) return new BuildOrderResult();
		if(type == OrderType.Attack) return new MoveOrderResult(); // Attack is a move order.
		if(type == OrderType.Fortify) return new FortifyOrderResult();
		if(type == OrderType.Undefined) return new OrderResult();
		if(type == OrderType.Subversion) return new SubversionOrderResult();
		if(type == OrderType.EconomicHelp) return new EconomicHelpOrderResult();
		return new OrderResult();
	}

	public void fromDictionary(Dictionary<string, object> parser) {
		if(parser == null) return;

		// The scalar fields are always reset, taking their defaults when a key is missing. The
		// collections below are replaced only when their key is present, so absent keys leave
		// earlier order results, regions and battle stats in place.
		this.treasuryEarned = ParserUtil.getUInt64FromDict(parser, "treasuryEarned", 0ul);
		this.playerType = LocalTypes.str2PlayerType(ParserUtil.getStringFromDict(parser, "playerType", PlayerType.Disabled.ToString()));
		this.pvScore = ParserUtil.getInt32FromDict(parser, "pvScore", 0);
		
		if(parser.ContainsKey("orderResults")) {
			List<object> resultsRef = parser["orderResults"] as List<object>;

			int nbResults = resultsRef.Count;
			BetterList<OrderResult> results = new BetterList<OrderResult>();
					
			OrderResult newResult;
			OrderType resultType;

			for(int i = 0; i < nbResults; i++) {
				// The orderType is read as an int, defaulting to Undefined, to choose the subclass
				// before the rest of the entry is parsed into it.
				resultType = LocalTypes.int2EnumType<OrderType>(
					ParserUtil.getInt32FromDict(
						resultsRef[i] as Dictionary<string, object>, "orderType", LocalTypes.enumType2Int<OrderType>(OrderType.Undefined)
					)
				);

				newResult = this.orderResultFor(resultType);
				newResult.fromDictionary(resultsRef[i] as Dictionary<string, object>);
				
				results.Add(newResult);
			}

			this.pOrdersResults = results.ToArray();
		}

		if(parser.ContainsKey("regionOwned")) {
			List<object> resultsRef = parser["regionOwned"] as List<object>;
			List<RegionId> resultsRefId = new List<RegionId>(resultsRef.Count);

			foreach(object curRegionId in resultsRef) {
				// Null entries are skipped. The rest are read as uint? and converted to RegionId.
				if(curRegionId == null) continue;
				resultsRefId.Add((RegionId)(curRegionId as uint?));
			}
			this.regionOwned = resultsRefId.ToArray();
		}

		if(parser.ContainsKey("battleStats")) {
			// The dictionary is rebuilt from scratch, dropping any battle stats held before.
			this.pBattleStats = new Dictionary<RegionId, BattleStats>();
			Dictionary<string, object> battleStats = parser["battleStats"] as Dictionary<string, object>;
			BattleStats newBattleStats = null;

			foreach(KeyValuePair<string, object> stat in battleStats) {
				newBattleStats = new BattleStats();
				newBattleStats.fromDictionary(stat.Value as Dictionary<string, object>);
				this.pBattleStats[RegionId.parse(stat.Key)] = newBattleStats;
			}
		}
	}

	public string log(string infos="") {
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		int length = 0;
		
		// Logs treasury and player type but not pvScore. It then logs each region's battle stats,
		// the owned regions and the order results, each order with its index.
		sb.Append(infos + " [StatisticsNation] ---" + 
			"\ntreasuryEarned ............... " + this.treasuryEarned + 
			"\nplayerType ................... " + this.playerType
		);

		if(this.pBattleStats != null) {
			foreach(KeyValuePair<RegionId, BattleStats> statsRegId in this.pBattleStats) {
				sb.Append("\n" + statsRegId.Key.ToString() + " built .......... " + statsRegId.Value.log(null));
			}
		}

		if(this.regionOwned != null) {
			length = this.regionOwned.Length;
			sb.Append("\nRegion owned ID:");
			for(int i = 0; i < length; i++) {
				sb.Append("\n\t\t" + this.regionOwned[i]);
			}
		}

		if(this.pOrdersResults != null) {
			length = this.pOrdersResults.Length;
			sb.Append("\nOrder results :");
			for(int i = 0; i < length; i++) {
				sb.Append(this.pOrdersResults[i].log("\nORDER " + i + ". \t\t"));
			}
		}

		return sb.ToString();
	}
	
}
