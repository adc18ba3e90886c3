/*
 * Displays one ranked player: the score with a localized VP suffix, the nation flag sprite, and an
 * eliminated marker. A null player disables all four display parts, which is how empty ranks are
 * hidden.
 */
using UnityEngine;

public class RankWidget : MonoBehaviour {

    public UILabel score;
    public UILabel rankLabel;
    public UISprite flag;
    public UISprite eliminated;

    public void setPlayer(Player player) {
        if (player == null) {
            if (this.score != null) {
                this.score.enabled = false;
            }

            if (this.flag != null) {
                this.flag.enabled = false;
            }

            if (this.eliminated != null) {
                this.eliminated.enabled = false;
            }

            if (this.rankLabel != null) {
                this.rankLabel.enabled = false;
            }

            return;
        }
        
        if (this.score != null) {
            this.score.text = LocalizeManager.formatLocalNumber(player.score) + " " + MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.RankScreen_VP, "PV");
        }

        if (this.flag != null && this.flag.atlas != null && player.nationId.valid()) {
            // The sprite name is the nation's flag name plus "_Normal". It is set only when an
            // atlas is assigned and the nation id is valid; otherwise the old sprite stays.
            this.flag.spriteName = ResourceManager.flagNameForNation(player.nationId.toNation()) + "_Normal";
        }

        if (this.eliminated != null) {
            this.eliminated.enabled = player.eliminated || player.playerType == PlayerType.Disabled;
        }
    }
}
