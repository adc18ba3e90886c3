/*
 * Loads a shadow sprite for a move arrow from a prefab and places it between two points. create
 * instantiates and parents it, Awake caches the UISprite, and setPosition moves the shadow,
 * offsets it and turns it toward the target.
 */
using System;
using UnityEngine;

//============================================================================================================
//
//  MoveArrowShadow Class : Shadow of MoveArrow, shadow can't be applied on objects
//
//============================================================================================================
public class MoveArrowShadow : MonoBehaviour{

	private UISprite  sprite;
	
	//============================================================================================================
	//									Publics Methods
	//============================================================================================================
	public static MoveArrowShadow create(Transform parentTransform){
		string path = PreferencesManager.prefabsMoveOrderArrowShadowPath;

		UnityEngine.Object arrowPrefab = Resources.Load(path);
		if(arrowPrefab==null){
			GameController.Instance.showAlert("ERREUR", string.Format("Prefab for MoveArrowShadow invalid : {0}", path), MsBoxType.ERROR);
			return null;
		}
		GameObject arrowGo = UnityEngine.Object.Instantiate(arrowPrefab) as GameObject;
		if(arrowGo==null)return null;
		arrowGo.transform.parent = parentTransform;
		MoveArrowShadow moveArrowShadow = arrowGo.GetComponent<MoveArrowShadow>();
		
		arrowPrefab = null;
		
		return moveArrowShadow;
	}
	
	public void setPosition(Vector3 position, Vector3 targetPosition){
		transform.position = position;
		// Shifts along local x by minus half the sprite width plus one; for a sprite 100 wide,
		// that is -49 units.
		transform.Translate(new Vector3(-sprite.width*0.5f+1f, 0f, 0f), Space.Self);
		// The look rotation is taken from the shifted position. The 90-degree turn about local y
		// then lays the local x axis along the line to the target, with -x pointing at it.
		transform.rotation = Quaternion.LookRotation(targetPosition-transform.position);
		transform.Rotate(new Vector3(0f, 90f, 0f), Space.Self);
	}
	
	public void setEnabled(bool enabled){
		// Activates or deactivates the whole GameObject, not just this component.
		this.gameObject.SetActive(enabled);
	}
	
	//============================================================================================================
	//									Privates Methods
	//============================================================================================================
	//------------------------------------------------------------------------------------------------------------
	//				MonoBehaviour Pipeline
	//------------------------------------------------------------------------------------------------------------
	
	private void Awake(){
		// setPosition reads the width of this cached sprite.
		sprite = GetComponent<UISprite>();
	}
	
	public void update(){
	}
	
}
