/*
 * Tracks one group of units in a battle. It keeps at most one live Unit per UnitType, and an
 * UnitOffenseGroupInfos object built from the same constructor arguments records the per-type loss
 * totals. Combat code reports each loss through the mutator methods. Each mutator records the
 * figure in infos and, except for retreats, also removes lifepoints or moral from the live Unit.
 * The status queries (eliminated, colonised, demoralised, available, canStillFight) combine the
 * live Unit's lifePoints and moral with the colony figure kept in infos.
 */
using System.Collections.Generic;

public class UnitOffenseGroup
{
	protected Dictionary<UnitType, Unit> units;
	
	// public
	public UnitOffenseGroup (int roundEnterBattlefield, Unit[] units, RegionId fromRegionId)
	{
		infos = new UnitOffenseGroupInfos (roundEnterBattlefield, units, fromRegionId);
		
		int l = (units == null ? 0 : units.Length);
		// A null or empty unit array gives l = 0, so the capacity is raised to 1; the dictionary
		// starts empty either way.
		this.units = new Dictionary<UnitType, Unit>(l == 0 ? 1 : l);
		state = UnitOffenseGroupState.Undefined;
		 
		for(int i = 0; i < l; ++i)
		{
			if(units[i] == null)
			{
				continue;
			}
			
			// Units are keyed by type, so a later unit of the same type replaces an earlier one:
			// if the array holds two Army units, only the second is kept.
			this.units[units[i].type] = units[i];
			
			// The bitmask test only checks the Water flag, so a unit that is also allowed on other
			// land still qualifies; carrying at least one transported unit is what marks the whole
			// group as an invasion.
			if((units[i].authorizedLandType & RegionLandType.Water) == RegionLandType.Water && units[i].transportedUnits != null && units[i].transportedUnits.Length != 0)
			{
				infos.invasion = true;
			}
		}
		
		shouldPass = false;
	}
	
	// attributes
	public UnitOffenseGroupInfos infos { get; protected set; }
	
	public bool invasion
	{
		get { return infos.invasion; }
	}

	public bool landed
	{
		get { return infos.landed; }
		set{ infos.landed = value; }
	}
	
	/// <summary>
	/// The id is the entry round, so two groups that enter in the same round report the same id.
	/// </summary>
	public int id
	{
		get { return infos.roundEnterBattlefield; }
	}
	
	public int roundEnterBattlefield
	{
		get { return infos.roundEnterBattlefield; }
	}
	
	public UnitOffenseGroupState state { get; set; }
	public bool shouldPass { get; set; }
	
	/// <summary>
	/// An absent type gives null here, while the numeric lookups below give 0.
	/// </summary>
	public Unit unit(UnitType type)
	{
		if(! units.ContainsKey(type))
		{
			return null;
		}
		
		return units[type];
	}

	public uint lifepoints(UnitType type)
	{
		if(! units.ContainsKey(type))
		{
			return 0;
		}
		
		return units[type].lifePoints;		
	}

	public uint moral(UnitType type)
	{
		if(! units.ContainsKey(type))
		{
			return 0;
		}
		
		return units[type].moral;		
	}
	
	/// <summary>
	/// The loss figures come from the running totals in infos, not from the live Unit, so they
	/// survive after the unit's own lifepoints reach zero.
	/// </summary>
	public uint lifepointsLost(UnitType type)
	{
		if(infos == null)
		{
			return 0;
		}
		return infos.lifepointsLost(type);
	}

	public uint lifepointsLostInAttack(UnitType type)
	{
		if(infos == null)
		{
			return 0;
		}
		return infos.lifepointsLostInAttack(type);
	}
	
	public uint lifepointsLostInDefense(UnitType type)
	{
		if(infos == null)
		{
			return 0;
		}
		return infos.lifepointsLostInDefense(type);
	}

	public uint lifepointsInColony(UnitType type)
	{
		if(infos == null)
		{
			return 0;
		}
		return infos.lifepointsInColony(type);
	}
	
	public uint lifepointsLostMIA(UnitType type)
	{
		if(infos == null)
		{
			return 0;
		}
		return infos.lifepointsLostMIA(type);
	}
	
	public uint lifepointsRetreated(UnitType type)
	{
		if(infos == null)
		{
			return 0;
		}
		return infos.lifepointsRetreated(type);
	}

	public uint moralLost(UnitType type)
	{
		if(infos == null)
		{
			return 0;
		}
		return infos.moralLost(type);
	}
	
	public uint unitKilled(UnitType type)
	{
		if(infos == null)
		{
			return 0;
		}
		return infos.unitKilled(type);
	}

	public void unitKilledInAttack(UnitType type, uint lifePointsKilled)
	{
		if(infos == null)
		{
			return;
		}
		infos.unitKilledInAttack(type, lifePointsKilled);
	}
	
	public void unitKilledInDefense(UnitType type, uint lifePointsKilled)
	{
		if(infos == null)
		{
			return;
		}
		infos.unitKilledInDefense(type, lifePointsKilled);
	}
	
	public uint attackFactor(UnitType type)
	{
		if(! units.ContainsKey(type))
		{
			return 0;
		}
		
		return units[type].attack;		
	}
	
	public uint defenseFactor(UnitType type)
	{
		if(! units.ContainsKey(type))
		{
			return 0;
		}
		
		return units[type].defense;		
	}
	
	public void unitLifepointsInColony(UnitType type, uint lifepointsInColony)
	{
		// The colony figure is recorded even for a type the group lacks; only a present unit has
		// those lifepoints removed, and eliminated later counts them back through infos.
		infos.unitInColony(type, lifepointsInColony);
		if(! units.ContainsKey(type))
		{
			return;
		}
		
		units[type].removeLifePoints(lifepointsInColony);
	}

	public void unitLostInAttack(UnitType type, uint lifePointsLost)
	{
		infos.unitLostInAttack(type, lifePointsLost);
		lostLifePoints(type, lifePointsLost);
	}
	
	public void unitLostInDefense(UnitType type, uint lifePointsLost)
	{
		infos.unitLostInDefense(type, lifePointsLost);
		lostLifePoints(type, lifePointsLost);
	}
	
	public void unitRetreated(UnitType type, uint lifePointsRetreated)
	{
		// A retreat is only recorded in infos; unlike the other losses, it leaves the live unit's
		// lifepoints as they are.
		infos.unitRetreated(type, lifePointsRetreated);
	}
	
	public void unitMIA(UnitType type, uint lifePointsMIA)
	{
		infos.unitMIA(type, lifePointsMIA);
		lostLifePoints(type, lifePointsMIA);
	}

	public void demoralise(UnitType type, uint moralPointsLost)
	{
		infos.demoralise(type, moralPointsLost);
		lostMoral(type, moralPointsLost);
	}
	
	public bool demoralised(UnitType type)
	{
		if(! units.ContainsKey(type))
		{
			return false;
		}
		
		// Only a unit that still has lifepoints counts as demoralised; a dead unit at moral 0 does
		// not.
		return units[type].lifePoints > 0 && units[type].moral == 0;
	}
	
	public UnitType[] demoralised()
	{
		BetterList<UnitType> demoralisedTypes = new BetterList<UnitType>();
		foreach(KeyValuePair<UnitType, Unit> pair in units)
		{
			if(demoralised(pair.Value.type))
			{
				demoralisedTypes.Add(pair.Value.type);
			}
		}
		return demoralisedTypes.ToArray();
	}
	
	public bool eliminated(UnitType type)
	{
		if(! units.ContainsKey(type))
		{
			// An absent type counts as eliminated. A unit at 0 lifepoints with 3 lifepoints in
			// colony returns false, because colonised strength still exists.
			return true;
		}
		
		return units[type].lifePoints == 0 && infos.lifepointsInColony(type) == 0;
	}

	public bool colonised(UnitType type)
	{
		if(! units.ContainsKey(type))
		{
			// An absent type counts as colonised; for a present type, any nonzero colony figure is
			// enough, whatever lifepoints remain.
			return true;
		}
		
		return infos.lifepointsInColony(type) != 0;
	}

	public bool canStillFight()
	{
		// During an invasion only the Army is checked; otherwise a surviving Army or Navy keeps
		// the group fighting. Because absent types count as eliminated, an invading group without
		// an Army returns false.
		if(invasion && ! eliminated(UnitType.Army))
		{
			return true;
		}
		if(! invasion)
		{
			if(! eliminated(UnitType.Army) || ! eliminated(UnitType.Navy))
			{
				return true;
			}
		}

		return false;
	}

	public bool eradicated()
	{
		// An empty group returns true, since the loop finds no surviving type.
		foreach(KeyValuePair<UnitType, Unit> pair in units)
		{
			if(! eliminated(pair.Value.type))
			{
				return false;
			}
		} 
		return true; 
	}

	public bool colonised()
	{
		// An empty group returns true here as well.
		foreach(KeyValuePair<UnitType, Unit> pair in units)
		{
			if(! colonised(pair.Value.type))
			{
				return false;
			}
		} 
		return true; 
	}
	
	public bool available(UnitType type)
	{
		// Absent types always come out unavailable, because they count as eliminated.
		return ! eliminated(type) && ! demoralised(type) && ! colonised(type);
	}
	
	public UnitType[] types
	{
		get{
			// The keys are copied into a new array, so callers get a snapshot and cannot change
			// the dictionary through it.
			return new List<UnitType>(units.Keys).ToArray();
		}
	}
	
	// protected
	protected void lostLifePoints(UnitType type, uint lp)
	{
		if(! units.ContainsKey(type))
		{
			return;
		}

		units[type].removeLifePoints(lp);
	}
	
	protected void lostMoral(UnitType type, uint moralPoints)
	{
		if(! units.ContainsKey(type))
		{
			return;
		}

		units[type].removeMoral(moralPoints);
	}
}
