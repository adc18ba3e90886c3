/*
 * Toggle for one winning score: it starts checked when the profile's last winning score equals its
 * score, and a click stores that score.
 */
using UnityEngine;

[RequireComponent ( typeof( UIToggle) )]
public class ChangeGameScore : MonoBehaviour {
//the score linked to the toggle
	public int score = 500;

	void Start () {
		UIToggle checkbox = GetComponent<UIToggle>();
		if( checkbox == null ) {
			enabled = false;
		}
		checkbox.value = MonoSingleton<GameController>.Instance.userProfile.lastWinningScore == score;
	}
	
	void OnClick() {
		// Scores below -1 are raised to -1, so -5 is saved as -1.
		if ( score <= -1 )  score = -1;
		MonoSingleton<GameController>.Instance.userProfile.lastWinningScore = score;
	}
	
}
