/*
 * Creates move-order arrows from prefabs chosen by unit kind and order count. It keeps the arrow's
 * start, middle and end in step with an EndCap3dArrow on the same object. setPoints stores new
 * points and forwards them through update to Init, which adds the EndCap3dArrow if it is missing;
 * Start does the same with the initial points. LateUpdate watches the transform only when
 * refreshOnUpdate is set.
 */
using System;
using UnityEngine;

//============================================================================================================
//
//  MoveArrow Class : 3D look move arrow with multiple orders
//
//============================================================================================================
public class MoveArrow : MonoBehaviour{
	//------------------------------------------------------------------------------------------------------------
	//									Member Data
	//------------------------------------------------------------------------------------------------------------
	public Vector3 start;
	public Vector3 middle;
	public Vector3 end;
	
	private EndCap3dArrow endCap3dArrow;
	private Vector3 lastPosition;
	public bool inited = false;

	public bool refreshOnUpdate = false;
	
	//============================================================================================================
	//									Publics Methods
	//============================================================================================================
	public static MoveArrow create(Transform parentTransform, bool isNaval, int ordersNumber, bool isAttack, bool isDestination = true){
		// Naval arrows pick among four prefabs by whether there is more than one order and by
		// isDestination; army arrows use only the order count.
		string path;
		if(isNaval){
			if(ordersNumber>1){
				path = isDestination? PreferencesManager.prefabsRegionNavyMultipleArrowPath : PreferencesManager.prefabsRegionNavyMultipleArrow2Path;
			}else{
				path = isDestination? PreferencesManager.prefabsRegionNavyArrowPath : PreferencesManager.prefabsRegionNavyArrow2Path;
			}
		}else{
			if(ordersNumber>1){
				path = PreferencesManager.prefabsRegionArmyMultipleArrowPath;
			}else{
				path = PreferencesManager.prefabsRegionArmyArrowPath;
			}
		}

		UnityEngine.Object arrowPrefab = Resources.Load(path);
		// A missing prefab raises an error alert and returns null. Null is also returned when
		// instantiation fails, and when the prefab has no MoveArrow component.
		if(arrowPrefab==null){
			GameController.Instance.showAlert("ERREUR", string.Format("Prefab for MoveArrow invalid : {0}", path), MsBoxType.ERROR);
			return null;
		}
		GameObject arrowGo = UnityEngine.Object.Instantiate(arrowPrefab) as GameObject;
		if(arrowGo==null)return null;
		// Parenting after instantiation keeps the arrow's world position.
		arrowGo.transform.parent = parentTransform;
		
		MoveArrow moveArrow = arrowGo.GetComponent<MoveArrow>();

		arrowPrefab = null;

		return moveArrow;
	}
	
	public void setPoints(Vector3 start, Vector3 end){
		// The two-point form sets middle equal to start, which EndCap3dArrow draws as a straight
		// two-point line; repeating the same straight arrow does nothing.
		if (start == this.start && start == middle && end == this.end)
			return;
		this.start = start;
		middle = this.start;
		this.end= end;
		update();
		
	}
	
	public void setPoints(Vector3 start, Vector3 middle, Vector3 end){
		if (start == this.start && middle == this.middle && end == this.end)
			return;
		this.start = start;
		this.middle = middle;
		this.end= end;
		update();
	}
	
	public void update(){
		Init();
	}
	
	//============================================================================================================
	//									Privates Methods
	//============================================================================================================
	//------------------------------------------------------------------------------------------------------------
	//				MonoBehaviour Pipeline
	//------------------------------------------------------------------------------------------------------------
	
	private void Start(){
		Init();
		
	}
	
	//------------------------------------------------------------------------------------------------------------
	//				Private Methods
	//------------------------------------------------------------------------------------------------------------
	void Init(){
		// Init runs on every update, so the component lookup repeats each time;
		// EndCap3dArrow.setPoints itself skips redrawing when the points are unchanged.
		endCap3dArrow = this.GetComponent(typeof(EndCap3dArrow)) as EndCap3dArrow;
		if(endCap3dArrow==null){
			endCap3dArrow = this.gameObject.AddComponent<EndCap3dArrow>();
		}
		endCap3dArrow.setPoints(start, middle, end);
	}
	
	void LateUpdate(){
		if(!refreshOnUpdate)return;
		// Refresh runs on frames where the position differs from the previous frame; the first
		// checked frame compares against Vector3.zero.
		if(lastPosition!=this.transform.position)
			Refresh();
		lastPosition = this.transform.position;
	}
	public void Refresh () {
	}
	
}
