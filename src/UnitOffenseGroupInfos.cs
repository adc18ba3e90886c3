/*
 * Records the per-unit-type statistics of one group of units that entered a battle at a given
 * round from a given region. The constructor seeds one UnitStats per unit type, and the add
 * methods accumulate losses, kills, moral and retreats into those entries. The getters read the
 * entries back and return 0 for types the group never had. The annihilated property decides defeat
 * from the Army or Navy figures, while toDictionary and fromDictionary move the whole record to
 * and from a dictionary.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;


public class UnitOffenseGroupInfos {
	/// <summary>
	/// Null or empty units give an empty map with capacity 1. Null entries are skipped, and when
	/// two units share a type only the later unit's stats remain.
	/// </summary>
	public UnitOffenseGroupInfos(int roundEnterBattlefield, Unit[] units, RegionId fromRegionId) {
		this.fromRegionId = fromRegionId;

		// fromNationId is looked up only for a valid region; otherwise it keeps its default value.
		if(fromRegionId.valid()) this.fromNationId = fromRegionId.toRegion().nationId;
		this.roundEnterBattlefield = roundEnterBattlefield;

		int nbUnits = units == null ? 0 : units.Length;
		this.stats = new Dictionary<UnitType, UnitStats>(nbUnits == 0 ? 1 : nbUnits);
		for(int i = 0; i < nbUnits; i++) {
			if(units[i] == null) continue;
			this.stats[units[i].type] = new UnitStats(units[i]);
		}
		this.invasion = false;
		this.landed = false;
	}

	/// <summary>
	/// Holds one entry per unit type present at construction or loaded by fromDictionary. The add
	/// methods ignore any other type, so figures for an unseen type are dropped without error.
	/// </summary>
	protected Dictionary<UnitType, UnitStats> stats {get; set;}

	// Information to identify # UnitOffenseGroup
	public RegionId fromRegionId {get; protected set;}
	public NationId fromNationId {get; protected set;}
	public int roundEnterBattlefield {get; protected set;}
	public bool invasion {get; set;}
	public bool landed {get; set;}
	/// <summary>
	/// The id is the entry round, so two groups entering on the same round share an id.
	/// </summary>
	public int id {
		get {return this.roundEnterBattlefield;}
	}

	// Get the Unit's lifepoints and State
	public uint stillAlive(UnitType type) {
		// Returns initial minus lost life points, both of which are 0 for an absent type.
		return (this.lifepointsInitial(type) - this.lifepointsLost(type));
	}

	public uint lifepointsInitial(UnitType type) {
		if(!this.stats.ContainsKey(type)) return 0;
		return this.stats[type].unitLifePointsInitial;
	}

	public uint lifepointsLost(UnitType type) {
		if(!this.stats.ContainsKey(type)) return 0;
		return this.stats[type].unitLifePointsLost;
	}

	public uint lifepointsLostInAttack(UnitType type) {
		if(!this.stats.ContainsKey(type)) return 0;
		return this.stats[type].unitLifePointsLostInAttack;
	}

	public uint lifepointsLostInDefense(UnitType type) {
		if(!this.stats.ContainsKey(type)) return 0;
		return this.stats[type].unitLifePointsLostInDefense;
	}

	public uint lifepointsInColony(UnitType type) {
		if(!this.stats.ContainsKey(type)) return 0;
		return this.stats[type].unitLifePointsInColony;
	}

	public uint lifepointsLostMIA(UnitType type) {
		if(!this.stats.ContainsKey(type)) return 0;
		return this.stats[type].unitLifePointsLostMIA;
	}

	public uint lifepointsRetreated(UnitType type) {
		if(!this.stats.ContainsKey(type)) return 0;
		return this.stats[type].unitLifePointsRetreated;
	}

	public uint moralLost(UnitType type) {
		if(!this.stats.ContainsKey(type)) return 0;
		return this.stats[type].unitMoralPointsLost;
	}

	public uint moralInitial(UnitType type) {
		if(!this.stats.ContainsKey(type)) return 0;
		return this.stats[type].unitMoralInitial;
	}

	#region Add statistics
	// Unit Lifepoints
	public void unitLostInAttack(UnitType type, uint lifePointsLost) {
		if(!this.stats.ContainsKey(type)) return;
		this.stats[type].unitLifePointsLostInAttack += lifePointsLost;
	}

	public void unitLostInDefense(UnitType type, uint lifePointsLost) {
		if(!this.stats.ContainsKey(type)) return;
		this.stats[type].unitLifePointsLostInDefense += lifePointsLost;
	}

	public void unitInColony(UnitType type, uint lifePointsInColony) {
		if(!this.stats.ContainsKey(type)) return;
		this.stats[type].unitLifePointsInColony += lifePointsInColony;
	}

	public void unitRetreated(UnitType type, uint lifePointsRetreated) {
		if(!this.stats.ContainsKey(type)) return;
		this.stats[type].unitLifePointsRetreated += lifePointsRetreated;
	}

	public void unitMIA(UnitType type, uint lifePointsMIA) {
		if(!this.stats.ContainsKey(type)) return;
		this.stats[type].unitLifePointsLostMIA += lifePointsMIA;
	}

	/// <summary>
	/// Returns unitOpponentLifePointsKilled, a separate field from the attack and defense kill
	/// counters that the two setters below add to.
	/// </summary>
	public uint unitKilled(UnitType type) {
		if(!this.stats.ContainsKey(type)) return 0;
		return this.stats[type].unitOpponentLifePointsKilled;
	}

	public uint unitKilledInAttack(UnitType type) {
		if(!this.stats.ContainsKey(type)) return 0;
		return this.stats[type].unitOpponentLifePointsKilledInAttack;
	}

	public uint unitKilledInDefense(UnitType type) {
		if(!this.stats.ContainsKey(type)) return 0;
		return this.stats[type].unitOpponentLifePointsKilledInDefense;
	}

	public void unitKilledInAttack(UnitType type, uint lifePointsKilled) {
		if(!this.stats.ContainsKey(type)) return;
		this.stats[type].unitOpponentLifePointsKilledInAttack = this.stats[type].unitOpponentLifePointsKilledInAttack + lifePointsKilled;
	}

	public void unitKilledInDefense(UnitType type, uint lifePointsKilled) {
		if(!this.stats.ContainsKey(type)) return;
		this.stats[type].unitOpponentLifePointsKilledInDefense += lifePointsKilled;

	}

	// Moral
	public void demoralise(UnitType type, uint moralPointsLost) {
		if(!this.stats.ContainsKey(type)) return;
		this.stats[type].unitMoralPointsLost += moralPointsLost;
	}
	#endregion

	// are units dead
	public bool annihilated {
		// An invasion is judged on Army alone. Otherwise Army is used when the group started with
		// any, and Navy when it started with none. Example: Army 0 and Navy 10, with 10 Navy lost,
		// gives true. A group with no units at all also gives true, since 0 <= 0.
		get {
			if(this.invasion) {
				return this.lifepointsInitial(UnitType.Army) <= this.lifepointsLost(UnitType.Army);
			} else if(this.lifepointsInitial(UnitType.Army) != 0) {
				return this.lifepointsInitial(UnitType.Army) <= this.lifepointsLost(UnitType.Army);
			}
			return this.lifepointsInitial(UnitType.Navy) <= this.lifepointsLost(UnitType.Navy);
		}
	}

	// Get all unit types
	public UnitType[] types {
		get {
			// Returns a new array of the types held in the stats map.
			return new List<UnitType>(this.stats.Keys).ToArray();
		}
	}

#region send /receive network information
	public Dictionary<string, object> toDictionary() {
		Dictionary<string, object> result = new Dictionary<string, object>(1);
					
		// Fields at their defaults are left out, and fromDictionary restores those same defaults
		// for missing keys.
		if(this.fromRegionId != (RegionId)TallenorId.noID)	result["fromRegionId"]			= this.fromRegionId.value;
		if(this.fromNationId != (NationId)TallenorId.noID)	result["fromNationId"]			= this.fromNationId.value;
		if(this.roundEnterBattlefield != 0)				result["roundEnterBattlefield"]	= this.roundEnterBattlefield;
		if(this.invasion)								result["invasion"]				= this.invasion;
		if(this.landed)									result["landed"]				= this.landed;
		
		if(this.stats != null) {
			Dictionary<string, object> statsDico = new Dictionary<string, object>(this.stats.Count);
			
			foreach(KeyValuePair<UnitType, UnitStats> stat in this.stats) {
				// Unit types are keyed by name and read back with str2UnitType.
				statsDico[stat.Key.ToString()] = stat.Value.toDictionary();
			}
			result["stats"] = statsDico;
		}

		return result;
	}

	public void fromDictionary(Dictionary<string, object> parser) {
		if(parser == null) return;

		this.fromRegionId				= ParserUtil.getRegionIdFromDict(parser, "fromRegionId", (RegionId)TallenorId.noID);
		this.fromNationId				= ParserUtil.getNationIdFromDict(parser, "fromNationId", (NationId)TallenorId.noID);
		this.roundEnterBattlefield		= ParserUtil.getInt32FromDict(parser, "roundEnterBattlefield", 0);
		this.invasion					= ParserUtil.getBooleanFromDict(parser, "invasion", false);
		this.landed						= ParserUtil.getBooleanFromDict(parser, "landed", false);
		
		// The stats map is replaced only when its key is present; without the key the current
		// stats are kept. The scalar fields above, by contrast, are always reset.
		if(parser.ContainsKey("stats")) {
			Dictionary<string, object> statsDico = parser["stats"] as Dictionary<string, object>;
			this.stats = new Dictionary<UnitType, UnitStats>(statsDico.Count);
			UnitStats newUnitStats = null;
			
			foreach(KeyValuePair<string, object> stat in statsDico) {
				// Each entry starts from UnitStats(null) and is then filled from its own
				// dictionary.
				newUnitStats = new UnitStats(null);
				newUnitStats.fromDictionary(stat.Value as Dictionary<string, object>);
				this.stats[LocalTypes.str2UnitType(stat.Key)] = newUnitStats;
			}
		}
	}
#endregion
}
