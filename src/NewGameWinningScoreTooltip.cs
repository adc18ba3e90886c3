/*
 * Describes the winning-score button's current score in its tooltip, read from the required
 * ChangeGameScore component.
 */
using UnityEngine;

[RequireComponent(typeof(ChangeGameScore))]
public class NewGameWinningScoreTooltip : TallenorGUITooltip {

    public override void OnTooltip(bool show) {
        ChangeGameScore btn = GetComponent<ChangeGameScore>();
        if (btn == null) {
            return;
        }

        // A score of 0 or below uses the Infinite string. Above 0, the localized string is used as
        // a format whose {0} receives the locale-formatted score.
        if (btn.score <= 0) {
            this.text = string.Format("{0}", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_TT_VPWinLevel_Infinite));
        }
        else {
            this.text = string.Format(string.Format("{0}", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_TT_VPWinLevel)), LocalizeManager.formatLocalNumber(btn.score));
        }

        base.OnTooltip(show);
    }
}
