using UnityEngine;

/// <summary>
/// Dialog for paying agents in the selected region of a minor nation: each step of the
/// preferences' subversion amount turns some of its army, and a region left without an army
/// goes to the current player. The dialog stays open on the result until it is closed.
/// </summary>
public class GUISubversion : MonoBehaviour {

    public UILabel regionNameValue;
    public UILabel regionTheaterValue;
    public UILabel playerTreasury;
    public UILabel playerTreasuryValue;
    public UILabel subversionDesc;
    public UILabel subversionTips;
    public UILabel amountSliderValue;
    public UILabel pressToSubvert;
    public UILabel resultValue;
    public UISlider amountSlider;
    public UISprite regionNationFlag;
    /// <summary>
    /// Treasury snapshot taken in Start and after each subversion; the slider limit is measured
    /// against it.
    /// </summary>
    ulong pTempTreasury;
    ulong amountStep            = 1;
    ulong amountToSpend         = 0;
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
        fadeIn();
        if(MonoSingleton<GameController>.Instance.regions != null) {
            regionDestination = MonoSingleton<GameController>.Instance.regions.currentSelected;
        }

        // A step of 0 would divide by zero: the amount then goes by 1.
        amountStep = PreferencesManager.subversionAmountStep == 0 ? 1 : PreferencesManager.subversionAmountStep;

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

        if(subversionDesc != null) {
            subversionDesc.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUISubversion_Desc);
        }

        if(subversionTips != null) {
            subversionTips.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUISubversion_Tips);
        }

        if(pressToSubvert != null) {
            pressToSubvert.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUISubversion_PressToSubvert);
        }

        if(resultValue != null) {
            resultValue.text = string.Empty;
        }

        updateTreasury(true);
    }

    /// <summary>
    /// Takes the treasury again and puts the slider back to nothing; the slider is off when the
    /// treasury can't pay one step or the region is no longer another nation's.
    /// </summary>
    void updateTreasury(bool enabled) {
        Nation playerNation = MonoSingleton<GameController>.Instance.players == null || MonoSingleton<GameController>.Instance.players.current == null ?
            null : MonoSingleton<GameController>.Instance.players.current.nationId.toNation();
        pTempTreasury = playerNation == null ? 0 : playerNation.treasury;
        amountToSpend = 0;

        if(playerTreasuryValue != null) {
            playerTreasuryValue.text = LocalizeManager.formatLocalDevise(pTempTreasury);
        }

        if(amountSliderValue != null) {
            amountSliderValue.text = LocalizeManager.formatLocalDevise(0);
        }

        if(amountSlider != null) {
            amountSlider.enabled = false;
            amountSlider.value = 0;
            amountSlider.enabled = enabled && (pTempTreasury / amountStep) != 0;
            amountSlider.alpha = amountSlider.enabled ? 1f : 0.5f;
        }
    }

    public void onAmountSliderValueChange() {
        if(amountSlider != null && amountSlider.enabled == true) {
            // Whole steps of what the treasury can pay: 6 steps at 0.5 pay 3 steps.
            amountToSpend = (ulong)Mathf.Floor((float)(pTempTreasury / amountStep) * UIProgressBar.current.value) * amountStep;

            if(amountSliderValue != null) {
                amountSliderValue.text = LocalizeManager.formatLocalDevise(amountToSpend);
            }

            if(playerTreasuryValue != null) {
                playerTreasuryValue.text = LocalizeManager.formatLocalDevise(pTempTreasury - amountToSpend);
            }
        }
    }

    /// <summary>
    /// Gives the subversion order as the computer player does: executed at once, the region
    /// handed over when it is left without an army, its result recorded in the statistics. The
    /// dialog then shows the army turned or the region won; a treasury short of one step gives
    /// the alert, and with nothing chosen nothing happens.
    /// </summary>
    public void onValidate() {
        SubversionOrder order       = null;
        PlayerId playerId           = (PlayerId)TallenorId.noID;

        if (MonoSingleton<GameController>.Instance.players == null || MonoSingleton<GameController>.Instance.players.current == null ||
            MonoSingleton<GameController>.Instance.scenario == null || regionDestination == null ||
            regionDestination.nationId == MonoSingleton<GameController>.Instance.players.current.nationId) {

            // A region already won is subverted no more.
            return;
        }

        Nation playerNation = MonoSingleton<GameController>.Instance.players.current.nationId.toNation();
        if(playerNation == null || playerNation.treasury < (amountToSpend == 0 ? amountStep : amountToSpend)) {
            MonoSingleton<AlertManager>.Instance.alertSubversionNotEnoughTreasury(null);
            return;
        }

        if(amountToSpend == 0) {
            return;
        }

        playerId = MonoSingleton<GameController>.Instance.players.current.id;

        // Any exception is swallowed; the dialog stays open.
        try {
            order = new SubversionOrder(playerId, regionDestination.id, (uint)amountToSpend);
            order.execute(playerId);

            SubversionOrderResult result = order.result as SubversionOrderResult;
            if(result.succeed) {
                regionDestination.changeNationality(MonoSingleton<GameController>.Instance.players.current.nationId, MonoSingleton<GameController>.Instance.scenario.current.year);
            }
            MonoSingleton<StatisticsManager>.Instance.addOrderResult(MonoSingleton<GameController>.Instance.scenario.turnCount, playerId, order.result);

            if(resultValue != null) {
                resultValue.text = result.succeed ? LocalizeManager.Instance.strFor(LocalizedStrCode.GUISubversion_RegionSubverted) :
                    LocalizeManager.Instance.strFor(LocalizedStrCode.GUISubversion_ArmySubverted) + " : " + LocalizeManager.formatLocalNumber(Army.unitCountForLifePoints(result.unitLifePointsRemoved));
            }

            MonoSingleton<GameController>.Instance.regions.updateViewForRegion(regionDestination, true, true);
            updateTreasury(!result.succeed);
        } catch {
            order = null;
        }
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
        if(MonoSingleton<GameController>.Instance.userProfile.showTutorial && MonoSingleton<GameController>.Instance.userProfile.showSubversionHelpAlert) {
            showHelpAlert();
            // The flag is cleared so the help alert shows once per profile.
            MonoSingleton<GameController>.Instance.userProfile.showSubversionHelpAlert = false;
        }
    }

    public void onShowHelpAlert() {
        showHelpAlert();
    }

    protected void showHelpAlert() {
        MonoSingleton<GameController>.Instance.showAlert(LocalizeManager.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_Subversion).ToUpper(),
                                                         LocalizeManager.Instance.strFor(LocalizedStrCode.GUISubversion_HelpAlert),
                                                         MsBoxType.INFO);
    }
}
