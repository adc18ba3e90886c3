/*
 * Fills the title and description of the game scene's command and options tooltips with localized
 * strings. Start runs once per component, so each tooltip gets the text of the language current at
 * that moment and is not refreshed later. Each reference is checked for null first, so a scene can
 * wire only some of them. Only the fortification description takes a runtime value; the rest are
 * fixed strings.
 */
using UnityEngine;

public class GameSceneStaticTooltipStrings : MonoBehaviour {

	public TallenorGUITooltip buildCommand;
	public TallenorGUITooltip ecoHelpCommand;
	public TallenorGUITooltip fortifyCommand;
	public TallenorGUITooltip infosCommand;
	public TallenorGUITooltip moveCommand;
	public TallenorGUITooltip spyCommand;
	public TallenorGUITooltip subversionCommand;
	
	public TallenorGUITooltip options;

	// Use this for initialization
	void Start () {
		if(buildCommand != null){
			// text holds the short title and advText the longer description of the same tooltip;
			// every block below follows this pairing.
			buildCommand.text = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_BuildForces, null);
			buildCommand.advText = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_BuildForces_Desc, null);
		}
		
		if(ecoHelpCommand != null){
			ecoHelpCommand.text = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_EconomicHelp, null);
			ecoHelpCommand.advText = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_EconomicHelp_Desc, null);
		}
		
		if(fortifyCommand != null){
			fortifyCommand.text = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_Fortification, null);
			// The localized description is a composite format string and the fortified shots
			// multiplier is passed as argument {0}; a translation that references a higher index
			// would make string.Format throw a FormatException.
			fortifyCommand.advText = string.Format(MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_Fortification_Desc, null), PreferencesManager.fortifiedShotsMultiplier.ToString());
		}
		
		if(infosCommand != null){
			infosCommand.text = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_Infos, null);
			infosCommand.advText = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_Infos_Desc, null);
		}
		
		if(moveCommand != null){
			moveCommand.text = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_MoveForces, null);
			moveCommand.advText = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_MoveForces_Desc, null);
		}
		
		if(spyCommand != null){
			spyCommand.text = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_Spy, null);
			spyCommand.advText = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_Spy_Desc, null);
		}
		
		if(subversionCommand != null){
			subversionCommand.text = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_Subversion, null);
			subversionCommand.advText = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_Subversion_Desc, null);
		}
		
		
		if(options != null){
			options.text = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_OptionButton_Name, null);
			options.advText = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GameScene_TT_OptionButton_Desc, null);
		}
	}
}
