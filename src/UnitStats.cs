/*
 * Records one unit's battle outcome: its life points and moral at creation, life points lost in
 * attack, in defence or MIA, life points retreated or in colony, opponent life points killed,
 * moral lost, and the retreat region. Two read-only totals sum the loss counters and the kill
 * counters. Saving writes only fields that differ from zero or noID. Loading reads every field
 * with those defaults, so omitted keys come back as their starting values.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnitStats
{
	/// <summary>
	/// A null unit gives zero initial moral and life points. Every counter starts at zero, and no
	/// retreat region is set.
	/// </summary>
	public UnitStats(Unit unit)
	{
		this.regionRetreated = (RegionId)TallenorId.noID;
		this.unitLifePointsLostInAttack = 0;
		this.unitLifePointsLostInDefense = 0;
		this.unitLifePointsLostMIA = 0;
		this.unitLifePointsRetreated = 0;
		this.unitLifePointsInColony = 0;
		this.unitMoralPointsLost = 0;
		this.unitMoralInitial = (unit != null) ? unit.moral : 0;
		this.unitLifePointsInitial = (unit != null) ? unit.lifePoints : 0;
		this.unitOpponentLifePointsKilledInAttack = 0;
		this.unitOpponentLifePointsKilledInDefense = 0;
	}

	private RegionId regionRetreated { get; set; }

	public uint unitLifePointsInitial { get; set; }

	public uint unitMoralInitial { get; set; }

	public uint unitLifePointsLostInAttack { get; set; }

	public uint unitLifePointsLostInDefense { get; set; }

	public uint unitLifePointsLostMIA { get; set; }

	public uint unitLifePointsRetreated { get; set; }

	public uint unitLifePointsInColony { get; set; }

	public uint unitOpponentLifePointsKilledInAttack { get; set; }

	public uint unitOpponentLifePointsKilledInDefense { get; set; }

	public uint unitMoralPointsLost { get; set; }

	/// <summary>
	/// Counts only losses in attack, in defence and MIA; retreated and colony life points are left
	/// out. Example: 5, 3 and 2 give 10.
	/// </summary>
	public uint unitLifePointsLost
	{
		get
		{
			return this.unitLifePointsLostInAttack + this.unitLifePointsLostInDefense + this.unitLifePointsLostMIA;
		}
	}

	public uint unitOpponentLifePointsKilled
	{
		get
		{
			return this.unitOpponentLifePointsKilledInAttack + this.unitOpponentLifePointsKilledInDefense;
		}
	}

	/// <summary>
	/// Kill counters are written under keys without the Opponent word. fromDictionary reads the
	/// same keys, so renaming one means changing both.
	/// </summary>
	public Dictionary<string, object> toDictionary()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>(1);
		// The region is stored as its raw value and is skipped when no retreat happened.
		if (this.regionRetreated != (RegionId)TallenorId.noID)
		{
			dictionary["regionRetreated"] = this.regionRetreated.value;
		}
		if (this.unitLifePointsLostInAttack != 0)
		{
			dictionary["unitLifePointsLostInAttack"] = this.unitLifePointsLostInAttack;
		}
		if (this.unitLifePointsLostInDefense != 0)
		{
			dictionary["unitLifePointsLostInDefense"] = this.unitLifePointsLostInDefense;
		}
		if (this.unitLifePointsLostMIA != 0)
		{
			dictionary["unitLifePointsLostMIA"] = this.unitLifePointsLostMIA;
		}
		if (this.unitOpponentLifePointsKilledInAttack != 0)
		{
			dictionary["unitLifePointsKilledInAttack"] = this.unitOpponentLifePointsKilledInAttack;
		}
		if (this.unitOpponentLifePointsKilledInDefense != 0)
		{
			dictionary["unitLifePointsKilledInDefense"] = this.unitOpponentLifePointsKilledInDefense;
		}
		if (this.unitLifePointsRetreated != 0)
		{
			dictionary["unitLifePointsRetreated"] = this.unitLifePointsRetreated;
		}
		if (this.unitLifePointsInColony != 0)
		{
			dictionary["unitLifePointsInColony"] = this.unitLifePointsInColony;
		}
		if (this.unitMoralPointsLost != 0)
		{
			dictionary["unitMoralPointsLost"] = this.unitMoralPointsLost;
		}
		if (this.unitMoralInitial != 0)
		{
			dictionary["unitMoralInitial"] = this.unitMoralInitial;
		}
		if (this.unitLifePointsInitial != 0)
		{
			dictionary["unitLifePointsInitial"] = this.unitLifePointsInitial;
		}
		return dictionary;
	}

	/// <summary>
	/// A null parser leaves the stats as they are. Otherwise every field is overwritten, so a key
	/// absent from the dictionary resets its field to 0 or noID.
	/// </summary>
	public void fromDictionary(Dictionary<string, object> parser)
	{
		if (parser == null)
		{
			return;
		}
		this.regionRetreated = ParserUtil.getRegionIdFromDict(parser, "regionRetreated", (RegionId)TallenorId.noID);
		this.unitLifePointsLostInAttack = ParserUtil.getUInt32FromDict(parser, "unitLifePointsLostInAttack", 0);
		this.unitLifePointsLostInDefense = ParserUtil.getUInt32FromDict(parser, "unitLifePointsLostInDefense", 0);
		this.unitLifePointsLostMIA = ParserUtil.getUInt32FromDict(parser, "unitLifePointsLostMIA", 0);
		this.unitOpponentLifePointsKilledInAttack = ParserUtil.getUInt32FromDict(parser, "unitLifePointsKilledInAttack", 0);
		this.unitOpponentLifePointsKilledInDefense = ParserUtil.getUInt32FromDict(parser, "unitLifePointsKilledInDefense", 0);
		this.unitLifePointsRetreated = ParserUtil.getUInt32FromDict(parser, "unitLifePointsRetreated", 0);
		this.unitLifePointsInColony = ParserUtil.getUInt32FromDict(parser, "unitLifePointsInColony", 0);
		this.unitMoralPointsLost = ParserUtil.getUInt32FromDict(parser, "unitMoralPointsLost", 0);
		this.unitMoralInitial = ParserUtil.getUInt32FromDict(parser, "unitMoralInitial", 0);
		this.unitLifePointsInitial = ParserUtil.getUInt32FromDict(parser, "unitLifePointsInitial", 0);
	}
}
