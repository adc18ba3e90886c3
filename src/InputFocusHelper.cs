/*
 * Relays select events on the required UIInput as focus changes: OnSelect records hasFocus, then
 * calls onFocusIn or onFocusOut when a handler is set.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class InputFocusHelper : MonoBehaviour{

	public delegate void                   VoidDelegate();
	
	public InputFocusHelper.VoidDelegate   onFocusIn;
	public InputFocusHelper.VoidDelegate   onFocusOut;
	
	public bool	hasFocus {get; protected set;}
	
	private void OnSelect(bool gainFocus){
		hasFocus = gainFocus;
		if(gainFocus){
			if(onFocusIn!=null)onFocusIn();
		}else{
			if(onFocusOut!=null)onFocusOut();
		}
	}
}
