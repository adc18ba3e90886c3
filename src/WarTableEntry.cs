/*
 * Fills one war table row for a nation: flag, name, victory points, a lead marker, and a row of
 * flag slots for its major enemies, each with the year war was declared. Enemies that are invalid,
 * unresolved or minor are skipped, enemies beyond the slot count are dropped, and leftover slots
 * are hidden.
 */
using UnityEngine;

public class WarTableEntry : MonoBehaviour {
    public UISprite nationFlag;
    public UISprite nationVsFlagBg;
    public UISprite[] nationVsFlag;
    public UILabel[] nationVsDeclarationOfWarYearLabels;
    public UISprite leadSprite;
    public UILabel pvLabel;
    public UILabel nationLabel;

    void Start() {
    }

    /// <summary>
    /// hasLead defaults to false, so the lead sprite is hidden unless the caller passes true.
    /// </summary>
    public void setNation(Nation nation, bool hasLead = false) {
        if (nation == null) {
            return;
        }

        if(nationFlag != null) {
            nationFlag.spriteName = ResourceManager.flagNameForNation(nation) + "_Normal";
        }

        if(nationLabel != null) {
            nationLabel.text = nation.nameM;
        }

        if(pvLabel != null) {
            pvLabel.text = nation.pvScore.ToString();
        }

        if(leadSprite != null) {
            leadSprite.enabled = hasLead;
        }

        // Without an enemy list, or without the slot array checked below, the method returns
        // before touching the slots, leaving them as they were.
        NationId[] enemiesIds = nation.nationsInRelationWith(NationRelationType.Enemy);
        if(enemiesIds == null) {
            return;
        }
        var enemiesIdsSize     = enemiesIds.Length;
     
        if(nationVsFlag == null) {
            return;
        }
      
        int i;
        // i walks the enemy ids and j is the next free slot, advancing only for enemies that are
        // shown.
        int j = 0;
        for(i = 0; i < enemiesIdsSize; i++) {
            if(enemiesIds[i].valid() == false || enemiesIds[i].toNation() == null || enemiesIds[i].toNation().isMinor ) {
                continue;
            }
          

            // Major enemies beyond the nationVsFlag slots are not shown.
            if(j >= nationVsFlag.Length) {
                break;
            }
            nationVsFlag[j].gameObject.SetActive(true);
            // The year labels are indexed with the same j, so that array needs at least as many
            // entries as nationVsFlag.
            nationVsDeclarationOfWarYearLabels[j].gameObject.SetActive(true);
            nationVsFlag[j].spriteName = ResourceManager.flagNameForNation(enemiesIds[i].toNation()) + "_Normal";
            int declarationOfWarTurn = nation.relationTurnWithNation(enemiesIds[i]);
            declarationOfWarTurn = MonoSingleton<GameController>.Instance.scenario.turn2Year(declarationOfWarTurn);
            // The relation turn is converted to a year first; a year of 0 leaves the label empty.
            nationVsDeclarationOfWarYearLabels[j].text = declarationOfWarTurn == 0 ? string.Empty : declarationOfWarTurn.ToString();

           
            j = j + 1;
        }

     
        // Hides the unused slots: 2 major enemies with 4 slots leaves slots 2 and 3 hidden.
        for(; j < nationVsFlag.Length; j++) {
            nationVsFlag[j].gameObject.SetActive(false);
            nationVsDeclarationOfWarYearLabels[j].gameObject.SetActive(false);
        }
    }
}
