/*
 * One clickable event entry in the HUD list. setInfosEvent skins the button with the info's icon
 * name plus _OFF or _ON suffixes, skins the background, and keeps the info. A click plays a menu
 * sound and hands this entry to onCloseDelegate, and hovering shows the info title as a tooltip.
 */
using UnityEngine;

public class HUDInfosEvent : MonoBehaviour{

	public UIButton					eventButton;
	public UISprite					eventBackground;
	
	public OnCloseDelegate			onCloseDelegate;

	public TallenorFlashInfo			infos {get; protected set;}
	
	public void setInfosEvent(TallenorFlashInfo fInfo){

		if(fInfo==null)return;
		
		if(eventButton!=null){
			eventButton.normalSprite	= fInfo.prevIcon + "_OFF";
			eventButton.hoverSprite		= fInfo.prevIcon + "_ON";
			eventButton.pressedSprite	= fInfo.prevIcon + "_OFF";
		}
		
		if(eventBackground!=null){
			eventBackground.spriteName = fInfo.prevIconBg + "_OFF";
		}
		
		
		infos = fInfo;
	}
	
	public void OnClick(){
		MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.GUI_DefaultMenuClic);
		if(onCloseDelegate!=null)onCloseDelegate(this);
	}
	
	public void OnTooltip(bool show){
		UITooltip.Show (show ? infos.title : null);
	}
	

	public delegate void OnCloseDelegate(HUDInfosEvent e);
}
