/*
 * Sets the rules screen title from the localized Rules_Title string once at Start.
 */
using UnityEngine;

public class RulesStrings : MonoBehaviour {

    public UILabel title = null;

    private void Start() {
        if (this.title != null) {
            this.title.text = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.Rules_Title);
        }
    }
}
