/// <summary>
/// Tooltip whose text is reset to the localized start-game string each time it shows.
/// </summary>
public class NewGameLaunchTooltip : TallenorGUITooltip {

    public override void OnTooltip(bool show) {

        this.text = string.Format("{0}", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_TT_Button_StartGame));

        base.OnTooltip(show);
    }
}
