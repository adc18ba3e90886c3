/*
 * Defines the sea unit: a Navy may stand only on water, has the largest possible move range and
 * yellow colours, and keeps an array of ids for the units it carries. That array is never edited
 * in place: addUnit and removeUnit build a new one, and fromDictionary restores saved ids through
 * addUnit. Stats follow the navy settings of the nation that owns the unit's region. The head
 * count scales life points by a preferences factor.
 */
using System.Collections.Generic;
using UnityEngine;

public class Navy : Unit
{
	public Navy()
	{
		this.type = UnitType.Navy;
		this.name = "Navy";
		this.moveRange = uint.MaxValue;
		this.moral = 0;
		this.attack = 1;
		this.defense = 1;
		this.attackModifier = 0f;
		this.defenseModifier = 0f;
		this.color = Color.yellow;
		this.graphic = Color.yellow;
		this.authorizedLandType = RegionLandType.Water;
	}

	public Navy(UnitId id, uint lifePoints, NationId nationId) : base(id, lifePoints, nationId)
	{
		this.type = UnitType.Navy;
		this.name = "Navy";
		this.moveRange = uint.MaxValue;
		this.moral = 0;
		this.attack = 1;
		this.defense = 1;
		this.attackModifier = 0f;
		this.defenseModifier = 0f;
		this.color = Color.yellow;
		this.graphic = Color.yellow;
		this.authorizedLandType = RegionLandType.Water;
	}

	public Navy(Unit unit) : base(unit)
	{
		this.type = UnitType.Navy;
		this.transportedUnits = null;
		this.authorizedLandType = RegionLandType.Water;
	}

	/// <summary>
	/// Shares the other navy's array reference. Because addUnit and removeUnit replace the array
	/// rather than edit it, a change to either navy leaves the other's list intact.
	/// </summary>
	public Navy(Navy navy) : base(navy)
	{
		this.transportedUnits = navy.transportedUnits;
	}

	public static uint unitCountForLifePoints(uint lifePoints)
	{
		return lifePoints * PreferencesManager.navyUnitPerLifePoints;
	}

	public override uint unitCount()
	{
		return base.unitCount() * PreferencesManager.navyUnitPerLifePoints;
	}

	/// <summary>
	/// Ignores invalid and already carried ids, so repeated calls keep each id once.
	/// </summary>
	public void addUnit(UnitId unitId)
	{
		if (!unitId.valid())
		{
			return;
		}
		List<UnitId> list = (this.transportedUnits != null) ? new List<UnitId>(this.transportedUnits) : new List<UnitId>();
		if (list.Contains(unitId))
		{
			return;
		}
		list.Add(unitId);
		this.transportedUnits = list.ToArray();
	}

	/// <summary>
	/// An absent id or a null list leaves the field untouched. Removing the last id leaves an empty
	/// array rather than null, so toDictionary still writes an empty list.
	/// </summary>
	public void removeUnit(UnitId unitId)
	{
		if (!unitId.valid())
		{
			return;
		}
		List<UnitId> list = (this.transportedUnits != null) ? new List<UnitId>(this.transportedUnits) : new List<UnitId>();
		if (list.Contains(unitId))
		{
			list.Remove(unitId);
		}
		else
		{
			return;
		}
		this.transportedUnits = list.ToArray();
	}

	public override void nationChanged()
	{
		Region region = this.regionId.valid() ? this.regionId.toRegion() : null;
		if (region == null)
		{
			return;
		}
		Nation nation = region.nationId.valid() ? region.nationId.toNation() : null;
		if (nation == null)
		{
			return;
		}
		this.setMoral((uint)nation.navy.moral);
		this.setAttack((uint)nation.navy.offensiveFactor);
		this.setDefense((uint)nation.navy.defensiveFactor);
	}

	public override Dictionary<string, object> toDictionary()
	{
		Dictionary<string, object> dictionary = base.toDictionary();
		if (this.transportedUnits != null)
		{
			List<object> list = new List<object>();
			for (int i = 0; i < this.transportedUnits.Length; i++)
			{
				list.Add(this.transportedUnits[i]);
			}
			dictionary["transportedUnits"] = list;
		}
		return dictionary;
	}

	/// <summary>
	/// Ids are appended to whatever the navy already carries, and a missing key leaves the current
	/// list as it is.
	/// </summary>
	public override bool fromDictionary(Dictionary<string, object> parser)
	{
		base.fromDictionary(parser);
		if (parser.ContainsKey("transportedUnits"))
		{
			List<object> list = parser["transportedUnits"] as List<object>;
			using (List<object>.Enumerator enumerator = list.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					this.addUnit((UnitId)enumerator.Current);
				}
			}
		}
		return true;
	}
}
