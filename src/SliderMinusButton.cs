/*
 * Component that requires a UIButton on the same object and adds no behaviour of its own.
 */
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class SliderMinusButton : MonoBehaviour {

	public SliderMinusButton(){
	}
}
