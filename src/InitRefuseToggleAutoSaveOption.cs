/*
 * Starts the toggle checked when autosave is off in the user profile, the inverse of the stored
 * flag.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class InitRefuseToggleAutoSaveOption : MonoBehaviour {
	private UIToggle toggle;
	
	void Start () {
		toggle = GetComponent<UIToggle>();
		if (toggle != null) {
			toggle.startsActive = !GameController.Instance.userProfile.autoSave;
		}
	}
	
	void Update () {}
}
