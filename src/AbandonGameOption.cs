using UnityEngine;

/// <summary>
/// Greys out and disables the abandon entry when the current player is not human, since only a
/// human player can abandon.
/// </summary>
[RequireComponent(typeof(UILabel))]
[RequireComponent(typeof(UIButton))]
public class AbandonGameOption : MonoBehaviour {
	
	protected UIButton pButton;
	protected UILabel pLabel;
	protected Collider pCollider;
	
	void Start() {
		pButton = GetComponent<UIButton>();
		pLabel = GetComponent<UILabel>();
		pCollider = GetComponent<Collider>();
		
		// With no players loaded the entry is left active and untouched.
		if ((GameController.Instance.players == null) || (GameController.Instance.players.current == null)) {
			return;
		}
		
		if (GameController.Instance.players.current.playerType != PlayerType.Human) {
			if (pButton != null) { pButton.enabled = false; }
			if (pLabel != null) { pLabel.color = Color.gray; }
			pCollider.enabled = false;
			enabled = false;
		}
	}
	
	void OnClick() {
		if (GameController.Instance.players == null) 
		{
			return;
		}
		// With more than one human, abandoning hands this seat to the computer instead of ending
		// the game, so a different confirmation is shown.
		if (GameController.Instance.players.nbHumanPlayers > 1) {
			AlertManager.Instance.alertConfirmAbandonGameOnePlayerLeft(onOkAbandonGame,onCancelAbandonGame);
			return;
		}
		AlertManager.Instance.alertConfirmAbandonGame(onOkAbandonGame,onCancelAbandonGame);
	}
	
	/// <summary>
	/// Re-checks the human count at confirm time: with several humans, a human current player is
	/// turned into a computer player with its AI; otherwise the whole game ends.
	/// </summary>
	protected void onOkAbandonGame() {
		if (GameController.Instance.players.nbHumanPlayers > 1) {
			if (GameController.Instance.players.current.playerType == PlayerType.Human) {
				GameController.Instance.players.current.playerType = PlayerType.Computer;
				GameController.Instance.players.current.setIA(new TallenorIA());
				// Disable button if positive, the real player is removed
				if (pButton != null) { pButton.enabled = false; }
				if (pLabel != null) { pLabel.color = Color.gray; }
				pCollider.enabled = false;
				enabled = false;
			}
		} else {
			GameController.Instance.endGame();
		}
	}
	
	protected void onCancelAbandonGame() {}
}
