/*
 * Lets one player slot on a new-game screen cycle between human, computer and disabled, and choose
 * the AI unit factor for a computer player's nation. Start reads the slot's type from the user
 * profile and applies it through one of the three setters. onShiftPlayerType rotates Computer to
 * Human to Disabled to Computer. Each setter swaps the button sprites when the sprite's atlas is
 * "Atlas_NewGame", writes the type to the player, and either resets the nation's aiUnitFactor to 1
 * or writes the selected factor. The previous and next handlers step through the enum's values
 * with clamping, and updateNationAIUnitFactorControls shows the rank controls only for computer
 * players.
 */
using UnityEngine;
using System;

public class PlayerSelectionWidget : MonoBehaviour {
	/// <summary>
	/// Set only in Start. It stays null when no player exists at playerIndex, and the click
	/// handlers and control refresh then return early.
	/// </summary>
	private PlayerId pPlayerID;

	public UISprite playerTypeSprite;
	public UIButton playerTypeButton;
	public UIButton aiRankPreviousButton;
	public UIButton	aiRankNextButton;
	public UISprite aiRankSprite;

	/// <summary>
	/// Index into GameController's player list that this widget edits.
	/// </summary>
	public int playerIndex;
	/// <summary>
	/// Currently selected factor. Start overwrites the inspector value with the nation's stored
	/// factor.
	/// </summary>
	public NationAIUnitFactor nationAIUnitFactor = NationAIUnitFactor.SOLDIER;
	private void Start () {
		Player player = GameController.Instance.players.playerAtIndex(playerIndex); 
		// With no player at this index, Start returns before pPlayerID is set, so the widget stays
		// inert.
		if(player == null){
			return;
		}
		// The profile's stored type replaces the player's current type before the sprites are
		// chosen.
		player.playerType = GameController.Instance.userProfile.typeForPlayer(player.id);
		
		pPlayerID = player.id;
		
		if(player.playerType == PlayerType.Human){
			setPlayerAsHuman();
		}else if(player.playerType == PlayerType.Computer){
			// Read before setPlayerAsComputer so that the setter writes back the nation's own
			// factor rather than the inspector default.
			nationAIUnitFactor = getCurrentNationAIUnitFactor();
			setPlayerAsComputer();
		}else{
			setPlayerAsDisabled();
		}

		// Read again after the setter, so the field matches what the setter left on the nation.
		// For human and disabled players the setter has just set aiUnitFactor to 1.
		nationAIUnitFactor = getCurrentNationAIUnitFactor();
		updateNationAIUnitFactorControls();
	}

	private void Update () {
	}

	public void onShiftPlayerType(){
		// we shift the state
		if(pPlayerID == null || !pPlayerID.valid()){
			return;
		}
		
		// Computer becomes Human, Human becomes Disabled, and any other type becomes Computer.
		// Passing true shows the hover sprite, because the pointer is over the button.
		if(pPlayerID.toPlayer().playerType == PlayerType.Computer){
			setPlayerAsHuman(true);
		}else if(pPlayerID.toPlayer().playerType == PlayerType.Human){
			setPlayerAsDisabled(true);
		}else{
			setPlayerAsComputer(true);
		}
		
		updateNationAIUnitFactorControls();
	}
	
	protected void setPlayerAsHuman(bool onClick = false){
		// Human players drop any AI factor: the nation's aiUnitFactor is forced to 1.
		resetNationAIUnitFactorValue();
		// Sprites are replaced only for this atlas. With another atlas the sprites stay as they
		// are, but the player type still changes below.
		if((playerTypeSprite.atlas).name == "Atlas_NewGame"){
			playerTypeButton.normalSprite = "NewGame_Player_Selection_Button_OFF";
			playerTypeButton.hoverSprite = "NewGame_Player_Selection_Button_ON";
			playerTypeButton.pressedSprite = "NewGame_Player_Selection_Button_ON";
			
			// From a click the hover sprite is shown. From Start the normal sprite is shown.
			if(onClick){
				playerTypeSprite.spriteName = playerTypeButton.hoverSprite;
			}else{
				playerTypeSprite.spriteName = playerTypeButton.normalSprite;
			}
		}
		
		if(pPlayerID.valid()){
			Player player = pPlayerID.toPlayer();
			player.playerType = PlayerType.Human;
		}
	}
	
	protected void setPlayerAsComputer(bool onClick = false){
		// Writes the currently selected factor to the nation before the player is marked as a
		// computer.
		updateNationAIUnitFactorValue();
		if((playerTypeSprite.atlas).name == "Atlas_NewGame"){
			playerTypeButton.normalSprite = "NewGame_Player_Selection_Button_IA";
			playerTypeButton.hoverSprite = "NewGame_Player_Selection_Button_IA-ON";
			playerTypeButton.pressedSprite = "NewGame_Player_Selection_Button_IA-ON";
			
			if(onClick){
				playerTypeSprite.spriteName = playerTypeButton.hoverSprite;
			}else{
				playerTypeSprite.spriteName = playerTypeButton.normalSprite;
			}
		}
		
		if(pPlayerID.valid()){
			Player player = pPlayerID.toPlayer();
			player.playerType = PlayerType.Computer;
		}
	}
	
	protected void setPlayerAsDisabled(bool onClick = false){
		// Disabled players also get aiUnitFactor reset to 1.
		resetNationAIUnitFactorValue();
		if((playerTypeSprite.atlas).name == "Atlas_NewGame"){
			playerTypeButton.normalSprite = "NewGame_Player_Selection_Button_Minor_OFF";
			playerTypeButton.hoverSprite = "NewGame_Player_Selection_Button_Minor_ON";
			playerTypeButton.pressedSprite = "NewGame_Player_Selection_Button_Minor_ON";
			
			if(onClick){
				playerTypeSprite.spriteName = playerTypeButton.hoverSprite;
			}else{
				playerTypeSprite.spriteName = playerTypeButton.normalSprite;
			}
		}
		
		if(pPlayerID.valid()){
			Player player = pPlayerID.toPlayer();
			player.playerType = PlayerType.Disabled;
		}
	}

	public void onNationAIUnitFactorPreviousButton() {
		// Enum.GetValues returns the members sorted by their underlying values, so previous and
		// next move through the factors in numeric order.
		NationAIUnitFactor[] allFactor = (NationAIUnitFactor[])System.Enum.GetValues( typeof(NationAIUnitFactor) );

		int index = Array.IndexOf(allFactor,nationAIUnitFactor);
		// Clamped at the first value. If the current factor is not an enum member, IndexOf gives
		// -1 and Max(0, -2) selects the first value.
		nationAIUnitFactor = allFactor[Mathf.Max(0,index-1)];

		// Writes the new factor to the nation at once, then refreshes the arrows.
		updateNationAIUnitFactorValue();
		updateNationAIUnitFactorControls();
	}

	public void onNationAIUnitFactorNextButton() {
		NationAIUnitFactor[] allFactor = (NationAIUnitFactor[])System.Enum.GetValues( typeof(NationAIUnitFactor) );

		int index = Array.IndexOf(allFactor,nationAIUnitFactor);
		// Clamped at the last value. A factor that is not an enum member gives -1 + 1 = 0, which
		// selects the first value.
		nationAIUnitFactor = allFactor[Mathf.Min(allFactor.Length-1,index + 1)];

		updateNationAIUnitFactorValue();
		updateNationAIUnitFactorControls();
	}

	protected void resetNationAIUnitFactorValue() {
		if(pPlayerID != null) {
			// Only a null id is checked here. The player and the nation are expected to resolve.
			Nation n = pPlayerID.toPlayer().nationId.toNation();
			n.aiUnitFactor = 1;
		}
	}

	protected void updateNationAIUnitFactorValue(){
		if(pPlayerID != null) {
			Nation n = pPlayerID.toPlayer().nationId.toNation();
			// Stores the enum's numeric value, so the enum's underlying values are the factor
			// numbers kept on the nation.
			n.aiUnitFactor = (uint)nationAIUnitFactor;
		}
	}

	protected void updateNationAIUnitFactorControls() {
		if(pPlayerID == null || !pPlayerID.valid()){
			return;
		}

		Player player = pPlayerID.toPlayer();
		NationAIUnitFactor[] allFactor = (NationAIUnitFactor[])System.Enum.GetValues( typeof(NationAIUnitFactor) );

		// The previous arrow is hidden at the first value and the next arrow at the last. Both are
		// hidden for non-computer players.
		aiRankPreviousButton.gameObject.SetActive(player.playerType == PlayerType.Computer && nationAIUnitFactor != allFactor[0]);
		aiRankNextButton.gameObject.SetActive(player.playerType == PlayerType.Computer && nationAIUnitFactor != allFactor[allFactor.Length-1]);

		aiRankSprite.gameObject.SetActive(player.playerType == PlayerType.Computer);

		// The sprite suffix is the factor's position in the value array; for example, the third
		// value gives "..._2".
		aiRankSprite.spriteName = "NewGame_Nation_AI_Unit_Factor_" + Array.IndexOf(allFactor,nationAIUnitFactor);
	}

	protected NationAIUnitFactor getCurrentNationAIUnitFactor(){
		Nation n = pPlayerID.toPlayer().nationId.toNation();
		// A null nation falls back to SOLDIER. Otherwise the stored uint is converted through
		// LocalTypes.
		NationAIUnitFactor aiFactor = n != null ? LocalTypes.int2NationAIUnitFactor((int) n.aiUnitFactor) : NationAIUnitFactor.SOLDIER;
		return aiFactor;
	}
}
