/*
 * Toggle for generated region values. It starts checked only when both economic and military ranks
 * are generated, and each click flips the economic flag.
 */
using UnityEngine;

[RequireComponent ( typeof( UIToggle) )]
public class ChangeRandomRegionValues : MonoBehaviour {

	void Start () {
		UIToggle checkbox = GetComponent<UIToggle>();
		if( checkbox == null ) {
			enabled = false;
		}
		checkbox.value = PreferencesManager.economicRankGenerated && PreferencesManager.militaryRankGenerated;
	}
	
	void OnClick() {
		//invert value
		PreferencesManager.economicRankGenerated = !PreferencesManager.economicRankGenerated;
		// Copying keeps both flags equal after a click, even if they differed before.
		PreferencesManager.militaryRankGenerated = PreferencesManager.economicRankGenerated;
	}
	
}
