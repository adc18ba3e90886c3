/*
 * Unity component whose OnClick pops the current scene off the game's scene loader.
 */
using UnityEngine;

public class ApplySceneButton : MonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
	}

	void OnClick()
	{
		MonoSingleton<GameController>.Instance.sceneLoader.popScene();
	}

}
