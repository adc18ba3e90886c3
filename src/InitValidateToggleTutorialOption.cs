using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class InitValidateToggleTutorialOption : MonoBehaviour {
	private UIToggle toggle;
	
	/// <summary>
	/// Starts checked when the tutorial is enabled.
	/// </summary>
	void Start () {
		var val = true;
		toggle = GetComponent<UIToggle>();
		if (toggle != null) {
			toggle.startsActive = GameController.Instance.userProfile.showTutorial == val;
		}
	}
	
	void Update () {}
}
