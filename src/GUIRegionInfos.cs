/*
 * Shows the currently selected region in an info panel that is built once in Start. For a region
 * the player owns, it shows the real score, income and unit counts. For other regions, income and
 * unit counts come from the player's spy data, each paired with a rate widget showing the
 * estimate's accuracy; without spy data, a hidden-information string is shown. Sprites and labels
 * for port, supply centre, fort, terrain, economic help and full theatre follow the region's
 * flags. Awake hides the panel and may show the help alert once per profile, and fadeOut closes
 * the scene when its tween ends.
 */
using UnityEngine;

public class GUIRegionInfos : MonoBehaviour {
    /// <summary>
    /// Every bound widget is optional; Start skips any left unassigned.
    /// </summary>
    public UILabel              regionName;
    public UILabel              regionPV;
    public UILabel              regionIncome;
    public UILabel              regionTheater;
    public UILabel              regionUnitsArmy;
    public UILabel              regionUnitsNavy;
    public UILabel              regionEconomicRank;
    public UILabel              regionMilitaryRank;
    public UILabel              regionPortLabel;
    public UILabel              regionSupplyCenterDefenseLabel;
    public UILabel              regionSupplyCenterIncomeLabel;
    public UILabel              regionFortifiedLabel;
    public UILabel              regionLandTypeLabel;
    public UILabel              regionEcoHelpedCashAmountLabel;
    public UILabel              regionEcoHelpedUnitAmountLabel;
    public UILabel              regionTheaterBonusLabel;
    public UISprite             regionSupplyCenterDefense;
    public UISprite             regionSupplyCenterIncome;
    public UISprite             regionPort;
    public UISprite             regionCity;
    public UISprite             regionFortified;
    public UISprite             regionNationFlag;
    public UISprite             regionLandTypeSprite;
    public UISprite             regionEcoHelpedCashAmountSprite;
    public UISprite             regionEcoHelpedUnitAmountSprite;
    public UISprite             regionTheaterBonusSprite;
    /// <summary>
    /// Rate widgets for spied values. Start hides all three and shows one only when spy data fills
    /// its matching label.
    /// </summary>
    public TallenorRate             incomeSpyRate;
    public TallenorRate             armySpyRate;
    public TallenorRate             navySpyRate;

    //--------------------------------------------------//
    // MONOBEHAVIOUR METHODS                            //
    //--------------------------------------------------//

    private void Awake()
    {
        // The panel starts transparent and becomes visible only through the tween started in
        // fadeIn.
        UIPanel panel = gameObject.GetComponent<UIPanel>();

        if(panel != null)
        {
            panel.alpha = 0.0f;
        }

        // The help alert is tested only when a user profile exists, because testAutoShowHelpAlert
        // reads the profile's flags directly.
        if(GameController.Instance.userProfile != null)
        {
            testAutoShowHelpAlert();
        }
    }

    private void Start()
    {
        // Number of accuracy levels, used both to compute a spy accuracy and to draw the rate
        // widget.
        const int nbMaxTopNumRange = 3;

        bool isRegionPlayer = false;
        SpyData spydata = null;

        fadeIn();

        // With no region registry or no selected region, Start returns right after fadeIn, leaving
        // every widget as it was set in the scene.
        if(GameController.Instance.regions == null ||
            GameController.Instance.regions.currentSelected == null)
        {
            return;
        }

        Region region = GameController.Instance.regions.currentSelected;

        if(region == null)
        {
            return;
        }

        // Rates are hidden first so that a widget is shown only by the branch that fills its label
        // from spy data.
        if(incomeSpyRate != null)
        {
            incomeSpyRate.show(false);
        }
        if(armySpyRate != null)
        {
            armySpyRate.show(false);
        }
        if(navySpyRate != null)
        {
            navySpyRate.show(false);
        }

        if(GameController.Instance.players != null && GameController.Instance.players.current != null)
        {
            // Ownership is decided by comparing the player's nationId with the region's. Without a
            // current player, the region is treated as foreign and has no spy data.
            isRegionPlayer = (GameController.Instance.players.current.nationId == region.nationId);

            // get spy data if region is not player's
            if(!isRegionPlayer)
            {
                // If no spy data is returned, each spied label goes to its hidden-information
                // branch.
                spydata = GameController.Instance.players.current.spyDataForRegionId(region.id);
            }
        }

        if(region == null)
        {
            return;
        }

        if(regionName != null)
        {
            regionName.text = region.name;
        }

        // The flag sprite is named after the owning nation plus a "_Normal" suffix, and it is set
        // only for a region with a valid nation and a sprite whose atlas has a non-empty name.
        if(regionNationFlag != null && region.nationId.valid() && regionNationFlag.atlas.name != string.Empty)
        {
            regionNationFlag.spriteName = ResourceManager.flagNameForNation(region.nationId.toNation()) + "_Normal";
        }

        if(regionEconomicRank != null)
        {
            regionEconomicRank.text = readableRank(region.economicRank);
        }

        if(regionMilitaryRank != null)
        {
            regionMilitaryRank.text = readableRank(region.militaryRank);
        }

        if(regionPV != null)
        {
            // A region's score is shown only to its owner; spy data holds no score, so foreign
            // regions always get the hidden string here.
            if(isRegionPlayer) {
                regionPV.text = LocalizeManager.formatLocalNumber(region.pvValue);
            } else
            {
                regionPV.text = PreferencesManager.stringHiddenRegionInformation;
            }
        }

        if(regionIncome != null)
        {
            if(isRegionPlayer)
            {
                regionIncome.text = LocalizeManager.formatLocalDevise(region.income);
            }
            else if(!isRegionPlayer && spydata != null)
            {
                // Shows the spied estimate, not the region's real income.
                regionIncome.text = LocalizeManager.formatLocalDevise(spydata.economicValue);

                if(incomeSpyRate != null)
                {
                    // The coefficient is scaled by 100 to a percentage and placed within the
                    // configured income approximation range; see accuracySpyLevel for how a lower
                    // percentage gives a higher level.
                    int accuracy = accuracySpyLevel((spydata.economicApproxCoef * 100.0f), PreferencesManager.spyApproxPercentIncomeValueMin, PreferencesManager.spyApproxPercentIncomeValueMax, nbMaxTopNumRange);

                    incomeSpyRate.show(true);
                    incomeSpyRate.setRate(accuracy, nbMaxTopNumRange);
                }
            }
            else
            {
                regionIncome.text = PreferencesManager.stringHiddenRegionInformation;
            }
        }

        if(regionTheater != null)
        {

            regionTheater.text = LocalizeManager.Instance.underscoresToSpaces(region.theater);

        }

        if(regionUnitsArmy != null)
        {
            if(isRegionPlayer)
            {
                // The owner's count comes from the unit stationed in the region, and an invalid
                // unit id shows 0.
                UnitId idunit = region.unitIdForType(UnitType.Army);

                regionUnitsArmy.text = LocalizeManager.formatLocalNumber(idunit.valid() ? idunit.toUnit().unitCount() : 0);
            }
            else if(!isRegionPlayer && spydata != null)
            {
                // Spy data holds armyCount, which is converted with Army.unitCountForLifePoints
                // before display, whereas the owner's count above uses unitCount().
                regionUnitsArmy.text = LocalizeManager.formatLocalNumber(Army.unitCountForLifePoints(spydata.armyCount));

                if(armySpyRate != null)
                {
                    int accuracy = accuracySpyLevel((spydata.armyApproxCoef*100.0f), PreferencesManager.spyApproxPercentArmyCountMin, PreferencesManager.spyApproxPercentArmyCountMax, nbMaxTopNumRange);

                    armySpyRate.show(true);
                    armySpyRate.setRate(accuracy, nbMaxTopNumRange);
                }
            }
            else
            {
                regionUnitsArmy.text = PreferencesManager.stringHiddenRegionInformation;
            }
        }

        if(regionUnitsNavy != null)
        {
            if(isRegionPlayer)
            {
                UnitId idunit = region.unitIdForType(UnitType.Navy);

                regionUnitsNavy.text = LocalizeManager.formatLocalNumber(idunit.valid() ? idunit.toUnit().unitCount() : 0);
            }
            else if(!isRegionPlayer && spydata != null)
            {
                // Same as the army case, using Navy's conversion and the navy approximation range.
                regionUnitsNavy.text = LocalizeManager.formatLocalNumber(Navy.unitCountForLifePoints(spydata.navyCount));

                if(navySpyRate != null)
                {
                    int accuracy = accuracySpyLevel((spydata.navyApproxCoef*100.0f), PreferencesManager.spyApproxPercentNavyCountMin, PreferencesManager.spyApproxPercentNavyCountMax, nbMaxTopNumRange);

                    navySpyRate.show(true);
                    navySpyRate.setRate(accuracy, nbMaxTopNumRange);
                }
            }
            else
            {
                regionUnitsNavy.text = PreferencesManager.stringHiddenRegionInformation;
            }
        }

        if(regionPort != null)
        {
            regionPort.enabled = region.port;
        }

        if(regionPortLabel != null)
        {
            regionPortLabel.enabled = region.port;
            // The port label keeps a fixed localized text, and only its visibility follows
            // region.port.
            regionPortLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIRegionInfos_TT_PortPresence);          
        }

        if(regionSupplyCenterIncome != null)
        {
            regionSupplyCenterIncome.enabled = region.supplyCenter;
        }

        if(regionSupplyCenterIncomeLabel != null)
        {
            regionSupplyCenterIncomeLabel.enabled = region.supplyCenter;
            // Both supply centre labels get their text for every region, and only their enabled
            // flag depends on region.supplyCenter. The income bonus is formatted as money, and the
            // combat multiplier with its own ToString.
            regionSupplyCenterIncomeLabel.text = string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIRegionInfos_SupplyCenterEconomicModifier_Value), LocalizeManager.formatLocalDevise(PreferencesManager.supplyCenterIncomeBonus));
        }

        if(regionSupplyCenterDefense != null)
        {
            regionSupplyCenterDefense.enabled = region.supplyCenter;
        }

        if(regionSupplyCenterDefenseLabel != null)
        {
            regionSupplyCenterDefenseLabel.text = string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIRegionInfos_SupplyCenterCombatModifier_Value), PreferencesManager.supplyCenterShotsMultiplier.ToString());
            regionSupplyCenterDefenseLabel.enabled = region.supplyCenter;
        }

        if(regionFortified != null)
        {
            regionFortified.enabled = region.fortified;
        }

        if(regionFortifiedLabel != null)
        {
            regionFortifiedLabel.text = string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIRegionInfos_FortCombatModifier_Value), PreferencesManager.fortifiedShotsMultiplier.ToString());
            regionFortifiedLabel.enabled = region.fortified;
        }

        if(regionLandTypeSprite != null && regionLandTypeSprite.atlas.name != string.Empty)
        {
            regionLandTypeSprite.spriteName = region.landType.ToString();
        }

        if(regionLandTypeLabel != null)
        {
            string terrainName = LocalizeManager.Instance.regionLandType2LocalizedStr(region.landType);   
            int attackmodifier = 0;

            // Terrain combat modifier by land type: Plain 0, Forest 1, Mountain 2, Desert 3,
            // Jungle 4, and any other land type stays 0. The modifier and the localized terrain
            // name fill the format string.
            if (region.landType == RegionLandType.Plain)
            {
                attackmodifier += 0;
            }
            else if (region.landType == RegionLandType.Forest)
            {
                attackmodifier += 1;
            }
            else if (region.landType == RegionLandType.Mountain)
            {
                attackmodifier += 2;
            }
            else if (region.landType == RegionLandType.Desert)
            {
                attackmodifier += 3;
            }
            else if (region.landType == RegionLandType.Jungle)
            {
                attackmodifier += 4;
            }

            regionLandTypeLabel.text = string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIRegionInfos_TerrainCombatModifier_Value), terrainName, attackmodifier);
        }

        // Eco-help is read only when a current scenario and a current player are set; otherwise
        // the region counts as not helped.
        bool ecoHelped = GameController.Instance.scenario != null && GameController.Instance.scenario.current != null &&
            GameController.Instance.players != null && GameController.Instance.players.current != null &&
            StatisticsManager.Instance.ecoHelped(GameController.Instance.scenario.current.turnCount, GameController.Instance.players.current.id, region.id);

        // Amounts are read for the current turnCount as it stands, and their texts are written
        // only when the region is helped; otherwise the labels are just disabled below.
        if(ecoHelped)
        {
            if (regionEcoHelpedCashAmountLabel != null)
            {
                regionEcoHelpedCashAmountLabel.text = string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIRegionInfos_EconomicHelpCashAmount), LocalizeManager.formatLocalDevise(StatisticsManager.Instance.totalRegionEconomicHelpCashAmount(GameController.Instance.scenario.current.turnCount, GameController.Instance.players.current.id, region)));
            }

            if (regionEcoHelpedUnitAmountLabel != null)
            {
                regionEcoHelpedUnitAmountLabel.text = string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIRegionInfos_EconomicHelpUnitAmount), LocalizeManager.formatLocalNumber(StatisticsManager.Instance.totalRegionEconomicHelpUnitAmount(GameController.Instance.scenario.current.turnCount, GameController.Instance.players.current.id, region)));
            }
        }

        if(regionEcoHelpedCashAmountSprite != null)
        {
            regionEcoHelpedCashAmountSprite.enabled = ecoHelped;
        }

        if (regionEcoHelpedCashAmountLabel != null)
        {
            regionEcoHelpedCashAmountLabel.enabled = ecoHelped;
        }

        if(regionEcoHelpedUnitAmountSprite != null)
        {
            // The unit amount is shown only when the region's nation is minor, although its label
            // text is written for any helped region.
            regionEcoHelpedUnitAmountSprite.enabled = ecoHelped && isMinorRegion(region.id);
        }

        if(regionEcoHelpedUnitAmountLabel != null)
        {
            regionEcoHelpedUnitAmountLabel.enabled = ecoHelped && isMinorRegion(region.id);
        }

        // test theater bonus
        bool theaterFull = isRegionPlayer && GameController.Instance.regions.theaterFullForRegion(region.id);

        if(regionTheaterBonusLabel != null) {

            if(theaterFull) {
                // Bonus text is written only when the theatre is full; otherwise the label is just
                // disabled and keeps its previous text.
                regionTheaterBonusLabel.text = string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIRegionInfos_TheaterBonus_Value), LocalizeManager.formatLocalDevise(PreferencesManager.theaterFullIncomeBonus));
            }

            regionTheaterBonusLabel.enabled = theaterFull;   
        }

        if(regionTheaterBonusSprite != null) {
            regionTheaterBonusSprite.enabled = theaterFull;
        }
    }
    //--------------------------------------------------//
    // END OF MONOBEHAVIOUR METHODS                     //
    //--------------------------------------------------//

    //--------------------------------------------------//
    // CUSTOM METHODS                                   //
    //--------------------------------------------------//
    
    /// <summary>
    /// Find a string associated with the region land type
    /// </summary>
    /// <param name="type">RegionLandType</param>
    protected string landType2LocalizedStrCode(RegionLandType type)
    {
        // Returns the enum member's name; rank2LocalizedStrCode below does the same for ranks.
        return type.ToString();
    }

    /// <summary>
    /// Find a string associated with the region rank
    /// </summary>
    /// <param name="type">RegionRankType</param>
    protected string rank2LocalizedStrCode(RegionRankType type)
    {
        return type.ToString();
    }

    /// <summary>
    /// return a visual accuracy of a rate from discret range
    /// </summary>
    protected int accuracySpyLevel(float approx, int rangeMin, int rangeMax, int nbDesiredLevels)
    {
        // Maps a percentage into one of nbDesiredLevels levels, where a value near the bottom of
        // the range gives the highest level. Zero levels yield 0.
        if(nbDesiredLevels == 0)
        {
            return 0;
        }

        int lowerBound = Mathf.Min(rangeMin, rangeMax);
        // The bounds are put in order, so a range given as (40, 10) behaves like (10, 40).
        int upperBound = (lowerBound == rangeMin) ? rangeMax : rangeMin;

        // Example with range 10 to 40 and 3 levels: the step is 10 and the thresholds are 20, 30
        // and 40, so approx 15 returns 3, 25 returns 2 and 35 returns 1.
        float eachStep = ((float)upperBound - (float)lowerBound)/(float)nbDesiredLevels;

        for(int i = 1; i <= nbDesiredLevels; ++i)
        {
            if((float)(lowerBound + (eachStep * i)) > approx )
            {
                return (nbDesiredLevels + 1 - i);
            }
        }

        // Values at or above the upper bound, such as 45 in that example, also return the lowest
        // level, 1.
        return 1;
    }

    /// <summary>
    /// translate "RANK_A" -> "A"
    /// </summary>
    protected string readableRank(RegionRankType rank)
    {
        // Ranks map to "0", "A", "B", "C" and "D"; any other value returns an empty string.
        if(rank == RegionRankType.Rank_0)
        {
            return "0";
        } else if(rank == RegionRankType.Rank_A)
        {
            return "A";
        } else if(rank == RegionRankType.Rank_B)
        {
            return "B";
        } else if(rank == RegionRankType.Rank_C)
        {
            return "C";
        } else if(rank == RegionRankType.Rank_D)
        {
            return "D";
        }

        return string.Empty;
    }

    /// <summary>
    /// Anim for fading in
    /// </summary>
    public void fadeIn()
    {
        // Raises the alpha that Awake set to 0, with the shared fade-in duration; without a
        // TweenAlpha the panel stays hidden.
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
            anim.PlayReverse();
            // After the reverse tween finishes, onClose closes the scene; without a TweenAlpha
            // this method does nothing.
            anim.SetOnFinished(new EventDelegate.Callback(onClose));
        }
    }

    //--------------------------------------------------//
    // EVENTS                                           //
    //--------------------------------------------------//

    /// <summary>
    /// Event when the player touch the back button
    /// </summary>
    public void onClose()
    {
        // Reached from the back button or from the end of fadeOut.
        GameController.Instance.closeCurrentScene();
    }

    //--------------------------------------------------//
    // END OF EVENTS                                    //
    //--------------------------------------------------//
    
    //--------------------------------------------------//
    // END OF CUSTOM METHODS                            //
    //--------------------------------------------------//
    
    //--------------------------------------------------//
    // GETTERS/SETTERS                                  //
    //--------------------------------------------------//
    static public bool isMinorRegion(RegionId regionId)
    {
        // Returns false at each failed step (null id, no region, or a null or invalid nation id);
        // otherwise it returns the owning nation's isMinor flag.
        if(regionId == null)
        {
            return false;
        }

        Region region = regionId.toRegion();

        if(region == null)
        {
            return false;
        }

        NationId nationId = region.nationId;

        if(nationId == null || !nationId.valid())
        {
            return false;
        }

        return nationId.toNation().isMinor;
    }

    //--------------------------------------------------//
    // END OF GETTERS/SETTERS                           //
    //--------------------------------------------------//

    private void testAutoShowHelpAlert()
    {
        // Shows the region help alert automatically at most once: both the tutorial setting and
        // the per-alert flag must be set, and the flag is cleared right after showing.
        if(GameController.Instance.userProfile.showTutorial && GameController.Instance.userProfile.showRegionInfosHelpAlert)
        {
            showHelpAlert();
            GameController.Instance.userProfile.showRegionInfosHelpAlert = false;
        }

    }

    /// <summary>
    /// Button handler that shows the help alert regardless of the profile flags and leaves those
    /// flags unchanged.
    /// </summary>
    public void onShowHelpAlert()
    {
        showHelpAlert();

    }

    protected void showHelpAlert()
    {
        // The title is the uppercased command-infos string, and the alert is of INFO type with
        // null passed for the remaining three arguments.
        GameController.Instance.showAlert(LocalizeManager.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_Infos).ToUpper(), LocalizeManager.Instance.strFor(LocalizedStrCode.GUIRegionInfos_HelpAlert), MsBoxType.INFO, null, null, null);
    }
}
