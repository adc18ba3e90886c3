/*
 * Builds the windows for orders given over the game scene. Each builder follows the same steps:
 * Root makes the scene root with NGUI's root and camera, a panel is added, and then the window's
 * script is attached. Next, every label, sprite and slider the script updates is built as a named
 * child and stored in one of the script's fields. Validate and Help are wired to the script's
 * handlers, Close to its fadeOut, and Done finishes the root. Scenes.Load reaches each builder
 * through sBuilders by the scene's name.
 */
using UnityEngine;

/// <summary>
/// The order windows over the game scene (move forces, spy, fortify, economic help, subversion):
/// each with its script, the widgets it fills and its named buttons (Validate, Help, Close and
/// the sliders).
/// </summary>
static partial class Scenes
{
	static GameObject MoveForces()
	{
		GameObject root = Root(SceneUtil.guiMoveForces);
		Build.Panel(root);
		// The script goes on before its widgets, because every Build call below stores its result
		// in a field of gui or binds one of gui's handlers.
		GUIMoveForces gui = root.AddComponent<GUIMoveForces>();
		gui.regionOriginNameValue = Build.Label(root, "OriginName");
		gui.regionOriginTheaterValue = Build.Label(root, "OriginTheater");
		gui.regionOriginNationFlag = Build.Sprite(root, "OriginFlag");
		gui.regionDestinationNameValue = Build.Label(root, "DestinationName");
		gui.regionDestinationTheaterValue = Build.Label(root, "DestinationTheater");
		gui.regionDestinationNationFlag = Build.Sprite(root, "DestinationFlag");
		gui.armyStrenghtValue = Build.Label(root, "ArmyStrength");
		gui.navyStrenghtValue = Build.Label(root, "NavyStrength");
		gui.armySliderValue = Build.Label(root, "ArmyToMove");
		gui.navySliderValue = Build.Label(root, "NavyToMove");
		gui.hintValue = Build.Label(root, "Hint");
		// Both sliders start at 0. The child's name is what the input's slide command looks up, so
		// "slide ArmySlider 0.5" sets this slider, and onArmySliderValueChange hears the change.
		gui.armySlider = Build.Slider(root, "ArmySlider", 0f, gui.onArmySliderValueChange);
		gui.navySlider = Build.Slider(root, "NavySlider", 0f, gui.onNavySliderValueChange);
		// Every window names its button "Validate". A "click Validate" line reaches the active one
		// built last, which is the window in front.
		Build.Button(root, "Validate", gui.onValidate);
		Build.Button(root, "Help", gui.onShowHelpAlert).gameObject.AddComponent<HelpButtonGUITooltip>();
		// Close calls the window script's fadeOut, while the menus' CloseButton uses an
		// ApplySceneButton.
		CloseWindowButton(root, gui.fadeOut);
		// Done is last, so SceneCommon is added only after the script and all its widgets exist.
		return Done(root);
	}

	static GameObject Spy()
	{
		GameObject root = Root(SceneUtil.guiSpy);
		Build.Panel(root);
		GUISpy gui = root.AddComponent<GUISpy>();
		gui.regionNameValue = Build.Label(root, "RegionName");
		gui.regionTheaterValue = Build.Label(root, "RegionTheater");
		gui.regionNationFlag = Build.Sprite(root, "RegionNationFlag");
		gui.playerTreasury = Build.Label(root, "TreasuryTitle");
		gui.playerTreasuryValue = Build.Label(root, "Treasury");
		gui.spyCost = Build.Label(root, "CostTitle");
		gui.spyCostValue = Build.Label(root, "Cost");
		// The label is built under the button, so the text the script writes sits on the button
		// itself. ShowLabels prints it as [Validate/Label], since the scene root's name is left
		// out of the path.
		gui.pressToSpy = Build.Label(Build.Button(root, "Validate", gui.onValidate), "Label");
		Build.Button(root, "Help", gui.onShowHelpAlert).gameObject.AddComponent<HelpButtonGUITooltip>();
		CloseWindowButton(root, gui.fadeOut);
		return Done(root);
	}

	static GameObject Fortify()
	{
		GameObject root = Root(SceneUtil.guiFortify);
		Build.Panel(root);
		GUIFortify gui = root.AddComponent<GUIFortify>();
		gui.regionNameValue = Build.Label(root, "RegionName");
		gui.regionTheaterValue = Build.Label(root, "RegionTheater");
		gui.regionNationFlag = Build.Sprite(root, "RegionNationFlag");
		gui.playerTreasury = Build.Label(root, "TreasuryTitle");
		gui.playerTreasuryValue = Build.Label(root, "Treasury");
		gui.fortifyCost = Build.Label(root, "CostTitle");
		gui.fortifyCostValue = Build.Label(root, "Cost");
		gui.pressToFortify = Build.Label(Build.Button(root, "Validate", gui.onValidate), "Label");
		Build.Button(root, "Help", gui.onShowHelpAlert).gameObject.AddComponent<HelpButtonGUITooltip>();
		CloseWindowButton(root, gui.fadeOut);
		return Done(root);
	}

	static GameObject EconomicHelp()
	{
		GameObject root = Root(SceneUtil.guiEconomicHelp);
		Build.Panel(root);
		GUIEconomicHelp gui = root.AddComponent<GUIEconomicHelp>();
		gui.regionNameValue = Build.Label(root, "RegionName");
		gui.regionTheaterValue = Build.Label(root, "RegionTheater");
		gui.regionNationFlag = Build.Sprite(root, "RegionNationFlag");
		gui.playerTreasury = Build.Label(root, "TreasuryTitle");
		gui.playerTreasuryValue = Build.Label(root, "Treasury");
		gui.amountToSpend = Build.Label(root, "AmountTitle");
		gui.amountSliderValue = Build.Label(root, "Amount");
		gui.peaceAmount = Build.Label(root, "PeaceAmountTitle");
		gui.peaceAmountValue = Build.Label(root, "PeaceAmount");
		gui.amountSlider = Build.Slider(root, "AmountSlider", 0f, gui.onAmountSliderValueChange);
		// Here the Validate button's label is not handed to the script, unlike in Spy, Fortify and
		// Subversion.
		Build.Button(root, "Validate", gui.onValidate);
		Build.Button(root, "Help", gui.onShowHelpAlert).gameObject.AddComponent<HelpButtonGUITooltip>();
		CloseWindowButton(root, gui.fadeOut);
		return Done(root);
	}

	static GameObject Subversion()
	{
		GameObject root = Root(SceneUtil.guiSubversion);
		Build.Panel(root);
		GUISubversion gui = root.AddComponent<GUISubversion>();
		gui.regionNameValue = Build.Label(root, "RegionName");
		gui.regionTheaterValue = Build.Label(root, "RegionTheater");
		gui.regionNationFlag = Build.Sprite(root, "RegionNationFlag");
		gui.playerTreasury = Build.Label(root, "TreasuryTitle");
		gui.playerTreasuryValue = Build.Label(root, "Treasury");
		gui.subversionDesc = Build.Label(root, "Description");
		gui.subversionTips = Build.Label(root, "Tips");
		gui.amountSliderValue = Build.Label(root, "Amount");
		gui.resultValue = Build.Label(root, "Result");
		// Subversion keeps both a slider for the amount and the Validate button's label, whose
		// text the script sets in pressToSubvert.
		gui.amountSlider = Build.Slider(root, "AmountSlider", 0f, gui.onAmountSliderValueChange);
		gui.pressToSubvert = Build.Label(Build.Button(root, "Validate", gui.onValidate), "Label");
		Build.Button(root, "Help", gui.onShowHelpAlert).gameObject.AddComponent<HelpButtonGUITooltip>();
		CloseWindowButton(root, gui.fadeOut);
		return Done(root);
	}
}
