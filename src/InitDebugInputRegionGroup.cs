/*
 * On Awake, fills the UIInput with the selected region's theater value, or disables the input when
 * no region is selected; the component then turns itself off.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class InitDebugInputRegionGroup : MonoBehaviour
{
	void Awake()
	{
		UIInput	input = GetComponent<UIInput>();
		if (GameController.Instance.regions != null && GameController.Instance.regions.currentSelected != null)
		{
			input.defaultText = GameController.Instance.regions.currentSelected.theater;
		}
        else
        {
            input.enabled = false;
        }
		enabled = false;
	}
}
