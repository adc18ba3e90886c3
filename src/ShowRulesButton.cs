/*
 * Button that opens the web rules page for wantedRule and wantedSubRule when clicked. On wake it
 * replaces its UILabel text with the localized string whose LocalizedStrCode name is given in
 * wantedLocalizedStringCode.
 */
using UnityEngine;

public class ShowRulesButton : MonoBehaviour {

    public int wantedTabIndex = -1;
	public string wantedRule = string.Empty;
    public int wantedRuleIndex = -1;
    public string wantedSubRule = string.Empty;
	
    // localized string part
    public string wantedLocalizedStringCode = string.Empty;
    
    private void Awake() {
        this.PrepareStrings(this.wantedLocalizedStringCode);
    }

    public void PrepareStrings(string wantedLocalizedStringCode) {
        this.wantedLocalizedStringCode = wantedLocalizedStringCode;

        if (string.IsNullOrEmpty(this.wantedLocalizedStringCode)) {
            return;
        }

        UILabel bttnLabel = this.GetComponent<UILabel>();
        if (bttnLabel == null) {
            return;
        }

        try {
            // Enum.Parse matches the member name case-sensitively. A name that is not found throws
            // ArgumentException, which is logged, and the label text stays unchanged.
            LocalizedStrCode code = (LocalizedStrCode)System.Enum.Parse(typeof(LocalizedStrCode), this.wantedLocalizedStringCode);
            if (code.ToString() != string.Empty) {
                bttnLabel.text = MonoSingleton<LocalizeManager>.Instance.strFor(code);
            }
        }
        catch (System.ArgumentException e) {
            Debugger.LogWarning("localizedStringCode:" + this.wantedLocalizedStringCode + " not found, ArgumentException:" + e.ToString());
        }
    }
	
	public void OnClick() {
		// With both strings left at their empty defaults, the rule and subrule segments are left
		// out of the URL.
		Rules.OpenWebRule(this.wantedRule, this.wantedSubRule);
	}
}
