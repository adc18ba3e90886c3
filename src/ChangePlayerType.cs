/*
 * Component holding a player type, Computer by default, and a private player index.
 */
using UnityEngine;

public class ChangePlayerType : MonoBehaviour {
	
	//player index
	int playerIndex;
	public PlayerType playerType = PlayerType.Computer;
	
	void Start () {
		
	}

	void OnClick() {
		
	}
}
