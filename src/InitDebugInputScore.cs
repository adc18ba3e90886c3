/*
 * On Awake, fills the UIInput with the current player's score as text, or disables the input when
 * there is no current player; the component then turns itself off.
 */
using UnityEngine;

[RequireComponent(typeof(UIInput))]
public class InitDebugInputScore : MonoBehaviour
{
	void Awake()
	{
		UIInput	input = GetComponent<UIInput>();
        if (GameController.Instance.players != null && GameController.Instance.players.current != null)
		{
			input.defaultText = GameController.Instance.players.current.score.ToString();
		}
        else
        {
            input.enabled = false;
        }
		enabled = false;
	}
}
