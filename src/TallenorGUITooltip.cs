using UnityEngine;

/*
 * This is a simple tooltop class with adavanced advMsg support
 * 
 * */
 
public class TallenorGUITooltip : MonoBehaviour {

	//text displayed as "normal" tooltip
	public string text = string.Empty;

	//text shown only if the mouse is placed over this GUI
	//for a certain amount of seconds
	//also the tooltip is enhanced with the normal text
	public string advText = string.Empty;

	/// <summary>
	/// Handheld devices get no tooltip. With an advanced text, the combined tooltip replaces the
	/// normal one after the preference delay; any earlier pending call is cancelled first so only
	/// one runs.
	/// </summary>
	public virtual void OnTooltip( bool show ) {
		if ( SystemUtil.isOnHandheldDevice() ) return;
		
		if( show == true && string.IsNullOrEmpty( text ) == false ) {
			//normal tooltip
			UITooltip.Show( text );
			//advanced msg
			if( string.IsNullOrEmpty( advText ) == false ) {
				if( IsInvoking( "showAdvancedToolTip" ) ) CancelInvoke( "showAdvancedToolTip" );
				Invoke( "showAdvancedToolTip", PreferencesManager.tooltipAdvancedDisplayDelay );
			}
		} else {
			//hide tooltip and stop advanced tooltip
			UITooltip.Show (null);
			// Hiding also cancels a pending advanced tooltip, so it cannot pop up after the
			// pointer leaves.
			if( IsInvoking( "showAdvancedToolTip" ) ) CancelInvoke( "showAdvancedToolTip" );
		}
	}
	
	/// <summary>
	/// Shows the normal text and the advanced text on separate lines.
	/// </summary>
	public virtual void showAdvancedToolTip() {
		UITooltip.Show( string.Format( "{0}\n{1}", text, advText ) );
	}
}
