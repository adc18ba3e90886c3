/*
 * A MonoBehaviour whose Start and Update are both empty, so attaching it sets no text and does no
 * work each frame.
 */
using UnityEngine;

public class GUINationInfosStrings : MonoBehaviour {

    //--------------------------------------------------//
	// MONOBEHAVIOUR METHODS                            //
	//--------------------------------------------------// 
	
	private void Start()
	{
	}
		
	private void Update()
	{
	}
	
	//--------------------------------------------------//
	// END OF MONOBEHAVIOUR METHODS                     //
	//--------------------------------------------------//
	
}
