/*
 * Sets the music slider once at startup to the stored music volume divided by the maximum, capped
 * at 1; for example, 80 of 100 gives 0.8.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class InitOptionsSliderMusic : MonoBehaviour {
	
	void Start () {
		var slider = GetComponent<UISlider>();
		
		var music = (GameController.Instance.userProfile == null) ? 
			(float)PreferencesManager.musicVolume : 
			(float)GameController.Instance.userProfile.musicVolume;
		
		var maxSound = PreferencesManager.maxSoundVolume;
		
		slider.value = music/maxSound > 1.0f ? 1.0f : music/maxSound;
		enabled = false;
	}
}
