/*
 * Builds a "click to show" rules tooltip from the string code held by a ShowRulesButton on the
 * same object. Awake prepares the text once; the component disables itself when that button or its
 * code is missing, and OnTooltip then does nothing.
 */
using System;
using UnityEngine;

public class RulesGUIButtonTooltip : TallenorGUITooltip {

	private ShowRulesButton showRulesButton;
	private string wantedLocalizedStringCode = string.Empty;

	void Awake()
	{
		PrepareStrings();
	}

	public void PrepareStrings()
	{
		this.showRulesButton = GetComponent<ShowRulesButton>();
		if(showRulesButton == null)
		{
            enabled = false;
            return;
		}

		// Get the LC code for wanted localized string
		this.wantedLocalizedStringCode = showRulesButton.wantedLocalizedStringCode;
		// A code that is not a LocalizedStrCode name makes Enum.Parse below throw
		// ArgumentException out of PrepareStrings.
		if(wantedLocalizedStringCode == string.Empty)
		{
            enabled = false;
            return;
		}

		// Convert it into an LC enum
		LocalizedStrCode wantedCode = (LocalizedStrCode) Enum.Parse(typeof(LocalizedStrCode), wantedLocalizedStringCode);

		// Actual localization
		text = string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.Rules_TT_ClickToShow), 
		                     wantedCode.ToString() != string.Empty ? LocalizeManager.firstCharToUpper(LocalizeManager.Instance.strFor(wantedCode)) : string.Empty);
	}

	public override void OnTooltip(bool show)
	{		
		// Returns when no code was found, so no tooltip is shown for that button.
		if(string.IsNullOrEmpty(this.wantedLocalizedStringCode))
		{
            return;
		}

		try
		{
            // Actual tooltip showing
            base.OnTooltip(show);
		}
		catch(ArgumentException exc)
		{
            // An ArgumentException from the base tooltip is logged with the code instead of
            // propagating.
            Debugger.LogWarning("localizedStringCode:" + this.wantedLocalizedStringCode + " not found, ArgumentException:" + exc.ToString());
		}
	}
}
