/*
 * Starts the toggle checked when the tutorial is off in the user profile, the inverse of the
 * stored flag.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class InitRefuseToggleTutorialOption : MonoBehaviour {
	private UIToggle toggle;
	
	void Start () {
		toggle = GetComponent<UIToggle>();
		if (toggle != null) {
			toggle.startsActive = !GameController.Instance.userProfile.showTutorial;
		}
	}
	
	void Update () {}
}
