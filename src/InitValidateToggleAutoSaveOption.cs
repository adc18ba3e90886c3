/*
 * Starts the toggle checked exactly when autosave is on. The user profile must already be loaded.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class InitValidateToggleAutoSaveOption : MonoBehaviour {
	private UIToggle toggle;
	
	void Start () {
		toggle = GetComponent<UIToggle>();
		if (toggle != null) {
			toggle.startsActive = GameController.Instance.userProfile.autoSave;
		}
	}
	
	void Update () {}
}
