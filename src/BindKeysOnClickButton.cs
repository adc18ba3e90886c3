using UnityEngine;

/// <summary>
/// Bind keys on click button.
/// keys press simulate button selection (if enabled), calling the element's OnClick()
/// </summary>

[RequireComponent(typeof(UIButton))]
public class BindKeysOnClickButton : MonoBehaviour 
{
	public bool callIfGUIOnScreen = false;
	public KeyCode bindKey = KeyCode.Escape;

	private void Update()
	{
		if(Input.GetKeyDown(bindKey))
		{
			// Unless callIfGUIOnScreen is set, the key is ignored while a GUI scene is visible or
			// user interaction is disallowed.
			if(!callIfGUIOnScreen && (MonoSingleton<GameController>.Instance.sceneLoader.visibleSceneIsGUI() || !MonoSingleton<GameController>.Instance.allowUserInteraction))
			{
				return;
			}
			UIButton button = gameObject.GetComponent<UIButton>();
			if(button != null)
			{
				// SendMessage reaches OnClick on every component of this GameObject, not only the
				// UIButton.
				button.SendMessage("OnClick");
			}
		}
	}
}
