/*
 * On Awake, fills the UIInput with the selected region's navy life points multiplied by
 * navyUnitPerLifePoints and formatted locally, e.g. 3 life points at a factor of 10 shows 30, or 0
 * when no navy is present.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class InitDebugInputNavy : MonoBehaviour
{
	void Awake()
	{
        UIInput	input = GetComponent<UIInput>();
        if (GameController.Instance.regions != null && GameController.Instance.regions.currentSelected != null)
		{
            input.defaultText = LocalizeManager.formatLocalNumber(GameController.Instance.regions.currentSelected.unitTypePresent(UnitType.Navy) ?
            	GameController.Instance.regions.currentSelected.unitIdForType(UnitType.Navy).toUnit().lifePoints * PreferencesManager.navyUnitPerLifePoints
            	: 0);
		}
        else
        {
            input.enabled = false;
        }
		enabled = false;
	}
}
