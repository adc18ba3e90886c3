/*
 * Builds the current player's war report for the turn that has just ended from StatisticsManager.
 * It has three grids, one for attacks, one for defenses and one for move orders, and tab buttons
 * switch between them. Start resolves the turn index and the player id once and instantiates one
 * row prefab per attacked region, per region defended against each attacker and per move order
 * result. It then shows the attack tab. Each attack row calls back onDetails, which uses the same
 * turn and player to rebuild the details grid with one row per group that attacked, then shows the
 * details panel.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The war report of the current player for the last turn played: its attacks, its defenses and
/// its move orders, each under its tab. An attack's details show each group that attacked.
/// </summary>
public class GUIWarReport : MonoBehaviour {

    public UILabel                      title;
    public UILabel                      attackTabLabel;
    public UILabel                      defenseTabLabel;
    public UILabel                      moveOrdersTabLabel;

    public UIGrid                       attackGrid;
    public UIGrid                       defenseGrid;
    public UIGrid                       moveOrdersGrid;
    public WarReportEntryAttack         attackEntryPrefab;
    public WarReportEntryDefense        defenseEntryPrefab;
    public WarReportEntryMoveOrder      moveOrderEntryPrefab;

    public WarReportDetails             details;
    public UIGrid                       detailsGrid;
    public WarReportEntryAttackDetails  attackDetailsEntryPrefab;

    /// <summary>
    /// The turn whose battles are shown: the one that has just ended (turnCount - 1), as the game
    /// scene and the nation infos count them.
    /// </summary>
    int turnIndex = 0;
    /// <summary>
    /// Set in Start; onDetails reads it together with turnIndex, so details looked up before Start
    /// has run find no game.
    /// </summary>
    PlayerId playerId = (PlayerId)TallenorId.noID;

    //--------------------------------------------------//
    // MONOBEHAVIOUR METHODS                            //
    //--------------------------------------------------//

    private void Awake()
    {
        UIPanel panel = gameObject.GetComponent<UIPanel>();

        if(panel != null)
        {
            panel.alpha = 0.0f;
        }

        // <------------------ TUT
        if(GameController.Instance.userProfile != null)
        {
            // The guard is needed because testAutoShowHelpAlert dereferences the profile.
            testAutoShowHelpAlert();
        }
        // ------------------ TUT
    }

    private void Start()
    {
        fadeIn();

        if(title != null)
        {
            title.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIWarReport_Title);
        }

        if(attackTabLabel != null)
        {
            attackTabLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIWarReport_AttackTab);
        }

        if(defenseTabLabel != null)
        {
            defenseTabLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIWarReport_DefenseTab);
        }

        if(moveOrdersTabLabel != null)
        {
            moveOrdersTabLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIWarReport_MoveOrdersTab);
        }

        if(details != null)
        {
            // The details panel is hidden before the early return below, so it starts hidden even
            // when there is no game.
            details.show(false);
        }

        if(GameController.Instance.scenario == null || GameController.Instance.scenario.current == null ||
           GameController.Instance.players == null || GameController.Instance.players.current == null)
        {
            // With no scenario or current player, the labels stay filled but no rows are built and
            // onAttackTab is not reached.
            return;
        }

        // For example, a turnCount of 5 gives turnIndex 4, the turn whose statistics are read.
        turnIndex = GameController.Instance.scenario.current.turnCount - 1;
        playerId = GameController.Instance.players.current.id;

        // The regions this player attacked.
        RegionId[] attacked = StatisticsManager.Instance.attackedRegionId(turnIndex, playerId);
        // A null array or a missing prefab gives no attack rows.
        for(int i = 0; attacked != null && attackEntryPrefab != null && i < attacked.Length; i++)
        {
            WarReportEntryAttack entry = (WarReportEntryAttack)addEntry(attackEntryPrefab, attackGrid);
            // The callback is wired before updateReport, so the row can report its region to
            // onDetails.
            entry.onDetailsCallback = onDetails;
            entry.updateReport(attacked[i].toRegion(), StatisticsManager.Instance.statsForAttackedRegion(turnIndex, playerId, attacked[i]));
        }

        // Its regions that others attacked: the battle is in the attacker's statistics.
        Dictionary<PlayerId, RegionId[]> defended = StatisticsManager.Instance.defendedRegionId(turnIndex, playerId);
        if(defended != null && defenseEntryPrefab != null)
        {
            foreach(KeyValuePair<PlayerId, RegionId[]> attacker in defended)
            {
                for(int i = 0; i < attacker.Value.Length; i++)
                {
                    WarReportEntryDefense entry = (WarReportEntryDefense)addEntry(defenseEntryPrefab, defenseGrid);
                    // The statistics are looked up under the attacker's id, the dictionary key,
                    // and not under the current player's id.
                    entry.updateReport(attacker.Value[i].toRegion(), StatisticsManager.Instance.statsForAttackedRegion(turnIndex, attacker.Key, attacker.Value[i]));
                }
            }
        }

        // Its move and attack orders as they were carried out.
        int ordersCount = StatisticsManager.Instance.orderResultCount(turnIndex, playerId);
        // Each order result of the turn is read by index; only those that cast to MoveOrderResult
        // get a row, and other result types are skipped.
        for(int i = 0; moveOrderEntryPrefab != null && i < ordersCount; i++)
        {
            MoveOrderResult result = StatisticsManager.Instance.orderResultAtIndex(turnIndex, playerId, i) as MoveOrderResult;
            if(result != null)
            {
                ((WarReportEntryMoveOrder)addEntry(moveOrderEntryPrefab, moveOrdersGrid)).updateReport(result);
            }
        }

        // Leaves only the attack grid active.
        onAttackTab();
    }

    //--------------------------------------------------//
    // CUSTOM METHODS                                   //
    //--------------------------------------------------//

    protected Component addEntry(Component prefab, UIGrid grid)
    {
        // The row goes under the grid, or under this object when there is no grid. It is returned
        // as a Component, so each caller casts it back to its prefab's type.
        Component entry = (Component)Instantiate(prefab);
        entry.transform.parent = grid != null ? grid.transform : transform;
        if(grid != null)
        {
            // Asks the grid to lay out its children again on its next update, which takes in the
            // new row.
            grid.repositionNow = true;
        }
        return entry;
    }

    protected void showTab(UIGrid shown)
    {
        // Only the grid equal to shown stays active; passing null would hide all three.
        foreach(UIGrid grid in new UIGrid[] { attackGrid, defenseGrid, moveOrdersGrid })
        {
            if(grid != null)
            {
                grid.gameObject.SetActive(grid == shown);
            }
        }
    }

    public void fadeIn()
    {
        TweenAlpha anim = gameObject.GetComponent<TweenAlpha>();

        if(anim != null)
        {
            anim.duration = PreferencesManager.guiAppearFadeInDurationTime;
            anim.PlayForward();
        }
    }

    public void fadeOut()
    {
        // The scene closes once the reverse fade ends.
        TweenAlpha anim = gameObject.GetComponent<TweenAlpha>();

        if(anim != null)
        {
            anim.duration = PreferencesManager.guiAppearFadeOutDurationTime;
            anim.PlayReverse();
            // The scene closes only when the reverse fade finishes, and there is no close at all
            // without a TweenAlpha.
            anim.SetOnFinished(new EventDelegate.Callback(onClose));
        }
    }

    //--------------------------------------------------//
    // EVENTS                                           //
    //--------------------------------------------------//

    public void onAttackTab()
    {
        showTab(attackGrid);
    }

    public void onDefenseTab()
    {
        showTab(defenseGrid);
    }

    public void onMoveOrdersTab()
    {
        showTab(moveOrdersGrid);
    }

    /// <summary>
    /// An attack row's details: the attacked region, and a row for each group that attacked it.
    /// </summary>
    public void onDetails(RegionId regionId)
    {
        // Looked up under the current player's id, so details exist only for regions that this
        // player attacked.
        BattleStats stats = StatisticsManager.Instance.statsForAttackedRegion(turnIndex, playerId, regionId);
        if(details == null || stats == null)
        {
            return;
        }

        if(detailsGrid != null)
        {
            // Each old row is detached before Destroy because Destroy takes effect only at the end
            // of the frame. Detaching keeps the old rows out of the grid's next layout next to the
            // new ones.
            foreach(Transform row in detailsGrid.GetChildList())
            {
                row.parent = null;
                Destroy(row.gameObject);
            }
        }

        details.update(regionId);
        // One row per offense group, read by index from the battle statistics.
        for(int i = 0; attackDetailsEntryPrefab != null && i < stats.unitOffenseGroupInfosCount(); i++)
        {
            ((WarReportEntryAttackDetails)addEntry(attackDetailsEntryPrefab, detailsGrid)).updateReport(stats.unitOffenseGroupInfosAtIndex(i));
        }
        // The panel is shown only after its rows are built.
        details.show(true);
    }

    public void onCloseDetails()
    {
        if(details != null)
        {
            details.show(false);
        }
    }

    public void onClose()
    {
        GameController.Instance.closeCurrentScene();
    }

    public void onShowHelpAlert()
    {
        showHelpAlert();
    }

    // TUT-B : Help
    void testAutoShowHelpAlert()
    {
        // The flag is cleared after the first showing, so the help appears automatically only
        // once.
        if(GameController.Instance.userProfile.showTutorial && GameController.Instance.userProfile.showWarReportHelpAlert)
        {
            showHelpAlert();
            GameController.Instance.userProfile.showWarReportHelpAlert = false;
        }
    }

    protected void showHelpAlert()
    {
        // The war report title, uppercased, serves as the alert's title.
        GameController.Instance.showAlert(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIWarReport_Title).ToUpper(),
                                          LocalizeManager.Instance.strFor(LocalizedStrCode.GUIWarReport_HelpAlert),
                                          MsBoxType.INFO);
    }
}
