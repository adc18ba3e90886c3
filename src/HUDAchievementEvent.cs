/*
 * Slides an achievement panel in or out by playing its position tween forward or in reverse;
 * clicking the panel plays it back out.
 */
using UnityEngine;

[RequireComponent ( typeof( TweenPosition ) )]
public class HUDAchievementEvent : MonoBehaviour {
	public UILabel infosLabel;
	public UILabel titleLabel;

	public void show( bool show = true ) {
		TweenPosition tween = GetComponent<TweenPosition>();
		if( tween == null ) return;
		if( show ) {
			tween.PlayForward();
		} else {
			tween.PlayReverse();
		}
	}
	
	void OnClick() {
		show( false );
	}
	
}
