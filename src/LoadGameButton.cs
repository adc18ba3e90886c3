/*
 * At Start, disables this button and dims its child labels to half-transparent black when listing
 * the user save directory returns null or no subdirectories.
 */
using System.IO;
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class LoadGameButton : MonoBehaviour{
	
	void Start(){
		DirectoryInfo[] dirNames = SystemUtil.getAllDirNameFromPath(PreferencesManager.pathToUserSaveDir);
		
		if(dirNames==null || dirNames.Length==0){
			UIButton uiButton = GetComponent<UIButton>();
			if(uiButton==null)return;
			uiButton.isEnabled = false;
			UILabel[] textLabels = uiButton.GetComponentsInChildren<UILabel>();
			if(textLabels==null || textLabels.Length==0)return;
			for(int i=0; i<textLabels.Length; i++){
				textLabels[i].color = new Color(0f, 0f, 0f, 0.5f);
			}
		}
	}
}
