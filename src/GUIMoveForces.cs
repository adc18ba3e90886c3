using UnityEngine;

/// <summary>
/// Dialog for sending army and navy life points from the selected region to the clicked
/// destination: the move order is queued for the end of the turn (an attack where the destination
/// is another nation's) and drawn on the map.
/// </summary>
public class GUIMoveForces : MonoBehaviour {

    public UILabel regionOriginNameValue;
    public UILabel regionOriginTheaterValue;
    public UILabel regionDestinationNameValue;
    public UILabel regionDestinationTheaterValue;
    public UILabel armyStrenghtValue;
    public UILabel navyStrenghtValue;
    public UILabel armySliderValue;
    public UILabel navySliderValue;
    public UILabel hintValue;
    public UISlider armySlider;
    public UISlider navySlider;
    public UISprite regionOriginNationFlag;
    public UISprite regionDestinationNationFlag;
    /// <summary>
    /// The most life points of each type that may leave the origin: what it holds above the
    /// preferences' minimum garrison.
    /// </summary>
    uint maxArmyToMove          = 0;
    uint maxNavyToMove          = 0;
    uint armyCountToMove        = 0;
    uint navyCountToMove        = 0;
    bool attack                 = false;
    Region regionOrigin         = null;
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
        uint armyLifePoints = 0; uint navyLifePoints = 0;
        fadeIn();
        if(MonoSingleton<GameController>.Instance.regions != null) {
            // GameScene selected the origin, then highlighted the destination that was clicked.
            regionOrigin = MonoSingleton<GameController>.Instance.regions.currentSelected;
            regionDestination = MonoSingleton<GameController>.Instance.regions.currentHighlightedSelected;
        }

        if(regionOrigin != null) {
            armyLifePoints = regionOrigin.unitLifePointsForType(UnitType.Army);
            navyLifePoints = regionOrigin.unitLifePointsForType(UnitType.Navy);
            maxArmyToMove = armyLifePoints > PreferencesManager.groundRegionsMinArmyAllowedInLifePoints ? armyLifePoints - PreferencesManager.groundRegionsMinArmyAllowedInLifePoints : 0;
            maxNavyToMove = navyLifePoints > PreferencesManager.groundRegionsMinNavyAllowedInLifePoints ? navyLifePoints - PreferencesManager.groundRegionsMinNavyAllowedInLifePoints : 0;
        }

        if(regionDestination != null) {
            attack = regionOrigin != null && regionOrigin.nationId != regionDestination.nationId;
            // Fleets sail from port to port only.
            if(!regionDestination.port || regionOrigin == null || !regionOrigin.port) {
                if(maxNavyToMove > 0) {
                    showHint(LocalizedStrCode.GUIMoveForces_ForbiddenNavyMove);
                }
                maxNavyToMove = 0;
            }
        }

        if(regionOriginNameValue != null && regionOrigin != null) {
            regionOriginNameValue.text = regionOrigin.name;
        }

        if(regionOriginTheaterValue != null && regionOrigin != null) {
            regionOriginTheaterValue.text = MonoSingleton<LocalizeManager>.Instance.underscoresToSpaces(regionOrigin.theater);
        }

        if(regionDestinationNameValue != null && regionDestination != null) {
            regionDestinationNameValue.text = regionDestination.name;
        }

        if(regionDestinationTheaterValue != null && regionDestination != null) {
            regionDestinationTheaterValue.text = MonoSingleton<LocalizeManager>.Instance.underscoresToSpaces(regionDestination.theater);
        }

        setFlag(regionOriginNationFlag, regionOrigin);
        setFlag(regionDestinationNationFlag, regionDestination);

        if(armyStrenghtValue != null) {
            armyStrenghtValue.text = LocalizeManager.formatLocalNumber(Army.unitCountForLifePoints(armyLifePoints));
        }

        if(navyStrenghtValue != null) {
            navyStrenghtValue.text = LocalizeManager.formatLocalNumber(Navy.unitCountForLifePoints(navyLifePoints));
        }

        if(armySliderValue != null) {
            armySliderValue.text = LocalizeManager.formatLocalNumber(0);
        }

        if(navySliderValue != null) {
            navySliderValue.text = LocalizeManager.formatLocalNumber(0);
        }

        if(armySlider != null) {
            armySlider.enabled = maxArmyToMove != 0;
            if(armySlider.enabled == false) {
                disableSlider(armySlider);
            }
        }

        if(navySlider != null) {
            navySlider.enabled = maxNavyToMove != 0;
            if(navySlider.enabled == false) {
                disableSlider(navySlider);
            }
        }
    }

    public void onArmySliderValueChange() {
        if(armySlider != null && armySlider.enabled == true) {
            // The slider value scales what may leave; 8 at 0.5 sends 4.
            armyCountToMove = (uint)Mathf.Floor((float)maxArmyToMove * UIProgressBar.current.value);
            if(armySliderValue != null) {
                armySliderValue.text = LocalizeManager.formatLocalNumber(Army.unitCountForLifePoints(armyCountToMove));
            }
            updateHint();
        }
    }

    public void onNavySliderValueChange() {
        if(navySlider != null && navySlider.enabled == true) {
            navyCountToMove = (uint)Mathf.Floor((float)maxNavyToMove * UIProgressBar.current.value);
            if(navySliderValue != null) {
                navySliderValue.text = LocalizeManager.formatLocalNumber(Navy.unitCountForLifePoints(navyCountToMove));
            }
            updateHint();
        }
    }

    /// <summary>
    /// A fleet alone can't attack: the hint says so while only navy is chosen against another
    /// nation's region.
    /// </summary>
    void updateHint() {
        showHint(navyAloneAttacks() ? LocalizedStrCode.GUIMoveForces_ForbiddenNavyAttack : LocalizedStrCode.None);
    }

    bool navyAloneAttacks() {
        return attack && armyCountToMove == 0 && navyCountToMove > 0;
    }

    void showHint(LocalizedStrCode code) {
        if(hintValue != null) {
            hintValue.text = code == LocalizedStrCode.None ? string.Empty : LocalizeManager.Instance.strFor(code);
        }
    }

    /// <summary>
    /// Queues the move order and closes the dialog; with nothing chosen, or a fleet alone against
    /// another nation, it stays open. A fleet sent without an army asks first, once per profile.
    /// </summary>
    public void onValidate() {
        if(armyCountToMove == 0 && navyCountToMove == 0) {
            return;
        }

        if(navyAloneAttacks()) {
            updateHint();
            return;
        }

        if(armyCountToMove == 0 && MonoSingleton<GameController>.Instance.userProfile != null && MonoSingleton<GameController>.Instance.userProfile.showMoveWithoutArmyAlertHints) {
            MonoSingleton<GameController>.Instance.userProfile.showMoveWithoutArmyAlertHints = false;
            MonoSingleton<GameController>.Instance.showAlert(LocalizeManager.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_MoveForces).ToUpper(),
                                                             LocalizeManager.Instance.strFor(LocalizedStrCode.GUIMoveForces_SendingFleetWithoutArmy_Alert),
                                                             MsBoxType.QUESTION,
                                                             giveMoveOrder);
            return;
        }

        giveMoveOrder();
    }

    /// <summary>
    /// As the computer player queues its moves (they run at the end of the turn), then the origin
    /// gets the move connection carrying the order, as a loaded save holds it, for the map's arrow
    /// and unit counter and the cancel window.
    /// </summary>
    protected void giveMoveOrder() {
        MoveOrder order             = null;
        PlayerId playerId           = (PlayerId)TallenorId.noID;

        if (MonoSingleton<GameController>.Instance.players == null || MonoSingleton<GameController>.Instance.players.current == null ||
            MonoSingleton<GameController>.Instance.orders == null) {

            return;
        }

        playerId = MonoSingleton<GameController>.Instance.players.current.id;

        // Any exception, including a missing region or no move left, is swallowed, and the scene
        // is popped all the same.
        try {
            order = new MoveOrder(playerId, regionOrigin.id, regionDestination.id, armyCountToMove, navyCountToMove);
            MonoSingleton<GameController>.Instance.orders.addOrderForPlayer(order, playerId);

            RegionConnection connection = new RegionConnection(regionOrigin.nextFreeConnectionId(), regionDestination.id, RegionConnectionType.MoveConnection);
            connection.properties.orderId = order.id;
            MonoSingleton<GameController>.Instance.regions.addConnectionUnidirectional(regionOrigin.id, connection, true);
            MonoSingleton<GameController>.Instance.regions.updateViewForRegion(regionOrigin, true, true);
        } catch {
            order = null;
        }
        MonoSingleton<GameController>.Instance.sceneLoader.popScene();
    }

    void setFlag(UISprite flag, Region region) {
        if(flag != null && region != null && region.nationId.valid() && flag.atlas != null && flag.atlas.name != string.Empty) {
            flag.spriteName = ResourceManager.flagNameForNation(region.nationId.toNation()) + "_Normal";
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

    protected void disableSlider(UISlider slider) {
        if(slider == null) {
            return;
        }

        // Dimming is only visual; input is blocked by the enabled flag that the value handlers
        // check.
        slider.alpha = 0.5f;
    }

    // TUT-B : Help
    void testAutoShowHelpAlert() {
        if(MonoSingleton<GameController>.Instance.userProfile.showTutorial && MonoSingleton<GameController>.Instance.userProfile.showMoveForcesHelpAlert) {
            showHelpAlert();
            // The flag is cleared so the help alert shows once per profile.
            MonoSingleton<GameController>.Instance.userProfile.showMoveForcesHelpAlert = false;
        }
    }

    public void onShowHelpAlert() {
        showHelpAlert();
    }

    protected void showHelpAlert() {
        MonoSingleton<GameController>.Instance.showAlert(LocalizeManager.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_MoveForces).ToUpper(),
                                                         LocalizeManager.Instance.strFor(LocalizedStrCode.GUIMoveForces_HelpAlert),
                                                         MsBoxType.INFO);
    }
}
