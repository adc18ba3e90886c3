/*
 * On Awake, sets the UIToggle's starting state from the selected region's fortified flag; with no
 * selection or no toggle, it disables a UIButton or else deactivates the object.
 */
using UnityEngine;

public class InitDebugFortifyCheckBox : MonoBehaviour
{
	void Awake()
	{
		if (GameController.Instance.regions != null && GameController.Instance.regions.currentSelected != null)
		{
			UIToggle	cb = GetComponent<UIToggle>();
			if (cb != null)
			{
				cb.startsActive = GameController.Instance.regions.currentSelected.fortified;
				return;
			}
		}
		
		UIButton	btn = GetComponent<UIButton>();
		if (btn != null)
		{
			btn.isEnabled = false;
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
