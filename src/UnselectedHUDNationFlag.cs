/*
 * Clicking this HUD flag opens the war table through GameController.
 */
using UnityEngine;

public class UnselectedHUDNationFlag : MonoBehaviour {
	public UnselectedHUDNationFlag(){
	}
	
	private void OnClick(){
		GameController.Instance.showGUIWarTable();
	}
}
