/*
 * Destroys its own GameObject timeToWait seconds after Start, by invoking its private Destroy
 * method by name.
 */
using UnityEngine;

public class WaitAndDestroy : MonoBehaviour {
	public float timeToWait = 1.0F;
	
	private void Start () {
		Invoke("Destroy",timeToWait);
	}
	
	private void Destroy(){
		Destroy(this.gameObject);
	}
}
