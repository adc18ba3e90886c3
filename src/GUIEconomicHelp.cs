using UnityEngine;

/// <summary>
/// Dialog for giving money to the selected region of another nation: a minor nation raises
/// troops with it, a computer enemy may accept peace for it. The amount goes by the preferences'
/// loan step, up to the current player's treasury.
/// </summary>
public class GUIEconomicHelp : MonoBehaviour {

    public UILabel regionNameValue;
    public UILabel regionTheaterValue;
    public UILabel playerTreasury;
    public UILabel playerTreasuryValue;
    public UILabel amountToSpend;
    public UILabel amountSliderValue;
    public UILabel peaceAmount;
    public UILabel peaceAmountValue;
    public UISlider amountSlider;
    public UISprite regionNationFlag;
    /// <summary>
    /// Treasury snapshot taken in Start; the slider limit is measured against it.
    /// </summary>
    ulong pTempTreasury;
    ulong amountStep            = 1;
    ulong amountToGive          = 0;
    Region regionDestination    = null;

    void Awake() {
        UIPanel uiPanel      = base.gameObject.GetComponent<UIPanel>();

        if(uiPanel != null) {
            // Starts fully transparent so fadeIn can tween it into view.
            uiPanel.alpha = 0;
        }

        // <------------------ TUT
        if(MonoSingleton<GameController>.Instance.userProfile != null) {

            testAutoShowHelpAlert();

        }
        // ------------------ TUT 
    }

    void Start () {
        Nation playerNation = null;
        fadeIn();
        if(MonoSingleton<GameController>.Instance.regions != null) {
            regionDestination = MonoSingleton<GameController>.Instance.regions.currentSelected;
        }

        if(MonoSingleton<GameController>.Instance.players != null && MonoSingleton<GameController>.Instance.players.current != null) {
            playerNation = MonoSingleton<GameController>.Instance.players.current.nationId.toNation();
            pTempTreasury = playerNation == null ? 0 : playerNation.treasury;
        }

        // A step of 0 would divide by zero: the amount then goes by 1.
        amountStep = PreferencesManager.economicHelpLoanStep == 0 ? 1 : PreferencesManager.economicHelpLoanStep;

        if(regionNameValue != null && regionDestination != null) {
            regionNameValue.text = regionDestination.name;
        }

        if(regionTheaterValue != null && regionDestination != null) {
            regionTheaterValue.text = MonoSingleton<LocalizeManager>.Instance.underscoresToSpaces(regionDestination.theater);
        }

        if(regionNationFlag != null && regionDestination != null && regionDestination.nationId.valid() && regionNationFlag.atlas.name != string.Empty) {
            regionNationFlag.spriteName = ResourceManager.flagNameForNation(regionDestination.nationId.toNation()) + "_Normal";
        }

        if(playerTreasury != null) {
            playerTreasury.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GeneralStrings_Treasury);
        }

        if(playerTreasuryValue != null) {
            playerTreasuryValue.text = LocalizeManager.formatLocalDevise(pTempTreasury);
        }

        if(amountToSpend != null) {
            amountToSpend.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIBuildForces_TT_EconomicHelpToSpend);
        }

        if(amountSliderValue != null) {
            amountSliderValue.text = LocalizeManager.formatLocalDevise(0);
        }

        showPeaceAmount(playerNation);

        if(amountSlider != null) {
            amountSlider.enabled = (pTempTreasury / amountStep) != 0;
            if(amountSlider.enabled == false) {
                amountSlider.alpha = 0.5f;
            }
        }
    }

    /// <summary>
    /// To a nation at war with the player, the price of peace as EconomicHelpOrder asks it, or
    /// that no peace can be bought (only a computer enemy sells it); nothing otherwise.
    /// </summary>
    void showPeaceAmount(Nation playerNation) {
        if(peaceAmount != null) {
            peaceAmount.text = string.Empty;
        }
        if(peaceAmountValue != null) {
            peaceAmountValue.text = string.Empty;
        }
        if(playerNation == null || regionDestination == null || !regionDestination.nationId.valid() || regionDestination.nationId.toNation().isMinor) {
            return;
        }

        NationRelation relation = MonoSingleton<GameController>.Instance.nations.nationRelation(playerNation.id, regionDestination.nationId);
        if(relation.type != NationRelationType.Enemy) {
            return;
        }

        Player enemyPlayer = MonoSingleton<GameController>.Instance.players.playerForNation(regionDestination.nationId);
        bool peacePossible = enemyPlayer != null && enemyPlayer.playerType == PlayerType.Computer && enemyPlayer.computerIA != null;

        if(peaceAmount != null && peacePossible) {
            peaceAmount.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIEconomicHelp_TT_AskPeaceAmount);
        }

        if(peaceAmountValue != null) {
            peaceAmountValue.text = peacePossible ?
                LocalizeManager.formatLocalDevise(EconomicHelpOrder.loanAIEndWar(relation, MonoSingleton<GameController>.Instance.players.current, enemyPlayer)) :
                LocalizeManager.Instance.strFor(LocalizedStrCode.GUIEconomicHelp_NoPeacePossible);
        }
    }

    public void onAmountSliderValueChange() {
        if(amountSlider != null && amountSlider.enabled == true) {
            // Whole steps of what the treasury can give: 10 steps at 0.55 give 5 steps.
            amountToGive = (ulong)Mathf.Floor((float)(pTempTreasury / amountStep) * UIProgressBar.current.value) * amountStep;

            if(amountSliderValue != null) {
                amountSliderValue.text = LocalizeManager.formatLocalDevise(amountToGive);
            }

            if(playerTreasuryValue != null) {
                playerTreasuryValue.text = LocalizeManager.formatLocalDevise(pTempTreasury - amountToGive);
            }
        }
    }

    /// <summary>
    /// Gives the help as the computer player does (executed at once, its result recorded in the
    /// statistics) and closes the dialog; a treasury short of one step gives the alert, and with
    /// nothing chosen the dialog stays open.
    /// </summary>
    public void onValidate() {
        EconomicHelpOrder order     = null;
        PlayerId playerId           = (PlayerId)TallenorId.noID;

        if (MonoSingleton<GameController>.Instance.players == null || MonoSingleton<GameController>.Instance.players.current == null ||
            MonoSingleton<GameController>.Instance.scenario == null || regionDestination == null) {

            return;
        }

        Nation playerNation = MonoSingleton<GameController>.Instance.players.current.nationId.toNation();
        if(playerNation == null || playerNation.treasury < (amountToGive == 0 ? amountStep : amountToGive)) {
            MonoSingleton<AlertManager>.Instance.alertEcoHelpNotEnoughTreasury(null);
            return;
        }

        if(amountToGive == 0) {
            return;
        }

        playerId = MonoSingleton<GameController>.Instance.players.current.id;

        // Any exception is swallowed, and the scene is popped all the same.
        try {
            order = new EconomicHelpOrder(playerId, regionDestination.id, amountToGive);
            order.execute(playerId);
            MonoSingleton<StatisticsManager>.Instance.addOrderResult(MonoSingleton<GameController>.Instance.scenario.turnCount, playerId, order.result);

            MonoSingleton<GameController>.Instance.regions.updateViewForRegion(regionDestination, true);
        } catch {
            order = null;
        }
        MonoSingleton<GameController>.Instance.sceneLoader.popScene();
    }

    public void fadeIn() {
        TweenAlpha animator = base.gameObject.GetComponent<TweenAlpha>();

        if(animator != null) {
            animator.duration = PreferencesManager.guiAppearFadeInDurationTime;
            animator.PlayForward();
        }
    }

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
        if(MonoSingleton<GameController>.Instance.userProfile.showTutorial && MonoSingleton<GameController>.Instance.userProfile.showEconomicHelpHelpAlert) {
            showHelpAlert();
            // The flag is cleared so the help alert shows once per profile.
            MonoSingleton<GameController>.Instance.userProfile.showEconomicHelpHelpAlert = false;
        }
    }

    public void onShowHelpAlert() {
        showHelpAlert();
    }

    /// <summary>
    /// The help tells what the money does: troops for a minor nation, peace for a major one.
    /// </summary>
    protected void showHelpAlert() {
        Region region = MonoSingleton<GameController>.Instance.regions == null ? null : MonoSingleton<GameController>.Instance.regions.currentSelected;
        bool minor = region != null && region.nationId.valid() && region.nationId.toNation().isMinor;
        MonoSingleton<GameController>.Instance.showAlert(LocalizeManager.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_EconomicHelp).ToUpper(),
                                                         LocalizeManager.Instance.strFor(minor ? LocalizedStrCode.GUIEconomicHelp_Minor_HelpAlert : LocalizedStrCode.GUIEconomicHelp_Major_HelpAlert),
                                                         MsBoxType.INFO);
    }
}
