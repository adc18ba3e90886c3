/*
 * On Awake, fills the UIInput with the navy offensive factor of the current player's nation, or 0
 * when the nation id is invalid; with no current player it disables the input.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class InitDebugInputOffensiveFactorNavy : MonoBehaviour
{
	void Awake()
	{
		UIInput	input = GetComponent<UIInput>();
		if (GameController.Instance.players != null && GameController.Instance.players.current != null)
		{
			int	factor = GameController.Instance.players.current.nationId.valid() ?
                GameController.Instance.players.current.nationId.toNation().navy.offensiveFactor : 0;
			input.defaultText = factor.ToString();
		}
        else
        {
            input.enabled = false;
        }
		enabled = false;
	}
}
