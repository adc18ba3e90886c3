/*
 * Loads a scene by name as a single scene and logs each level loaded.
 */
using UnityEngine;

public class SceneLoaderView : MonoBehaviour
{
	public void loadScene (string scene) 
	{
		Application.LoadLevel(scene);
	}
	
	private void OnLevelWasLoaded (int level) 
	{
        Debugger.Log("Level Loaded : " + SceneUtil.scenes[level]);
    }
}
