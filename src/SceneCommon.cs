/*
 * On scene start, tells GameController that a scene has loaded. If a main UI camera exists, it
 * also applies the preference tooltip delay to every UI camera in UICamera.list.
 */
using UnityEngine;

public class SceneCommon : MonoBehaviour {
	
	private void Start () {
		GameController.Instance.sceneLoadedEvent();

		if (UICamera.mainCamera != null) {
			BetterList<UICamera> list = UICamera.list;
			for (int i = 0, imax = list.size; i < imax; ++i) {
				list[i].tooltipDelay = PreferencesManager.tooltipSimpleDisplayDelay;
			}
		}
	}
	
	private void OnLevelWasLoaded(int level) {
	
	}
	
	private void Update () {
	
	}
}
