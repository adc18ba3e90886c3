/*
 * Shows the parsed tooltip text of the scenario entry on the same object; with no scenario holder
 * or no tooltip text it returns without showing.
 */
using UnityEngine;

[RequireComponent(typeof(ScreenplayEntity))]
public class ScreenplayDescriptionTooltip : TallenorGUITooltip {
	
	public override void OnTooltip (bool show) {
        if (MonoSingleton<GameController>.Instance.scenario == null) {
            return;
        }

        ScreenplayEntity entity = this.GetComponent<ScreenplayEntity>();
        if (entity == null || entity.tooltip == null) {
            return;
        }

        this.text = TextParserUtil.parse(entity.tooltip);

        base.OnTooltip(show);
	}
}
