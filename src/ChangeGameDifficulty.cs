/*
 * Toggle for one difficulty level: it starts checked when the stored preference equals its level,
 * and a click stores its level.
 */
using UnityEngine;

[RequireComponent ( typeof( UIToggle) )]
public class ChangeGameDifficulty : MonoBehaviour {
//the difficulty linked to the toggle
	public DifficultyLevel difficulty = DifficultyLevel.Easy;

	void Start () {
		UIToggle checkbox = GetComponent<UIToggle>();
		if( checkbox == null ) {
			enabled = false;
		}
		checkbox.value = PreferencesManager.gameDifficultyLevel == difficulty;
	}
	
	void OnClick() {
		PreferencesManager.gameDifficultyLevel = difficulty;
	}
	
}
