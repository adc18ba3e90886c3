/*
 * Starts the toggle checked exactly when the tutorial is on. The user profile must already be
 * loaded.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class InitValidateToggleTutorialOption : MonoBehaviour {
	private UIToggle toggle;
	
	void Start () {
		toggle = GetComponent<UIToggle>();
		if (toggle != null) {
			toggle.startsActive = GameController.Instance.userProfile.showTutorial;
		}
	}
	
	void Update () {}
}
