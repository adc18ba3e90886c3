/*
 * On click, plays through SoundManager either one of three preset GUI sounds or a custom filename;
 * none selects the custom file.
 */
using UnityEngine;

public class PlaySFX : MonoBehaviour {

	public enum DefaultSound {
	    none						= 0,
	    playDefaultClicSound        = 1,
		playDefaultMenuClicSound    = 2,
		playDefaultCloseClicSound   = 3
	}

	public DefaultSound			useDefaultSound = DefaultSound.playDefaultClicSound;
	public string				filename = string.Empty;

	// Use this for initialization
	void Start () {
	}
	
	void OnClick(){
		if(!enabled)return;
	    if(useDefaultSound!=DefaultSound.none){
			if(useDefaultSound == DefaultSound.playDefaultClicSound){
				filename = PreferencesManager.GUI_DefaultClic;
			}else if(useDefaultSound == DefaultSound.playDefaultMenuClicSound){
				filename = PreferencesManager.GUI_DefaultMenuClic;
			}else if(useDefaultSound == DefaultSound.playDefaultCloseClicSound){
				filename = PreferencesManager.GUI_DefaultCloseClic;
			}
		}else{
			// A custom name without a dot gets the default extension appended and stored back in
			// filename, so later clicks leave it as is. An empty name plays nothing.
			if(filename.Length>0 && !filename.Contains(".")){
				filename += PreferencesManager.defaultSoundFileExtension;
			}
		}
		if(filename.Length==0)return;
		MonoSingleton<SoundManager>.Instance.playSFX(filename);
	}
}
