using System;
using System.Collections.Generic;

/// <summary>
/// What happened in one round of a player's attack on a region: the forces and morale each side
/// started with, the life points and morale each lost, the victory points won or lost by each
/// attacking group, the groups that fought and who won on land or at sea.
/// </summary>
public class BattlefieldRoundStats
{
	protected Dictionary<UnitType, uint> pTotalInAttack;
	protected Dictionary<UnitType, uint> pTotalInDefense;
	protected Dictionary<UnitType, uint> pAttackerUnitLost;
	protected Dictionary<UnitType, uint> pDefenderUnitLost;
	protected Dictionary<UnitType, uint> pAttackerMoral;
	protected Dictionary<UnitType, uint> pDefenderMoral;
	protected Dictionary<UnitType, uint> pAttackerMoralLost;
	protected Dictionary<UnitType, uint> pDefenderMoralLost;
	/// <summary>
	/// Victory points keyed by the id of the attacking group they were counted for.
	/// </summary>
	protected Dictionary<int, int> pAttackerVP;
	protected Dictionary<int, int> pDefenderVP;
	/// <summary>
	/// Ids of the attacking groups that entered the battle this round, in order of entry.
	/// </summary>
	protected List<int> pUnitOffenseGroupFought;

	public BattlefieldRoundStats()
	{
		pTotalInAttack = new Dictionary<UnitType, uint>();
		pTotalInDefense = new Dictionary<UnitType, uint>();
		pAttackerUnitLost = new Dictionary<UnitType, uint>();
		pDefenderUnitLost = new Dictionary<UnitType, uint>();
		pAttackerMoral = new Dictionary<UnitType, uint>();
		pDefenderMoral = new Dictionary<UnitType, uint>();
		pAttackerMoralLost = new Dictionary<UnitType, uint>();
		pDefenderMoralLost = new Dictionary<UnitType, uint>();
		pAttackerVP = new Dictionary<int, int>();
		pDefenderVP = new Dictionary<int, int>();
		pUnitOffenseGroupFought = new List<int>();
		defenderNation = (NationId)TallenorId.noID;
	}

	#region Properties
	public NationId defenderNation { get; set; }
	public bool attackerWinGround { get; set; }
	public bool attackerWinNaval { get; set; }
	public bool defenderWinGround { get; set; }
	public bool defenderWinNaval { get; set; }
	/// <summary>
	/// The round was won by breaking the losing side's morale rather than its forces.
	/// </summary>
	public bool moralVictory { get; set; }

	public bool attackerWin { get { return attackerWinGround || attackerWinNaval; } }
	public bool defenderWin { get { return defenderWinGround || defenderWinNaval; } }
	public bool hasWinner { get { return attackerWin || defenderWin; } }
	/// <summary>
	/// The battle is over when the region is taken, or when the defender won by destroying the
	/// attackers; a defender's morale victory only ends the round.
	/// </summary>
	public bool battleEnded { get { return attackerWinGround || (defenderWin && !moralVictory); } }
	/// <summary>
	/// The attackers pull back after losing the round on morale.
	/// </summary>
	public bool attackerRetreat { get { return defenderWin && moralVictory; } }
	/// <summary>
	/// The defenders leave the region after losing it on morale.
	/// </summary>
	public bool defenderRetreat { get { return attackerWinGround && moralVictory; } }

	public int attackerVP { get { return sum(pAttackerVP); } }
	public int defenderVP { get { return sum(pDefenderVP); } }
	#endregion

	#region Victory points
	public void addAttackerVP(int unitOffenseGroupId, int vp)
	{
		addVP(pAttackerVP, unitOffenseGroupId, vp);
	}
	public void removeAttackerVP(int unitOffenseGroupId, int vp)
	{
		addVP(pAttackerVP, unitOffenseGroupId, -vp);
	}
	public void addDefenderVP(int unitOffenseGroupId, int vp)
	{
		addVP(pDefenderVP, unitOffenseGroupId, vp);
	}
	public void removeDefenderVP(int unitOffenseGroupId, int vp)
	{
		addVP(pDefenderVP, unitOffenseGroupId, -vp);
	}
	#endregion

	#region Forces and morale
	public void addTotalInAttack(UnitType type, uint lifePoints)
	{
		add(pTotalInAttack, type, lifePoints);
	}
	public void addTotalInDefense(UnitType type, uint lifePoints)
	{
		add(pTotalInDefense, type, lifePoints);
	}
	/// <summary>
	/// Attacker life points killed by the defence.
	/// </summary>
	public void addTotalAttackerKilled(UnitType type, uint lifePoints)
	{
		add(pAttackerUnitLost, type, lifePoints);
	}
	/// <summary>
	/// Defender life points killed by the attackers.
	/// </summary>
	public void addTotalDefenderKilled(UnitType type, uint lifePoints)
	{
		add(pDefenderUnitLost, type, lifePoints);
	}
	/// <summary>
	/// The morale a side starts the round with.
	/// </summary>
	public void setAttackerMoral(UnitType type, uint moral)
	{
		pAttackerMoral[type] = moral;
	}
	public void setDefenderMoral(UnitType type, uint moral)
	{
		pDefenderMoral[type] = moral;
	}
	/// <summary>
	/// Each loss of morale in the round adds up, so the total is what the round cost.
	/// </summary>
	public void setAttackerMoralLost(UnitType type, uint moral)
	{
		add(pAttackerMoralLost, type, moral);
	}
	public void setDefenderMoralLost(UnitType type, uint moral)
	{
		add(pDefenderMoralLost, type, moral);
	}

	public uint totalInAttack(UnitType type) { return get(pTotalInAttack, type); }
	public uint totalInDefense(UnitType type) { return get(pTotalInDefense, type); }
	public uint totalAttackerUnitLost(UnitType type) { return get(pAttackerUnitLost, type); }
	public uint totalDefenderUnitLost(UnitType type) { return get(pDefenderUnitLost, type); }
	public uint totalAttackerMoral(UnitType type) { return get(pAttackerMoral, type); }
	public uint totalDefenderMoral(UnitType type) { return get(pDefenderMoral, type); }
	public uint totalAttackerMoralLost(UnitType type) { return get(pAttackerMoralLost, type); }
	public uint totalDefenderMoralLost(UnitType type) { return get(pDefenderMoralLost, type); }
	#endregion

	#region Attacking groups
	/// <summary>
	/// A group entering the battle again in the same round is listed once.
	/// </summary>
	public void newUnitOffenseGroupInBattle(int unitOffenseGroupId)
	{
		if (!pUnitOffenseGroupFought.Contains(unitOffenseGroupId))
			pUnitOffenseGroupFought.Add(unitOffenseGroupId);
	}
	public bool unitOffenseGroupFought(int unitOffenseGroupId)
	{
		return pUnitOffenseGroupFought.Contains(unitOffenseGroupId);
	}
	/// <summary>
	/// Null, not an empty array, when no group fought.
	/// </summary>
	public int[] unitOffenseGroupFoughtList()
	{
		return pUnitOffenseGroupFought.Count == 0 ? null : pUnitOffenseGroupFought.ToArray();
	}
	#endregion

	#region Helpers
	protected static void add(Dictionary<UnitType, uint> values, UnitType type, uint value)
	{
		values[type] = get(values, type) + value;
	}
	protected static uint get(Dictionary<UnitType, uint> values, UnitType type)
	{
		return values.ContainsKey(type) ? values[type] : 0;
	}
	protected static void addVP(Dictionary<int, int> values, int unitOffenseGroupId, int vp)
	{
		values[unitOffenseGroupId] = (values.ContainsKey(unitOffenseGroupId) ? values[unitOffenseGroupId] : 0) + vp;
	}
	protected static int sum(Dictionary<int, int> values)
	{
		int res = 0;
		foreach (int vp in values.Values)
			res += vp;
		return res;
	}
	#endregion

	#region <IDictionaryRepresentation>
	/// <summary>
	/// Per-type values are keyed by the unit type's name and victory points by the group id's
	/// string form, the only key type the key-value format takes.
	/// </summary>
	public Dictionary<string, object> toDictionary()
	{
		Dictionary<string, object> res = new Dictionary<string, object>();
		if (defenderNation.valid())
			res["defenderNation"] = defenderNation.value;
		res["attackerWinGround"] = attackerWinGround;
		res["attackerWinNaval"] = attackerWinNaval;
		res["defenderWinGround"] = defenderWinGround;
		res["defenderWinNaval"] = defenderWinNaval;
		res["moralVictory"] = moralVictory;
		res["totalInAttack"] = typeValuesToDictionary(pTotalInAttack);
		res["totalInDefense"] = typeValuesToDictionary(pTotalInDefense);
		res["attackerUnitLost"] = typeValuesToDictionary(pAttackerUnitLost);
		res["defenderUnitLost"] = typeValuesToDictionary(pDefenderUnitLost);
		res["attackerMoral"] = typeValuesToDictionary(pAttackerMoral);
		res["defenderMoral"] = typeValuesToDictionary(pDefenderMoral);
		res["attackerMoralLost"] = typeValuesToDictionary(pAttackerMoralLost);
		res["defenderMoralLost"] = typeValuesToDictionary(pDefenderMoralLost);
		res["attackerVP"] = vpToDictionary(pAttackerVP);
		res["defenderVP"] = vpToDictionary(pDefenderVP);
		res["unitOffenseGroupFought"] = new List<object>(pUnitOffenseGroupFought.ConvertAll(id => (object)id));
		return res;
	}

	/// <summary>
	/// Missing keys keep the values already held.
	/// </summary>
	public void fromDictionary(Dictionary<string, object> parser)
	{
		if (parser == null)
			return;
		defenderNation = ParserUtil.getNationIdFromDict(parser, "defenderNation", defenderNation);
		attackerWinGround = ParserUtil.getBooleanFromDict(parser, "attackerWinGround", attackerWinGround);
		attackerWinNaval = ParserUtil.getBooleanFromDict(parser, "attackerWinNaval", attackerWinNaval);
		defenderWinGround = ParserUtil.getBooleanFromDict(parser, "defenderWinGround", defenderWinGround);
		defenderWinNaval = ParserUtil.getBooleanFromDict(parser, "defenderWinNaval", defenderWinNaval);
		moralVictory = ParserUtil.getBooleanFromDict(parser, "moralVictory", moralVictory);
		typeValuesFromDictionary(parser, "totalInAttack", pTotalInAttack);
		typeValuesFromDictionary(parser, "totalInDefense", pTotalInDefense);
		typeValuesFromDictionary(parser, "attackerUnitLost", pAttackerUnitLost);
		typeValuesFromDictionary(parser, "defenderUnitLost", pDefenderUnitLost);
		typeValuesFromDictionary(parser, "attackerMoral", pAttackerMoral);
		typeValuesFromDictionary(parser, "defenderMoral", pDefenderMoral);
		typeValuesFromDictionary(parser, "attackerMoralLost", pAttackerMoralLost);
		typeValuesFromDictionary(parser, "defenderMoralLost", pDefenderMoralLost);
		vpFromDictionary(parser, "attackerVP", pAttackerVP);
		vpFromDictionary(parser, "defenderVP", pDefenderVP);
		List<object> fought = parser.ContainsKey("unitOffenseGroupFought") ? parser["unitOffenseGroupFought"] as List<object> : null;
		if (fought != null)
		{
			pUnitOffenseGroupFought.Clear();
			foreach (object id in fought)
				pUnitOffenseGroupFought.Add(Convert.ToInt32(id));
		}
	}

	protected static Dictionary<string, object> typeValuesToDictionary(Dictionary<UnitType, uint> values)
	{
		Dictionary<string, object> res = new Dictionary<string, object>(values.Count);
		foreach (KeyValuePair<UnitType, uint> pair in values)
			res[pair.Key.ToString()] = pair.Value;
		return res;
	}
	protected static void typeValuesFromDictionary(Dictionary<string, object> parser, string key, Dictionary<UnitType, uint> values)
	{
		Dictionary<string, object> dict = parser.ContainsKey(key) ? parser[key] as Dictionary<string, object> : null;
		if (dict == null)
			return;
		values.Clear();
		foreach (string type in dict.Keys)
			values[LocalTypes.str2UnitType(type)] = ParserUtil.getUInt32FromDict(dict, type, 0);
	}
	protected static Dictionary<string, object> vpToDictionary(Dictionary<int, int> values)
	{
		Dictionary<string, object> res = new Dictionary<string, object>(values.Count);
		foreach (KeyValuePair<int, int> pair in values)
			res[pair.Key.ToString()] = pair.Value;
		return res;
	}
	protected static void vpFromDictionary(Dictionary<string, object> parser, string key, Dictionary<int, int> values)
	{
		Dictionary<string, object> dict = parser.ContainsKey(key) ? parser[key] as Dictionary<string, object> : null;
		if (dict == null)
			return;
		values.Clear();
		foreach (string id in dict.Keys)
			values[int.Parse(id)] = ParserUtil.getInt32FromDict(dict, id, 0);
	}
	#endregion
}
