/*
 * Drives the command buttons for the selected region. show reads the selected region, the current
 * player, both of their nations, and the scenario's season, year and advanced-command flag. For
 * each command it then decides visibility from the game rules, and enablement from the player's
 * treasury or remaining orders. Visible buttons are collected in a fixed order and placed on the
 * children of a gizmo chosen by how many there are. The commandXEnabled queries report a command
 * as usable only when its button is both active and enabled.
 */
using UnityEngine;
using System.Collections;

[RequireComponent ( typeof( UITablePositioned ) )]
public class GamePhaseCommands : MonoBehaviour {

	// commands list
	public UIButton move;
	public UIButton build;
	public UIButton spy;
	public UIButton ecoHelp;
	public UIButton fortify;
	public UIButton subversion;
	public UIButton infos;
	
	/// <summary>
	/// Mirrors the last show argument and starts true; show(true) leaves it false even when no
	/// region is selected.
	/// </summary>
	public bool hidden { get; protected set; }

	// empty gizmos are used to position raw commands
	// they can be place in scene and retreived here
	// allowing lazy scenes update
	public GameObject[] positionGizmos;

	// Use this for initialization
	void Start () {
		hidden = true;
	}

	/// <summary>
	/// Only the enabled state of assigned buttons changes; visibility is untouched, so hidden
	/// commands stay hidden.
	/// </summary>
	public void setUserInteractions( bool allowed ) {
		if( move != null ) enableButton( move, allowed );
		if( build != null ) enableButton( build, allowed );
		if( spy != null ) enableButton( spy, allowed );
		if( ecoHelp != null ) enableButton( ecoHelp , allowed );
		if( fortify != null ) enableButton( fortify , allowed );
		if( subversion != null ) enableButton( subversion , allowed );
		if( infos != null ) enableButton( infos , allowed );
	}
	
	// Show
	#region Show
	
	public void show( bool show = true ) {
		// A missing regions collection counts as no selection, which hides every button through
		// the fallback at the end.
		Region regionSelected = MonoSingleton<GameController>.Instance.regions == null ? null : MonoSingleton<GameController>.Instance.regions.currentSelected;
		Player playerSelected = null;
		Nation nationRegionSelected = null;
		Nation nationPlayerSelected = null;
		SeasonType season = SeasonType.Spring;
		int year = 0;
		bool allowAdvancedCmd = false;
		
		hidden = !show;
		
		if( show ) {
			string msg = "Commands To Show :";
			// Buttons are added in the order infos, move, build, spy, eco help, fortify,
			// subversion, and that order decides which gizmo child each one takes.
			ArrayList positionnedButtons = new ArrayList();
			
			if( regionSelected != null ) {
				// all act fine
				if( infos != null ) {
					infos.gameObject.SetActive( show );
					positionnedButtons.Add( infos );
				}
				nationRegionSelected = regionSelected.nationId.valid() ? regionSelected.nationId.toNation() : null;
				playerSelected = MonoSingleton<GameController>.Instance.players == null ? null : MonoSingleton<GameController>.Instance.players.current;
				nationPlayerSelected = playerSelected == null ? null : playerSelected.nationId.valid() ? playerSelected.nationId.toNation() : null;
				// Season, advanced flag and year keep their defaults of Spring, false and 0 when
				// the scenario has no current entry.
				season = MonoSingleton<GameController>.Instance.scenario.current == null ? season : MonoSingleton<GameController>.Instance.scenario.current.season;
				allowAdvancedCmd = MonoSingleton<GameController>.Instance.scenario.current == null ? allowAdvancedCmd : MonoSingleton<GameController>.Instance.scenario.current.allowAdvCommand;
				year = MonoSingleton<GameController>.Instance.scenario.current == null ? year : MonoSingleton<GameController>.Instance.scenario.current.year;
				Unit unit;
				bool allowed;
				// Without nations for both the region and the player, every command except infos
				// is hidden.
				if( nationRegionSelected != null && playerSelected != null && nationPlayerSelected != null ) {
					// MOVE
					if( move != null ) {
						// Move is shown only for a ground region owned by the player's nation that
						// has at least one connection, and either adjacent ground connections or a
						// navy present.
						if( (regionSelected as GroundRegion) == null || ( nationRegionSelected.id != nationPlayerSelected.id )
						   || regionSelected.nbConnections() == 0 || (regionSelected.connectionsForType( RegionConnectionType.AdjacentGround ) == null && !regionSelected.unitTypePresent( UnitType.Navy ) ) ) {
							move.gameObject.SetActive( false );
						} else {
							move.gameObject.SetActive( true );
							//disable if transition between navy/army or neither are under required LP
							unit = regionSelected.unitIdForType( UnitType.Army ).valid() ? regionSelected.unitIdForType( UnitType.Army ).toUnit() : null;
							// The army or the navy must have strictly more life points than its
							// minimum in the preferences, so an army at exactly the minimum does
							// not count.
							allowed = unit != null ? unit.lifePoints > PreferencesManager.groundRegionsMinArmyAllowedInLifePoints : false;
							unit = regionSelected.unitIdForType( UnitType.Navy ).valid() ? regionSelected.unitIdForType( UnitType.Navy ).toUnit() : null;
							allowed = allowed || ( unit != null ? unit.lifePoints > PreferencesManager.groundRegionsMinNavyAllowedInLifePoints : false );
							//order available
							allowed = allowed && playerSelected.orderCountLeft( UnitType.Army ) != 0;
							enableButton( move, allowed );
							//add to positionned buttons
							positionnedButtons.Add( move );
						}
						msg += " Move ? " + move.gameObject.activeSelf;
					}
					
					// BUILD
					if( build != null ) {
						// Build needs spring, a supply center, a ground region of the player's own
						// nation, and advanced commands allowed.
						if( season != SeasonType.Spring || regionSelected.supplyCenter == false 
							|| (regionSelected as GroundRegion) == null || nationRegionSelected.id != nationPlayerSelected.id || allowAdvancedCmd == false ) {
							build.gameObject.SetActive( false );
						} else {
							build.gameObject.SetActive( true );
							// Enabled when the treasury exceeds the cheaper of one army or one
							// navy: with costs of 8 and 12, a treasury of 9 or more.
							allowed = nationPlayerSelected.treasury > Mathf.Min( nationRegionSelected.costForUnitType( UnitType.Army, 1 ), nationRegionSelected.costForUnitType( UnitType.Navy, 1 ) );
							enableButton( build, allowed );
							//add to positionned buttons
							positionnedButtons.Add( build );
						}
						msg += " Build ? " + build.gameObject.activeSelf;
					}
					
					// SPY
					if( spy != null ) {
						// Spy needs a foreign ground region in spring with advanced commands
						// allowed, and works once per region per year as recorded by spiedOnYear.
						if( season != SeasonType.Spring || (regionSelected as GroundRegion) == null || nationRegionSelected.id == nationPlayerSelected.id
							|| playerSelected.spiedOnYear( regionSelected.id, year ) ||  allowAdvancedCmd == false) {
							spy.gameObject.SetActive( false );
						} else {
							spy.gameObject.SetActive( true );
							// The cheaper of the unfortified and fortified spy costs decides
							// enablement.
							allowed = nationPlayerSelected.treasury > Mathf.Min( PreferencesManager.spyUnfortifiedRegionCost, PreferencesManager.spyFortifiedRegionCost );
							enableButton( spy, allowed );
							//add to positionned buttons
							positionnedButtons.Add( spy );
						}
						msg += " Spy ? " + spy.gameObject.activeSelf;
					}
					
					// ECO HELP
					if( ecoHelp != null ) {
						// Eco help goes to foreign ground regions in spring; a major nation's
						// region must also be a supply center, while any region of a minor nation
						// qualifies.
						if( season != SeasonType.Spring || (regionSelected as GroundRegion) == null || nationRegionSelected.id == nationPlayerSelected.id
							|| ( nationRegionSelected.isMinor == false && regionSelected.supplyCenter == false ) || allowAdvancedCmd == false ) {
							ecoHelp.gameObject.SetActive( false );
						} else {
							ecoHelp.gameObject.SetActive( true );
							// Any nonzero treasury enables it.
							allowed = nationPlayerSelected.treasury != 0;
							enableButton( ecoHelp, allowed  );
							//add to positionned buttons
							positionnedButtons.Add( ecoHelp );
						}
						msg += " EcoHelp ? " + ecoHelp.gameObject.activeSelf;
					}
					
					// FORTIFY
					if( fortify != null ) {
						// Fortify needs an unfortified ground region of the player's own nation,
						// in spring, with advanced commands allowed.
						if( season != SeasonType.Spring || (regionSelected as GroundRegion) == null || regionSelected.fortified || nationRegionSelected.id != nationPlayerSelected.id || allowAdvancedCmd == false ) {
							fortify.gameObject.SetActive( false );
						} else {
							fortify.gameObject.SetActive( true );
							// The treasury must be strictly above the fortify amount.
							allowed = nationPlayerSelected.treasury > PreferencesManager.fortifyAmount;
							enableButton( fortify, allowed );
							//add to positionned buttons
							positionnedButtons.Add( fortify );
						}
						msg += " Fortify ? " + fortify.gameObject.activeSelf;
					}
					
					// SUBVERSION
					if( subversion != null ) {
						// Subversion needs a ground region of a minor nation, in spring, with
						// advanced commands allowed; the region's owner is not compared with the
						// player's nation.
						if( season != SeasonType.Spring || (regionSelected as GroundRegion) == null || nationRegionSelected.isMinor == false || allowAdvancedCmd == false ) {
							subversion.gameObject.SetActive( false );
						} else {
							subversion.gameObject.SetActive( true );
							// Enabled when the treasury exceeds one subversion step.
							allowed = nationPlayerSelected.treasury > PreferencesManager.subversionAmountStep;
							enableButton( subversion, allowed );
							//add to positionned buttons
							positionnedButtons.Add( subversion );
						}
						msg += " Subversion ? " + subversion.gameObject.activeSelf;
					}
				} else {
					// ONLY Set INVISIBLE !
					if( move != null ) move.gameObject.SetActive( false );
					if( build != null ) build.gameObject.SetActive( false );
					if( spy != null ) spy.gameObject.SetActive( false );
					if( ecoHelp != null ) ecoHelp.gameObject.SetActive( false );
					if( subversion != null ) subversion.gameObject.SetActive( false );
					if( fortify != null ) fortify.gameObject.SetActive( false );
				}
				
				//done
				regionSelected = null;
				playerSelected = null;
				nationRegionSelected = null;
				nationPlayerSelected = null;
				
				//position buttons on gizmos
				if( positionGizmos != null && positionGizmos.Length != 0 ) {
					int gizmoIndex = 0;
					foreach( UIButton button in positionnedButtons ) {
						// Uses the gizmo at index min(visible buttons, gizmo count) - 1, and each
						// button takes the next child of it: three buttons with five gizmos use
						// gizmo 2, children 0 to 2. The chosen gizmo must have at least as many
						// children as there are buttons.
						button.transform.position = this.positionGizmos[ Mathf.Min(positionnedButtons.Count, this.positionGizmos.Length) - 1 ].transform.GetChild( gizmoIndex ).position;
						gizmoIndex++;
					}
				}
				
			} else { //regionSelected == null
				// ONLY Set INVISIBLE !
				show = false;
			}
		}
		
		
		// Fallback
		if( !show ) {
			// Runs for show(false) and for show(true) with no selected region, and hides every
			// command, including infos.
			if( infos != null ) infos.gameObject.SetActive( show );
			if( move != null ) move.gameObject.SetActive( show );
			if( build != null ) build.gameObject.SetActive( show );
			if( spy != null ) spy.gameObject.SetActive( show );
			if( ecoHelp != null ) ecoHelp.gameObject.SetActive( show );
			if( subversion != null ) subversion.gameObject.SetActive( show );
			if( fortify != null ) fortify.gameObject.SetActive( show );
		}
	}
	
	/// <summary>
	/// Disabling turns the component off, shows the disabled state at once and fades the default
	/// color to the preference alpha; enabling restores the normal state and full white.
	/// </summary>
	public void enableButton( UIButton button, bool enabled ) {
		button.enabled = enabled;
		button.SetState( enabled ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled, true );
		button.defaultColor = enabled ? Color.white : new Color( 1, 1, 1, PreferencesManager.hudDisabledCommandButtonAlpha );
	}
	#endregion
	
	
	
	// returun beetween IsHidden && IsEnabled for each command
	#region Commands
	
	public bool commandEcoHelpEnabled() {
		// Returns false for an unassigned button, otherwise true only when its object is active
		// and the component is enabled, as set by show and enableButton.
		return ecoHelp != null ? ecoHelp.gameObject.activeSelf && ecoHelp.enabled : false;
	}
	
	public bool commandInfosEnabled() {
		return infos != null ? infos.gameObject.activeSelf && infos.enabled : false;
	}
	
	public bool commandBuildEnabled() {
		return build != null ? build.gameObject.activeSelf && build.enabled : false;
	}
	
	public bool commandMoveEnabled() {
		return move != null ?move.gameObject.activeSelf && move.enabled : false;
	}
	
	public bool commandSpyEnabled() {
		return spy != null ? spy.gameObject.activeSelf && spy.enabled : false;
	}
	
	public bool commandSubversionEnabled() {
		return subversion != null ? subversion.gameObject.activeSelf && subversion.enabled : false;
	}

	public bool commandFortifyEnabled() {
		return fortify != null ? fortify.gameObject.activeSelf && fortify.enabled : false;
	}
	#endregion
}
