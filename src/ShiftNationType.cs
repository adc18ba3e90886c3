/*
 * Component whose Start, Update and click handlers are empty, so attaching it has no effect.
 */
using UnityEngine;

public class ShiftNationType : MonoBehaviour {
	
	private void Start () {
		
	}
	
	private void Update () {

	}

	private void OnClick(){
	}	
}
