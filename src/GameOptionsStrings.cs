/*
 * Fills the options panel's labels with localized text from LocalizeManager. The text is reloaded
 * in both Start and OnEnable, so it is refreshed each time the panel is shown, for instance after
 * the language was changed. On the first activation Unity calls OnEnable before Start, so the
 * loading runs twice. Every label field is optional, and unset ones are skipped.
 */
using UnityEngine;

public class GameOptionsStrings : MonoBehaviour {
	public UILabel title;
	
	public UILabel abandonLabel;
	public UILabel achievementsLabel;
	public UILabel mainMenuLabel;
	public UILabel rulesLabel;
	public UILabel saveLabel;
	public UILabel statsLabel;

	public UILabel autosaveLabel;
	public UILabel tutorialLabel;
    public UILabel soundLabel;
	public UILabel musicLabel;
	public UILabel animationsLabel;
	public UILabel aiAnimationsLabel;
	
	public UILabel creditsLabel;
	public UILabel languageLabel;
	public UILabel scoreLabel;

	#region Monobehaviour
	void Start () {
		loadLocalizedStrings();
	}

	void OnEnable () {
		loadLocalizedStrings();
	}
	#endregion
	
	#region Public methods
	/// <summary>
	/// The title, command and volume labels are upper-cased, while the checkbox labels (autosave,
	/// tutorial and the two animation options) keep the localized text's own case.
	/// </summary>
	public void loadLocalizedStrings() {
		// Localizable text
		if (title != null) {
			title.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_Title).ToUpper();
		}
		if (abandonLabel != null) {
			abandonLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_Abandon).ToUpper();
		}
		if (achievementsLabel != null) {
			achievementsLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_Achievements).ToUpper();
		}
		if (mainMenuLabel != null) {
			mainMenuLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_MainMenu).ToUpper();
		}
		if (rulesLabel != null) {
			rulesLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_Rules).ToUpper();
		}
		if (saveLabel != null) {
			saveLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_Save).ToUpper();
		}
		if (statsLabel != null) {
			statsLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_Statistics).ToUpper();
		}
		if (creditsLabel != null) {
			creditsLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_Credits).ToUpper();
		}
		if (languageLabel != null) {
			languageLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_Language).ToUpper();
		}
		if (scoreLabel != null) {
			scoreLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_Score).ToUpper();
		}
		if (soundLabel != null) {
			soundLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_Sound).ToUpper();
		}
		if (musicLabel != null) {
			musicLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_Music).ToUpper();
		}
		if (autosaveLabel != null) {
			autosaveLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_Autosave);
		}
		if (tutorialLabel != null) {
			tutorialLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_Tutorial);
		}
		if (animationsLabel != null) {
			animationsLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_CombatAnimation);
		}
		if (aiAnimationsLabel != null) {
			aiAnimationsLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Options_CombatAnimation_AI);
		}
	}
	
	/// <summary>
	/// Looks up every active LocalizeLabelFont in the scene with FindObjectsOfType and asks each
	/// one to apply the current locale's font. Inactive objects are not returned by that search and
	/// are left unchanged.
	/// </summary>
	public void updateLocalizeLabelsFont() {
		LocalizeLabelFont[] objects = FindObjectsOfType<LocalizeLabelFont>();
		foreach(LocalizeLabelFont labelFont in objects) {
			labelFont.setLocaleFont();
		}
	}
	#endregion
}
