/*
 * On Awake, sets the UIToggle's starting state by masking the selected region's allowed unit types
 * with Navy; with no selection or no toggle, it disables a UIButton or else deactivates the
 * object.
 */
using UnityEngine;

public class InitDebugAllowNavyCheckBox : MonoBehaviour
{
	void Awake()
	{
		if (GameController.Instance.regions != null && GameController.Instance.regions.currentSelected != null)
		{
			UIToggle	cb = GetComponent<UIToggle>();
			if (cb != null)
			{
				cb.startsActive = (GameController.Instance.regions.currentSelected.unitTypeAllowed & UnitType.Navy) == UnitType.Navy;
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
