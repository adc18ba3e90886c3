/*
 * Fills one row of a list of move orders that can be cancelled. updateEntry looks the order up by
 * its id through the GameController's orders, then writes the round (one-based, so round 0 shows
 * "#1"), the origin and destination names, their theaters and their flags into whichever labels
 * and sprites are assigned. The army and navy groups are shown only when their moved life points
 * are nonzero, and each group shown takes the next free unit slot. cancelOrder hands the stored id
 * to the GUICancelMoveForces manager that updateEntry saved, so it does nothing until updateEntry
 * has accepted an order.
 */
using UnityEngine;

public class CancelMoveEntry : MonoBehaviour {
	
	public UILabel forceOrderValueLabel;
	public UISprite attackNationFlag;
	public UILabel attackTheaterName;
	public UILabel attackRegionName;
	
	public GameObject attackArmyRoot;
	public UILabel attackArmyCount;
	
	public GameObject attackNavyRoot;
	public UILabel attackNavyCount;
	
	public UISprite defenseNationFlag;
	public UILabel defenseTheaterName;
	public UILabel defenseRegionName;
	
	public GameObject[] unitSlots;

	//id
	public OrderId orderId;
	//manager
	public GUICancelMoveForces guiCancelMoveForces = null;

	void Start () {
	}
	
	public void updateEntry( GUICancelMoveForces guiCancelMoveForces, OrderId orderId ) {
		// A missing manager or id, or the no-id value, returns before any field is written, so the
		// previous order and manager stay in place.
		if( guiCancelMoveForces == null || orderId == null || orderId == TallenorId.noID ) return;
		this.orderId = orderId;
		this.guiCancelMoveForces = guiCancelMoveForces;
		// The order is resolved through the player that owns the id, then cast with as to a
		// MoveOrder.
		MoveOrder _order = orderId.toOrder( MonoSingleton<GameController>.Instance.orders.playerForOrderId( orderId ) ) as MoveOrder;
		Region _regionOrigin = _order.regionOriginId.toRegion();
		Region _regionDestination = _order.regionDestinationId.toRegion();
		
		//round
		if( forceOrderValueLabel != null ) forceOrderValueLabel.text = "#"+( _order.round + 1 );
		// Reads as the localized "from" word, a colon, then the origin name, or an empty name when
		// the origin region is missing.
		if( attackRegionName != null ) attackRegionName.text = string.Format( "{0} : {1}", 
			MonoSingleton<LocalizeManager>.Instance.strFor( LocalizedStrCode.GeneralStrings_From ),
			_regionOrigin != null ? _regionOrigin.name : string.Empty 
			);
		if( defenseRegionName != null ) defenseRegionName.text = _regionDestination != null ? _regionDestination.name : string.Empty;
		
		if( attackTheaterName != null ) attackTheaterName.text = MonoSingleton<LocalizeManager>.Instance.underscoresToSpaces( _regionOrigin != null ? _regionOrigin.theater : null );
		if( defenseTheaterName != null ) defenseTheaterName.text = MonoSingleton<LocalizeManager>.Instance.underscoresToSpaces( _regionDestination != null ? _regionDestination.theater : null );
		
		// The sprite name is the nation's flag name plus "_Normal"; a missing region or an invalid
		// nation id passes null to flagNameForNation.
		if( attackNationFlag != null ) attackNationFlag.spriteName = ResourceManager.flagNameForNation( _regionOrigin != null && _regionOrigin.nationId.valid() ? _regionOrigin.nationId.toNation() : null ) + "_Normal";
		if( defenseNationFlag != null ) defenseNationFlag.spriteName = ResourceManager.flagNameForNation( _regionDestination != null && _regionDestination.nationId.valid() ? _regionDestination.nationId.toNation() : null ) + "_Normal";
		
		// Counts the groups already placed, so a navy moving alone lands on slot 0 and a navy
		// after an army lands on slot 1.
		int slotIndex = 0;
		
		//armies
		if( attackArmyRoot != null && _order.movedArmyUnitLifePoints == 0 ) {
			attackArmyRoot.SetActive( false );
		} else {
			// Life points are first turned into a unit count, then formatted for the current
			// locale.
			if( attackArmyCount != null ) attackArmyCount.text = LocalizeManager.formatLocalNumber( Army.unitCountForLifePoints( _order.movedArmyUnitLifePoints ) );
			attackArmyRoot.transform.position = unitSlots[ slotIndex ].transform.position;
			//next
			++slotIndex;
		}
		
		//navies
		if( attackNavyRoot != null && _order.movedNavyUnitLifePoints == 0 ) {
			attackNavyRoot.SetActive( false );
		} else {
			if( attackNavyCount != null ) attackNavyCount.text = LocalizeManager.formatLocalNumber( Navy.unitCountForLifePoints( _order.movedNavyUnitLifePoints ) );
			attackNavyRoot.transform.position = unitSlots[ slotIndex ].transform.position;
			//next
			++slotIndex;
		}

	}
	
	public void cancelOrder() {
		if( guiCancelMoveForces == null ) return;
		guiCancelMoveForces.onCancelMoveOrder( orderId );
	}
}
