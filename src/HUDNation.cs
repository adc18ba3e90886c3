/*
 * One nation button in the HUD row, built from three sprites: selected and unselected are shown
 * mutually exclusively, and disabled is an independent overlay. The selected and disabled
 * properties read the state back from whether those sprite objects are active, returning false
 * when the sprite is unassigned.
 */
using UnityEngine;

public class HUDNation : MonoBehaviour {
	public UISprite selectedSprite;
	public UISprite disabledSprite;
	public UISprite unselectedSprite;

	// Use this for initialization
	void Start () {

	}
	
	public void setSelected(bool selected = true){
		if(this.selectedSprite != null){
			this.selectedSprite.gameObject.SetActive(selected);
		}
		if(this.unselectedSprite != null){
			this.unselectedSprite.gameObject.SetActive(!selected);
		}
	}
	
	public void setDisabled(bool disabled = true){
		if(this.disabledSprite != null){
			this.disabledSprite.gameObject.SetActive(disabled);
		}
	}

	public bool selected{
		get{
			return (this.selectedSprite == null? false : this.selectedSprite.gameObject.activeSelf );
		}
	}

	public bool disabled{
		get{
			return (this.disabledSprite == null? false : this.disabledSprite.gameObject.activeSelf );
		}
	}

	public void setUserInteraction(bool allowed){

		if (this.selectedSprite != null) {
			// Only the selected and unselected sprites get their click colliders switched; the
			// disabled sprite's collider, if it has one, is left alone.
			BoxCollider col = this.selectedSprite.GetComponent<BoxCollider> ();
			if (col != null) {
				col.enabled = allowed;
			}
		}

		if (this.unselectedSprite != null) {
			BoxCollider col = this.unselectedSprite.GetComponent<BoxCollider> ();
			if (col != null) {
				col.enabled = allowed;
			}
		}
	}
}
