/*
 * At Start, sets the UILabel's text to the localized string for code, passing defaultString to
 * strFor.
 */
using UnityEngine;

[RequireComponent(typeof(UILabel))]
public class LocalizeStringLabel : MonoBehaviour {
	
	public LocalizedStrCode code;
	public string			defaultString = string.Empty;
	// Use this for initialization
	void Start () {
		UILabel uiLabel = this.GetComponent<UILabel>();
		if(uiLabel==null)return;
		uiLabel.text = LocalizeManager.Instance.strFor(code, defaultString);
	}
}
