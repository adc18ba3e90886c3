/*
 * On Awake, fills the UIInput with the selected region's income as text, or disables the input
 * when no region is selected; the component then turns itself off.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class InitDebugInputRegionIncome : MonoBehaviour
{
	void Awake()
	{
		UIInput	input = GetComponent<UIInput>();
		if (GameController.Instance.regions != null && GameController.Instance.regions.currentSelected != null)
		{
			input.defaultText = GameController.Instance.regions.currentSelected.income.ToString();
		}
        else
        {
            input.enabled = false;
        }
		enabled = false;
	}
}
