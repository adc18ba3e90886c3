/*
 * Shows the dialog for the spy order on the region selected on the map and carries the order out
 * at once. Awake hides the panel and may show the tutorial help once. Start fades the dialog in,
 * takes the selected region, picks the cost by whether the region is fortified and fills the
 * labels. onValidate reads those two fields, checks the player's treasury and runs a SpyOrder. It
 * then records the result in the statistics, refreshes the region on the map and pops the scene.
 * fadeOut closes through onClose when its tween ends.
 */
using UnityEngine;

/// <summary>
/// Dialog for paying a spy to report on the selected region: it shows the cost, and its button
/// gives the order at once.
/// </summary>
public class GUISpy : MonoBehaviour {

    public UILabel regionNameValue;
    public UILabel regionTheaterValue;
    public UILabel playerTreasury;
    public UILabel playerTreasuryValue;
    public UILabel spyCost;
    public UILabel spyCostValue;
    public UILabel pressToSpy;
    public UISprite regionNationFlag;
    /// <summary>
    /// A fortified region costs more to spy on, as SpyOrder charges it.
    /// </summary>
    ulong spyCostPerOrder       = 0;
    /// <summary>
    /// Taken once in Start, so a later change of selection is not followed; left null, the cost
    /// stays 0 and onValidate returns at its first check.
    /// </summary>
    Region regionDestination    = null;

    void Awake() {
        UIPanel uiPanel      = base.gameObject.GetComponent<UIPanel>();

        if(uiPanel != null) {
            // The panel starts invisible so the tween started by fadeIn can raise its alpha from
            // zero.
            uiPanel.alpha = 0;
        }

        // <------------------ TUT
        if(MonoSingleton<GameController>.Instance.userProfile != null) {

            // testAutoShowHelpAlert reads the profile's flags without a null check, so it runs
            // only when a profile exists.
            testAutoShowHelpAlert();

        }
        // ------------------ TUT 
    }

    void Start () {
        fadeIn();
        if(MonoSingleton<GameController>.Instance.regions != null) {
            regionDestination = MonoSingleton<GameController>.Instance.regions.currentSelected;
        }

        if(regionDestination != null) {
            // With no selected region the cost keeps its initial 0.
            spyCostPerOrder = regionDestination.fortified ? PreferencesManager.spyFortifiedRegionCost : PreferencesManager.spyUnfortifiedRegionCost;
        }

        if(regionNameValue != null && regionDestination != null) {
            regionNameValue.text = regionDestination.name;
        }

        if(regionTheaterValue != null && regionDestination != null) {
            regionTheaterValue.text = MonoSingleton<LocalizeManager>.Instance.underscoresToSpaces(regionDestination.theater);
        }

        // The flag is set only for a valid nation id and a named atlas; its sprite is the nation's
        // flag name followed by "_Normal".
        if(regionNationFlag != null && regionDestination != null && regionDestination.nationId.valid() && regionNationFlag.atlas.name != string.Empty) {
            regionNationFlag.spriteName = ResourceManager.flagNameForNation(regionDestination.nationId.toNation()) + "_Normal";
        }

        if(playerTreasury != null) {
            playerTreasury.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GeneralStrings_Treasury);
        }

        if(playerTreasuryValue != null) {
            playerTreasuryValue.text = LocalizeManager.formatLocalDevise(currentTreasury());
        }

        if(spyCost != null) {
            spyCost.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GeneralStrings_Cost);
        }

        if(spyCostValue != null) {
            spyCostValue.text = LocalizeManager.formatLocalDevise(spyCostPerOrder);
        }

        if(pressToSpy != null) {
            pressToSpy.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUISpy_PressToSpy);
        }
    }

    /// <summary>
    /// Gives 0 when there is no player list, no current player or no nation; it is read again on
    /// each call, so the check in onValidate uses the treasury at the time of the press.
    /// </summary>
    ulong currentTreasury() {
        Nation playerNation = MonoSingleton<GameController>.Instance.players == null || MonoSingleton<GameController>.Instance.players.current == null ?
            null : MonoSingleton<GameController>.Instance.players.current.nationId.toNation();
        return playerNation == null ? 0 : playerNation.treasury;
    }

    /// <summary>
    /// Gives the spy order as the computer player does (executed at once, its result recorded in
    /// the statistics) and closes the dialog; a treasury short of the cost gives the alert and
    /// leaves the dialog open.
    /// </summary>
    public void onValidate() {
        SpyOrder order              = null;
        // Stays noID until every check below has passed.
        PlayerId playerId           = (PlayerId)TallenorId.noID;

        if (MonoSingleton<GameController>.Instance.players == null || MonoSingleton<GameController>.Instance.players.current == null ||
            MonoSingleton<GameController>.Instance.scenario == null || regionDestination == null) {

            return;
        }

        // The check is strictly less than: with a treasury of 40 and a cost of 50 the alert shows
        // and the dialog stays open, while a treasury of exactly 50 goes on.
        if(currentTreasury() < spyCostPerOrder) {
            MonoSingleton<AlertManager>.Instance.alertSpyNotEnoughTreasury(null);
            return;
        }

        playerId = MonoSingleton<GameController>.Instance.players.current.id;

        // Any exception is swallowed, and the scene is popped all the same.
        try {
            // The order takes the current player, the region's id and the scenario's year.
            order = new SpyOrder(playerId, regionDestination.id, MonoSingleton<GameController>.Instance.scenario.year);
            order.execute(playerId);
            MonoSingleton<StatisticsManager>.Instance.addOrderResult(MonoSingleton<GameController>.Instance.scenario.turnCount, playerId, order.result);

            MonoSingleton<GameController>.Instance.regions.updateViewForRegion(regionDestination, true);
        } catch {
            // No alert is shown on failure.
            order = null;
        }
        // Closes the dialog directly, without the fadeOut animation.
        MonoSingleton<GameController>.Instance.sceneLoader.popScene();
    }

    public void fadeIn() {
        TweenAlpha animator = base.gameObject.GetComponent<TweenAlpha>();

        if(animator != null) {
            animator.duration = PreferencesManager.guiAppearFadeInDurationTime;
            animator.PlayForward();
        }
    }

    /// <summary>
    /// With no TweenAlpha nothing is played and onClose is not reached.
    /// </summary>
    public void fadeOut() {
        TweenAlpha animator = base.gameObject.GetComponent<TweenAlpha>();

        if(animator != null) {
            animator.duration = PreferencesManager.guiAppearFadeOutDurationTime;
            animator.PlayReverse();
            // The scene closes once the reverse fade ends.
            animator.SetOnFinished(this.onClose);
        }
    }

    public void onClose() {
        MonoSingleton<GameController>.Instance.closeCurrentScene();
    }

    // TUT-B : Help
    void testAutoShowHelpAlert() {
        // The flag is cleared after the first showing, so the help appears automatically only once
        // per profile flag.
        if(MonoSingleton<GameController>.Instance.userProfile.showTutorial && MonoSingleton<GameController>.Instance.userProfile.showSpyHelpAlert) {
            showHelpAlert();
            MonoSingleton<GameController>.Instance.userProfile.showSpyHelpAlert = false;
        }
    }

    public void onShowHelpAlert() {
        showHelpAlert();
    }

    protected void showHelpAlert() {
        // The box has no delegates and is of INFO type, so showAlert gives it an OK button only.
        MonoSingleton<GameController>.Instance.showAlert(LocalizeManager.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_Spy).ToUpper(),
                                                         LocalizeManager.Instance.strFor(LocalizedStrCode.GUISpy_HelpAlert),
                                                         MsBoxType.INFO);
    }
}
