/*
 * One row of the flash info list: setFlashInfo shows the title and the icon name with "_OFF"
 * added, and a click passes the stored info to the list's delegate.
 */
using UnityEngine;

public class FlashInfoEntry : MonoBehaviour {
	public UISprite icon;
	public UILabel label;
	
	protected TallenorFlashInfo info;

	public delegate void FlashInfoDelegate( TallenorFlashInfo info );
	public FlashInfoDelegate flashInfoDelegate;

	public void setFlashInfo ( TallenorFlashInfo info ) {
		if( icon != null ) icon.spriteName = info.prevIcon + "_OFF";
		if( label != null ) label.text = info.title;
		
		this.info = info;
	}
	
	public void onClic () {
		// Nothing is raised until setFlashInfo has stored an info.
		if( info != null ) flashInfoDelegate( info );
	}
}
