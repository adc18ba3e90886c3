/*
 * Shows a localized "click to close" tooltip, refreshing its text on every show or hide.
 */
using UnityEngine;

public class CloseGUITooltip : TallenorGUITooltip
{
	public override void OnTooltip(bool show)
	{
		text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIInfoBox_ClicToClose);

		// Actual tooltip showing
		base.OnTooltip(show);
		UITooltip.Show(show ? text : null);
	}
}
