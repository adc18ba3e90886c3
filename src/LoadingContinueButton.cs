/*
 * On click, asks the game's scene loader to show the last loaded scene.
 */
using UnityEngine;

public class LoadingContinueButton : MonoBehaviour {
	
	void OnClick () {
		GameController.Instance.sceneLoader.showLastLoadedScene();
	}
}
