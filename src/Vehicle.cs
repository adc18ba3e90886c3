using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Classe représentant une unité de type Matériel (vehicule, etc..)
/// En plus d'une unité fantôme ou normal, peut transporter des unités.
/// </summary>
public class Vehicle : Unit
{
	protected int[] pTransportedUnits; // Les unités transportées par le véhicule.
	
	/// Création un type équivalent à customTypeOfUnit().
	public Vehicle() : base()
	{
		type               = UnitType.Vehicle ; // reference to the base
		name               = "Vehicle";
		moveRange          = 2;
		moral              = 0;
		attack             = 1;
		defense            = 1;
		attackModifier     = 0.0f;
		defenseModifier    = 0.0f;
		color              = Color.yellow ; // special color because self type
		graphic            = Color.yellow ; // special graphic because self type
		authorizedLandType = RegionLandType.Plain ; // only plane
	}
	
	/// <summary>
	/// Sets the same fixed Vehicle stats as the default constructor, after the base sets id, life
	/// points and nation.
	/// </summary>
	public Vehicle(UnitId id, uint lifePoints, NationId nationId): base(id,lifePoints, nationId)
	{
		type               = UnitType.Vehicle ; // reference to the base
		name               = "Vehicle";
		moveRange          = 2;
		moral              = 0;
		attack             = 1;
		defense            = 1;
		attackModifier     = 0.0f;
		defenseModifier    = 0.0f;
		color              = Color.yellow ; // special color because self type
		graphic            = Color.yellow ; // special graphic because self type
		authorizedLandType = RegionLandType.Plain ; // only plane
	}
	
	/// Ajoute une unité dans la liste des unités transportées.
	public void addUnit(int unitId)
	{
		// The noID sentinel is never stored, so it can never appear among the carried units.
		if(unitId == LocalTypes.noID)
		{
			return;
		}
		
		// A null array is copied as an empty one, so the first add
		// works before any list exists.
		ArrayList tmp = new ArrayList(pTransportedUnits ?? new int[0]);
		
		// Ids are kept unique, so adding a unit that is already carried leaves the list unchanged.
		if(tmp.Contains(unitId))
		{
			return;
		}
		
		tmp.Add(unitId);
		// The array is rebuilt on every add, which keeps each change to a single small copy of the
		// carried ids.
		pTransportedUnits = (tmp.ToArray(typeof(int)) as Int32[]);
	}
	
	/// Supprime une unité dans la liste des unités transportées.
	public void removeUnit(int unitId)
	{
		if(unitId == LocalTypes.noID)
		{
			return;
		}
		
		// When the unit is not carried, the method returns before the array is reassigned.
		ArrayList tmp = new ArrayList(pTransportedUnits ?? new int[0]);
		
		if(tmp.Contains(unitId))
		{
			tmp.Remove(unitId);
		}
		else
		{
			return;
		}
		
		pTransportedUnits = (tmp.ToArray(typeof(int)) as Int32[]);
	}
	
	/// Interface ITypeInterface
	public override Dictionary<string, object> toDictionary()
	{
		Dictionary<string, object> baseDict = base.toDictionary();

		// With no carried list the key is left out entirely, and loading then leaves the carried
		// units untouched.
		if(pTransportedUnits != null)
		{
			List<object> transportedUnits = new List<object>();
			for(int i = 0, iEnd = pTransportedUnits.Length; i < iEnd; ++i)
			{
				transportedUnits.Add(pTransportedUnits[i]);
			}
			baseDict["transportedUnits"] = transportedUnits;
		}

		return baseDict;
	}
	
	public override bool fromDictionary(Dictionary<string, object> parser)
	{
		base.fromDictionary(parser);
		
		if(parser.ContainsKey("transportedUnits"))
		{
			List<object> transportedUnits = parser["transportedUnits"] as List<object>;
			// Loading goes through addUnit, so duplicate ids and noID in saved data are dropped.
			// Loaded ids are added to any already carried.
			foreach(int unitId in transportedUnits)
			{
				addUnit(unitId);
			}
		}

		return true;
	}

}
