/*
 * Manages a grid of HUDInfosEvent entries. Auto-executing infos open the description window at
 * once. Other infos are instantiated from a prefab into the UIGrid up to maxEventVisible, and any
 * beyond that wait in a list. Closing an entry destroys it, pulls a queued info into the grid, and
 * shows the closed entry's details in the description window.
 */
using System;
using UnityEngine;
//============================================================================================================
//
// HUDEvent Class : Informations box pointing out gathered resources.
//					ShowHUD() method will create  a  box.
//
//============================================================================================================
public class HUDInfosEvents : MonoBehaviour{
	public bool			visible = false;
	public int			maxEventVisible = 8;

	public InfosEventWindow descriptionWindow;
	
	private BetterList<TallenorFlashInfo> pWaitingFlashInfo;

	public void setInfosEvents(TallenorFlashInfo[] fInfo){
		if(fInfo==null)return;
		for(int i=0, iMax=fInfo.Length; i<iMax; i++){
			addInfoEvent(fInfo[i]);
		}
	}

	public void addInfoEvent(TallenorFlashInfo fInfo, bool fromUnder =true){
		if(fInfo==null)return;
		if(fInfo.autoExecute){
			if(descriptionWindow==null)return;
			descriptionWindow.setInfosEvents(fInfo);
			descriptionWindow.show();
			return;
		}
			

		UIGrid uiGrid = GetComponent<UIGrid>(); 
		if(uiGrid==null)return;
		// When the grid already holds maxEventVisible children (8 by default), the info is queued
		// instead of shown.
		if(uiGrid.GetChildList().Count == maxEventVisible){
			if(pWaitingFlashInfo==null){
				pWaitingFlashInfo = new BetterList<TallenorFlashInfo>();
			}
			pWaitingFlashInfo.Add(fInfo);
			return;
		}
		
		UnityEngine.Object infoEventPrefab = Resources.Load(PreferencesManager.prefabsInfoEventPath);
		if(infoEventPrefab==null){
			GameController.Instance.showAlert("ERREUR", string.Format("Prefab for infoEvent invalid : {0}", PreferencesManager.prefabsInfoEventPath), MsBoxType.ERROR);
			return;
		}
		GameObject goInfo = UnityEngine.Object.Instantiate(infoEventPrefab) as GameObject;
		if(goInfo==null){
			infoEventPrefab = null;
			return;
		}
		
		goInfo.name = fInfo.title;
		
		HUDInfosEvent infoEvent = goInfo.GetComponent<HUDInfosEvent>();
		if(infoEvent==null)
		{
			infoEventPrefab = null;
			return;
		}

		infoEvent.setInfosEvent(fInfo);
		infoEvent.onCloseDelegate = onCloseEvent;
		uiGrid.AddChild(goInfo.transform);
		// New entries start below the grid at y -10, or, when refilled from the queue, above the
		// top slot: with 8 visible that is 7*100+10 = 710. Reposition then moves them into place.
		goInfo.transform.localPosition = new Vector3(50f, fromUnder? -10 : (maxEventVisible-1)*100+10, 0f);
		goInfo.transform.localScale	= Vector3.one;
		
		uiGrid.Reposition();
		infoEventPrefab = null;
	}

	
	public void clear(){
		UIGrid uiGrid = GetComponent<UIGrid>(); 
		if(uiGrid==null)return;
		
		int length = uiGrid.GetChildList().Count;
		for(int i=length-1; i>=0; i--){
			NGUITools.Destroy(uiGrid.GetChild(i).gameObject);
		}
		uiGrid.Reposition();

	}
	
	public void onCloseEvent(HUDInfosEvent info){
		if(info==null)return;
		UIGrid uiGrid = GetComponent<UIGrid>(); 
		if(uiGrid==null)return;
		NGUITools.Destroy(info.gameObject);
		uiGrid.Reposition();
		
		// The queue works last-in first-out: the newest waiting info fills the freed slot, with
		// fromUnder false.
		if(pWaitingFlashInfo!=null && pWaitingFlashInfo.size!=0){
			addInfoEvent(pWaitingFlashInfo[pWaitingFlashInfo.size-1], false);
			pWaitingFlashInfo.RemoveAt(pWaitingFlashInfo.size-1);
		}
		
		// The window opens after the grid is updated, so clicking an entry both removes it and
		// shows its details.
		if(descriptionWindow==null)return;
		descriptionWindow.setInfosEvents(info.infos);
		descriptionWindow.show();
	}
	
	public bool windowVisible(){
		if(descriptionWindow==null)return false;
		return descriptionWindow.gameObject.activeSelf;
	}
	
	public void show(bool show=true){
		gameObject.SetActive(show);
		visible = show;
		if(descriptionWindow==null)return;
		// Hiding the HUD also hides the description window; showing the HUD leaves the window as
		// it was.
		if(!show)
			descriptionWindow.show(show);
	}
}
