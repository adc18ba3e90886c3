/*
 * A row in a saved-game list. It shows a label and forwards its delete and load button events,
 * with its SavePath, to the handlers the owner assigned. If a handler is unassigned, the matching
 * button does nothing.
 */
using UnityEngine;

public class SavedGameEntity : MonoBehaviour {
	public UILabel SaveLabel;
	public string SavePath {get;set;}
	
	public delegate void deleteEvent(GameObject obj, string savePath);
	public delegate void loadEvent(string savePath);
	
	public deleteEvent DeleteNotify;
	public loadEvent LoadNotify;
	
	public void setLabel(string label) {
		if(SaveLabel != null) {
			SaveLabel.text = label;
		}
	}
	
	public void onDelete(){
		if(DeleteNotify != null){
			DeleteNotify(this.gameObject, SavePath);
		}
	}
	
	public void onLoad(){
		if(LoadNotify != null){
			LoadNotify(SavePath);
		}
	}	
}
