/*
 * Models one map region: its owning and origin nation, ranks, income with bonuses, outline
 * polygon, typed anchors, connections to other regions and one unit id per unit type. Anchors,
 * connections and the zone outline are arrays that are rebuilt through a temporary list on each
 * add or remove, and the queries treat a null array as empty. Feature flags such as port,
 * fortified or burning have no field of their own; each one reads and writes the anchors of one
 * type. Movement and adjacency queries walk the connections and resolve ids with toRegion.
 * fromDictionary first calls reset, then loads scalar fields, connections, anchors, units and the
 * outline in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class Region {

	/// <summary>
	/// Holds at most one UnitId per UnitType, so storing a second unit of the same type replaces
	/// the first. The constructor leaves it null; addUnit, clearUnitsId (and so reset) and the
	/// unitsId branch of fromDictionary create it when needed.
	/// </summary>
	protected Dictionary<UnitType, UnitId> pUnitsId;
	/// <summary>
	/// Null until createBattlefield, and set back to null by destroyBattlefield; read through the
	/// battlefield property.
	/// </summary>
	protected RegionBattlefield          pBattlefield;
	/// <summary>
	/// The constructor seeds Army, Navy and Vehicle with 0; within this class it is only exposed
	/// through the minUnitAllowed getter and shared by the copy constructor.
	/// </summary>
	protected Dictionary<UnitType, uint> pMinUnitAllowed;
	/// <summary>
	/// Consulted by addAnchor and addAnchorType before an anchor is appended. When the type has an
	/// entry and the current count of that type is already at or above it, the anchor is refused.
	/// Counts include disabled anchors, since nbAnchorType does not look at enabled.
	/// </summary>
	protected Dictionary<RegionAnchorType, uint> pRegionAnchorTypeCountAllowed;

	// Methode CONSTRUCTOR
	public Region(RegionId regionId) {
		id                   = regionId;
		nationId             = (NationId)TallenorId.noID;
		originNationId       = (NationId)TallenorId.noID;
		selected             = false;
		baseIncome           = 0;
		// pvValue starts as a random draw from the configured range; fromDictionary keeps this
		// draw when the loaded value lies outside the same range.
		pvValue              = (uint)SystemUtil.randomRange((int)PreferencesManager.pvValueMin, (int)PreferencesManager.pvValueMax);
		landType             = RegionLandType.Plain;
		graphic              = Color.white;
		nameRaw              = "Region" + regionId.ToString();
		description          = string.Empty;
		position             = Vector3.zero;
		// Anchors, zone and connections start null, which every collection method here treats as
		// having no elements.
		anchors              = null;
		zone                 = null;
		connections          = null;
		theater              = string.Empty;
		bonuses              = new BonusList();
		yearConquest         = 0;
		economicRank         = RegionRankType.Rank_0;
		militaryRank         = RegionRankType.Rank_0;
		provisionCenter      = (RegionId)TallenorId.noID;
		// With None, the bitwise test in addUnit and unitIdForType fails for every unit type, so
		// no unit can be stored or looked up until this is set.
		unitTypeAllowed      = UnitType.None;
		isProvisionCenter    = false;
		// These are maximum counts per anchor type. Types not listed, such as EcoHelped, have no
		// limit.
		pRegionAnchorTypeCountAllowed = new Dictionary<RegionAnchorType, uint>();
		pRegionAnchorTypeCountAllowed[RegionAnchorType.City]             = PreferencesManager.regionMaxCity;
		pRegionAnchorTypeCountAllowed[RegionAnchorType.Port]             = PreferencesManager.regionMaxPort;
		pRegionAnchorTypeCountAllowed[RegionAnchorType.SupplyCenter]     = PreferencesManager.regionMaxSupplyCenter;
		pRegionAnchorTypeCountAllowed[RegionAnchorType.Fortification]    = PreferencesManager.regionMaxFortification;;
		pRegionAnchorTypeCountAllowed[RegionAnchorType.Burning]          = PreferencesManager.regionMaxBurning;
		pRegionAnchorTypeCountAllowed[RegionAnchorType.NewlyAcquired]    = PreferencesManager.regionMaxNewlyAcquired;
		pRegionAnchorTypeCountAllowed[RegionAnchorType.SeaPort]          = PreferencesManager.regionMaxSeaPort;
		pRegionAnchorTypeCountAllowed[RegionAnchorType.Unit]             = PreferencesManager.regionMaxUnit;
		// Spied and Subverted are capped at one, so their setters can only enable or disable that
		// single anchor.
		pRegionAnchorTypeCountAllowed[RegionAnchorType.Spied]            = 1;
		pRegionAnchorTypeCountAllowed[RegionAnchorType.Subverted]        = 1;
		// Anchors of type Undefined, which anchorForType builds as a plain RegionAnchor, share the
		// regionMaxOthers limit.
		pRegionAnchorTypeCountAllowed[RegionAnchorType.Undefined]        = PreferencesManager.regionMaxOthers;
		pMinUnitAllowed = new Dictionary<UnitType, uint>();
		pMinUnitAllowed[UnitType.Army]    = 0;
		pMinUnitAllowed[UnitType.Navy]    = 0;
		pMinUnitAllowed[UnitType.Vehicle] = 0;
	}

	// Methode COPY CONSTRUCTOR
	public Region(Region region) {
		// Shallow copy: arrays, dictionaries and the BonusList are shared with the source. Because
		// add and remove on anchors, connections and zone build a new array and reassign it, such
		// changes on one Region do not appear in the other. The anchor and connection objects
		// themselves stay shared, so toggling an anchor's enabled flag shows in both.
		id                   = region.id;
		selected             = region.selected;
		baseIncome           = region.baseIncome;
		pvValue              = region.pvValue;;
		landType             = region.landType;
		type                 = region.type;
		highlighted          = region.highlighted;
		shadowed             = region.shadowed;
		nationId             = region.nationId;;
		graphic              = region.graphic;
		nameRaw              = region.nameRaw;
		description          = region.description;
		position             = region.position;
		anchors              = region.anchors;
		zone                 = region.zone;
		theater              = region.theater;
		bonuses              = region.bonuses;
		connections          = region.connections;
		// The unit-id dictionary, minimum-unit dictionary and anchor limits are the same instances
		// as the source's, so addUnit on either Region writes into both. clearUnitsId or reset on
		// one gives it a new dictionary and ends that sharing.
		pUnitsId             = region.unitsIds;
		pBattlefield         = region.battlefield;
		yearConquest         = region.yearConquest;
		provisionCenter      = region.provisionCenter;
		isProvisionCenter    = region.isProvisionCenter;
		unitTypeAllowed      = region.unitTypeAllowed;
		pMinUnitAllowed      = region.minUnitAllowed;
		originNationId       = region.originNationId;
		economicRank         = region.economicRank;
		militaryRank         = region.militaryRank;
		pRegionAnchorTypeCountAllowed = region.regionAnchorTypeCountAllowed;
	}
	#region properties

	public RegionBattlefield battlefield {
		get { return pBattlefield; }
	}

	/// <summary>
	/// Never resized in place; addAnchor, addAnchorType, removeAnchor and removeAnchorType replace
	/// the whole array. Elements are changed in place by enableAnchor and by fromDictionary when it
	/// moves unit anchors.
	/// </summary>
	public RegionAnchor[] anchors { get; protected set; }

	public RegionConnection[] connections { get; protected set; }

	public RegionId id { get; protected set; }
	
	public RegionId provisionCenter { get; protected set; } // for recruiting
	
	// The year this region became property of his current nation
	public int yearConquest { get; set; }
	
	// Base income (income without bonus)
	public uint baseIncome { get; set; }
	
	// Action points value
	public uint pvValue { get; set; }
	
	// Bonuses
	public BonusList bonuses { get; protected set; }
	
	// Compute value
	public uint income { 
		get {
			// The summed Income bonuses may be negative. The two SystemUtil helpers are given the
			// magnitude cast to uint and applied to baseIncome, adding when the sum is non-negative
			// and subtracting otherwise.
			double bonusIncome = bonuses.addBonusValues(BonusType.Income, true);
			// Example: baseIncome 10 and a bonus sum of -3.5 take the else branch with (uint)3.5 =
			// 3, because the cast truncates toward zero, so subConstraint receives 10 and 3.
			if(bonusIncome >= 0) {
				return SystemUtil.addConstraint(baseIncome, (uint)bonusIncome);
			}
			else {
				return SystemUtil.subConstraint(baseIncome, (uint)(-bonusIncome));
			}
		}
	} 

	// Nation possessing this region
	public NationId nationId { get; protected set; }
	
	// Initial (origin) nation possessing this region
	public NationId originNationId { get; protected set; }

	// The economic rank (0 for neutral)
	public RegionRankType economicRank { get; set; }
	
	// The military rank
	public RegionRankType militaryRank { get; set; }

	// Type of terrain
	public RegionLandType landType { get; set; }
	
	// Type of region (land, sea, special)
	public RegionType type { get; set; }
	
	// Whether this region is a provision center
	public bool isProvisionCenter { get; set; }

	// Whether this region is selected
	public bool selected { get; set; }

	// Whether this region is highlighted
	public bool highlighted { get; set; }

	// Whether this region is shadowed or not
	public bool shadowed { get; set; }

	// Whether this region is connected to other regions
	public bool playable {
		// A region whose connections are null or empty is not playable.
		get { return nbConnections() > 0; }
	}

	// The color of this region
	public Color graphic { get; set; }

	// The theater of this region
	public string theater { get; set; }

	// The description of this region
	public string description { get; set; }

	// The raw name of this region (including _)
	public string nameRaw { get; set; }

	// The name of this region
	public string name { 
		// Example: a nameRaw of "North_Sea" gives "North Sea"; every underscore is replaced, not
		// just the first.
		get { return nameRaw.Replace("_", " "); }
	}

	// Position of the region on the world
	public Vector3 position { get; set; }

	// The polygon of each zone (center point is the first point)
	public Vector3[] zone { get; protected set; }

	// Type of unit allowed in this region
	public UnitType unitTypeAllowed { get; set; }

	// Define the minimum unit allowed in this region for each type 
	public Dictionary<UnitType, uint> minUnitAllowed {
		get { return pMinUnitAllowed; }
	}
	
	// List of units for each unitType
	public Dictionary<UnitType, UnitId> unitsIds {
		get { return pUnitsId; }
	}

	// List of RegionAnchorType with the maximum allowed
	public Dictionary<RegionAnchorType, uint> regionAnchorTypeCountAllowed {
		get { return pRegionAnchorTypeCountAllowed; }
	}
	#endregion

	// Reset to default all collections variables
	public void reset() {
		// Only the four collections are cleared; bonuses, battlefield, ownership and the other
		// scalars keep their values. fromDictionary calls this first so loaded anchors,
		// connections and points are not appended to old ones.
		clearAnchors();
		clearConnections();
		clearZonePoint();
		clearUnitsId();
	}

	// Set to NoId the OriginNationId
	public void setNoOrigin() {
		originNationId = (NationId)TallenorId.noID;
	}

	public void addZonePoint(Vector3 newPoint) {
		// Copies the current points into a list, appends, and stores a new array, so each call
		// costs time proportional to the number of points.
		List<Vector3> pointList = null;
		if(zone == null)
			pointList = new List<Vector3>();
		else
			pointList = new List<Vector3>(zone);

		pointList.Add(newPoint);
		zone = pointList.ToArray();
		pointList = null;
	}
	
	public bool insertZonePoint(Vector3 newPoint, int index) {
		List<Vector3> pointList = null;
		if(zone == null)
			pointList = new List<Vector3>();
		else
			pointList = new List<Vector3>(zone);
		
		// List.Insert throws for an index below zero or above the count; the catch turns that into
		// false and leaves zone unchanged. An index equal to the count appends. Example: with
		// three points, index 3 appends and index 4 returns false.
		try { 
			pointList.Insert(index, newPoint);
			zone = pointList.ToArray();
		}
		catch {
			return false;
		}
		finally {
			pointList = null;
		}
		
		return true;
	}
	
	public bool removeZonePoint(int index) {
		if(zone == null || zone.Length < index || index < 0) {
			return false;
		}
		
		// Removing shifts every later point down one index, so an index held from before the call
		// may now name a different point.
		List<Vector3> pointList = new List<Vector3>(zone);
		pointList.RemoveAt(index);
		zone = pointList.ToArray();
		pointList = null;

		return true;
	}

	public int zonePointCount() {
		// A null zone counts as zero points.
		if(zone != null) 
			return zone.Length;

		return 0;
	}
	
	public void clearZonePoint() {
		zone = null;
	}

	public void addBonus(Bonus bonus) {
		// Creates the list on demand when bonuses is null.
		if(bonuses == null) {
			bonuses = new BonusList();
		}
		
		bonuses.addBonus(bonus);
	}
	
	public void removeBonus(Bonus bonus) {
		bonuses.removeBonus(bonus);
	}
	
	public void clearBonus() {
		// Replaces the list rather than emptying it, so a Region made from this one with the copy
		// constructor keeps the old bonuses.
		bonuses = new BonusList();
	}

	public void setProvisionCenter(RegionId regionId) {
		// Resolves the id through toRegion; an id that does not resolve stores noID. When it
		// resolves, the target region is flagged as a provision center; a center set earlier keeps
		// its own flag.
		Region p = regionId.toRegion();
		if (p == null) {
			provisionCenter = (RegionId)TallenorId.noID;
		} else {
			provisionCenter = p.id;
			p.isProvisionCenter = true;
		}
	}

	public bool addUnit(Unit unit, bool force = false) {
		if(pUnitsId == null) {
			pUnitsId = new Dictionary<UnitType, UnitId>();
		}

		// A new unit, in no region yet, is placed in this one (its nation is its region's).
		if(!unit.regionId.valid()) {
			unit.regionId = id;
		}
		// Accepts the unit when its type shares a bit with unitTypeAllowed and its nation matches
		// this region's; force skips only the nation check, so a type with no bit in common is
		// refused even with force. The unit's regionId has already been set above when it had
		// none, even if it is refused here.
		if(( unitTypeAllowed & unit.type) != UnitType.None && (nationId == unit.nationId || force)) {
			// Overwrites any unit already stored for this type.
			pUnitsId[unit.type] = unit.id;
			return true;
		}

		return false;
	}

	public UnitType[] unitTypesPresent() {
		List<UnitType> present = new List<UnitType>();
		// Only slots whose id is valid and whose unit has life points above zero count; dead or
		// empty slots are skipped. Returns null rather than an empty array, which isAnyUnitPresent
		// relies on.
		foreach(KeyValuePair<UnitType, UnitId> p in pUnitsId) {
			if(p.Value.valid() && p.Value.toUnit().lifePoints > 0)
				present.Add(p.Key);
		}
		
		return present.Count == 0 ? null : present.ToArray();
	}
	
	public bool unitTypePresent(UnitType type) {
		if(pUnitsId == null) return false;

		if(pUnitsId.ContainsKey(type)) {
			// Unlike unitIdForType, this ignores unitTypeAllowed, so a stored unit is reported
			// even if its type is no longer allowed.
			return pUnitsId[type].valid() ? pUnitsId[type].toUnit().lifePoints != 0 : false;
		}
		
		return false;
	}

	// Is there any unit present in the region
	public bool isAnyUnitPresent() {
		return (unitTypesPresent() != null);
	}

	public bool unitTypeExist(UnitType type) {
		// True for any stored id other than noID, whether or not the unit is alive or the id is
		// valid.
		return unitIdForType(type) != (UnitId)TallenorId.noID;
	}
	
	public UnitId unitIdForType(UnitType type) {
		// A stored id is hidden when its type no longer shares a bit with unitTypeAllowed.
		if((type & unitTypeAllowed) != UnitType.None && pUnitsId != null && pUnitsId.ContainsKey(type)) 
			return pUnitsId[type];

		return (UnitId)TallenorId.noID;
	}

	public uint unitLifePointsForType(UnitType type) {
		UnitId unitId = unitIdForType(type);
		// Missing, disallowed and invalid slots all give 0.
		if(!unitId.valid()) return 0;

		return unitId.toUnit().lifePoints;
	}
	
	public UnitType[] unitTypesAllowed() {
		// Tests every value of the UnitType enum against the mask, so None never matches and each
		// member sharing a bit with unitTypeAllowed is returned; null when none match.
		UnitType[] enumType = LocalTypes.enum2ValuesArray<UnitType>();
		List<UnitType> allowed = new List<UnitType>();
		for(int i = 0, count = enumType.Length; i < count; ++i) {
			if( (unitTypeAllowed & enumType[i]) != UnitType.None)
				allowed.Add(enumType[i]);
		}

		return allowed.Count == 0 ? null : allowed.ToArray();
	}

	public void clearUnitsId() {
		// Leaves an empty dictionary rather than null, so unitTypesPresent and addUnit can work on
		// it directly.
		pUnitsId = new Dictionary<UnitType, UnitId>();
	}

	public bool createBattlefield() { 
		// Replaces any existing battlefield and its state; the result is always true.
		pBattlefield = new RegionBattlefield(id);
		return true;
	}

	public void destroyBattlefield() {
		pBattlefield = null;
	}

	public void addConnection(RegionConnection connection) {
		// Null is ignored. Duplicates are not checked and the connection's id is not assigned
		// here, so callers take one from nextFreeConnectionId.
		if(connection == null) {
			return;
		}
		
		List<RegionConnection> connectionList;
		if(connections == null) 
			connectionList = new List<RegionConnection>();
		else 
			connectionList = new List<RegionConnection>(connections);
		
		connectionList.Add(connection);
		connections = connectionList.ToArray();
		connectionList = null;
	}

	public bool removeConnection(int connectionId) {
		if(connections == null) {
			return false;
		}

		List<RegionConnection> connectionList = new List<RegionConnection>(connections);
		int count = connectionList.Count;
		int i = 0;
		// Only the first connection with the id is removed; setting i to count stops the loop, and
		// ++i then leaves i at count + 1.
		for(; i < count; ++i) {
			if(connections[i].id == connectionId) {
				connectionList.Remove(connections[i]);
				connections = connectionList.ToArray();
				i = count;
			}
		}
		connectionList = null;

		// Example: with four connections and a match, the array shrinks to three and i ends at
		// five, so the result is true; with no match i stays at four, equal to the length, so the
		// result is false.
		return i != connections.Length;
	}

	public bool removeConnections(RegionId regionId, RegionConnectionType type) {
		if(connections == null || !regionId.valid()) {
			return false;
		}
		
		List<RegionConnection> connectionList = new List<RegionConnection>(connections);
		int count = connectionList.Count;
		int i = 0;
		// Stops after the first connection matching both region and type, so further matching
		// connections stay; the return value is worked out as in removeConnection.
		for(; i < count; ++i) {
			if(connections[i].idRegion == regionId && connections[i].connectionType == type) {
				connectionList.Remove(connections[i]);
				connections = connectionList.ToArray();
				i = count;
			}
		}		
		connectionList = null;

		return i != connections.Length;
	}

	public bool connectionExistWithRegion(RegionId regionId, RegionConnectionType type) {
		if(connections == null) {
			return false;
		}

		// The region id is not validated here, unlike in connectionForRegion.
		for (int i = connections.Length, j = 0; j < i; ++j) {
			if(connections[j].idRegion == regionId && connections[j].connectionType == type)
				return true;
		}

		return false;
	}

	public RegionConnection connectionForRegion(RegionId regionId, RegionConnectionType type) {
		if (!regionId.valid() || connections == null) 
			return null;
		
		int count = connections.Length;
		int i = 0;

		// Returns the first match in array order; later connections to the same region with the
		// same type are never returned.
		for (; i < count; ++i) {
			if(connections[i].idRegion == regionId && connections[i].connectionType == type)
				break;
		}

		if (i != count) return connections[i];

		return null;
	}

	public RegionConnection connectionForId(int regionConnectionId) {
		if (connections == null) 
			return null;
		
		int count = connections.Length;
		int i = 0;
		
		for (; i < count; ++i) {
			if(connections[i].id == regionConnectionId)
				break;
		}
		
		if (i != count) return connections[i];
		
		return null;
	}

	public RegionConnection connectionForOrderId(OrderId id) {
		if (connections == null) 
			return null;
		
		int count = connections.Length;
		int i = 0;
		
		for (; i < count; ++i) {
			// Matches on the order id stored in each connection's properties; the first match
			// wins.
			if(connections[i].properties.orderId == id)
				break;
		}
		
		if (i != count) return connections[i];
		
		return null;
	}
	
	public RegionConnection[] connectionsForType(RegionConnectionType type) {
		if(connections == null) {
			return null;
		}
		
		int count = connections.Length;
		int i = 0;
		List<RegionConnection> connectionsType = new List<RegionConnection>();
		
		for(; i < count; ++i) {
			if(connections[i].connectionType == type)
				connectionsType.Add(connections[i]);
		}
		// Returns null, not an empty array, when nothing matches.
		return connectionsType.Count == 0 ? null : connectionsType.ToArray();
	}

	// Return an array of 1 element (or more if there is multiple connection with the same region) which contain the connections found beetween this region and regionId
	public RegionConnection[] connectionsForRegion(RegionId regionId) {
		if (!regionId.valid() || connections == null) 
			return null;

		List<RegionConnection> sameRegion = new List<RegionConnection>();

		for (int count = connections.Length, i = 0; i < count; ++i) {
			if(connections[i].idRegion == regionId)
				sameRegion.Add(connections[i]);
		} 

		return sameRegion.Count == 0 ? null : sameRegion.ToArray();;
	}
	
	public int nbConnections() {
		return (connections == null ? 0 : connections.Length);
	}

	public int nextFreeConnectionId() {
		if (connections == null)
			return 0;
		
		int max = 0;
		// Example: ids 0, 3 and 1 give 4; gaps are not reused. Negative ids never raise max above
		// 0. A null array gives 0 but an empty array gives 1.
		for (int i = 0; i < connections.Length; ++i) {
			if (connections[i].id > max) {
				max = connections[i].id;
			}
		}
		
		return max + 1;
	}

	public void clearConnections() {
		connections = null;
	}
	
	public bool isAdjacent(RegionId toRegionId) {
		if (!toRegionId.valid() || connections == null)
			return false;
		
		for (int i =0 , count = connections.Length; i < count; ++i) {
			// Only connection types that LocalTypes.isAdjacent accepts count; other connections to
			// the same region are ignored.
			if (LocalTypes.isAdjacent(connections[i].connectionType) && connections[i].idRegion == toRegionId) {
				return true;
			}
		}
		
		return false;
	}

	public bool isAdjacent(RegionId[] toRegionId) {
		if (toRegionId == null || connections == null)
			return false;
		
		int count1 = connections.Length;
		int count2 = toRegionId.Length;
		// Compares every connection with every id, so the cost grows with the product of both
		// lengths; returns true on the first adjacent match.
		for (int i = 0; i < count1; ++i) {
			for(int j = 0; j < count2; ++j) {
				if (LocalTypes.isAdjacent(connections[i].connectionType) && connections[i].idRegion == toRegionId[j]) {
					return true;
				}
			}
		}
		
		return false;
	}

	public bool isAdjacent(NationId nationId) {
		if (connections == null)
			return false;
		
		int i = 0;
		int count = connections.Length;
		Region region = null;
		
		for (; i < count; ++i) {
			// Connections whose region does not resolve are skipped; the nation compared is the
			// neighbour's current owner.
			region = connections[i].idRegion.toRegion();
			if(region == null) continue;
			
			if (LocalTypes.isAdjacent(connections[i].connectionType) && region.nationId == nationId) {
				return true;
			}
		}
		
		return false;
	}

	public RegionId[] adjacentRegion(RegionType type) {
		if (connections == null) 
			return null;

		int i = 0;
		int count = connections.Length;
		Region region = null;
		List<RegionId> adjacentRegionIdList = new List<RegionId>();
		
		for(; i < count; ++i) {
			region = connections[i].idRegion.toRegion();
			if(LocalTypes.isAdjacent(connections[i].connectionType) && region != null && region.type == type)
				adjacentRegionIdList.Add(region.id);
		}

		// An empty array is returned when nothing matches; only a null connection array yields
		// null, so callers must handle both.
		return adjacentRegionIdList.ToArray();
	}

	public RegionId[] adjacentRegion(RegionType type, NationId nation) {
		if (connections == null) 
			return null;
		
		int i = 0;
		int count = connections.Length;
		Region region = null;
		List<RegionId> adjacentRegionIdList = new List<RegionId>();
		
		for(; i < count; ++i) {
			region = connections[i].idRegion.toRegion();
			if(LocalTypes.isAdjacent(connections[i].connectionType) && region != null && region.type == type && region.nationId == nation)
				adjacentRegionIdList.Add(region.id);
		}
		
		// Same result rules as the overload above, with the neighbour's owning nation as an extra
		// filter.
		return adjacentRegionIdList.ToArray();
	}
	
	// Return true if regionId is reachable from this region (for the specified regionType)
	public bool canMoveTo(RegionId regionId, RegionType regionType = RegionType.Undefined) {
		if (!regionId.valid() || connections == null) 
			return false;

		// Test if we are in the sea 
		if(type == RegionType.Sea) return false;
		
		// Undefined regionType checks both routes. The ground route needs an AdjacentGround
		// connection to the target; the sea route needs an unadjacent ground connection of either
		// continent kind plus an enabled first Port anchor on both regions.
		for (int i = 0, count = connections.Length; i < count; ++i) {
			// Ground parts
			if(regionType == RegionType.Undefined || regionType == RegionType.Ground) {
				if (connections[i].connectionType == RegionConnectionType.AdjacentGround && connections[i].idRegion == regionId) {
					return true;
				}
			}
			
			// Sea parts
			if((regionType == RegionType.Undefined || regionType == RegionType.Sea) && 
			   (connections[i].connectionType == RegionConnectionType.UnadjacentGroundSameContinent || connections[i].connectionType == RegionConnectionType.UnadjacentGroundOtherContinent)) {
				// The target is resolved only to read its port flag, so an unresolved target fails
				// the sea route but not the ground route.
				Region region = regionId.toRegion();
				if(region != null && connections[i].idRegion == regionId) {
					if(region.port == true && port == true)
						return true;
				}
			}
		}

		return false;
	}
	
	// Return true if a region of nationId is reachable from this region (for the specified regionType)
	public bool canMoveTo(NationId nationId, RegionType regionType = RegionType.Undefined) {
		if (connections == null) 
			return false;
		
		// Test if we are in the sea 
		if(type == RegionType.Sea) return false;

		for (int i = 0, count = connections.Length; i < count; ++i) {
			// Unresolved neighbours are skipped for both routes, since the nation check needs the
			// region.
			Region region = connections[i].idRegion.toRegion();
			if(region == null)
				continue;
			
			// Ground parts
			if(regionType == RegionType.Undefined || regionType == RegionType.Ground) {
				if (connections[i].connectionType == RegionConnectionType.AdjacentGround && region.nationId == nationId) {
					return true;
				}
			}
			
			// Sea parts
			if(regionType == RegionType.Undefined || regionType == RegionType.Sea) {
				if(connections[i].connectionType == RegionConnectionType.UnadjacentGroundSameContinent || connections[i].connectionType == RegionConnectionType.UnadjacentGroundOtherContinent) {
					if(region.nationId == nationId && region.port == true && port == true)
						return true;
				}
			}
		}

		return false;
	}
	
	
	// Return a list of reachable regions from this region (for the specified objectType without nationId)
	public RegionId[] moveToRegionsList(RegionType regionType = RegionType.Undefined) {
		if (connections == null) 
			return null;

		// Test if we are in the sea 
		if(type == RegionType.Sea) return null;

		List<RegionId> adjacentRegionIdList = new List<RegionId>();
		int count = connections.Length;
		Region region = null;

		for(int i = 0; i < count; ++i) {
			// Ground parts
			if(regionType == RegionType.Undefined || regionType == RegionType.Ground) {
				// Ground connections are listed without resolving the region, so an id that does
				// not resolve can still appear. A region reached by two qualifying connections
				// appears twice, since nothing removes duplicates.
				if (connections[i].connectionType == RegionConnectionType.AdjacentGround) {
					adjacentRegionIdList.Add(connections[i].idRegion);
				}
			}

			// Sea parts
			if(regionType == RegionType.Undefined || regionType == RegionType.Sea) {
				if(connections[i].connectionType == RegionConnectionType.UnadjacentGroundSameContinent || connections[i].connectionType == RegionConnectionType.UnadjacentGroundOtherContinent) {
					region = connections[i].idRegion.toRegion();
					if(region != null && region.port == true && port == true)
						adjacentRegionIdList.Add(connections[i].idRegion);
				}
			}
		}
		return adjacentRegionIdList.ToArray();
	}

	// Return a list of reachable regions from this region (for the specified objectType and nationId)
	public RegionId[] moveToRegionsList(NationId nation, RegionType regionType = RegionType.Undefined) {
		if (connections == null) 
			return null;
		
		// Test if we are in the sea 
		if(type == RegionType.Sea) return null;

		List<RegionId> adjacentRegionIdList = new List<RegionId>();
		int count = connections.Length;
		Region region = null;
		
		for(int i = 0; i < count; ++i) {
			// Unlike the overload without a nation, every neighbour must resolve, on both routes.
			region = connections[i].idRegion.toRegion();
			if(region == null)
				continue;
			
			// Ground parts
			if(regionType == RegionType.Undefined || regionType == RegionType.Ground) {
				if (connections[i].connectionType == RegionConnectionType.AdjacentGround && region.nationId == nation) {
					adjacentRegionIdList.Add(connections[i].idRegion);
				}
			}
			
			// Sea parts
			if(regionType == RegionType.Undefined || regionType == RegionType.Sea) {
				if(connections[i].connectionType == RegionConnectionType.UnadjacentGroundSameContinent || connections[i].connectionType == RegionConnectionType.UnadjacentGroundOtherContinent) {
					if(region.port == true && port == true && region.nationId == nation)
						adjacentRegionIdList.Add(connections[i].idRegion);
				}
			}
		}
		return adjacentRegionIdList.ToArray();
	}

	public bool isIsland() {
		if (connections == null) 
			return false;
		
		for(int i = 0, count = connections.Length; i < count; ++i) {
			// Any AdjacentGround or same-continent connection means this is not an island. A null
			// connection array returns false, yet an empty array returns true.
			if(connections[i].connectionType == RegionConnectionType.AdjacentGround || connections[i].connectionType == RegionConnectionType.UnadjacentGroundSameContinent)
				return false;
		}
		
		return true;
	}
	
	// Add the regionAnchor
	public bool addAnchor(RegionAnchor anchor) {
		if(anchor == null) {
			return false;
		}

		// Example: with regionMaxPort at 1 and one Port anchor present, 1 <= 1 holds and the new
		// anchor is refused with a warning.
		if(pRegionAnchorTypeCountAllowed.ContainsKey(anchor.type) && pRegionAnchorTypeCountAllowed[anchor.type] <= nbAnchorType(anchor.type)) {
			Debugger.LogWarning("[Region " + name + " (" + id + ") - addAnchor] Maximum (" + pRegionAnchorTypeCountAllowed[anchor.type] + ") AnchorType " + anchor.type.ToString() + " reached.");
			return false;
		}

		List<RegionAnchor> anchorList;
		if(anchors == null) 
			anchorList = new List<RegionAnchor>();
		else 
			anchorList = new List<RegionAnchor>(anchors);

		// The anchor's id is kept as given; addAnchor does not check it against existing ids.
		anchorList.Add(anchor);
		anchors = anchorList.ToArray();
		anchorList = null;

		return true;
	}

	// Remove an anchor from this region
	public bool removeAnchor(RegionAnchor anchor) {
		if(anchor == null || anchors == null) {
			return false;
		}
		
		List<RegionAnchor> anchorList = new List<RegionAnchor>(anchors);
		int count = anchorList.Count;
		int i = 0;
		for(; i < count; ++i) {
			// Anchors are matched by id, not by reference, and only the first with that id is
			// removed; the result follows the same arithmetic as removeConnection.
			if (anchors[i].id == anchor.id) {
				anchorList.Remove(anchors[i]);
				anchors = anchorList.ToArray();
				i = count;
			}
		}		
		anchorList = null;
		
		// If the element still exist
		return i != anchors.Length;
	}

	public RegionAnchor addAnchorType(RegionAnchorType anchorType) {
		// When the limit is reached, the anchor returned is freshly built by anchorForType and is
		// not stored in anchors.
		if(pRegionAnchorTypeCountAllowed.ContainsKey(anchorType) && pRegionAnchorTypeCountAllowed[anchorType] <= nbAnchorType(anchorType)) {
			Debugger.LogWarning("[Region - addAnchor] Maximum (" + pRegionAnchorTypeCountAllowed[anchorType] + ") AnchorType " + anchorType.ToString() + " reached.");
			return anchorForType(anchorType);
		}

		// anchorForType gives the new anchor an id one above the current highest.
		RegionAnchor anchor = anchorForType(anchorType);
		List<RegionAnchor> anchorList;
		if(anchors == null) 
			anchorList = new List<RegionAnchor>();
		else 
			anchorList = new List<RegionAnchor>(anchors);
		
		anchorList.Add(anchor);
		anchors = anchorList.ToArray();
		anchorList = null;
		
		return anchor;
	}

	// Remove a anchor from this region
	public bool removeAnchorType(RegionAnchorType anchorType, bool firstOccurence = false) {
		if(anchors == null) {
			return false;
		}
		
		List<RegionAnchor> anchorList = new List<RegionAnchor>(anchors);
		int count = anchorList.Count;
		int i = 0;
		// Without firstOccurence every anchor of the type is removed and i ends at count; with it
		// the loop stops after the first removal and i ends at count + 1.
		for(; i < count; ++i) {
			if (anchors[i].type == anchorType) {
				anchorList.Remove(anchors[i]);
				if(firstOccurence) i = count;				
			}
		}		
		// The array is rebuilt even when nothing matched. Example: five anchors with two of the
		// type and no firstOccurence leave three, and i = 5 differs from 3, giving true; with no
		// match the length stays 5 and the result is false.
		anchors = anchorList.ToArray();
		anchorList = null;
		
		// If the element still exist
		return i != anchors.Length;
	}

	// Return the number of anchor for this type
	public uint nbAnchorType(RegionAnchorType type) {
		if(anchors == null) {
			return 0;
		}

		uint nb = 0;
		// Counts disabled anchors as well as enabled ones.
		for(int i = 0, count = anchors.Length; i < count; ++i) {
			if(anchors[i].type == type) {
				++nb;
			}
		}

		return nb;
	}

	// Return the anchors for this type
	public RegionAnchor[] getAnchorsForType(RegionAnchorType type) {
		if(anchors == null) {
			return null;
		}
		List<RegionAnchor> anchorList = new List<RegionAnchor>();
		for(int i = 0, count = anchors.Length; i < count; ++i) {
			if(anchors[i].type == type) {
				anchorList.Add(anchors[i]);
			}
		}
		// Returns null rather than an empty array when no anchor has the type.
		return anchorList.Count == 0 ? null : anchorList.ToArray();
	}

	// Return the next free anchor Id
	public int nextFreeAnchorId() {
		if(anchors == null) {
			return 0;
		}
		
		int id = 0;
		// Example: ids 2, 0 and 5 give 6. A null array gives 0, while an empty array gives 1.
		for(int i = 0; i < anchors.Length; ++i) {
			if(anchors[i].id > id) {
				id = anchors[i].id;
			}
		}
		
		return id + 1;
	}
	
	// Delete the content of collection anchors
	public void clearAnchors() {
		anchors = null;
	}

	// Return true if the region has an anchor of this type with the given enabled state
	public bool isAnchorType(RegionAnchorType type, bool anchorEnabled = true) {
		if(anchors == null) {
			return false;
		}

		int count = anchors.Length;
		int i = 0;
		for(; i < count; ++i) {
			if(anchors[i].type == type && anchors[i].enabled == anchorEnabled)
				break;
		}

		return i != count;
	}

	// Return true if the region has an enabled anchor
	public bool anchorEnabled(RegionAnchorType type) {
		RegionAnchor[] anchorList = getAnchorsForType(type);
		// Only the first anchor of the type is consulted; later anchors of that type do not affect
		// the result.
		return anchorList != null && anchorList.Length != 0 && anchorList[0].enabled;
	}

	public void enableAnchor(RegionAnchorType type, bool enable) {
		RegionAnchor[] anchorList = getAnchorsForType(type);
		// With no anchor of the type, enabling creates one through addAnchorType and disabling
		// does nothing; otherwise every anchor of the type gets the new state.
		if(anchorList == null || anchorList.Length == 0) {
			if(enable) {
				// When the limit for the type blocks creation, addAnchorType returns an anchor
				// outside the array, so enabling it does not change what anchorEnabled reports.
				var anchor = addAnchorType(type);
				if(anchor != null)
					anchor.enabled = enable;
			}
		} else {
			for(int i = 0, count = anchorList.Length; i < count; ++i) {
				anchorList[i].enabled = enable;
			}
		}
	}

	public bool fortified {
		get { return anchorEnabled(RegionAnchorType.Fortification); }
		set { enableAnchor(RegionAnchorType.Fortification, value); }
	}
	
	public bool newlyAcquired {
		get { return anchorEnabled(RegionAnchorType.NewlyAcquired); }
		// Setting true clears burning; burning's setter only clears newlyAcquired when its own
		// value is true, so this does not recurse.
		set { enableAnchor(RegionAnchorType.NewlyAcquired, value); if(value)	burning = false; }
	} 

	public bool port {
		get { return anchorEnabled(RegionAnchorType.Port); }
		set { enableAnchor(RegionAnchorType.Port, value); }
	}

	public bool seaPort {
		get { return anchorEnabled(RegionAnchorType.SeaPort); }
		set { enableAnchor(RegionAnchorType.SeaPort, value); }
	}

	public bool spied {
		get { return anchorEnabled(RegionAnchorType.Spied); }
		set { enableAnchor(RegionAnchorType.Spied, value); }
	}
	
	public bool subverted {
		get { return anchorEnabled(RegionAnchorType.Subverted); }
		// Enabling subversion disables the spied anchor; disabling it leaves spied as it is.
		set { enableAnchor(RegionAnchorType.Subverted, value);  if(value) spied = false; }
	}

	public bool burning {
		get { return anchorEnabled(RegionAnchorType.Burning); }
		// Mirrors newlyAcquired: a region cannot be both burning and newly acquired.
		set { enableAnchor(RegionAnchorType.Burning, value); if(value) newlyAcquired = false; }
	} 

	public bool supplyCenter {
		// Reads false for a region held by a nation other than its origin, even though the anchor
		// stays enabled, so a captured supply center stops counting while it is held by another
		// nation.
		get { return (anchorEnabled(RegionAnchorType.SupplyCenter) && nationId == originNationId); }
		set { 
			enableAnchor(RegionAnchorType.SupplyCenter, value); 	// Indicate that this region is a supplyCenter
			fortified = value;										// The supply center is fortified 
			
			// If this region isn't already following a "supplyCenter" rules 
			if(bonuses != null && !bonuses.contains(RegionAnchorType.SupplyCenter.ToString()) && value) {
				// Adds the Income bonus tagged with the SupplyCenter name only when no bonus with
				// that tag exists, so setting true twice does not stack it; bonuses are left alone
				// when the list is null.
				Bonus newBonus = new Bonus(BonusType.Income, PreferencesManager.supplyCenterIncomeBonus, false, RegionAnchorType.SupplyCenter.ToString());
				addBonus(newBonus);
			} else if(bonuses != null && bonuses.contains(RegionAnchorType.SupplyCenter.ToString()) && !value) {
				// Removal passes a new Bonus built with the same type, value and tag as the one
				// added.
				Bonus toRemoveBonus = new Bonus(BonusType.Income, PreferencesManager.supplyCenterIncomeBonus, false, RegionAnchorType.SupplyCenter.ToString());
				removeBonus(toRemoveBonus);
			}
		}
	}

	public bool ecoHelped {
		get { return anchorEnabled(RegionAnchorType.EcoHelped); }
		set { enableAnchor(RegionAnchorType.EcoHelped, value); }
	}

	// Army can be build only on supplyCenter
	public bool canBuildArmy {
		// Inherits the origin-nation check from supplyCenter.
		get { return supplyCenter; }
	}

	// Navy can only be build on port
	public bool canBuildNavy {
		get { return port; }
	}

	// Return the number of anchor prensent in the region
	public int anchorCount() {
		return (anchors != null ? anchors.Length : 0);
	}

	// Change the nationId possessing the region
	public void changeNationality(NationId newNationId, int year) {
		// originNationId is not changed, so supplyCenter reads false whenever newNationId differs
		// from the origin.
		nationId = newNationId;
		yearConquest = year;
	}

	// Create a new anchor of this type with the next free anchor id
	private RegionAnchor anchorForType(RegionAnchorType type) {
		// The anchor is not added here, so two calls without an add in between give the same id.
		// Types with no branch below, including Undefined, get a plain RegionAnchor.
		int anchorId = nextFreeAnchorId();
		if(type == RegionAnchorType.City)
			return new RegionAnchorCity(anchorId);
		if(type == RegionAnchorType.SupplyCenter)
			return new RegionAnchorSupplyCenter(anchorId);
		if(type == RegionAnchorType.Port)
			return new RegionAnchorPort(anchorId);
		if(type == RegionAnchorType.Fortification)
			return new RegionAnchorFortification(anchorId);
		if(type == RegionAnchorType.NewlyAcquired)
			return new RegionAnchorNewlyAcquired(anchorId);
		if(type == RegionAnchorType.Burning)
			return new RegionAnchorBurning(anchorId);
		if(type == RegionAnchorType.SeaPort)
			return new RegionAnchorSeaPort(anchorId);
		if(type == RegionAnchorType.Unit)
			return new RegionAnchorUnit(anchorId);
		if(type == RegionAnchorType.Spied)
			return new RegionAnchorSpied(anchorId);
		if(type == RegionAnchorType.Subverted)
			return new RegionAnchorSubverted(anchorId);
		if(type == RegionAnchorType.EcoHelped)
			return new RegionAnchorEcoHelped(anchorId);

		return new RegionAnchor(anchorId);
	}
	
	protected uint militaryDefenseValueForRank(RegionRankType rank) {

		// Any rank other than the five listed leaves all three values at zero and returns 0.
		// Example: a dice roll of 4, a factor of 2 and a base of 10 give (4 + 2) * 10 = 60. Each
		// call rolls again, so results vary between calls.
		uint diceValue = 0;
		uint diceFactor = 0;
		uint counterFactor = 0;

		if (rank == RegionRankType.Rank_0) {

			diceValue = (uint) LocalTypes.diceRandomValue(PreferencesManager.militaryDefenseValueForRank0Dice);
			diceFactor = PreferencesManager.militaryDefenseValueForRank0Factor;
			counterFactor = PreferencesManager.militaryDefenseValueForRank0Base;
		}
		if (rank == RegionRankType.Rank_A) {

			diceValue = (uint) LocalTypes.diceRandomValue(PreferencesManager.militaryDefenseValueForRankADice);
			diceFactor = PreferencesManager.militaryDefenseValueForRankAFactor;
			counterFactor = PreferencesManager.militaryDefenseValueForRankABase;
		}
		if (rank == RegionRankType.Rank_B) {

			diceValue = (uint) LocalTypes.diceRandomValue(PreferencesManager.militaryDefenseValueForRankBDice);
			diceFactor = PreferencesManager.militaryDefenseValueForRankBFactor;
			counterFactor = PreferencesManager.militaryDefenseValueForRankBBase;
		}
		if (rank == RegionRankType.Rank_C) {

			diceValue = (uint) LocalTypes.diceRandomValue(PreferencesManager.militaryDefenseValueForRankCDice);
			diceFactor = PreferencesManager.militaryDefenseValueForRankCFactor;
			counterFactor = PreferencesManager.militaryDefenseValueForRankCBase;
		}
		if (rank == RegionRankType.Rank_D) {

			diceValue = (uint) LocalTypes.diceRandomValue(PreferencesManager.militaryDefenseValueForRankDDice);
			diceFactor = PreferencesManager.militaryDefenseValueForRankDFactor;
			counterFactor = PreferencesManager.militaryDefenseValueForRankDBase;
		}

		return (diceValue + diceFactor) * counterFactor;
	}
	
	protected uint economicIncomeValueForRank(RegionRankType rank) {
		
		// Same shape as the military value, (dice + factor) * base per rank; fromDictionary uses
		// it for the default baseIncome.
		uint diceValue = 0;
		uint diceFactor = 0;
		uint counterFactor = 0;
		
		if (rank == RegionRankType.Rank_0) {
			
			diceValue = (uint) LocalTypes.diceRandomValue(PreferencesManager.economicIncomeValueForRank0Dice);
			diceFactor = PreferencesManager.economicIncomeValueForRank0Factor;
			counterFactor = PreferencesManager.economicIncomeValueForRank0Base;
		}
		if (rank == RegionRankType.Rank_A) {
			
			diceValue = (uint) LocalTypes.diceRandomValue(PreferencesManager.economicIncomeValueForRankADice);
			diceFactor = PreferencesManager.economicIncomeValueForRankAFactor;
			counterFactor = PreferencesManager.economicIncomeValueForRankABase;
		}
		if (rank == RegionRankType.Rank_B) {
			
			diceValue = (uint) LocalTypes.diceRandomValue(PreferencesManager.economicIncomeValueForRankBDice);
			diceFactor = PreferencesManager.economicIncomeValueForRankBFactor;
			counterFactor = PreferencesManager.economicIncomeValueForRankBBase;
		}
		if (rank == RegionRankType.Rank_C) {
			
			diceValue = (uint) LocalTypes.diceRandomValue(PreferencesManager.economicIncomeValueForRankCDice);
			diceFactor = PreferencesManager.economicIncomeValueForRankCFactor;
			counterFactor = PreferencesManager.economicIncomeValueForRankCBase;
		}
		if (rank == RegionRankType.Rank_D) {
			
			diceValue = (uint) LocalTypes.diceRandomValue(PreferencesManager.economicIncomeValueForRankDDice);
			diceFactor = PreferencesManager.economicIncomeValueForRankDFactor;
			counterFactor = PreferencesManager.economicIncomeValueForRankDBase;
		}
		
		return (diceValue + diceFactor) * counterFactor;
	}
	#region parser methods
	public Dictionary<string, object> stringsToDictionary() {
		// Produces { "<id>": { name, theater, description } }, the shape stringsFromDictionary
		// reads back under the same id key.
		Dictionary<string, object> parser = new Dictionary<string, object>();
		Dictionary<string, object> objectParser = new Dictionary<string, object>();

		objectParser["name"            ] = this.nameRaw;
		objectParser["theater"         ] = this.theater;
		objectParser["description"     ] = this.description;
		parser[id.ToString()] = objectParser;

		return parser;
	}
	
	public virtual Dictionary<string, object> toDictionary() {
		// Keys at their default value are left out. For instance originNationId is written only
		// when it differs from nationId, and fromDictionary reads a missing originNationId back as
		// nationId. id, name, nationId and position are always written.
		Dictionary<string, object> parser = new Dictionary<string, object>();

		parser["name"            ] = this.nameRaw;
		if(!string.IsNullOrEmpty(this.description))
			parser["description"     ] = this.description;
		parser["id"              ] = this.id.value;
		if(!string.IsNullOrEmpty(this.theater))
			parser["theater"         ] = this.theater;
		if(baseIncome != 0)
			parser["income"          ] = this.baseIncome;
		if(bonuses != null && bonuses.count > 0)
			parser["bonus"           ] = this.bonuses.toDictionary();
		if(pvValue != 0)
			parser["pvValue"         ] = this.pvValue;
		parser["nationId"        ] = this.nationId;
		if(militaryRank != RegionRankType.Rank_0)
			parser["militaryRank"    ] = LocalTypes.regionRankTypeType2Int(this.militaryRank);
		if(economicRank != RegionRankType.Rank_0)
			parser["economicRank"    ] = LocalTypes.regionRankTypeType2Int(this.economicRank);
		if(landType != RegionLandType.Plain)
			parser["landType"        ] = LocalTypes.regionLandType2Int(this.landType);
		if(type != RegionType.Ground)
			parser["type"            ] = LocalTypes.regionType2Int(this.type);
		parser["position"        ] = ParserUtil.vector3ToDict(this.position);
		if(unitTypeAllowed != UnitType.None)
			parser["unitTypeAllowed" ] = LocalTypes.unitType2Int(this.unitTypeAllowed);
		if(originNationId != nationId)
			parser["originNationId"  ] = this.originNationId;
		if(selected != false)
			parser["selected"        ] = this.selected;
		if(highlighted != false)
			parser["highlighted"     ] = this.highlighted;
		if(yearConquest != 0)
			parser["yearConquest"    ] = this.yearConquest;
		if (pUnitsId != null) {
			Dictionary<string, object> unitDict = new Dictionary<string, object>();
			foreach(KeyValuePair<UnitType, UnitId> p in pUnitsId) {
				unitDict[p.Key.ToString()] = p.Value.ToString();
			}

			parser["unitsId"] = unitDict;
		}
		if(zone != null) {
			List<object> zoneList = new List<object>();
			for(int i = 0, count = zone.Length; i < count; ++i) {
				zoneList.Add(ParserUtil.vector3ToDict(zone[i]));
			}
			parser["zone"] = zoneList;
		}
		if(anchors != null) {
			List<object> anchorList = new List<object>();
			for(int i = 0, count = anchors.Length; i < count; ++i) {
				// Unit anchors are not saved; fromDictionary builds one per unitsId entry.
				if(anchors[i].type == RegionAnchorType.Unit)
					continue;
				
				anchorList.Add(anchors[i].toDictionary());
			}
			parser["anchors"] = anchorList;
		}
		if(connections != null) {
			List<object> connectionList = new List<object>();
			for(int i = 0, count = connections.Length; i < count; ++i) {
				connectionList.Add(connections[i].toDictionary());
			}
			parser["connections"] = connectionList;
		}
		
		return parser;
	}

	public virtual bool fromDictionary(Dictionary<string, object> parser) {
		// reset empties the collections first, so the loaded lists replace rather than extend the
		// current ones; bonuses are not cleared by it.
		this.reset();

		uint tempPvValue = ParserUtil.getUInt32FromDict(parser, "pvValue", pvValue);
		// Example: with a range of 1 to 5, a stored 9 is ignored and the current value, the
		// constructor's random draw, is kept.
		pvValue = tempPvValue > PreferencesManager.pvValueMax || tempPvValue < PreferencesManager.pvValueMin ? pvValue : tempPvValue;
		this.yearConquest				= ParserUtil.getInt32FromDict   (parser, "yearConquest",     this.yearConquest);
		this.landType					= LocalTypes.int2RegionLandType (ParserUtil.getInt32FromDict(parser, "landType", LocalTypes.regionLandType2Int(this.landType)));

		this.id							= ParserUtil.getRegionIdFromDict(parser, "id",               this.id);
		this.nationId					= ParserUtil.getNationIdFromDict(parser, "nationId",         this.nationId);
		// The default is the nationId just loaded, matching toDictionary, which omits
		// originNationId when the two are equal.
		this.originNationId				= ParserUtil.getNationIdFromDict(parser, "originNationId",   this.nationId);
		this.economicRank				= LocalTypes.int2EnumType<RegionRankType>(ParserUtil.getInt32FromDict(parser, "economicRank", LocalTypes.enumType2Int<RegionRankType>(economicRank)));
		this.militaryRank				= LocalTypes.int2EnumType<RegionRankType>(ParserUtil.getInt32FromDict(parser, "militaryRank", LocalTypes.enumType2Int<RegionRankType>(militaryRank)));
		// When generation is on, the loaded ranks are replaced by random ones.
		if(PreferencesManager.economicRankGenerated) {
			economicRank = LocalTypes.random<RegionRankType>();
		}
		if(PreferencesManager.militaryRankGenerated) {
			militaryRank = LocalTypes.random<RegionRankType>();
		}
		// Must follow the rank assignments: a dice-based income for the economic rank is computed
		// first and only serves as the default when the dictionary has no income key.
		baseIncome = economicIncomeValueForRank(economicRank);		

		this.baseIncome					= ParserUtil.getUInt32FromDict  (parser, "income", baseIncome);

		// Without a bonus key the existing BonusList is kept, because reset does not touch it.
		if(parser.ContainsKey("bonus")) {
			this.bonuses = new BonusList();
			this.bonuses.fromDictionary(parser["bonus"] as Dictionary<string, object>);
		}
		
		this.theater					= ParserUtil.getStringFromDict  (parser, "theater",          this.theater);
		this.nameRaw					= ParserUtil.getStringFromDict  (parser, "name",             this.nameRaw);
		this.description				= ParserUtil.getStringFromDict  (parser, "description",      this.description);
		// A missing position falls back to the origin, not to the current position.
		this.position					= ParserUtil.getVector3FromDict (parser, "position", Vector3.zero);
		this.unitTypeAllowed			= LocalTypes.int2UnitType(ParserUtil.getInt32FromDict(parser, "unitTypeAllowed", LocalTypes.unitType2Int(this.unitTypeAllowed)));

		if(parser.ContainsKey("connections")) { 
			List<object> connectionList = parser["connections"] as List<object>;
			if(connectionList != null) {
				RegionConnection connection = null;
				// Each element must be a Dictionary<string, object>; foreach casts it, and an
				// element of another type throws InvalidCastException.
				foreach(Dictionary<string, object> p in connectionList) {
					// Each connection is created with the next free id before its own
					// fromDictionary runs, and is added right after, so the following connection's
					// id is one higher.
					connection = new RegionConnection(nextFreeConnectionId());
					connection.fromDictionary(p);
					addConnection(connection);
				}
			}

		}
		if(parser.ContainsKey("anchors")) { 
			List<object> anchorList = parser["anchors"] as List<object>;
			if(anchorList != null) {
				RegionAnchor anchor = null;
				foreach(Dictionary<string, object> p in anchorList) {
					// The type is read before construction so anchorForType builds the matching
					// subclass; a missing type gives Undefined.
					RegionAnchorType regionAnchorType = LocalTypes.int2RegionAnchorType(ParserUtil.getInt32FromDict(p, "type", LocalTypes.regionAnchorType2Int(RegionAnchorType.Undefined)));

					anchor = anchorForType(regionAnchorType);
					anchor.fromDictionary(p);
					// addAnchor enforces the per-type limits, so anchors beyond a limit are
					// dropped with a warning.
					addAnchor(anchor);
				}
				// When an anchors list was loaded, this makes sure one Spied, one Subverted and
				// one EcoHelped anchor exist, so their setters have an anchor to toggle. Spied and
				// Subverted sit at the first NewlyAcquired anchor's position, EcoHelped at the
				// first Fortification's, or at the origin when there is none.
				if(nbAnchorType(RegionAnchorType.Spied) == 0) {
					anchor = anchorForType(RegionAnchorType.Spied);
					RegionAnchor[] newlyAcquiredAnchor = getAnchorsForType(RegionAnchorType.NewlyAcquired);
					anchor.position = newlyAcquiredAnchor != null && newlyAcquiredAnchor.Length > 0 ? newlyAcquiredAnchor[0].position : Vector3.zero;
					addAnchor(anchor);
				}
				if(nbAnchorType(RegionAnchorType.Subverted) == 0) {
					anchor = anchorForType(RegionAnchorType.Subverted);
					RegionAnchor[] newlyAcquiredAnchor = getAnchorsForType(RegionAnchorType.NewlyAcquired);
					anchor.position = newlyAcquiredAnchor != null && newlyAcquiredAnchor.Length > 0 ? newlyAcquiredAnchor[0].position : Vector3.zero;
					addAnchor(anchor);
				}
				if(nbAnchorType(RegionAnchorType.EcoHelped) == 0) {
					anchor = anchorForType(RegionAnchorType.EcoHelped);
					RegionAnchor[] fortificationAnchors = getAnchorsForType(RegionAnchorType.Fortification);
					anchor.position = fortificationAnchors != null && fortificationAnchors.Length > 0 ? fortificationAnchors[0].position : Vector3.zero;
					addAnchor(anchor);
				}
			}
		}
		// Re-running the setter enables fortification and adds the supply center income bonus if
		// missing. The getter already requires the origin nation, so this step is skipped for a
		// region held by another nation.
		if(supplyCenter == true) { 
			supplyCenter = true;
		}
		if(parser.ContainsKey("unitsId")) {
			RegionAnchorUnit anchorUnit = null;

			Dictionary<string, object> unitsParser = parser["unitsId"] as Dictionary<string, object>;
			if(unitsParser != null) {
				if(pUnitsId == null)
					pUnitsId = new Dictionary<UnitType, UnitId>();

				UnitId unitId = (UnitId)TallenorId.noID;
				Unit unit		= null;
				Nation nation	= null;
				
				foreach(KeyValuePair<string, object> p in unitsParser) {
					// Each entry maps a UnitType name to a UnitId string; the id is stored even
					// when it is invalid, and addUnit's type and nation checks are not applied.
					unitId = UnitId.parse(p.Value as string);

					pUnitsId[LocalTypes.str2UnitType(p.Key)] = unitId;

					if(unitId.valid()) {
						unit 				= unitId.toUnit();
						// Loaded units are placed in this region and, when the owner resolves,
						// take attack, defense and moral from that nation's unit properties for
						// their type.
						unit.regionId		= id;

						nation = nationId.toNation();
						if(nation != null) {

							uint OFF_FACTOR = (uint) nation.unitProperties(unit.type).offensiveFactor;
							uint DEF_FACTOR = (uint) nation.unitProperties(unit.type).defensiveFactor;
							uint MOR_FACTOR = (uint) nation.unitProperties(unit.type).moral;
							
							unit.setAttack(OFF_FACTOR);
							unit.setDefense(DEF_FACTOR);
							unit.setMoral(MOR_FACTOR);							
							
							// Life points are multiplied only by a factor above 1.
							if(nation.aiUnitFactor > 1) {
								unit.setLifePoints(unit.lifePoints * nation.aiUnitFactor);
							}
						}
						// Generated units get life points from the military rank instead,
						// overriding the scaling above. Example: a rank value of 60 and an
						// aiUnitFactor of 2 give 120; with no owner the factor is 1. Clearing
						// generated keeps a later load from rolling again.
						if(unit.generated == true) {
							unit.setLifePoints(militaryDefenseValueForRank(militaryRank) * (nation != null ? nation.aiUnitFactor : 1));
							unit.generated = false;
						}
					}

					// A Unit anchor is added for every entry, valid or not, subject to the Unit
					// anchor limit.
					anchorUnit = anchorForType(RegionAnchorType.Unit) as RegionAnchorUnit;
					anchorUnit.unitId = pUnitsId[LocalTypes.str2UnitType(p.Key)];
					addAnchor(anchorUnit);
				}
			}
		}
		RegionAnchor[] anchorUnitList = getAnchorsForType(RegionAnchorType.Unit);
		if(anchorUnitList != null) { 
			Unit unit = null;
			// Army unit anchors move to the first Fortification anchor and Navy ones to the first
			// Port anchor; other unit types and units that do not resolve keep their position.
			for(int i = 0, count = anchorUnitList.Length; i < count; ++i) {
				// The cast holds for Unit anchors built by anchorForType, which creates a
				// RegionAnchorUnit for that type.
				if(((RegionAnchorUnit)anchorUnitList[i]).unitId.valid()) {
					unit = ((RegionAnchorUnit)anchorUnitList[i]).unitId.toUnit();
					if(unit == null) continue;

					if(unit.type == UnitType.Army) {
						RegionAnchor[] anchor = getAnchorsForType(RegionAnchorType.Fortification);
						if(anchor != null && anchor.Length > 0) {
							anchorUnitList[i].position = anchor[0].position;
						}
					} else if(unit.type == UnitType.Navy) {
						RegionAnchor[] anchor = getAnchorsForType(RegionAnchorType.Port);
						if(anchor != null  && anchor.Length > 0) {
							anchorUnitList[i].position = anchor[0].position;
						}
					}
				}
			}
		}
			
		if(parser.ContainsKey("zone")) { 
			List<object> zoneDictList = parser["zone"] as List<object>;
			if(zoneDictList != null) {
				Vector3 vector;
				foreach(Dictionary<string, object> p in zoneDictList) {
					// Points are appended in the stored order, so the first stays the center
					// point.
					vector = ParserUtil.getVector3FromDict(p, Vector3.zero);
					this.addZonePoint(vector);
				}
				zoneDictList = null;
			}
		}

		// Returns true whatever was found, including for an empty dictionary.
		return true;
	}
	
	public virtual bool stringsFromDictionary(Dictionary<string, object> parser) {
		if(parser == null) {
			return false;
		}
		
		// False when the dictionary is null or has no entry under this region's id; otherwise a
		// missing field keeps its current value.
		if(!parser.ContainsKey(id.ToString())) {
			return false;
		}
		Dictionary<string, object> objectParser = parser[id.ToString()] as Dictionary<string, object>;

		this.theater					= ParserUtil.getStringFromDict(objectParser, "theater",          this.theater);
		this.nameRaw					= ParserUtil.getStringFromDict(objectParser, "name",             this.nameRaw);
		this.description				= ParserUtil.getStringFromDict(objectParser, "description",      this.description);

		return true;
	}
	#endregion
	
	public virtual string log(string infos = "") {
		StringBuilder sb = new StringBuilder();
		// Anchors and connections are appended after this summary, each starting on a new line
		// with a [Region] prefix.
		sb.Append(infos + "[Region] ID : " + id + " Name : " + name + " Description : " + description + " Position" + position + " Income : " + baseIncome + " PvValue : " + pvValue + " Type : " + type.ToString());
		
		if(anchors != null) {
			foreach(RegionAnchor anchor in anchors) {
				sb.Append(anchor.log("\n[Region]"));
			}
		}
		if(connections != null) {
			foreach(RegionConnection connection in connections) {
				sb.Append(connection.log("\n[Region]"));
			}
		}
		
		return sb.ToString();
	}
}
