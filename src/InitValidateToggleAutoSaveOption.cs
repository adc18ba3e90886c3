using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class InitValidateToggleAutoSaveOption : MonoBehaviour {
	private UIToggle toggle;
	
	/// <summary>
	/// Starts checked when autosave is on.
	/// </summary>
	void Start () {
		var val = true;
		toggle = GetComponent<UIToggle>();
		if (toggle != null) {
			toggle.startsActive = GameController.Instance.userProfile.autoSave == val;
		}
	}
	
	void Update () {}
}
