/// <summary>
/// The sea counterpart of GroundRegion: water, sea colour, navies only, and the sea minimums.
/// </summary>
public class SeaRegion : Region {

	public SeaRegion(RegionId regionID) : base(regionID) {
		// A sea area starts with no owner.
		this.nationId = (NationId)TallenorId.noID;
		this.graphic = PreferencesManager.seaRegionColor;
		this.type = RegionType.Sea;
		this.landType = RegionLandType.Water;
		this.unitTypeAllowed = UnitType.Navy;
		this.pMinUnitAllowed[UnitType.Army] = PreferencesManager.seaRegionsMinArmyAllowedInLifePoints;
		this.pMinUnitAllowed[UnitType.Navy] = PreferencesManager.seaRegionsMinNavyAllowedInLifePoints;
		this.pMinUnitAllowed[UnitType.Vehicle] = PreferencesManager.seaRegionsMinVehicleAllowedInLifePoints;
	}

	public override string log(string infos = "") {
		return base.log(infos + " [SeaRegion] ");
	}
}
