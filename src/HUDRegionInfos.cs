/*
 * Fills the region panel for the region currently selected in GameController. A region counts as
 * the player's own when its nation id equals the current player's; for other regions the player's
 * spy data on that region is looked up. Own regions show real values, spied regions show the spied
 * income, army and navy, and anything else shows the preference's hidden-information string.
 */
using UnityEngine;

public class HUDRegionInfos : MonoBehaviour {
	public UILabel regionArmy;
	public UILabel regionNavy;
	public UILabel regionIncome;
	public UILabel regionName;
	public UILabel regionPV;
	public UISprite regionLandTypeSprite;
	public UISprite regionPVSprite;
	public UISprite regionNationFlag;


	// Use this for initialization
	void Start () {
	
	}
	
	public void updateInfos () {
		Region r = MonoSingleton<GameController>.Instance.regions.currentSelected;
		if(r == null) return;
		
		bool myRegion = false;
		SpyData spyData= null;

		// Without a current player myRegion stays false and spyData null, so every figure but the
		// name is hidden.
		if(MonoSingleton<GameController>.Instance.players != null && MonoSingleton<GameController>.Instance.players.current != null)
		{
			myRegion= (MonoSingleton<GameController>.Instance.players.current.nationId == r.nationId);
			if(myRegion == false)
				spyData= MonoSingleton<GameController>.Instance.players.current.spyDataForRegionId(r.id);
		}

		
		if(this.regionName != null)
		{
			this.regionName.text = r.name;
		}
		
		if(this.regionPV != null)
		{
			// PV is never revealed by spy data, only for the player's own region.
			if(myRegion)
			{
				this.regionPV.text = LocalizeManager.formatLocalNumber(r.pvValue);
			}else{
				this.regionPV.text = PreferencesManager.stringHiddenRegionInformation;
			}
		}

		if(this.regionIncome != null)
		{
			if(myRegion)
			{
				this.regionIncome.text = LocalizeManager.formatLocalDevise( r.income );
			}else if (myRegion==false && spyData!=null)
			{
				this.regionIncome.text =  LocalizeManager.formatLocalDevise(spyData.economicValue);
			}
			else {
				this.regionIncome.text = PreferencesManager.stringHiddenRegionInformation;
			}
		}
		
		if(this.regionArmy != null)
		{
			if(myRegion)
			{
				UnitId unitId = r.unitIdForType(UnitType.Army);
				// An invalid unit id counts as zero units.
				this.regionArmy.text = LocalizeManager.formatLocalNumber( unitId.valid()?unitId.toUnit().unitCount():0 );
			} else if(myRegion==false && spyData!=null)
			{
				// Spy data stores life points, which are converted to a unit count before display;
				// the navy branch below does the same.
				this.regionArmy.text = LocalizeManager.formatLocalNumber( Army.unitCountForLifePoints(spyData.armyCount) );
			} else {
				this.regionArmy.text = PreferencesManager.stringHiddenRegionInformation;
			}
		}
		
		if(this.regionNavy != null)
		{
			if(myRegion)
			{
                 UnitId unitId = r.unitIdForType(UnitType.Navy);

                this.regionNavy.text = LocalizeManager.formatLocalNumber( unitId.valid()?unitId.toUnit().unitCount():0 );
			} else if(myRegion==false && spyData!=null)
			{
				this.regionNavy.text = LocalizeManager.formatLocalNumber( Navy.unitCountForLifePoints(spyData.navyCount) );
			} else {
				this.regionNavy.text = PreferencesManager.stringHiddenRegionInformation;
			}
		}

		if(this.regionLandTypeSprite != null)
		{
			if(this.regionLandTypeSprite.atlas.name != string.Empty)
			{
				// The land-type sprite name is the name of the region's landType enum value.
				this.regionLandTypeSprite.spriteName = r.landType.ToString();
			}else{
				this.regionLandTypeSprite.spriteName = string.Empty;
			}
		}
		
		// Nation flag
		if (this.regionNationFlag != null && this.regionNationFlag.atlas.name != string.Empty)
		{
			Nation n = r.nationId.valid()?r.nationId.toNation():null;
			if(n != null)
			{
				// The flag sprite is the nation's flag name with a _Floating suffix; a region with
				// no valid nation gets its flag sprite cleared.
				this.regionNationFlag.spriteName = ResourceManager.flagNameForNation(n) + "_Floating";
			}else
			{
				this.regionNationFlag.spriteName =  string.Empty;
			}
		}
	}
	
	void OnEnable()
	{
		// Only the name, land type sprite, PV sprite and PV label are toggled with the panel; the
		// income, army, navy and flag widgets keep their enabled state.
		if(this.regionName != null)
			this.regionName.enabled = true;
		
		if(this.regionLandTypeSprite != null)
			this.regionLandTypeSprite.enabled= true;
		
		if(this.regionPVSprite != null)
			this.regionPVSprite.enabled= true;
		
		if(this.regionPV != null)
			this.regionPV.enabled = true;
	}
	
	void OnDisable()
	{
		if(this.regionName != null)
			this.regionName.enabled= false;
		
		
		if(this.regionLandTypeSprite != null)
			this.regionLandTypeSprite.enabled= false;
		
		if(this.regionPVSprite != null)
			this.regionPVSprite.enabled= false;
		
		if(this.regionPV != null)
			this.regionPV.enabled= false;
	}
}
