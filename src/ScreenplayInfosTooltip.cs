/// <summary>
/// Tooltip whose text is reset to the localized scenario-summary button string on each show.
/// </summary>
public class ScreenplayInfosTooltip : TallenorGUITooltip {

    public override void OnTooltip(bool show) {
        
        this.text = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_TT_Button_Scenario_Summary);

        base.OnTooltip(show);
    }
}
