/*
 * Sets the new-game screen's static labels once at Start from localized strings. All texts are
 * uppercased, and headings are wrapped in [b] bold tags while the two difficulty option labels
 * stay plain. Any label left unassigned is skipped.
 */
using UnityEngine;

public class NewGameStrings : MonoBehaviour {

    public UILabel title = null;
    public UILabel difficultyLabel = null;
    public UILabel difficultyEasyLabel = null;
    public UILabel difficultyStandardLabel = null;
    public UILabel scoreLabel = null;
    public UILabel screenplayLabel = null;
    public UILabel randomizeRegionValuesLabel = null;

    // Use this for initialization
    void Start() {
        if (this.title != null) {
            // Every space becomes two newlines, so the title stacks one word per block: a two-word
            // title "X Y" becomes X, a blank line, then Y.
            this.title.text = string.Format("[b]{0}[/b]", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_Title).ToUpper().Replace(" ", "\n\n"));
        }

        if (this.difficultyLabel != null) {
            this.difficultyLabel.text = string.Format("[b]{0}[/b]", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_Difficulty).ToUpper());
        }

        if (this.difficultyEasyLabel != null) {
            this.difficultyEasyLabel.text = string.Format("{0}", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_Difficulty_Easy).ToUpper());
        }

        if (this.difficultyStandardLabel != null) {
            this.difficultyStandardLabel.text = string.Format("{0}", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_Difficulty_Standard).ToUpper());
        }

        if (this.scoreLabel != null) {
            this.scoreLabel.text = string.Format("[b]{0}[/b]", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_WinningScore).ToUpper());
        }

        if (this.screenplayLabel != null) {
            this.screenplayLabel.text = string.Format("[b]{0}[/b]", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_Screenplay).ToUpper());
        }

        if (this.randomizeRegionValuesLabel != null) {
            // These texts are set only in Start, so a locale change afterwards does not update
            // them.
            this.randomizeRegionValuesLabel.text = string.Format("[b]{0}[/b]", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_RandomizeRegionValues).ToUpper());
        }
	}
}
