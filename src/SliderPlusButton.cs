/*
 * Component with an empty constructor, Start and Update, so it adds no behaviour.
 */
using UnityEngine;

public class SliderPlusButton : MonoBehaviour {

	public SliderPlusButton(){

	}
	
	private void Start () {
		
	}
	
	private void Update () {
		
	}
}
