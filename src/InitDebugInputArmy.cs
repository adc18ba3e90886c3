/*
 * On Awake, fills the required UIInput with the locally formatted life points of the selected
 * region's army unit, or 0 when no army is present; with no selection it disables the input.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class InitDebugInputArmy : MonoBehaviour
{
	void Awake()
	{
        UIInput	input = GetComponent<UIInput>();
        if (GameController.Instance.regions != null && GameController.Instance.regions.currentSelected != null)
		{
            input.defaultText = LocalizeManager.formatLocalNumber(GameController.Instance.regions.currentSelected.unitTypePresent(UnitType.Army) ?
            	GameController.Instance.regions.currentSelected.unitIdForType(UnitType.Army).toUnit().lifePoints : 0);
		}
        else
        {
            input.enabled = false;
        }
		enabled = false;
	}
}
