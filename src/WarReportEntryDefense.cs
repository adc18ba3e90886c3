/*
 * Fills one defense row of the war report from a defended region and its battle statistics.
 * updateReport writes the region and theater names, the defender's victory points, army and navy
 * counts before and after the fights, and the losses, and picks colors and an icon by whether the
 * defender won the last battle. Initial counts come from the first battle round and the defending
 * nation's flag from the last one, with a generic rounded flag when the atlas lacks that nation's
 * sprite.
 */
using UnityEngine;

public class WarReportEntryDefense : MonoBehaviour {
    public UISprite winLose;
    public UISprite pvBackground;
    public UISprite attackedNationFlag;

    public UILabel defenseArmyLost;
    public UILabel defenseNavyLost;
    public UILabel defenseArmyInitial;
    public UILabel defenseNavyInitial;

    public UILabel defensePV;
    public UILabel defendedRegionName;
    public UILabel defendedRegionTheaterName;
    public UIButton background;
    
    void Start() {
    }

    public void updateReport(Region defendedRegion, BattleStats battleStats) {
        
        // A null region or null stats leave the row as it was.
        if(defendedRegion == null || battleStats == null) {
            return;
        }

        if(defendedRegionTheaterName != null) {
            defendedRegionTheaterName.text = MonoSingleton<LocalizeManager>.Instance.underscoresToSpaces(defendedRegion.theater);
        }

        if(defendedRegionName != null) {
            defendedRegionName.text = defendedRegion.name;
        }

        if (defensePV != null) {
            // Uses the gain color when the defender won the last battle and the loss color
            // otherwise.
            defensePV.text   = battleStats.totalDefenderVP().ToString();
            defensePV.color = battleStats.defenderWonLastBattle() ? PreferencesManager.textGainColor : PreferencesManager.textLossColor;
        }

        int firstBattleRound = battleStats.firstBattleRound();

        if (defenseArmyInitial != null) {
            // Shows the start and end counts: 10 armies at the first round with 4 lost over all
            // rounds reads "10 -> 6".
            defenseArmyInitial.text = string.Format("{0} -> {1}", battleStats.initialDefenderUnitForRound(UnitType.Army, firstBattleRound).ToString(), 
                                                                  (battleStats.initialDefenderUnitForRound(UnitType.Army, firstBattleRound) - 
                                                                   battleStats.totalDefenderUnitLost(UnitType.Army)).ToString());
        }

        if (defenseNavyInitial != null) {
            defenseNavyInitial.text = string.Format("{0} -> {1}", battleStats.initialDefenderUnitForRound(UnitType.Navy, firstBattleRound).ToString(), 
                                                                  (battleStats.initialDefenderUnitForRound(UnitType.Navy, firstBattleRound) - 
                                                                  battleStats.totalDefenderUnitLost(UnitType.Navy)).ToString());
        }


        if (defenseArmyLost != null) {
            // "{Dead}" is passed as an argument, not part of the format, so it is printed
            // literally: 4 losses read "({Dead} 4)".
            defenseArmyLost.text = string.Format("({0} {1})", "{Dead}", battleStats.totalDefenderUnitLost(UnitType.Army).ToString());
        }

        if (defenseNavyLost != null) {
            defenseNavyLost.text = string.Format("({0} {1})", "{Dead}", battleStats.totalDefenderUnitLost(UnitType.Navy).ToString());
        }

        if(winLose != null) {
            // The icon sprite is chosen by the outcome and then resized to its pixel size.
            winLose.spriteName = battleStats.defenderWonLastBattle() ? "Acquired" : "Battle";
            winLose.MakePixelPerfect();
        }

        // background must be assigned, since it is set without a null check, unlike the other
        // fields.
        Color backgroundColor       = battleStats.defenderWonLastBattle() ? PreferencesManager.backgoundGainColor : PreferencesManager.backgroundLossColor;
        background.defaultColor     = backgroundColor;
        
        if(pvBackground != null) {
            pvBackground.color = battleStats.defenderWonLastBattle() ? PreferencesManager.backgoundGainColor : PreferencesManager.backgroundLossColor;
        }

        if (attackedNationFlag != null) {
            // The flag is for the nation holding the region at the last battle round; nothing
            // changes when that nation does not resolve.
            Nation defenderNation = battleStats.defenderRegionNationForRound(battleStats.lastBattleRound()).toNation();
            if(defenderNation != null) {
                var sprites                     = attackedNationFlag.atlas.GetListOfSprites();
                var flagName                    = ResourceManager.flagRoundedNameForNation(defenderNation);
                
                // The rounded flag name is only used if the atlas contains it, otherwise the
                // generic rounded flag is shown.
                if (sprites.Contains(flagName)) {
                    attackedNationFlag.spriteName   = flagName;
                } else {
                    attackedNationFlag.spriteName   = "Flag_Random_Rounded";
                }
            }
        }
    }
}
