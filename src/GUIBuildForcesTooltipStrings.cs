/*
 * Fills the build-forces panel's tooltips at start with localized text, skipping each tooltip that
 * is not assigned. Army and navy entries share the same format strings and differ only in the unit
 * name inserted into them.
 */
using UnityEngine;

public class GUIBuildForcesTooltipStrings : MonoBehaviour {
    public TallenorGUITooltip commandIcon;
    public TallenorGUITooltip buildForcesButton;
    public TallenorGUITooltip armyStrenghtCurrentValue;
    public TallenorGUITooltip armyCost;
    public TallenorGUITooltip armyToBuild;
    public TallenorGUITooltip navyStrenghtCurrentValue;
    public TallenorGUITooltip navyCost;
    public TallenorGUITooltip navyToBuild;
        
         
	void Start () {
        if(commandIcon != null) {
            commandIcon.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_BuildForces);
            // The command icon also gets a longer description as its advanced text.
            commandIcon.advText = LocalizeManager.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_BuildForces_Desc);
        }

        if(buildForcesButton != null) {
            // The press-to-action format string receives the command name as its {0} argument.
            buildForcesButton.text = string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.GeneralStrings_PressToAction), LocalizeManager.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_BuildForces));
        }

        if(armyStrenghtCurrentValue != null) {
            // Current-strength tooltips insert the plural unit name, while the cost and to-build
            // tooltips below insert the singular form.
            armyStrenghtCurrentValue.text = string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIBuildForces_TT_UnitStrenghtCurrentValue), LocalizeManager.Instance.strFor(LocalizedStrCode.GeneralStrings_UnitArmyMultiple));
        }

        if(armyCost != null) {
            armyCost.text = string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIBuildForces_TT_UnitCost), LocalizeManager.Instance.strFor(LocalizedStrCode.GeneralStrings_UnitArmySingle));
        }

        if(armyToBuild != null) {
            armyToBuild.text = string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIBuildForces_TT_UnitToBuildCount), LocalizeManager.Instance.strFor(LocalizedStrCode.GeneralStrings_UnitArmySingle)); 
        }

        if (navyStrenghtCurrentValue != null) {
            navyStrenghtCurrentValue.text = string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIBuildForces_TT_UnitStrenghtCurrentValue), LocalizeManager.Instance.strFor(LocalizedStrCode.GeneralStrings_UnitNavyMultiple));
        }

        if (navyCost != null) {
            navyCost.text = string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIBuildForces_TT_UnitCost), LocalizeManager.Instance.strFor(LocalizedStrCode.GeneralStrings_UnitNavySingle));
        }

        if (navyToBuild != null) {
            navyToBuild.text = string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIBuildForces_TT_UnitToBuildCount), LocalizeManager.Instance.strFor(LocalizedStrCode.GeneralStrings_UnitNavySingle)); 
        }
        
     
    }	
}
