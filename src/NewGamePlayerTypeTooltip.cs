/*
 * Shows what a player's type button means, reading the player index from the PlayerSelectionWidget
 * on the parent object.
 */
using UnityEngine;

public class NewGamePlayerTypeTooltip : TallenorGUITooltip {

    public override void OnTooltip(bool show) {
        // The widget must sit on the direct parent; without it the method returns before
        // base.OnTooltip.
        PlayerSelectionWidget widget = this.transform.parent.GetComponent<PlayerSelectionWidget>();
        if (widget == null) {
            return;
        }

        Player player = MonoSingleton<GameController>.Instance.players.playerAtIndex(widget.playerIndex);
        if (player == null) {
            return;
        }

        // Computer, Human and Disabled each map to a string; any other type keeps the previous
        // text.
        if (player.playerType == PlayerType.Computer) {
            this.text = string.Format("{0}", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_TT_TypeOfPlayer_AI));
        }
        else if (player.playerType == PlayerType.Human) {
            this.text = string.Format("{0}", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_TT_TypeOfPlayer_Human));
        }
        else if (player.playerType == PlayerType.Disabled) {
            this.text = string.Format("{0}", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_TT_TypeOfPlayer_Inactive));
        }

        base.OnTooltip(show);
    }
}
