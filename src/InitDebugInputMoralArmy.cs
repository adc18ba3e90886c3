/*
 * On Awake, fills the UIInput with the army morale of the current player's nation, or 0 when no
 * nation resolves; with no player or an invalid nation id it disables the input.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class InitDebugInputMoralArmy : MonoBehaviour
{
	void Awake()
	{
		UIInput	input = GetComponent<UIInput>();
		if (GameController.Instance.players != null && GameController.Instance.players.current != null &&
            GameController.Instance.players.current.nationId.valid())
		{
            Nation	nat = GameController.Instance.players.current.nationId.toNation();
            int		moral = nat != null ? nat.army.moral : 0;
			input.defaultText = moral.ToString();
		}
        else
        {
            input.enabled = false;
        }
		enabled = false;
	}
}
