/*
 * Clicking this HUD flag opens the nations info screen through GameController.
 */
using UnityEngine;

public class SelectedHUDNationFlag : MonoBehaviour {
	
	public SelectedHUDNationFlag(){
	}
	
	private void OnClick(){
		GameController.Instance.showGUINationsInfos();
	}
}
