/*
 * Handlers for the in-game options panel. Command buttons forward to GameController screens or to
 * confirmation alerts, while toggle and slider callbacks copy the widget's value into the
 * in-memory user profile and, for volumes, into SoundManager. Nothing is saved until onClose saves
 * the profile and then closes the scene.
 */
using UnityEngine;

public class GameOptions : MonoBehaviour {
    #region Monobehaviour
    void Start() {}
	
	void Update () {}
	#endregion
	
	#region Commands
	public void onRulesCommand() {
		GameController.Instance.showRules();
	}
	
	public void onCreditsCommand() {
		GameController.Instance.showCredits();
	}
	
	public void onAchievementCommand() {
		// When stats and achievements are turned off in preferences, an info alert with the
		// localized not-available text is shown instead of the achievements screen.
		if (PreferencesManager.enableStatsAndAchievements) {
			GameController.Instance.showAchievements();
		} else {
            GameController.Instance.showAlert(string.Empty, LocalizeManager.Instance.strFor(LocalizedStrCode.GeneralStrings_FeatureNotAvailableInThisVersion), MsBoxType.INFO, null, null, null);
		}
	}
	
	public void onScoreCommand() {
		GameController.Instance.showScores();
	}
	
	public void onStatisticsCommand() {
		GameController.Instance.showStatistics();
	}
	
	public void onSaveCommand() {
		GameController.Instance.showSaveGame();
	}
	
	public void onAbandonCommand() {}
	
	public void onLanguageCommand() {
		GameController.Instance.showGUILanguageBox();
	}
	
	public void onMainMenuCommand() {
		// Leaving needs confirmation: only the OK callback returns to the main menu, and cancel
		// does nothing.
		AlertManager.Instance.alertConfirmReturnToMainMenu(okMainMenuMsBox, cancelMainMenuMsBox);
	}
	#endregion
	
	#region Public methods
	/// <summary>
	/// Reads UIToggle.current, the toggle whose change is being reported, so this must be called
	/// from a toggle's change event.
	/// </summary>
	public void onToggleAutoSave() {
		GameController.Instance.userProfile.autoSave = UIToggle.current.value;	
	}
	
	public void onToggleTutorial() {
		GameController.Instance.userProfile.showTutorial = UIToggle.current.value;	
	}
	
	public void onChangeSoundVolume() {
		// Stored as an integer on the profile's scale, while the sound manager gets the raw 0–1
		// value; e.g. 0.5 with a max of 100 stores 50.
		GameController.Instance.userProfile.soundVolume = Mathf.RoundToInt(UIProgressBar.current.value*PreferencesManager.maxSoundVolume);
		SoundManager.Instance.changeSoundVolume(UIProgressBar.current.value);
	}
	
	public void onChangeMusicVolume() {
		// Scaled the same way as the sound volume above.
		GameController.Instance.userProfile.musicVolume = Mathf.RoundToInt(UIProgressBar.current.value*PreferencesManager.maxSoundVolume);
		SoundManager.Instance.changeMusicVolume(UIProgressBar.current.value);
	}
	
	public void onToggleEnableAnimations() {
		GameController.Instance.userProfile.enableAnimations = UIToggle.current.value;
	}
	
	public void onToggleEnableAIAnimations() {
		GameController.Instance.userProfile.enableAIAnimations = UIToggle.current.value;
	}
	
	/// <summary>
	/// Saving first keeps the profile edits made on this panel before the scene is closed.
	/// </summary>
	public void onClose() {
		GameController.Instance.saveUserProfile();
		GameController.Instance.closeCurrentScene();
	}
	#endregion
	
	#region Event Handlers
	protected void okMainMenuMsBox() {
		GameController.Instance.backToMainMenu();
	}
	
	protected void cancelMainMenuMsBox() {}
	#endregion

    public void onInFrontEvent(){	}
}
