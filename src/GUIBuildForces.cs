/*
 * Drives the build-forces panel for the currently selected region. Start takes a snapshot of the
 * player's treasury, the army and navy cost per unit and the region's existing unit life points,
 * then fills the labels. Each slider callback turns its slider position into a unit count, clamped
 * to what the treasury left by the other slider can pay, and then refreshes the remaining and
 * spent treasury labels. onValidate issues one BuildOrder per unit type with a nonzero count and
 * pops the scene. The panel is hidden in Awake and fades in from Start, and fadeOut closes the
 * scene when its reverse tween finishes.
 */
using UnityEngine;

public class GUIBuildForces : MonoBehaviour {

    public UILabel regionNameValue;
    public UILabel regionTheaterValue;
    public UILabel playerTreasury;    
    public UILabel playerTreasuryValue;
    public UILabel spentTreasuryValue;
    public UILabel armyStrenghtValue;
    public UILabel navyStrenghtValue;
    public UILabel armyOldStrenghtValue;
    public UILabel navyOldStrenghtValue;
    public UILabel armySliderValue;
    public UILabel navySliderValue;
    public UILabel armyCostValue;
    public UILabel navyCostValue;
    public UISlider navySlider;
    public UISlider armySlider;
    public UISprite regionNationFlag;
    /// <summary>
    /// Treasury snapshot taken in Start; it is only set when playerTreasuryValue is assigned,
    /// otherwise it stays 0 and both sliders end up disabled.
    /// </summary>
    ulong pTempTreasury;
    /// <summary>
    /// Per-unit costs default to 1 because the real cost is only read when its cost label exists,
    /// and the divisions in Start and the slider callbacks need a nonzero divisor either way.
    /// </summary>
    ulong armyCostPerUnit       = 1;
    ulong navyCostPerUnit       = 1;
    /// <summary>
    /// Running spend for each type, read by the other type's slider to clamp itself and by
    /// updateTreasury.
    /// </summary>
    ulong totalArmyCost         = 0;
    ulong totalNavyCost         = 0;
    /// <summary>
    /// Counts chosen on the sliders; onValidate does nothing while both are zero.
    /// </summary>
    uint armyCountToBuild       = 0;
    uint navyCountToBuild       = 0;
    Region regionDestination    = null;

    /// <summary>
    /// Setting alpha to 0 here means the fade-in started in Start begins from fully transparent.
    /// </summary>
    void Awake() {
        UIPanel uiPanel      = base.gameObject.GetComponent<UIPanel>();

        if(uiPanel != null) {
            uiPanel.alpha = 0;
        }

        // <------------------ TUT
        if(MonoSingleton<GameController>.Instance.userProfile != null) {
           
            // Only called with a loaded user profile, because testAutoShowHelpAlert reads its
            // flags without a null check.
            testAutoShowHelpAlert();

        }
        // ------------------ TUT 
    }

	void Start () {
        // Life points of the units already in the region, left at 0 when no region is selected or
        // it has no valid unit of that type.
        uint armyLifePoints = 0; uint navyLifePoints = 0;
        Nation playerNation = null;
        fadeIn();
        if(MonoSingleton<GameController>.Instance.regions != null && MonoSingleton<GameController>.Instance.regions.currentSelected != null) {
            regionDestination = MonoSingleton<GameController>.Instance.regions.currentSelected;
            if(regionDestination != null) {
                UnitId tempUnitId = regionDestination.unitIdForType(UnitType.Army);
                armyLifePoints = tempUnitId.valid() ? tempUnitId.toUnit().lifePoints : 0;
                tempUnitId = regionDestination.unitIdForType(UnitType.Navy);
                navyLifePoints = tempUnitId.valid() ? tempUnitId.toUnit().lifePoints : 0;
            }
        }

        if(regionNameValue != null && regionDestination != null) {
            regionNameValue.text = regionDestination.name;
        }

        if (regionTheaterValue != null && regionDestination != null) {
            regionTheaterValue.text = MonoSingleton<LocalizeManager>.Instance.underscoresToSpaces(regionDestination.theater);
        }

        if (playerTreasury != null) {
            playerTreasury.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GeneralStrings_Treasury);
        }

        // The treasury is read from the current player's nation, and is 0 when that nation does
        // not resolve.
        if(playerTreasuryValue != null && MonoSingleton<GameController>.Instance.players != null && MonoSingleton<GameController>.Instance.players.current != null) {
            playerNation = MonoSingleton<GameController>.Instance.players.current.nationId.toNation();
            pTempTreasury = playerNation == null ? 0 : playerNation.treasury;
            playerTreasuryValue.text = LocalizeManager.formatLocalDevise(pTempTreasury);
        }

        // The flag shows the player's own nation, not the region owner's, and is skipped when the
        // sprite's atlas name is empty.
        if(regionNationFlag != null && playerNation != null && regionNationFlag.atlas.name != string.Empty) {
            regionNationFlag.spriteName = ResourceManager.flagNameForNation(playerNation) + "_Normal";
        }

        if (spentTreasuryValue != null) {
            spentTreasuryValue.text = LocalizeManager.formatLocalNumber(0);
        }

        // The strength labels show the existing force converted to a unit count, while the Old
        // labels below show the raw life points.
        if (armyStrenghtValue != null) {
            armyStrenghtValue.text = LocalizeManager.formatLocalNumber(Army.unitCountForLifePoints(armyLifePoints));
        }

        if (navyStrenghtValue != null) {
            navyStrenghtValue.text = LocalizeManager.formatLocalNumber(Navy.unitCountForLifePoints(navyLifePoints));
        }

        if (armyOldStrenghtValue != null) {
            armyOldStrenghtValue.text = LocalizeManager.formatLocalNumber(armyLifePoints);
        }

        if (navyOldStrenghtValue != null) {
            navyOldStrenghtValue.text = LocalizeManager.formatLocalNumber(navyLifePoints);
        }

        if (armySliderValue != null) {
            armySliderValue.text = LocalizeManager.formatLocalNumber(0);
        }

        if (navySliderValue != null) {
            navySliderValue.text = LocalizeManager.formatLocalNumber(0);
        }

        // Cost of a single unit from the player's nation; without a player nation it stays 1.
        if (armyCostValue != null) {
            armyCostPerUnit = playerNation != null ? playerNation.costForUnitType(UnitType.Army, 1) : 1;
            armyCostValue.text = LocalizeManager.formatLocalDevise(armyCostPerUnit);
        }

        if (navyCostValue != null) {
            navyCostPerUnit = playerNation != null ? playerNation.costForUnitType(UnitType.Navy, 1) : 1;
            navyCostValue.text = LocalizeManager.formatLocalDevise(navyCostPerUnit);
        }

        if (navySlider != null) {
            // The navy slider needs a port in the region and enough treasury for at least one
            // ship; with treasury 95 and cost 100, 95 / 100 is 0 and the slider is disabled.
            navySlider.enabled = regionDestination == null ? false : regionDestination.port && ((pTempTreasury / navyCostPerUnit) != 0);
            if(navySlider.enabled == false) {
                disableSlider(navySlider);
            }
        }

        if (armySlider != null) {
            // The army slider only needs the treasury to cover one unit and does not look at the
            // region at all.
            armySlider.enabled = ((pTempTreasury / armyCostPerUnit) != 0);
            if(armySlider.enabled == false) {
                disableSlider(armySlider);
            }                 
        }
	}

    /// <summary>
    /// Reads the moving slider through UIProgressBar.current, so it only works when wired as the
    /// navy slider's change callback.
    /// </summary>
    public void onNavySliderValueChange() {
        if (navySliderValue != null && navySlider != null && navySlider.enabled == true) {

            // Most ships the whole treasury could buy; Start leaves the slider enabled only when
            // this is nonzero, which is what keeps the division below from dividing by zero.
            ulong maxNavyCountToBuild = (pTempTreasury / navyCostPerUnit);
          
            // Highest slider fraction the treasury left after army spending can pay: with treasury
            // 100, navy cost 10 and army spend 40, the maximum is 10 ships and the limit is (100 -
            // 40) / 10 / 10 = 0.6.
            decimal pressedValue = ((decimal)pTempTreasury - (decimal)totalArmyCost) / (decimal)(navyCostPerUnit) / (decimal)maxNavyCountToBuild;

            float newValue = UIProgressBar.current.value;

            // Pushing the slider past the limit snaps it back, so the slider never stands for more
            // than the remaining funds.
            if(newValue > (float)pressedValue) {

                newValue = (float)pressedValue;
                UIProgressBar.current.value = newValue;
            }


        
            // The count is floored: 0.6 of 10 gives 6 ships costing 60, which uses up the example
            // treasury exactly.
            navyCountToBuild = (uint)Mathf.Floor((float)maxNavyCountToBuild * newValue);
            totalNavyCost = navyCountToBuild * navyCostPerUnit;
            // The label passes the ship count through Navy.unitCountForLifePoints, the same
            // conversion used for the existing strength.
            navySliderValue.text = LocalizeManager.formatLocalNumber(Navy.unitCountForLifePoints(navyCountToBuild));
            updateTreasury();
        }
    }

    /// <summary>
    /// Same steps as onNavySliderValueChange with the roles swapped: the limit subtracts the navy
    /// spend, and no port is required.
    /// </summary>
    public void onArmySliderValueChange() {
        if (armySliderValue != null && armySlider != null && armySlider.enabled == true) {
            ulong maxArmyCountToBuild = (pTempTreasury / armyCostPerUnit);

            float newValue = UIProgressBar.current.value;

            // With treasury 100, army cost 20 and navy spend 60, the maximum is 5 and the limit is
            // (100 - 60) / 20 / 5 = 0.4, so at most 2 armies.
            decimal pressedValue = (((decimal)pTempTreasury) - ((decimal)totalNavyCost)) / (decimal)armyCostPerUnit / (decimal)maxArmyCountToBuild;

            if (newValue > (float)pressedValue) {
                newValue = (float)pressedValue;
                UIProgressBar.current.value = newValue;
            }

            armyCountToBuild = (uint)Mathf.Floor((float)maxArmyCountToBuild * newValue);
            totalArmyCost = armyCountToBuild * armyCostPerUnit;
            armySliderValue.text = LocalizeManager.formatLocalNumber(Army.unitCountForLifePoints(armyCountToBuild));
            updateTreasury();
        }
    }

    /// <summary>
    /// The remaining amount is computed on unsigned values, so it relies on the slider clamps
    /// keeping the combined spend within pTempTreasury; the spent label is only updated when the
    /// treasury label exists.
    /// </summary>
    void updateTreasury() {
        if(playerTreasuryValue != null) {
            playerTreasuryValue.text = LocalizeManager.formatLocalDevise(pTempTreasury - (totalArmyCost + totalNavyCost));

            if(spentTreasuryValue != null) {
                spentTreasuryValue.text = LocalizeManager.formatLocalDevise(totalArmyCost + totalNavyCost);
            }
        }
    }

    /// <summary>
    /// With nothing chosen it returns without closing the panel; once past the player and scenario
    /// guard it always pops the scene, whether the orders succeed or throw.
    /// </summary>
    public void onValidate() {
        if(armyCountToBuild == 0 && navyCountToBuild == 0) {
            return;
        }
        BuildOrder order            = null;
        PlayerId playerId           = (PlayerId)TallenorId.noID;

        if (MonoSingleton<GameController>.Instance.players == null || MonoSingleton<GameController>.Instance.players.current == null ||
            MonoSingleton<GameController>.Instance.scenario == null) {

            return;
        }

        playerId = MonoSingleton<GameController>.Instance.players.current.id;


        // Army is built before navy; each order is executed for the current player and its result
        // is recorded for the current turn before its build sound plays.
        try {
            if(armyCountToBuild > 0) {
                order          = new BuildOrder(playerId, regionDestination.id, UnitType.Army, armyCountToBuild);
                order.execute(playerId);
                MonoSingleton<StatisticsManager>.Instance.addOrderResult(MonoSingleton<GameController>.Instance.scenario.turnCount, MonoSingleton<GameController>.Instance.players.current.id, order.result);
                    
                MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.CMD_Build);
            }

            if(navyCountToBuild > 0) {
                order          = new BuildOrder(playerId, regionDestination.id, UnitType.Navy, navyCountToBuild);
                order.execute(playerId);
                MonoSingleton<StatisticsManager>.Instance.addOrderResult(MonoSingleton<GameController>.Instance.scenario.turnCount, MonoSingleton<GameController>.Instance.players.current.id, order.result);

                MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.CMD_BuildNavy);
            }

            // Only the first view of the region is refreshed so its anchors show the new units.
            RegionView[] regionViews    = MonoSingleton<GameController>.Instance.regions.viewForRegion(regionDestination);
            if(regionViews != null && regionViews.Length > 0) {
                regionViews[0].updateAnchorsView();
            }     
        
        } catch {
            // Any exception from building or refreshing, including one from a missing destination
            // region, is discarded here, and an army order executed before a failing navy order is
            // not undone.
            order = null;
        }
        // Closes the panel directly, without the fade-out.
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
    /// Plays the alpha tween backwards and closes the scene through onClose when it ends; without a
    /// TweenAlpha the panel is not closed by this method.
    /// </summary>
    public void fadeOut() {
        TweenAlpha animator = base.gameObject.GetComponent<TweenAlpha>();

        if(animator != null) {
            animator.duration = PreferencesManager.guiAppearFadeOutDurationTime;
            animator.PlayReverse();
            animator.SetOnFinished(this.onClose);
        }
    }

    public void onClose() {
        MonoSingleton<GameController>.Instance.closeCurrentScene();
    }

    /// <summary>
    /// Only dims the slider; callers set enabled separately, and that flag is what the slider
    /// callbacks check.
    /// </summary>
    protected void disableSlider(UISlider slider) {
        if(slider == null) {
            return;
        }

        slider.alpha = 0.5f;
    }

    /// <summary>
    /// Restores full opacity, the reverse of disableSlider.
    /// </summary>
    protected void enableSlider(UISlider slider) {
        if(slider == null) {
            return;
        }

        slider.alpha = 1;
    }

    // TUT-B : Help
    void testAutoShowHelpAlert() {
        // The alert shows automatically only while the profile flag is set and clears it
        // afterwards, while onShowHelpAlert can still show it on demand.
        if(MonoSingleton<GameController>.Instance.userProfile.showTutorial && MonoSingleton<GameController>.Instance.userProfile.showBuildForcesHelpAlert) {
            showHelpAlert();
            MonoSingleton<GameController>.Instance.userProfile.showBuildForcesHelpAlert = false;
        }
    }

    public void onShowHelpAlert() {
        showHelpAlert();
    }

    /// <summary>
    /// The title is the build-forces command name in upper case, the body the panel's help text.
    /// </summary>
    protected void showHelpAlert() {
        MonoSingleton<GameController>.Instance.showAlert(LocalizeManager.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_BuildForces).ToUpper(),
                                                         LocalizeManager.Instance.strFor(LocalizedStrCode.GUIBuildForces_HelpAlert),
                                                         MsBoxType.INFO);
    }
}
