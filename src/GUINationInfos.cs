/*
 * Fills a nation summary panel for the current player once, in Start. The values come from three
 * sources: the player's Nation object (treasury, score, unit factors and costs, regions),
 * StatisticsManager figures for the previous turn (spending, battles, orders) and localized
 * strings. Awake hides the panel by zeroing its alpha, and Start fades it in through fadeIn;
 * fadeOut plays the same tween backwards and closes the scene through onClose when it ends. Each
 * label is optional: an unassigned one is skipped, and most nation figures show "-" when the
 * player has no valid nation. onWarReport opens the war report only if the previous turn recorded
 * battles for this player.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUINationInfos : MonoBehaviour {

    /// <summary>
    /// Labels bound in the scene. Any of them may be left unassigned, and Start then skips that
    /// label without error.
    /// </summary>
    public UILabel              treasurySpentValue;
    public UILabel              treasuryValue;
    public UILabel              regionsCountValue;
    public UILabel              scoreValue;
    public UILabel              regionsIncomeValue;

    public UILabel              armyLossesDefenseValue;
    public UILabel              armyLossesAttackValue;
    public UILabel              navyLossesDefenseValue;
    public UILabel              navyLossesAttackValue;
    public UILabel              armyKillsDefenseValue;
    public UILabel              armyKillsAttackValue;
    public UILabel              navyKillsDefenseValue;
    public UILabel              navyKillsAttackValue;
    public UILabel              armyOffensiveFactorValue;
    public UILabel              navyOffensiveFactorValue;
    public UILabel              armyDefensiveFactorValue;
    public UILabel              navyDefensiveFactorValue;
    public UILabel              navyCostValue;
    public UILabel              armyCostValue;

    public UILabel              spyOrderCostValue;
    public UILabel              spyOrderCountValue;

    public UILabel              subversionOrderCostValue;
    public UILabel              subversionOrderCountValue;

    public UILabel              EcoHelpOrderCostValue;
    public UILabel              EcoHelpOrderCountValue;

    /// <summary>
    /// Label on the war report button; Start writes its localized title, while the button itself
    /// calls onWarReport.
    /// </summary>
    public UILabel              warReportButton;
    public UIButton             warReport;
    public UIButton             flashInfo;

    //--------------------------------------------------//
    // MONOBEHAVIOUR METHODS                            //
    //--------------------------------------------------//

    private void Awake()
    {
        // Starting at alpha 0 keeps the panel invisible until the TweenAlpha started by fadeIn
        // raises it, so the panel's appearance depends on that tween being on the same object.
        UIPanel panel = gameObject.GetComponent<UIPanel>();

        if(panel != null)
        {
            panel.alpha = 0.0f;
        }
    }

    /// <summary>
    /// Runs once after Awake, and nothing refreshes the labels later, so every value shown reflects
    /// the game state at the moment the panel opens.
    /// </summary>
    private void Start()
    {
        // Defaults used when no player is current: a null nation makes the nation labels show "-",
        // and TallenorId.noID is still passed to the order statistics below.
        Nation thisNation = null;
        PlayerId thisPlayerId = TallenorId.noID;
        uint houseTotalIncome = 0;
        // Statistics are read for the turn before the current one; with turnCount 3 the index is
        // 2. Without a current scenario the index stays 0.
        int turn_index = 0;

        fadeIn();

        // get turn index
        if (GameController.Instance.scenario != null && GameController.Instance.scenario.current != null)
        {
            turn_index = GameController.Instance.scenario.current.turnCount - 1;
        }

        if(GameController.Instance.players != null && GameController.Instance.players.current != null)
        {
            thisPlayerId = GameController.Instance.players.current.id;
            // An invalid nationId leaves thisNation null, so the nation figures fall back to "-"
            // even when a current player exists.
            thisNation = GameController.Instance.players.current.nationId.valid() ? GameController.Instance.players.current.nationId.toNation() : null;
        }

        // The defence figures: the battles that each other player fought against this player's
        // regions, as the war report's Defence tab reads them from the attackers' statistics.
        uint armyLossesDefense = 0, navyLossesDefense = 0, armyKillsDefense = 0, navyKillsDefense = 0;
        // Keys are the players that attacked, and values are the regions of this player each of
        // them attacked in that turn; a null result leaves all four defence totals at 0.
        Dictionary<PlayerId, RegionId[]> defended = StatisticsManager.Instance.defendedRegionId(turn_index, thisPlayerId);
        if(defended != null)
        {
            foreach(KeyValuePair<PlayerId, RegionId[]> attacker in defended)
            {
                for(int i = 0; i < attacker.Value.Length; i++)
                {
                    // Seen from the defender's side, this player's losses are the defender units
                    // lost and its kills are the attacker units lost. For example, two battles
                    // where the defender lost 3 and 2 armies and the attacker lost 4 and 1 give
                    // armyLossesDefense 5 and armyKillsDefense 5.
                    BattleStats battle = StatisticsManager.Instance.statsForAttackedRegion(turn_index, attacker.Key, attacker.Value[i]);
                    armyLossesDefense += battle.totalDefenderUnitLost(UnitType.Army);
                    navyLossesDefense += battle.totalDefenderUnitLost(UnitType.Navy);
                    armyKillsDefense += battle.totalAttackerUnitLost(UnitType.Army);
                    navyKillsDefense += battle.totalAttackerUnitLost(UnitType.Navy);
                }
            }
        }

        if (treasurySpentValue != null)
        {
            if ( thisNation != null )
            {
                // Spending is the statistics total for the previous turn, whereas the treasury
                // label below shows the nation's current value.
                treasurySpentValue.text = LocalizeManager.formatLocalDevise(StatisticsManager.Instance.treasurySpent(turn_index, thisPlayerId));
            }
            else
            {
                treasurySpentValue.text = "-";
            }
        }


        if (treasuryValue != null)
        {
            if ( thisNation != null )
            {
                treasuryValue.text = LocalizeManager.formatLocalDevise(thisNation.treasury);
            }
            else
            {
                treasuryValue.text = "-";
            }
        }

        if(regionsCountValue != null || regionsIncomeValue != null)
        {
            if ( thisNation != null && GameController.Instance.regions != null )
            {
                // A null result from regionsForNation is treated as zero regions, so the count
                // shows 0 and the income total stays 0.
                RegionId[] thisRegions = GameController.Instance.regions.regionsForNation(thisNation.id);

                int thisRegionsCount = (thisRegions != null ? thisRegions.Length : 0);

                for (int i = 0; i < thisRegionsCount; i++ )
                {
                    // Invalid region ids add nothing; incomes 10 and 25 plus one invalid id give
                    // 35.
                    houseTotalIncome += thisRegions[i].valid() ? thisRegions[i].toRegion().income : 0;
                }

                // This block runs when either the count or the income label is assigned, so the
                // income total is summed even without a count label.
                if (regionsCountValue != null)
                    regionsCountValue.text = LocalizeManager.formatLocalNumber(thisRegionsCount);
            }
            else
            {
                // With a nation but no region registry, only the count label gets "-" here, and
                // the income label below then shows houseTotalIncome, which is still 0.
                if (regionsCountValue != null)
                    regionsCountValue.text = "-";
            }
        }

        if(scoreValue != null)
        {
            if ( thisNation != null )
            {
                scoreValue.text = LocalizeManager.formatLocalNumber(thisNation.pvScore);
            }
            else
            {
                scoreValue.text = "-";
            }
        }

        if(regionsIncomeValue != null)
        {
            if ( thisNation != null )
            {
                // houseTotalIncome is filled only by the region block above, which also runs when
                // only this label is assigned.
                regionsIncomeValue.text = LocalizeManager.formatLocalDevise(houseTotalIncome);
            }
            else
            {
                regionsIncomeValue.text = "-";
            }
        }

        if(armyLossesDefenseValue != null && thisNation != null)
        {
            if ( thisNation != null )
            {
                armyLossesDefenseValue.text = LocalizeManager.formatLocalNumber(armyLossesDefense);
            }
            else
            {
                armyLossesDefenseValue.text = "-";
            }
        }

        if(armyLossesAttackValue != null)
        {
            if ( thisNation != null )
            {
                // Attack figures come straight from the statistics for battles this player
                // started; its own losses are the attacker life points lost, read per unit type
                // for the previous turn.
                armyLossesAttackValue.text = LocalizeManager.formatLocalNumber(StatisticsManager.Instance.attackerLifePointsLost(turn_index, thisPlayerId, UnitType.Army));
            }
            else
            {
                armyLossesAttackValue.text = "-";
            }
        }

        if(navyLossesDefenseValue != null)
        {
            if ( thisNation != null )
            {
                navyLossesDefenseValue.text = LocalizeManager.formatLocalNumber(navyLossesDefense);
            }
            else
            {
                navyLossesDefenseValue.text = "-";
            }
        }

        if(navyLossesAttackValue != null)
        {
            if ( thisNation != null )
            {
                navyLossesAttackValue.text = LocalizeManager.formatLocalNumber(StatisticsManager.Instance.attackerLifePointsLost(turn_index, thisPlayerId, UnitType.Navy));
            }
            else
            {
                navyLossesAttackValue.text = "-";
            }
        }

        if(armyKillsDefenseValue != null)
        {
            if ( thisNation != null )
            {
                armyKillsDefenseValue.text = LocalizeManager.formatLocalNumber(armyKillsDefense);
            }
            else
            {
                armyKillsDefenseValue.text = "-";
            }
        }

        if(armyKillsAttackValue != null)
        {
            if (thisNation != null)
            {
                // Kills on attack are the defenders' life points lost in the battles this player
                // started.
                armyKillsAttackValue.text = LocalizeManager.formatLocalNumber(StatisticsManager.Instance.defenderLifePointsLost(turn_index, thisPlayerId, UnitType.Army));
            }
            else
            {
                armyKillsAttackValue.text = "-";
            }
        }

        if(navyKillsDefenseValue != null)
        {
            if (thisNation != null)
            {
                navyKillsDefenseValue.text = LocalizeManager.formatLocalNumber(navyKillsDefense);
            }
            else
            {
                navyKillsDefenseValue.text = "-";
            }
        }

        if(navyKillsAttackValue != null)
        {
            if (thisNation != null)
            {
                navyKillsAttackValue.text = LocalizeManager.formatLocalNumber(StatisticsManager.Instance.defenderLifePointsLost(turn_index, thisPlayerId, UnitType.Navy));
            }
            else
            {
                navyKillsAttackValue.text = "-";
            }
        }

        if(armyOffensiveFactorValue != null)
        {
            if(thisNation != null)
            {
                // Offensive and defensive factors are read from the nation's current army and
                // navy, not from the previous turn's statistics.
                armyOffensiveFactorValue.text = LocalizeManager.formatLocalNumber(thisNation.army.offensiveFactor);
            } else
            {
                armyOffensiveFactorValue.text = "-";
            }
        }

        if(navyOffensiveFactorValue != null)
        {
            if(thisNation != null)
            {
                navyOffensiveFactorValue.text = LocalizeManager.formatLocalNumber(thisNation.navy.offensiveFactor);
            } else
            {
                navyOffensiveFactorValue.text = "-";
            }
        }

        if(armyDefensiveFactorValue != null)
        {
            if(thisNation != null)
            {
                armyDefensiveFactorValue.text = LocalizeManager.formatLocalNumber(thisNation.army.defensiveFactor);
            } else
            {
                armyDefensiveFactorValue.text = "-";
            }
        }

        if(navyDefensiveFactorValue != null)
        {
            if(thisNation != null)
            {
                navyDefensiveFactorValue.text = LocalizeManager.formatLocalNumber(thisNation.navy.defensiveFactor);
            } else
            {
                navyDefensiveFactorValue.text = "-";
            }
        }

        if(armyCostValue != null)
        {
            if(thisNation != null)
            {
                // The cost is cast to uint before money formatting, matching the other money
                // values passed to formatLocalDevise.
                armyCostValue.text = LocalizeManager.formatLocalDevise((uint)thisNation.army.cost);
            } else
            {
                armyCostValue.text = "-";
            }
        }

        if(navyCostValue != null)
        {
            if(thisNation != null)
            {
                navyCostValue.text = LocalizeManager.formatLocalDevise((uint)thisNation.navy.cost);
            } else
            {
                navyCostValue.text = "-";
            }
        }

        // Order figures are not gated on the nation and are read for thisPlayerId, which stays
        // TallenorId.noID when no player is current. Each order type gets a spend total and a
        // count, and the counts use plain ToString rather than localized number formatting.
        if (spyOrderCostValue != null)
        {
            spyOrderCostValue.text = LocalizeManager.formatLocalDevise(StatisticsManager.Instance.orderTreasurySpent(turn_index, thisPlayerId, OrderType.Spy));
        }

        if(spyOrderCountValue != null)
        {
            spyOrderCountValue.text = StatisticsManager.Instance.nbOrdersForType(turn_index, thisPlayerId, OrderType.Spy).ToString();
        }

        if(subversionOrderCountValue != null)
        {
            subversionOrderCountValue.text = StatisticsManager.Instance.nbOrdersForType(turn_index, thisPlayerId, OrderType.Subversion).ToString();
        }

        if(subversionOrderCostValue != null)
        {
            subversionOrderCostValue.text = LocalizeManager.formatLocalDevise(StatisticsManager.Instance.orderTreasurySpent(turn_index, thisPlayerId, OrderType.Subversion));
        }

        if(EcoHelpOrderCountValue != null)
        {
            EcoHelpOrderCountValue.text = StatisticsManager.Instance.nbOrdersForType(turn_index, thisPlayerId, OrderType.EconomicHelp).ToString();
        }

        if(EcoHelpOrderCostValue != null)
        {
            EcoHelpOrderCostValue.text = LocalizeManager.formatLocalDevise(StatisticsManager.Instance.orderTreasurySpent(turn_index, thisPlayerId, OrderType.EconomicHelp));
        }

        if (warReportButton != null)
        {
            warReportButton.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIWarReport_Title);
        }

    }
    //--------------------------------------------------//
    // END OF MONOBEHAVIOUR METHODS                     //
    //--------------------------------------------------//
	
	//--------------------------------------------------//
    // CUSTOM METHODS                                   //
    //--------------------------------------------------//

    /// <summary>
    /// Anim for fading in
    /// </summary>
    public void fadeIn()
    {
        // The tween drives the panel alpha that Awake set to 0, with its duration taken from the
        // shared GUI fade-in preference; if the object has no TweenAlpha, nothing happens.
        TweenAlpha anim = gameObject.GetComponent<TweenAlpha>();

        if(anim != null)
        {
            anim.duration = PreferencesManager.guiAppearFadeInDurationTime;
            anim.PlayForward();
        }
    }

    /// <summary>
    /// Anim for fading out
    /// </summary>
    public void fadeOut()
    {
        TweenAlpha anim = gameObject.GetComponent<TweenAlpha>();

        if(anim != null)
        {
            anim.duration = PreferencesManager.guiAppearFadeOutDurationTime;
            // PlayReverse runs the same alpha tween back to transparent, and the completion
            // callback then closes the scene through onClose. Without a TweenAlpha this method
            // neither fades nor closes.
            anim.PlayReverse();
            anim.SetOnFinished(new EventDelegate.Callback(onClose));
        }
    }

    //--------------------------------------------------//
    // EVENTS                                           //
    //--------------------------------------------------//
    public void onWarReport()
    {
        // Uses the same previous-turn index as Start. Every object on the chain must exist and the
        // battle count must be above zero; otherwise the no-war-report alert is shown instead.
        if (GameController.Instance.scenario != null && 
            GameController.Instance.players != null && 
            GameController.Instance.scenario.current != null && 
            GameController.Instance.players.current != null &&
            StatisticsManager.Instance.nbBattle(GameController.Instance.scenario.current.turnCount - 1, GameController.Instance.players.current.id) > 0)
        {
            GameController.Instance.showGUIWarReport();
            SoundManager.Instance.playJingle(PreferencesManager.EVT_WarReportShow);
        }
        else
        {
            // okAlert is the alert's callback and does nothing, so dismissing the alert has no
            // further effect on this panel.
            AlertManager.Instance.alertNoWarReport(new simpleMsBoxEvent(okAlert));
        }
    }


    /// <summary>
    /// Event when the player touch the back button
    /// </summary>
    public void onClose()
    {
        // Reached either directly from the back button or from fadeOut once the reverse tween
        // ends.
        GameController.Instance.closeCurrentScene();
    }

    //--------------------------------------------------//
    // END OF EVENTS                                    //
    //--------------------------------------------------//

    //--------------------------------------------------//
    // END OF CUSTOM METHODS                            //
    //--------------------------------------------------//

    protected void okAlert()
    {
        // nothing to do
    }
}
