/*
 * Holds the units in one array that is rebuilt on each add or remove. Units can be found by id or
 * by region and type, and life points can be totalled per nation. Saving writes each unit's own
 * dictionary into one list. Loading clears the array, then builds an Army, Navy or Vehicle for
 * each saved type, adds it and lets it read its remaining fields. The event handlers do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnitList
{
	public UnitList()
	{
	}

	protected Unit[] pUnits { get; set; }

	public Unit[] list
	{
		get
		{
			return this.pUnits;
		}
	}

	/// <summary>
	/// Returns null for an invalid nation. The new id is the count before adding: with 3 units
	/// held, the new one gets id 3.
	/// </summary>
	public T addUnit<T>(uint lifePoints, NationId nationId) where T : Unit, new()
	{
		if (!nationId.valid())
		{
			return null;
		}
		T unit = new T();
		unit.id = (UnitId)(uint)this.count();
		unit.nationChanged();
		unit.addLifePoints(lifePoints);
		List<Unit> list;
		if (this.pUnits == null)
		{
			list = new List<Unit>();
		}
		else
		{
			list = new List<Unit>(this.pUnits);
		}
		list.Add(unit);
		this.pUnits = list.ToArray();
		return unit;
	}

	public void addUnit(Unit unit)
	{
		if (unit == null)
		{
			return;
		}
		List<Unit> list;
		if (this.pUnits == null)
		{
			list = new List<Unit>();
		}
		else
		{
			list = new List<Unit>(this.pUnits);
		}
		list.Add(unit);
		this.pUnits = list.ToArray();
	}

	/// <summary>
	/// Only the first unit with the id is removed. A match sets the bound i to j, and the increment
	/// then makes j exceed it, ending the loop. Example: a match at index 1 of 4 gives i=1 and j=2,
	/// so the method returns true. With no match, both end at 4 and it returns false.
	/// </summary>
	public bool removeUnit(UnitId unitId)
	{
		if (!unitId.valid() || this.pUnits == null)
		{
			return false;
		}
		List<Unit> list = new List<Unit>(this.pUnits);
		int i = this.pUnits.Length;
		int j = 0;
		while (j < i)
		{
			if (this.pUnits[j].id == unitId)
			{
				list.Remove(this.pUnits[j]);
				this.pUnits = list.ToArray();
				i = j;
			}
			j++;
		}
		return j != i;
	}

	public int count()
	{
		return (this.pUnits == null) ? 0 : this.pUnits.Length;
	}

	public Unit unitWithId(UnitId unitId)
	{
		if (!unitId.valid() || this.pUnits == null)
		{
			return null;
		}
		int i = this.pUnits.Length;
		for (int j = 0; j < i; j++)
		{
			if (this.pUnits[j].id == unitId)
			{
				return this.pUnits[j];
			}
		}
		return null;
	}

	/// <summary>
	/// Shrinking the loop bound to the match index ends the search at the first unit found. An
	/// unchanged bound means no match.
	/// </summary>
	public Unit unitOnRegionId(RegionId regionId, UnitType type)
	{
		if (!regionId.valid() || this.pUnits == null)
		{
			return null;
		}
		int matchIndex = this.pUnits.Length;
		for (int i = 0; i < matchIndex; i++)
		{
			if (this.pUnits[i].regionId == regionId && this.pUnits[i].type == type)
			{
				matchIndex = i;
			}
		}
		return (matchIndex != this.pUnits.Length) ? this.pUnits[matchIndex] : null;
	}

	/// <summary>
	/// Sums the life points of units that have both the nation and the type, without the per-type
	/// multipliers that unitCount applies.
	/// </summary>
	public uint unitCountForNation(NationId nationId, UnitType type)
	{
		if (!nationId.valid() || this.pUnits == null)
		{
			return 0u;
		}
		int unitCount = this.pUnits.Length;
		uint totalLifePoints = 0u;
		for (int i = 0; i < unitCount; i++)
		{
			if (this.pUnits[i].nationId == nationId)
			{
				if (this.pUnits[i].type == type)
				{
					totalLifePoints += this.pUnits[i].lifePoints;
				}
			}
		}
		return totalLifePoints;
	}

	public void clearUnitList()
	{
		this.pUnits = null;
	}

	public void reset()
	{
		this.clearUnitList();
	}

	public void turnEndedEvent()
	{
	}

	public void onSeasonChanged()
	{
	}

	public void newYearEvent()
	{
	}

	public void regionSelectedChangedEvent()
	{
	}

	public void gameStartedEvent()
	{
	}

	public void gameEndedEvent()
	{
	}

	public void onChangeLocalization(SystemLanguage locale)
	{
	}

	public Dictionary<string, object> toDictionary()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		if (this.pUnits != null)
		{
			List<object> list = new List<object>();
			for (int i = 0; i < this.pUnits.Length; i++)
			{
				list.Add(this.pUnits[i].toDictionary());
			}
			dictionary["units"] = list;
		}
		return dictionary;
	}

	/// <summary>
	/// A null parser or a missing units key returns false and leaves the current units unchanged.
	/// Otherwise the list is cleared first.
	/// </summary>
	public bool fromDictionary(Dictionary<string, object> parser)
	{
		if (parser == null)
		{
			return false;
		}
		List<object> list;
		if (parser.ContainsKey("units"))
		{
			list = (parser["units"] as List<object>);
		}
		else
		{
			return false;
		}
		this.reset();
		Unit unit = null;
		using (List<object>.Enumerator enumerator = list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Dictionary<string, object> unitDict = (Dictionary<string, object>)enumerator.Current;
				UnitType type = LocalTypes.int2UnitType(ParserUtil.getInt32FromDict(unitDict, "type", LocalTypes.unitType2Int(UnitType.None)));
				UnitId id = ParserUtil.getUnitIdFromDict(unitDict, "id", (UnitId)TallenorId.noID);
				uint lifePoints = ParserUtil.getUInt32FromDict(unitDict, "lifePoints", 0);
				NationId nationId = ParserUtil.getNationIdFromDict(unitDict, "nationId", (NationId)TallenorId.noID);
				// Entries of any other type are skipped. Id, life points and nation fall back to
				// noID or 0 when absent.
				if (type == UnitType.Army)
				{
					unit = new Army(id, lifePoints, nationId);
				}
				else if (type == UnitType.Navy)
				{
					unit = new Navy(id, lifePoints, nationId);
				}
				else
				{
					if (type != UnitType.Vehicle)
					{
						continue;
					}
					unit = new Vehicle(id, lifePoints, nationId);
				}
				// The unit is added before it reads the rest of its dictionary, so type-specific
				// fields such as carried ids load into the stored object.
				this.addUnit(unit);
				unit.fromDictionary(unitDict);
			}
		}
		return true;
	}
}
