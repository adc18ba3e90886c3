using UnityEngine;

[RequireComponent(typeof(ChangeGameDifficulty))]
public class NewGameDifficultyTooltip : TallenorGUITooltip {

    /// <summary>
    /// The start-game tooltip text is fetched again on each hover, so it follows the current
    /// locale.
    /// </summary>
    public override void OnTooltip(bool show) {
        ChangeGameDifficulty btn = GetComponent<ChangeGameDifficulty>();
        if (btn == null) {
            return;
        }

        // Only Medium and Easy set a text; any other level keeps the previous tooltip text.
        // Medium shows the "High" string and Easy the "Standard" one.
        if (btn.difficulty == DifficultyLevel.Medium) {
            this.text = string.Format("{0}", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_TT_Difficulty_Level_High));
        }
        else if (btn.difficulty == DifficultyLevel.Easy) {
            this.text = string.Format("{0}", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_TT_Difficulty_Level_Standard));
        }

        base.OnTooltip(show);
    }
}
