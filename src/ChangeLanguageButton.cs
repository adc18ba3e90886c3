/*
 * Language picker button. The select sprite moves onto the button whose language matches the
 * current locale at wake-up, and onto any button that is clicked. A click sets the locale, tells
 * the GameController, then has a GameOptionsStrings in the scene reload its strings and label
 * fonts.
 */
using UnityEngine;

[RequireComponent ( typeof( UISprite) )]
[RequireComponent ( typeof( UIButton) )]
public class ChangeLanguageButton : MonoBehaviour {

	//select sprite
	public UISprite selectSprite;
	//code of language to set when hitting button
	public SystemLanguage language = SystemLanguage.French;

	void Awake() {
		// Languages are matched by their string names, so both types must print the same name to
		// count as equal.
		if ( language.ToString().Equals( MonoSingleton<LocalizeManager>.Instance.currentLocale.ToString() ) && selectSprite != null ) {
			selectSprite.transform.position = transform.position;
		}
	}

	public void OnClick() {
		Debugger.Log( "ChangeLanguageButton : onChangeLanguage : " + language );

		if( selectSprite != null ) selectSprite.transform.position = transform.position;
		
		//LocalizeManager
		MonoSingleton<LocalizeManager>.Instance.setLocale( language );
		//GameController
		MonoSingleton<GameController>.Instance.onChangeLocalization( language );

		//tell the GameOptionsStrings to update its values
		GameOptionsStrings optionsStrings = FindObjectOfType<GameOptionsStrings>();
		if( optionsStrings != null ) {
			optionsStrings.loadLocalizedStrings();
			optionsStrings.updateLocalizeLabelsFont();
		}
	}
}
