/*
 * Collects the results of one battle in two stores: per-round BattlefieldRoundStats keyed by round
 * number, and a flat array of UnitOffenseGroupInfos for the attacking groups. Per-round questions
 * read that round's entry. Questions about the attacking groups in a round first read the ids that
 * round lists as fought, then resolve each id against the flat array through
 * unitOffenseGroupInfosWithId, so both stores must be filled for those answers. Whole-battle
 * totals either sum over the group array or walk every round entry. toDictionary and
 * fromDictionary turn both stores into string-keyed dictionaries and back, and log builds a text
 * report from the same queries.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class BattleStats
{
	/// <summary>
	/// Maps round number to that round's stats. When given through the constructor or
	/// setBattlefieldRoundStat, the caller's dictionary is kept by reference, so later edits by the
	/// caller show here. It stays null until something is stored, and readers treat null as no data
	/// and return null, 0 or false.
	/// </summary>
	protected Dictionary<int, BattlefieldRoundStats> pBRoundStats;
	/// <summary>
	/// Holds the infos for every attacking group in the battle, not split by round; a round picks
	/// its subset by id. It is null, not empty, when no group has been added.
	/// </summary>
	protected UnitOffenseGroupInfos[] pUOGStats;

	#region Init
	public BattleStats(){}
	/// <summary>
	/// A null or empty group array leaves pUOGStats null, because the list is only created on the
	/// first element. Only each group's infos is kept, not the group itself.
	/// </summary>
	public BattleStats(Dictionary<int, BattlefieldRoundStats> roundStats, UnitOffenseGroup[] unitOffenseGroups)
	{
		pBRoundStats = roundStats;
		BetterList<UnitOffenseGroupInfos> UOGIs = null;
		for(int i = 0, l = unitOffenseGroups==null?0:unitOffenseGroups.Length; i<l; ++i)
		{
			if (UOGIs == null)
			{
				UOGIs = new BetterList<UnitOffenseGroupInfos>();
			}
			UOGIs.Add(unitOffenseGroups[i].infos);
		}
		pUOGStats = UOGIs==null?null:UOGIs.ToArray();
	}
	#endregion
	#region Properties
	/// <summary>
	/// Returns the keys in the dictionary's enumeration order, which is not sorted; use
	/// firstBattleRound or lastBattleRound for the ordered ends. Returns null when no round stats
	/// are stored.
	/// </summary>
	public int[] combatRounds {
		get {
			return pBRoundStats==null?null:(new List<int>(pBRoundStats.Keys)).ToArray();
		}
	}
	#endregion
	#region methods
	/// <summary>
	/// A second call with the same round replaces the earlier stats. A null stats is ignored and
	/// does not create the dictionary.
	/// </summary>
	public void addBattlefieldRoundStat(BattlefieldRoundStats stats, int round)
	{
		if (stats == null)
			return;
		if (pBRoundStats == null)
			pBRoundStats = new Dictionary<int, BattlefieldRoundStats>();
		pBRoundStats[round]=stats;
	}

	/// <summary>
	/// Replaces the whole round map, dropping rounds added before; the group infos are left as they
	/// are.
	/// </summary>
	public void setBattlefieldRoundStat(Dictionary<int, BattlefieldRoundStats> stats)
	{
		if (stats == null)
			return;
		pBRoundStats = stats;
	}

	/// <summary>
	/// Each call copies the array into a list and back, so n additions cost about n squared element
	/// copies. No check is made for an id already present, and unitOffenseGroupInfosWithId would
	/// then return the earlier entry.
	/// </summary>
	public void addUnitOffenseGroupStat(UnitOffenseGroupInfos stats)
	{
		if (stats == null)
			return;
		List<UnitOffenseGroupInfos> UOGIs = pUOGStats==null?new List<UnitOffenseGroupInfos>():new List<UnitOffenseGroupInfos>(pUOGStats);
		UOGIs.Add(stats);
		pUOGStats = UOGIs.ToArray();
	}

	/// <summary>
	/// Adds one entry per group that fought in the round, in the order the round lists its ids, so
	/// a region appears twice when two of its groups fought. Returns null when the round is missing
	/// or none of its ids resolve to stored infos.
	/// </summary>
	public RegionId[] attackerRegionsOriginForRound(int round)
	{
		if (pBRoundStats==null || !pBRoundStats.ContainsKey(round))
			return null;
		UnitOffenseGroupInfos[] groups = unitOffenseGroupForRound(round);
		int l = groups==null?0:groups.Length;
		BetterList<RegionId> res = null;
		for(int i=0 ; i<l ; ++i)
		{
			if (res == null)
				res = new BetterList<RegionId>();
			res.Add(groups[i].fromRegionId);
		}
		return res==null?null:res.ToArray();
	}

	/// <summary>
	/// Same walk as attackerRegionsOriginForRound, reading each group's nation instead of its
	/// region.
	/// </summary>
	public NationId[] attackerNationOriginForRound(int round)
	{
		if (pBRoundStats==null || !pBRoundStats.ContainsKey(round))
			return null;
		UnitOffenseGroupInfos[] groups = unitOffenseGroupForRound(round);
		int l = groups==null?0:groups.Length;
		BetterList<NationId> res = null;
		for(int i=0 ; i<l ; ++i)
		{
			if (res == null)
				res = new BetterList<NationId>();
			res.Add(groups[i].fromNationId);
		}
		return res==null?null:res.ToArray();
	}

	/// <summary>
	/// Lists the origin of every stored group regardless of round. It still returns null when no
	/// round stats exist, even if groups were added.
	/// </summary>
	public RegionId[] attackerRegionsOrigin()
	{
		if (pBRoundStats==null)
			return null;
		int l = pUOGStats==null?0:pUOGStats.Length;
		BetterList<RegionId> res = null;
		for(int i=0 ; i<l ; ++i)
		{
			if (res == null)
				res = new BetterList<RegionId>();
			res.Add(pUOGStats[i].fromRegionId);
		}
		return res==null?null:res.ToArray();
	}

	/// <summary>
	/// A missing round yields TallenorId.noID cast to NationId, so callers compare against that
	/// value instead of checking for null.
	/// </summary>
	public NationId defenderRegionNationForRound(int round)
	{
		if (pBRoundStats==null || !pBRoundStats.ContainsKey(round))
		{
			return (NationId)TallenorId.noID;
		}
		return pBRoundStats[round].defenderNation;
	}

	/// <summary>
	/// Maps each stored round to its defender nation. An empty round map gives an empty dictionary,
	/// not null.
	/// </summary>
	public Dictionary<int, NationId> defenderRegionNation()
	{
		if (pBRoundStats==null)
			return null;
		Dictionary<int, NationId> res = new Dictionary<int, NationId>(pBRoundStats.Count);
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			res[pair.Key] = pair.Value.defenderNation;
		}
		return res;
	}

	/// <summary>
	/// Builds a map from round to the nations of the groups that fought in it. idx is set back to
	/// null after each round so the next round starts a fresh list. Rounds whose ids resolve to no
	/// infos are left out, and the result stays null if no round has any. Example: round 1 with
	/// groups from nations A and B and round 2 with none gives {1: [A, B]}.
	/// </summary>
	public Dictionary<int, NationId[]> attackerRegionNation()
	{
		if (pUOGStats==null || pBRoundStats==null)
			return null;
		List<int> keys = new List<int>(pBRoundStats.Keys);
		Dictionary<int, NationId[]> res = null;
		List<NationId> idx = null;
		int len = keys.Count;
		int len2 = 0;
		UnitOffenseGroupInfos[] uogs = null;
		for(int i = 0 ; i < len ; ++i)
		{
			uogs = unitOffenseGroupForRound(keys[i]);
			if (uogs == null)
				continue;
			len2 = uogs.Length;
			for(int j = 0 ; j < len2 ; ++j)
			{
				if (res == null)
					res = new Dictionary<int, NationId[]>();
				if (idx == null)
					idx = new List<NationId>(len2);
				idx.Add(uogs[j].fromNationId);
			}
			if (idx == null || res == null)
				continue;
			res[keys[i]] = idx.ToArray();
			idx = null;
		}
		return res;
	}

	/// <summary>
	/// This getter and the per-round getters after it read one total from that round's stats and
	/// return 0 for a missing round. A 0 therefore cannot tell an absent round from a round with no
	/// units.
	/// </summary>
	public uint initialDefenderUnitForRound(UnitType type, int round)
	{
		if (pBRoundStats==null || !pBRoundStats.ContainsKey(round))
			return 0;
		return pBRoundStats[round].totalInDefense(type);
	}

	public uint initialAttackerUnitForRound(UnitType type, int round)
	{
		if (pBRoundStats==null || !pBRoundStats.ContainsKey(round))
			return 0;
		return pBRoundStats[round].totalInAttack(type);
	}

	public uint initialDefenderMoralForRound(UnitType type, int round)
	{
		if (pBRoundStats==null || !pBRoundStats.ContainsKey(round))
			return 0;
		return pBRoundStats[round].totalDefenderMoral(type);
	}

	public uint initialAttackerMoralForRound(UnitType type, int round)
	{
		if (pBRoundStats==null || !pBRoundStats.ContainsKey(round))
			return 0;
		return pBRoundStats[round].totalAttackerMoral(type);
	}

	public uint defenderUnitKilledForRound(UnitType type, int round)
	{
		if (pBRoundStats==null || !pBRoundStats.ContainsKey(round))
			return 0;
		return pBRoundStats[round].totalAttackerUnitLost(type);
	}

	public uint attackerUnitKilledForRound(UnitType type, int round)
	{
		if (pBRoundStats==null || !pBRoundStats.ContainsKey(round))
			return 0;
		return pBRoundStats[round].totalDefenderUnitLost(type);
	}

	public uint attackerUnitLostForRound(UnitType type, int round)
	{
		if (pBRoundStats==null || !pBRoundStats.ContainsKey(round))
			return 0;
		return pBRoundStats[round].totalAttackerUnitLost(type);
	}

	public uint defenderUnitLostForRound(UnitType type, int round)
	{
		if (pBRoundStats==null || !pBRoundStats.ContainsKey(round))
			return 0;
		return pBRoundStats[round].totalDefenderUnitLost(type);
	}

	/// <summary>
	/// Sums the initial lifepoints over every group in the battle. The sums here and below are uint
	/// and wrap around past uint.MaxValue in C#'s default unchecked context.
	/// </summary>
	public uint totalAttackerUnit(UnitType type)
	{
		if (pUOGStats==null)
			return 0;
		int l = pUOGStats.Length;
		uint res = 0;
		for(int i=0 ; i<l ; ++i)
		{
			res += pUOGStats[i].lifepointsInitial(type);
		}
		return res;
	}

	/// <summary>
	/// Sums only the groups the round lists that resolve to stored infos; returns 0 when the round
	/// is missing.
	/// </summary>
	public uint totalStillAliveAttackerUnitForRound(UnitType type, int round)
	{
		UnitOffenseGroupInfos[] uogs = unitOffenseGroupForRound(round);
		if (uogs==null)
			return 0;
		int l = uogs.Length;
		uint res = 0;
		for(int i=0 ; i<l ; ++i)
		{
			res += uogs[i].stillAlive(type);
		}
		return res;
	}

	public uint totalAttackerUnitForRound(UnitType type, int round)
	{
		UnitOffenseGroupInfos[] uogs = unitOffenseGroupForRound(round);
		if (uogs==null)
			return 0;
		int l = uogs.Length;
		uint res = 0;
		for(int i=0 ; i<l ; ++i)
		{
			res += uogs[i].lifepointsInitial(type);
		}
		return res;
	}

	/// <summary>
	/// Round 0 uses the groups' initial lifepoints, and any later round uses what was still alive
	/// after the previous round. Example: round 3 returns totalStillAliveAttackerUnitForRound(type,
	/// 2). With gaps in the numbering, such as rounds 1 and 3 only, round 3 reads the missing round
	/// 2 and returns 0.
	/// </summary>
	public uint totalInitialAttackerUnitForRound(UnitType type, int round)
	{
		if (round == 0)
			return totalAttackerUnitForRound(type, round);
		else 
			return totalStillAliveAttackerUnitForRound(type, round-1);
	}

	/// <summary>
	/// This total and the group totals below walk the whole group array and sum one per-group
	/// figure each; a null array gives 0.
	/// </summary>
	public uint totalAttackerUnitLost(UnitType type)
	{
		if (pUOGStats==null)
			return 0;
		uint res = 0;
		int l = pUOGStats.Length;
		for(int i=0 ; i<l ; ++i)
		{
			res += pUOGStats[i].lifepointsLost(type);
		}
		return res;
	}

	/// <summary>
	/// Takes defender losses as the sum of the units each attacking group killed, not from the
	/// round stats.
	/// </summary>
	public uint totalDefenderUnitLost(UnitType type)
	{
		if (pUOGStats==null)
			return 0;
		uint res = 0;
		int l = pUOGStats.Length;
		for(int i=0 ; i<l ; ++i)
		{
			res += pUOGStats[i].unitKilled(type);
		}
		return res;
	}

	public uint totalAttackerUnitLostInAttack(UnitType type)
	{
		if (pUOGStats==null)
			return 0;
		uint res = 0;
		int l = pUOGStats.Length;
		for(int i=0 ; i<l ; ++i)
		{
			res += pUOGStats[i].lifepointsLostInAttack(type);
		}
		return res;
	}

	public uint totalAttackerUnitLostInDefense(UnitType type)
	{
		if (pUOGStats==null)
			return 0;
		uint res = 0;
		int l = pUOGStats.Length;
		for(int i=0 ; i<l ; ++i)
		{
			res += pUOGStats[i].lifepointsLostInDefense(type);
		}
		return res;
	}

	public uint totalAttackerUnitMIA(UnitType type)
	{
		if (pUOGStats==null)
			return 0;
		uint res = 0;
		int l = pUOGStats.Length;
		for(int i=0 ; i<l ; ++i)
		{
			res += pUOGStats[i].lifepointsLostMIA(type);
		}
		return res;
	}

	public uint totalAttackerUnitRetreated(UnitType type)
	{
		if (pUOGStats==null)
			return 0;
		uint res = 0;
		int l = pUOGStats.Length;
		for(int i=0 ; i<l ; ++i)
		{
			res += pUOGStats[i].lifepointsRetreated(type);
		}
		return res;
	}

	public uint totalAttackerMoralLost(UnitType type)
	{
		if (pUOGStats==null)
			return 0;
		uint res = 0;
		int l = pUOGStats.Length;
		for(int i=0 ; i<l ; ++i)
		{
			res += pUOGStats[i].moralLost(type);
		}
		return res;
	}

	public uint attackerMoralLostForRound(UnitType type, int round)
	{
		if (pBRoundStats==null || !pBRoundStats.ContainsKey(round))
			return 0;
		return pBRoundStats[round].totalAttackerMoralLost(type);
	}

	public uint defenderMoralLostForRound(UnitType type, int round)
	{
		if (pBRoundStats==null || !pBRoundStats.ContainsKey(round))
			return 0;
		return pBRoundStats[round].totalDefenderMoralLost(type);
	}

	/// <summary>
	/// Groups attackerVP by the defending nation of each round and sums per nation. Example: rounds
	/// 1 and 2 defended by nation A worth 3 and 4, and round 3 by B worth 2, give {A: 7, B: 2}.
	/// </summary>
	public Dictionary<NationId, int> attackerVP(RegionId attackedRegion)
	{
		if (pBRoundStats==null)
			return null;
		Dictionary<NationId, int> res = new Dictionary<NationId, int>();
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			if (res.ContainsKey(pair.Value.defenderNation))
				res[pair.Value.defenderNation]+=pair.Value.attackerVP;
			else
				res[pair.Value.defenderNation]=pair.Value.attackerVP;
		}
		return res;
	}

	/// <summary>
	/// Computes the same sum as the dictionary overload, limited to rounds whose defender is
	/// nationId; returns 0 when none match.
	/// </summary>
	public int attackerVP(RegionId attackedRegion, NationId nationId)
	{
		if (pBRoundStats==null)
			return 0;
		int res = 0;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			if (pair.Value.defenderNation == nationId)
				res += pair.Value.attackerVP;
		}
		return res;
	}

	public int totalAttackerVP(RegionId attackedRegion)
	{
		if (pBRoundStats==null)
			return 0;
		int res = 0;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			res += pair.Value.attackerVP;
		}
		return res;
	}

	/// <summary>
	/// Returns one value per round in key enumeration order, so an entry can only be matched to its
	/// round through that order. Returns null when no rounds are stored.
	/// </summary>
	public int[] defenderVP()
	{
		if (pBRoundStats==null)
			return null;
		BetterList<int> res = null;
		List<int> keys = new List<int>(pBRoundStats.Keys);
		foreach(int key in keys)
		{
			if (res == null)
				res = new BetterList<int>();
			res.Add(pBRoundStats[key].defenderVP);
		}
		return res==null?null:res.ToArray();
	}

	/// <summary>
	/// The empty check only shortcuts, since a loop over no items would also give 0.
	/// </summary>
	public int totalDefenderVP()
	{
		int[] rounds = defenderVP();
		if (rounds==null || rounds.Length==0)
			return 0;
		int res = 0;
		foreach(int rnd in rounds)
			res += rnd;
		return res;
	}

	/// <summary>
	/// Walks the round entries, unlike totalAttackerMoralLost, which walks the group infos.
	/// </summary>
	public uint totalDefenderMoralLost(UnitType type)
	{
		if (pBRoundStats==null)
			return 0;
		uint res = 0;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			res += pair.Value.totalDefenderMoralLost(type);
		}
		return res;
	}

	/// <summary>
	/// Returns the round numbers whose attackerWin flag is set, in key enumeration order; returns
	/// null rather than an empty array when there are none.
	/// </summary>
	public int[] roundsAttackerWon()
	{
		if (pBRoundStats==null)
			return null;
		BetterList<int> res = null;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			if (pair.Value.attackerWin)
			{
				if (res == null)
					res = new BetterList<int>();
				res.Add(pair.Key);
			}
		}
		return res==null?null:res.ToArray();
	}

	/// <summary>
	/// A round is added once for every group it lists from attackerRegion, so a round where two
	/// such groups fought appears twice. Each id a won round lists must have stored infos, because
	/// the lookup result is used directly.
	/// </summary>
	public int[] roundsAttackerWon(RegionId attackerRegion)
	{
		if (pBRoundStats==null || pUOGStats==null)
			return null;
		BetterList<int> res = null;
		int[] uogs = null;
		int l = 0;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			if (!pair.Value.attackerWin)
				continue;
			uogs = pair.Value.unitOffenseGroupFoughtList();
			if (uogs==null) 
				continue;
			l = uogs.Length;
			for(int i = 0 ; i < l ; ++i)
			{
				if (unitOffenseGroupInfosWithId(uogs[i]).fromRegionId == attackerRegion)
				{
					if (res == null)
						res = new BetterList<int>();
					res.Add(pair.Key);
				}
			}
		}
		return res==null?null:res.ToArray();
	}

	/// <summary>
	/// Mirrors roundsAttackerWon(RegionId) using the defenderWin flag; the parameter still selects
	/// groups by the attacker's origin region.
	/// </summary>
	public int[] roundsDefenderWon(RegionId attackerRegion)
	{
		if (pBRoundStats==null || pUOGStats==null)
			return null;
		BetterList<int> res = null;
		int[] uogs = null;
		int l = 0;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			if (!pair.Value.defenderWin)
				continue;
			uogs = pair.Value.unitOffenseGroupFoughtList();
			if (uogs==null) 
				continue;
			l = uogs.Length;
			for(int i = 0 ; i < l ; ++i)
			{
				if (unitOffenseGroupInfosWithId(uogs[i]).fromRegionId == attackerRegion)
				{
					if (res == null)
						res = new BetterList<int>();
					res.Add(pair.Key);
				}
			}
		}
		return res==null?null:res.ToArray();
	}

	/// <summary>
	/// Linear search that returns the first infos with that id, or null when none matches or
	/// nothing is stored.
	/// </summary>
	public UnitOffenseGroupInfos unitOffenseGroupInfosWithId(int uOGId)
	{
		if (pUOGStats == null)
			return null;
		for(int i = 0, l = pUOGStats.Length ; i < l ; ++i)
		{
			if (pUOGStats[i].id == uOGId)
				return pUOGStats[i];
		}
		return null;
	}

	/// <summary>
	/// Indexes the group array in insertion order; an out-of-range index gives null.
	/// </summary>
	public UnitOffenseGroupInfos unitOffenseGroupInfosAtIndex(int idx)
	{
		if (pUOGStats == null || idx < 0 || idx >= pUOGStats.Length)
			return null;
		return pUOGStats[idx];
	}

	/// <summary>
	/// Returns the rounds whose stats report this group as fought, in key enumeration order;
	/// returns null when there are none.
	/// </summary>
	public int[] unitOffenseGroupPresenceRounds(int uOGId)
	{
		if (pBRoundStats == null)
			return null;
		BetterList<int> res = null;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			if (pair.Value.unitOffenseGroupFought(uOGId))
			{
				if (res == null)
					res = new BetterList<int>();
				res.Add(pair.Key);
			}
		}
		if (res == null)
			return null;
		return res.ToArray();
	}

	/// <summary>
	/// Sorts a copy of the keys to find the highest round. Returns 0 when no map exists, but an
	/// existing empty map has no element to read, so at least one round must be stored.
	/// </summary>
	public int lastBattleRound()
	{
		if (pBRoundStats == null)
			return 0;
		List<int> rounds = new List<int>(pBRoundStats.Keys);
		rounds.Sort();
		return rounds[rounds.Count-1];
	}

	/// <summary>
	/// Returns the lowest round after sorting, with the same precondition as lastBattleRound.
	/// </summary>
	public int firstBattleRound()
	{
		if (pBRoundStats == null)
			return 0;
		List<int> rounds = new List<int>(pBRoundStats.Keys);
		rounds.Sort();
		return rounds[0];
	}

	public bool attackerWonOneTime()
	{
		int[] rounds = roundsAttackerWon();
		return rounds!=null && rounds.Length!=0;
	}

	/// <summary>
	/// With no round map, lastBattleRound gives 0 and roundsAttackerWon gives null, so this returns
	/// false.
	/// </summary>
	public bool attackerWonLastBattle()
	{
		return attackerWonAtRound(lastBattleRound());
	}
	
	/// <summary>
	/// Rebuilds the list of won rounds on each call and scans it. A round missing from the map is
	/// never in the list, so it gives false.
	/// </summary>
	public bool attackerWonAtRound(int round)
	{
		int[] rounds = roundsAttackerWon();
		if (rounds==null)
			return false;
		int l = rounds.Length;
		for(int i = 0 ; i < l ; ++i)
			if (rounds[i] == round)
				return true;
		return false;
	}

	public int[] roundsDefenderWon()
	{
		if (pBRoundStats==null)
			return null;
		BetterList<int> res = null;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			if (pair.Value.defenderWin)
			{
				if (res == null)
					res = new BetterList<int>();
				res.Add(pair.Key);
			}
		}
		return res==null?null:res.ToArray();
	}

	public bool defenderWonOneTime()
	{
		int[] rounds = roundsDefenderWon();
		return rounds!=null && rounds.Length!=0;
	}

	public bool defenderWonLastBattle()
	{
		return defenderWonAtRound(lastBattleRound());
	}
	
	public bool defenderWonAtRound(int round)
	{
		int[] rounds = roundsDefenderWon();
		if (rounds==null)
			return false;
		int l = rounds.Length;
		for(int i = 0 ; i < l ; ++i)
			if (rounds[i] == round)
				return true;
		return false;
	}

	/// <summary>
	/// The retreat and ground or naval win lists below share one pattern: round numbers whose flag
	/// is set, in key enumeration order, or null when none.
	/// </summary>
	public int[] attackerRetreat()
	{
		if (pBRoundStats==null)
			return null;
		BetterList<int> res = null;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			if (pair.Value.attackerRetreat)
			{
				if (res == null)
					res = new BetterList<int>();
				res.Add(pair.Key);
			}
		}
		return res==null?null:res.ToArray();
	}

	public int[] attackerWinGround()
	{
		if (pBRoundStats==null)
			return null;
		BetterList<int> res = null;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			if (pair.Value.attackerWinGround)
			{
				if (res == null)
					res = new BetterList<int>();
				res.Add(pair.Key);
			}
		}
		return res==null?null:res.ToArray();
	}
	
	public int[] attackerWinNaval()
	{
		if (pBRoundStats==null)
			return null;
		BetterList<int> res = null;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			if (pair.Value.attackerWinNaval)
			{
				if (res == null)
					res = new BetterList<int>();
				res.Add(pair.Key);
			}
		}
		return res==null?null:res.ToArray();
	}	
	
	public int[] defenderRetreat()
	{
		if (pBRoundStats==null)
			return null;
		BetterList<int> res = null;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			if (pair.Value.defenderRetreat)
			{
				if (res == null)
					res = new BetterList<int>();
				res.Add(pair.Key);
			}
		}
		return res==null?null:res.ToArray();
	}
	
	public int[] defenderWinGround()
	{
		if (pBRoundStats==null)
			return null;
		BetterList<int> res = null;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			if (pair.Value.defenderWinGround)
			{
				if (res == null)
					res = new BetterList<int>();
				res.Add(pair.Key);
			}
		}
		return res==null?null:res.ToArray();
	}
	
	public int[] defenderWinNaval()
	{
		if (pBRoundStats==null)
			return null;
		BetterList<int> res = null;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			if (pair.Value.defenderWinNaval)
			{
				if (res == null)
					res = new BetterList<int>();
				res.Add(pair.Key);
			}
		}
		return res==null?null:res.ToArray();
	}

	/// <summary>
	/// Resolves the round's fought ids to stored infos in the round's listed order. Ids with no
	/// stored infos are skipped, and the result is null when none resolve, which callers treat as
	/// no attackers. Each lookup is linear, so the cost is ids times groups comparisons.
	/// </summary>
	public UnitOffenseGroupInfos[] unitOffenseGroupForRound(int round)
	{
		if (pBRoundStats==null || !pBRoundStats.ContainsKey(round))
			return null;
		int[] ids = pBRoundStats[round].unitOffenseGroupFoughtList();
		int l = ids==null?0:ids.Length;
		BetterList<UnitOffenseGroupInfos> res = null;
		UnitOffenseGroupInfos tmp = null;
		for(int i=0 ; i<l ; ++i)
		{
			tmp = unitOffenseGroupInfosWithId(ids[i]);
			if (tmp == null)
				continue;
			if (res == null)
				res = new BetterList<UnitOffenseGroupInfos>();
			res.Add(tmp);
		}
		return res==null?null:res.ToArray();
	}

	public int unitOffenseGroupInfosCount()
	{
		return pUOGStats==null?0:pUOGStats.Length;
	}

	/// <summary>
	/// Hands out the stored object itself, so changes the caller makes to it alter this battle's
	/// data.
	/// </summary>
	public BattlefieldRoundStats battlefieldRoundStatsForRound(int round)
	{
		if (pBRoundStats==null || !pBRoundStats.ContainsKey(round))
			return null;
		return pBRoundStats[round];
	}
	/// <summary>
	/// Returns true when any round was defended by nationId and false when no rounds are stored.
	/// </summary>
	public bool regionHadNationality(NationId nationId)
	{
		if (pBRoundStats==null)
			return false;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
		{
			if (pair.Value.defenderNation == nationId)
				return true;
		}
		return false;
	}
	#endregion

	#region <IDictionaryRepresentation>
	/// <summary>
	/// Round keys become strings because the output is string-keyed, and fromDictionary parses them
	/// back. Each store is written only when it is non-null, so a null store round-trips as an
	/// absent key.
	/// </summary>
	public Dictionary<string, object> toDictionary()
	{
		Dictionary<string, object> res = new Dictionary<string, object>();
		if (pBRoundStats != null)
		{
			Dictionary<string, object> dic1 = new Dictionary<string, object>(pBRoundStats.Count);
			foreach(KeyValuePair<int, BattlefieldRoundStats> pair in pBRoundStats)
			{
				dic1[pair.Key.ToString()] = pair.Value.toDictionary();
			}
			res["battlefieldRoundStats"] = dic1;
		}
		if (pUOGStats != null)
		{
			List<object> tab1 = new List<object>(pUOGStats.Length);
			for(int i = 0, l = pUOGStats.Length ; i < l ; ++i)
			{
				tab1.Add(pUOGStats[i].toDictionary());
			}
			res["unitOffenseGroupInfos"] = tab1;
		}
		return res;
	}
	/// <summary>
	/// A missing key leaves that store as it was, and a present key replaces it entirely. int.Parse
	/// throws on a round key that is not an integer. Each value must have the type toDictionary
	/// writes, because a different type makes the as cast give null and the following Count call
	/// then throws.
	/// </summary>
	public void fromDictionary(Dictionary<string, object> parser)
	{
		if (parser == null)
			return;
		if (parser.ContainsKey("battlefieldRoundStats"))
		{
			Dictionary<string, object> dic1 = parser["battlefieldRoundStats"] as Dictionary<string, object>;
			pBRoundStats = new Dictionary<int, BattlefieldRoundStats>(dic1.Count);
			BattlefieldRoundStats brs = null;
			foreach(KeyValuePair<string, object> pair in dic1)
			{
				brs = new BattlefieldRoundStats();
				brs.fromDictionary(pair.Value as Dictionary<string, object>);
				pBRoundStats[int.Parse(pair.Key)]=brs;
			}
		}
		if (parser.ContainsKey("unitOffenseGroupInfos"))
		{
			List<object> tab1 = parser["unitOffenseGroupInfos"] as List<object>;
			List<UnitOffenseGroupInfos> tmp = new List<UnitOffenseGroupInfos>(tab1.Count);
			UnitOffenseGroupInfos uOGI = null;
			for(int i = tab1.Count, j = 0 ; j < i ; ++j)
			{
				// Each entry starts as a fresh infos and is then filled from its own dictionary.
				uOGI = new UnitOffenseGroupInfos(0, null, (RegionId)TallenorId.noID);
				uOGI.fromDictionary(tab1[j] as Dictionary<string, object>);
				tmp.Add(uOGI);
			}
			pUOGStats = tmp.ToArray();
		}
	}
	#endregion

	/// <summary>
	/// Builds a text report: infos as a header line, then for each round the initial moral and unit
	/// counts and the kills and losses for army and navy, then battle totals, attacker origin
	/// region names and the defender nation per round. Rounds follow key enumeration order.
	/// </summary>
	public string log(string infos = null)
	{
		StringBuilder res = new StringBuilder();
		res.AppendFormat("{0}\n", infos);
		int[] rounds = combatRounds;
		int l = rounds==null?0:combatRounds.Length;
		RegionId[] attackerorigin = null;
		for (int i = 0 ; i < l ; ++i)
		{
			res.AppendFormat("\nFor Round ........................ {0}", rounds[i]);
			res.AppendFormat("\ninitialAttackerMoralForRound ..... ARMY {0} / NAVY {1}", initialAttackerMoralForRound(UnitType.Army, rounds[i]), initialAttackerMoralForRound(UnitType.Navy, rounds[i]));
			res.AppendFormat("\ninitialAttackerUnitForRound ...... ARMY {0} / NAVY {1}", initialAttackerUnitForRound(UnitType.Army, rounds[i]), initialAttackerUnitForRound(UnitType.Navy, rounds[i]));
			res.AppendFormat("\ninitialDefenderMoralForRound ..... ARMY {0} / NAVY {1}", initialDefenderMoralForRound(UnitType.Army, rounds[i]), initialDefenderMoralForRound(UnitType.Navy, rounds[i]));
			res.AppendFormat("\ninitialDefenderUnitForRound ...... ARMY {0} / NAVY {1}", initialDefenderUnitForRound(UnitType.Army, rounds[i]), initialDefenderUnitForRound(UnitType.Navy, rounds[i]));
			res.AppendFormat("\nattackerUnitKilledForRound ....... ARMY {0} / NAVY {1}", attackerUnitKilledForRound(UnitType.Army, rounds[i]), attackerUnitKilledForRound(UnitType.Navy, rounds[i]));
			res.AppendFormat("\nattackerUnitLostForRound ......... ARMY {0} / NAVY {1}", attackerUnitLostForRound(UnitType.Army, rounds[i]), attackerUnitLostForRound(UnitType.Navy, rounds[i]));
			res.AppendFormat("\ndefenderUnitKilledForRound ....... ARMY {0} / NAVY {1}", defenderUnitKilledForRound(UnitType.Army, rounds[i]), defenderUnitKilledForRound(UnitType.Navy, rounds[i]));
			res.AppendFormat("\ndefenderUnitLostForRound ......... ARMY {0} / NAVY {1}", defenderUnitLostForRound(UnitType.Army, rounds[i]), defenderUnitLostForRound(UnitType.Navy, rounds[i]));
		
			res.AppendLine("\n-------------------------------------------------------");
		}
		res.AppendFormat("\ntotalAttackerMoralLost ......... ARMY {0} / NAVY {1}", totalAttackerMoralLost(UnitType.Army), totalAttackerMoralLost(UnitType.Navy));
		res.AppendFormat("\ntotalAttackerUnitMIA ........... ARMY {0} / NAVY {1}", totalAttackerUnitMIA(UnitType.Army), totalAttackerUnitMIA(UnitType.Navy));
		res.AppendFormat("\ntotalAttackerUnitRetreated ..... ARMY {0} / NAVY {1}", totalAttackerUnitRetreated(UnitType.Army), totalAttackerUnitRetreated(UnitType.Navy));
		res.AppendFormat("\ntotalAttackerUnitLost .......... ARMY {0} / NAVY {1}", totalAttackerUnitLost(UnitType.Army), totalAttackerUnitLost(UnitType.Navy));
		res.AppendFormat("\ntotalAttackerUnitLostInAttack .. ARMY {0} / NAVY {1}", totalAttackerUnitLostInAttack(UnitType.Army), totalAttackerUnitLostInAttack(UnitType.Navy));
		res.AppendFormat("\ntotalAttackerUnitLostInDefense . ARMY {0} / NAVY {1}", totalAttackerUnitLostInDefense(UnitType.Army), totalAttackerUnitLostInDefense(UnitType.Navy));
		res.AppendFormat("\ntotalDefenderMoralLost ......... ARMY {0} / NAVY {1}", totalDefenderMoralLost(UnitType.Army), totalDefenderMoralLost(UnitType.Navy));
		res.AppendFormat("\ntotalDefenderUnitLost .......... ARMY {0} / NAVY {1}", totalDefenderUnitLost(UnitType.Army), totalDefenderUnitLost(UnitType.Navy));
		res.Append("\nattackerRegionsOrigin ..........");
		attackerorigin = attackerRegionsOrigin();
		l = attackerorigin==null?0:attackerorigin.Length;
		for (int i = 0 ; i < l ; ++i)
		{
			// Prints one region name per group, so an origin shared by several groups is printed
			// several times.
			res.AppendFormat(" {0}", attackerorigin[i].toRegion().name);
		}
		res.Append("\ndefenderRegionNation ...........");
		Dictionary<int, NationId> defenderNationByRound = defenderRegionNation();
		if (defenderNationByRound != null)
		foreach(KeyValuePair<int, NationId> pair in defenderNationByRound)
		{
			// Round entries are appended with no separator between them.
			res.AppendFormat("Round {0} -> Nation {1}", pair.Key, pair.Value.toNation().nameAdjF);
		}
		return res.ToString();
	}
}
