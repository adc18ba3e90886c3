/*
 * Models a ground region by applying fixed defaults on top of the base region: plain land, Army,
 * Navy and Vehicle units allowed, and a minimum life-point value per unit type taken from
 * preferences. Saving, loading and logging pass straight to the base class, and logging adds a
 * type tag.
 */
using System;
using System.Text;
using System.Collections.Generic;

#region Region class
public class GroundRegion : Region {

	#region Constructors 2

	public GroundRegion(RegionId regionID) : base(regionID) {
		// A new region starts with no owning nation.
		this.nationId = (NationId)TallenorId.noID;
		this.graphic = PreferencesManager.groundRegionColor;
		this.type = RegionType.Ground;
		this.landType = RegionLandType.Plain;
		this.unitTypeAllowed = UnitType.Army | UnitType.Navy | UnitType.Vehicle;
		this.pMinUnitAllowed[UnitType.Army] = PreferencesManager.groundRegionsMinArmyAllowedInLifePoints; 
		this.pMinUnitAllowed[UnitType.Navy] = PreferencesManager.groundRegionsMinNavyAllowedInLifePoints;
		this.pMinUnitAllowed[UnitType.Vehicle] = PreferencesManager.groundRegionsMinVehicleAllowedInLifePoints;
	}
	
	/// <summary>
	/// Unlike the id constructor, this leaves the nation copied by the base constructor and
	/// overwrites only the ground defaults.
	/// </summary>
	public GroundRegion(Region region) : base(region) {
		this.graphic = PreferencesManager.groundRegionColor;
		this.type = RegionType.Ground;
		this.landType = RegionLandType.Plain;
		this.unitTypeAllowed = UnitType.Army | UnitType.Navy | UnitType.Vehicle;
		this.pMinUnitAllowed[UnitType.Army] = PreferencesManager.groundRegionsMinArmyAllowedInLifePoints; 
		this.pMinUnitAllowed[UnitType.Navy] = PreferencesManager.groundRegionsMinNavyAllowedInLifePoints;
		this.pMinUnitAllowed[UnitType.Vehicle] = PreferencesManager.groundRegionsMinVehicleAllowedInLifePoints;
		
	}
	
	#endregion 

	#region Save and Load Methods 3

	/// <summary>
	/// Adds no keys of its own, so the result equals the base dictionary.
	/// </summary>
	public override Dictionary<string, Object> toDictionary() {
		Dictionary<string, Object> parsedInformation = base.toDictionary();
		return parsedInformation;
	}
	
	public override bool fromDictionary(Dictionary<string, Object> parser) {
		if(!base.fromDictionary(parser)) {
			return false;
		}
		return true;
	}
	
	#endregion
	
	#region Log Methods 4

	public override string log(string infos = "") {
		StringBuilder returnLog = new StringBuilder();
		// The tag goes after the caller's text before passing it to the base log.
		returnLog.Append(base.log(infos + " [GroundRegion] "));
		return returnLog.ToString();
	}

	#endregion
}
#endregion
