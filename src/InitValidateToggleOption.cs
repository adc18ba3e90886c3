/*
 * Seeds a toggle's starting state in Awake from the user-profile flag that the inspector-set
 * option picks.
 */
using UnityEngine;

[RequireComponent(typeof(UIToggle))]
public class InitValidateToggleOption : MonoBehaviour {
	public enum Option {None = 0, EnableAnimations, EnableAIAnimations, EnableAutosave, EnableTutorial};
	public Option option;
	private UIToggle toggle;
	
	void Awake () {
		toggle = GetComponent<UIToggle>();
		if (toggle == null) return;
		
		// None, or any value without a case, leaves startsActive as the toggle already had it. The
		// profile is read only for the four listed options and must then be loaded.
		switch(option)
		{
			case Option.EnableAnimations:
				toggle.startsActive = GameController.Instance.userProfile.enableAnimations;
				break;
			case Option.EnableAIAnimations:
				toggle.startsActive = GameController.Instance.userProfile.enableAIAnimations;
				break;
			case Option.EnableAutosave:
				toggle.startsActive = GameController.Instance.userProfile.autoSave;
				break;
			case Option.EnableTutorial:
				toggle.startsActive = GameController.Instance.userProfile.showTutorial;
				break;
		}
	}
	
	void Update () {}
}
