/*
 * Unity component whose OnClick sends the game back to its main menu.
 */
using UnityEngine;

public class BackToMainMenu : MonoBehaviour 
{
	void OnClick()
	{
		MonoSingleton<GameController>.Instance.showMainMenu();
	}
}
