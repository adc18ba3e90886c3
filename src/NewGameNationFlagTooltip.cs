/*
 * Fills a nation-flag tooltip for the nation at index. The heading is the nation's flag symbol
 * followed by its name. The detail text is the nation's parsed description, used as a format
 * string for the nation's starting figures.
 */
using UnityEngine;

public class NewGameNationFlagTooltip : TallenorGUITooltip {

    public int index = 0;

    /// <summary>
    /// When the nation at index does not exist it returns before base.OnTooltip, so nothing is
    /// shown or updated.
    /// </summary>
    public override void OnTooltip(bool show) {
        if (MonoSingleton<GameController>.Instance.nations != null) {
            Nation nat = MonoSingleton<GameController>.Instance.nations.nationAtIndex(index);
            if (nat == null) {
                return;
            }

            this.text = string.Format("{0} {1}", ResourceManager.fontsymbolFlagNameForNation(nat.id, true), nat.nameM);

            uint nbReg = 0;
            if (MonoSingleton<GameController>.Instance.nations != null) {
                nbReg = MonoSingleton<GameController>.Instance.nations.initialNationRegionCountForNation(nat.id);
            }
 
            string textTooltip = TextParserUtil.parse(string.Format("{0}", nat.description));
           
            // The parsed description supplies the placeholders: {0} starting region count, {1}
            // treasury, {2} and {3} initial army and navy counts, {4} and {5} cost of one army
            // unit and one navy unit.
            this.advText = string.Format((textTooltip), nbReg.ToString(),
                                                         LocalizeManager.formatLocalDevise(nat.treasury), 
                                                         LocalizeManager.formatLocalNumber(nat.army.initialCount),
                                                         LocalizeManager.formatLocalNumber(nat.navy.initialCount),
                                                         LocalizeManager.formatLocalDevise(nat.costForUnitType(UnitType.Army, 1)), 
                                                         LocalizeManager.formatLocalDevise(nat.costForUnitType(UnitType.Navy, 1)));
        }
        else {
            this.text = string.Empty;
            this.advText = string.Empty;
        }

        base.OnTooltip(show);
    }
}
