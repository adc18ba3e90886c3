/*
 * Defines the land unit: an Army starts with move range 1 and white colours, and may stand only on
 * desert or plain regions. Its head count scales life points by a preferences factor. When its
 * nation changes, it takes moral, attack and defence from the army settings of the nation that
 * owns its current region. Saving and loading add nothing to the base unit.
 */
using System.Collections.Generic;
using UnityEngine;

public class Army : Unit
{
	public Army()
	{
		this.type = UnitType.Army;
		this.name = "Army";
		this.moveRange = 1u;
		this.moral = 0;
		this.attack = 1;
		this.defense = 1;
		this.attackModifier = 0f;
		this.defenseModifier = 0f;
		this.color = Color.white;
		this.graphic = Color.white;
		this.authorizedLandType = RegionLandType.Desert | RegionLandType.Plain;
	}

	public Army(UnitId id, uint lifePoints, NationId nationId) : base(id, lifePoints, nationId)
	{
		this.type = UnitType.Army;
		this.name = "Army";
		this.moveRange = 1u;
		this.moral = 0;
		this.attack = 1;
		this.defense = 1;
		this.attackModifier = 0f;
		this.defenseModifier = 0f;
		this.color = Color.white;
		this.graphic = Color.white;
		this.authorizedLandType = RegionLandType.Desert | RegionLandType.Plain;
	}

	/// <summary>
	/// Whatever the base copy sets, type and allowed land are forced back to army values.
	/// </summary>
	public Army(Unit unit) : base(unit)
	{
		this.type = UnitType.Army;
		this.authorizedLandType = (RegionLandType.Desert | RegionLandType.Plain);
	}

	public Army(Army army) : base(army)
	{
	}

	/// <summary>
	/// Example: if armyUnitPerLifePoints were 100, 3 life points would give 300 units.
	/// </summary>
	public static uint unitCountForLifePoints(uint lifePoints)
	{
		return lifePoints * PreferencesManager.armyUnitPerLifePoints;
	}

	public override uint unitCount()
	{
		return base.unitCount() * PreferencesManager.armyUnitPerLifePoints;
	}

	/// <summary>
	/// Reads the nation that owns the unit's region, not the unit's own nationId. Without a region
	/// or an owner, the stats stay unchanged.
	/// </summary>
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
		this.setMoral((uint)nation.army.moral);
		this.setAttack((uint)nation.army.offensiveFactor);
		this.setDefense((uint)nation.army.defensiveFactor);
	}

	public override Dictionary<string, object> toDictionary()
	{
		Dictionary<string, object> dictionary = base.toDictionary();
		return dictionary;
	}

	public override bool fromDictionary(Dictionary<string, object> parser)
	{
		base.fromDictionary(parser);
		return true;
	}
}
