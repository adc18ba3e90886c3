using UnityEngine;

/// <summary>
/// Shows exactly one flag sprite for the current nation; Un is shown only for Undefined.
/// </summary>
public class HUDCurrentNation : MonoBehaviour {
	public UISprite Fr;
	public UISprite De;
	public UISprite Ru;
	public UISprite Jp;
	public UISprite Us;

	public UISprite En;
	public UISprite Un;

	// Use this for initialization
	void Awake () {
		// Starts on the Undefined flag until setNation picks a nation (Awake, before GameScene.Start sets it).
		this.setSelected(NationFlagType.Undefined);
	}

	public void setSelected(NationFlagType nationFlag){


		if (Fr != null) {
			Fr.enabled = (nationFlag==NationFlagType.Flag_Fr);
		}

		if (De != null) {
			De.enabled = (nationFlag==NationFlagType.Flag_De);
		}

		if (En != null) {
			En.enabled = (nationFlag==NationFlagType.Flag_En);
		}
		
		if (Us != null) {
			Us.enabled = (nationFlag==NationFlagType.Flag_Us);
		}

		if (Jp != null) {
			Jp.enabled = (nationFlag==NationFlagType.Flag_Jp);
		}
		
		if (Ru != null) {
			Ru.enabled = (nationFlag==NationFlagType.Flag_Ru);
		}

		if (Un != null) {
			Un.enabled = (nationFlag==NationFlagType.Undefined);
		}

	}
}
