/*
 * Sets the sound slider once to the profile's sound volume, or the preference default when there
 * is no profile, over the maximum, capped at 1.
 */
using UnityEngine;

[RequireComponent(typeof(UISlider))]
public class InitOptionsSliderSound : MonoBehaviour {
	
	void Start () {
		var comp = GetComponent<UISlider>();
		
		var sound = (GameController.Instance.userProfile == null) ? 
						(float)PreferencesManager.soundVolume : 
						(float)GameController.Instance.userProfile.soundVolume;
		
		var maxSound = PreferencesManager.maxSoundVolume;
		
		comp.value = sound/maxSound > 1.0f ? 1.0f : sound/maxSound;
		enabled = false;
	}
}
