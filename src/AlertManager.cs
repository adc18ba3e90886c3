using UnityEngine;



#region Alert Manager
/// <summary>
/// Each helper fetches a paired _Title/_Msg localized code and forwards both with a box type to
/// GameController. A new helper must use codes from the same pair.
/// </summary>
public class AlertManager : MonoSingleton <AlertManager> {
	//	Message box properties
	public string title { get; set; }
	public string message { get; set; }
	public MsBoxButtonsType buttonType { get; set; }
	public MsBoxType msType { get; set; }
	//delegates
	public simpleMsBoxEvent onOk { get; set; }
	public simpleMsBoxEvent onCancel { get; set; }
	public booleanMsBoxEvent onDontShow { get; set; }

	/// <summary>
	/// The cancel and don't-show delegates default to null. One-button alerts leave cancel unset.
	/// This method returns nothing, so the caller learns the user's choice only through these
	/// delegates.
	/// </summary>
	public void showAlert (string title, string mesg, MsBoxType type, simpleMsBoxEvent okDelegate, simpleMsBoxEvent cancelDelegate = null, booleanMsBoxEvent dontShowDelegate = null) {
		GameController.Instance.showAlert (title, mesg, type, okDelegate, cancelDelegate, dontShowDelegate);
	}

	// Send an Alert for a delete save game file request confirmation, display Ok | Cancel buttons
	public void alertDeleteSavedGame (simpleMsBoxEvent ok, simpleMsBoxEvent cancel) {
		// Both strings are fetched from LocalizeManager on every call, not cached here.
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_DeleteSavedGame_Title),
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_DeleteSavedGame_Msg), 
		           MsBoxType.QUESTION, 
		           ok, 
		           cancel);
	}
	// Send an Alert for a save game with no filename provided, display only the Ok button
	public void alertSaveNameNeeded (simpleMsBoxEvent ok) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_SaveNameNeeded_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_SaveNameNeeded_Msg), 
		           MsBoxType.WARNING, 
		           ok);
    }
	// Send an Alert for a existing save game file name, display Ok | Cancel buttons
	public void alertOverwriteSavedGame (simpleMsBoxEvent ok, simpleMsBoxEvent cancel) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_OverwriteSavedGame_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_OverwriteSavedGame_Msg), 
		           MsBoxType.QUESTION, 
		           ok, 
		           cancel);
	}
	// Send an Alert for a spy order without enough money in the treasury, display only the Ok button
	public void alertSpyNotEnoughTreasury (simpleMsBoxEvent ok) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_SpyNotEnoughTreasury_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_SpyNotEnoughTreasury_Msg), 
		           MsBoxType.WARNING, 
		           ok);
    }
	// Send an Alert for an eco help order without enough money in the treasury, display only the Ok button
	public void alertEcoHelpNotEnoughTreasury (simpleMsBoxEvent ok) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_EcoHelpNotEnoughTreasury_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_EcoHelpNotEnoughTreasury_Msg), 
		           MsBoxType.WARNING, 
		           ok);
    }
	// Send an Alert for a subversion order without enough money in the treasury, display only the Ok button
	public void alertSubversionNotEnoughTreasury (simpleMsBoxEvent ok) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_SubversionNotEnoughTreasury_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_SubversionNotEnoughTreasury_Msg), 
		           MsBoxType.WARNING, 
		           ok);
    }
	// Send an Alert for a fortify army order without enough money in the treasury, display only the Ok button
	public void alertFortifyNotEnoughTreasury (simpleMsBoxEvent ok) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_FortifyNotEnoughTreasury_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_FortifyNotEnoughTreasury_Msg), 
		           MsBoxType.WARNING, 
		           ok);
    }
	// Send an Alert message when user intends to end turn but still has orders left, display Ok | Cancel buttons
	public void alertEndTurnWithOrdersLeft (simpleMsBoxEvent ok, simpleMsBoxEvent cancel) {
		// Like the no-human-player alert, this pairs WARNING with a cancel delegate. The box type
		// alone does not mean a single Ok button.
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_EndTurnWithOrdersLeft_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_EndTurnWithOrdersLeft_Msg), 
		           MsBoxType.WARNING, 
		           ok, 
		           cancel);
    }
	// Send an Alert on launch new game, for a scenario with no human player found, display Ok | Cancel buttons
	public void alertNoHumanPlayerOnLaunchNewGame (simpleMsBoxEvent ok, simpleMsBoxEvent cancel) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_NoHumanPlayerOnLaunchNewGame_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_NoHumanPlayerOnLaunchNewGame_Msg), 
		           MsBoxType.WARNING, 
		           ok, 
		           cancel);
    }
	// Alert send when loaded scenario contains only a minor player and in human player slot, display only the Ok button
	public void alertOnlyMinorPlayerOnLaunchNewGame (simpleMsBoxEvent ok) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_OnlyMinorPlayerOnLaunchNewGame_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_OnlyMinorPlayerOnLaunchNewGame_Msg), 
		           MsBoxType.WARNING, 
		           ok);
    }
	// Alert send when localization file couldn't be loaded, display only the Ok button
	public void alertNoLocalizationFileFound (simpleMsBoxEvent ok) {
		// ERROR alerts cover missing files and failed loads. They take no cancel delegate, so ok
		// is the only continuation.
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_NoLocalizationFileFound_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_NoLocalizationFileFound_Msg), 
		           MsBoxType.ERROR, 
		           ok);
    }
	// Alert send when the main configuration file couldn't be loaded, display only the Ok button
	public void alertNoConfigurationFileFound (simpleMsBoxEvent ok) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_NoConfigurationFileFound_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_NoConfigurationFileFound_Msg), 
		           MsBoxType.ERROR, 
		           ok);
    }
	// Alert send when the user want to quit game, display Ok | Cancel buttons
	public void alertConfirmQuitGame (simpleMsBoxEvent ok, simpleMsBoxEvent cancel) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_ConfirmQuitGame_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_ConfirmQuitGame_Msg), 
		           MsBoxType.QUESTION, 
		           ok, 
		           cancel);
    }
	// Alert send when the user want to return to main menu, display Ok | Cancel buttons
	public void alertConfirmReturnToMainMenu (simpleMsBoxEvent ok, simpleMsBoxEvent cancel) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_ConfirmReturnToMainMenu_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_ConfirmReturnToMainMenu_Msg), 
		           MsBoxType.QUESTION, 
		           ok, 
		           cancel);
    }
	// Alert send message when scenario can't be loaded, display only the Ok button
	public void alertScenarioFailedToLoad (simpleMsBoxEvent ok) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_ScenarioFailedToLoad_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_ScenarioFailedToLoad_Msg), 
		           MsBoxType.ERROR, 
		           ok);
    }
	// Alert send when the musical sound is not found, display only the Ok button
	public void alertSoundFileNotFound (simpleMsBoxEvent ok = null) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_SoundFileNotFound_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_SoundFileNotFound_Msg), 
		           MsBoxType.ERROR, 
		           ok);
    }
	// Alert send when the user want to abandon the game, display Ok | Cancel buttons
	public void alertConfirmAbandonGame (simpleMsBoxEvent ok, simpleMsBoxEvent cancel) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_ConfirmAbandonGame_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_ConfirmAbandonGame_Msg), 
		           MsBoxType.QUESTION, 
		           ok, 
		           cancel);
    }
	// Alert send when the user want to abandon the game but fact is there's no other human player left, display Ok | Cancel buttons
	public void alertConfirmAbandonGameOnePlayerLeft (simpleMsBoxEvent ok, simpleMsBoxEvent cancel) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_ConfirmAbandonGameOnePlayerLeft_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_ConfirmAbandonGameOnePlayerLeft_Msg), 
		           MsBoxType.QUESTION, 
		           ok, 
		           cancel);
    }
	// Send an Alert when there is no war report, display only the Ok button
	public void alertNoWarReport (simpleMsBoxEvent ok) {
		// In this class, INFO is used only for the two empty-report notices.
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_NoWarReport_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_NoWarReport_Msg), 
		           MsBoxType.INFO, 
		           ok);
    }
	// Send an Alert when there are no flash info events, display only the Ok button
	public void alertNoFlashInfoEvents (simpleMsBoxEvent ok) {
		showAlert (LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_NoFlashInfoEvents_Title), 
		           LocalizeManager.Instance.strFor (LocalizedStrCode.Alert_NoFlashInfoEvents_Msg), 
		           MsBoxType.INFO, 
		           ok);
    }
}
#endregion
