/*
 * Gives the start-game and randomize-region-values buttons their localized tooltip text once at
 * Start, skipping any button left unassigned.
 */
using UnityEngine;

public class NewGameTooltipStrings : MonoBehaviour {

    public TallenorGUITooltip  startGameBtn = null;
    public TallenorGUITooltip  randomizeRegionValuesButton = null;

    private void Start() {
        if (this.startGameBtn != null) {
            this.startGameBtn.text = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_TT_Button_StartGame);
        }

        if (this.randomizeRegionValuesButton != null) {
            this.randomizeRegionValuesButton.text = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_TT_RandomizeRegionValues);
        }
    }
}
