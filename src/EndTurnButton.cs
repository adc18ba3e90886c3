/*
 * Component with empty Start and Update methods and no state.
 */
using UnityEngine;

public class EndTurnButton : MonoBehaviour {

	void Start () {
	}
	
	void Update () {

	}
}
