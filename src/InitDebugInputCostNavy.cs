/*
 * On Awake, fills the UIInput with the current player's nation's Navy cost from costForUnitType
 * called with 1, or 0 when no nation resolves; with no player or an invalid nation id it disables
 * the input.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class InitDebugInputCostNavy : MonoBehaviour
{
	void Awake()
	{
		UIInput	input = GetComponent<UIInput>();
		if (GameController.Instance.players != null && GameController.Instance.players.current != null &&
            GameController.Instance.players.current.nationId.valid())
		{
            Nation	nat = GameController.Instance.players.current.nationId.toNation();
            double	cost = nat != null ? nat.costForUnitType(UnitType.Navy, 1) : 0;
			input.defaultText = cost.ToString();
		}
        else
        {
            input.enabled = false;
        }
		enabled = false;
	}
}
