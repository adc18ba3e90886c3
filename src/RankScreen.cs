/*
 * Shows the end-of-game ranking. On wake it gets the players sorted through
 * playerSortedByHigherScore and hands the first six to six RankWidget slots. onValidate then plays
 * the won or lost sound and opens the matching screen, depending on whether the top-ranked player
 * is human.
 */
using UnityEngine;

public class RankScreen : MonoBehaviour {
    
    public RankWidget firstRank;
    public RankWidget secondRank;
    public RankWidget thirdRank;
    public RankWidget fourthRank;
    public RankWidget fifthRank;
    public RankWidget sixthRank;

    /// <summary>
    /// Stays null when there are no players, in which case onValidate does nothing.
    /// </summary>
    private Player[] sortedPlayer;
    
    // Use this for initialization
    void Awake() {
        if (MonoSingleton<GameController>.Instance.players == null) {
            return;
        }
        
        this.sortedPlayer = MonoSingleton<GameController>.Instance.players.playerSortedByHigherScore(false);

        // Number one
        if (this.firstRank != null) {
            this.firstRank.setPlayer(this.sortedPlayer[0]);
        }

        // Number two
        if (this.secondRank != null) {
            // Slots past the end of the array get null, which hides that widget's contents: with 4
            // players the fifth and sixth slots are blanked.
            this.secondRank.setPlayer(this.sortedPlayer.Length > 1 ? this.sortedPlayer[1] : null);
        }

        // Number three
        if (this.thirdRank != null) {
            this.thirdRank.setPlayer(this.sortedPlayer.Length > 2 ? this.sortedPlayer[2] : null);
        }

        // Number four
        if (this.fourthRank != null) {
            this.fourthRank.setPlayer(this.sortedPlayer.Length > 3 ? this.sortedPlayer[3] : null);
        }

        // Number five
        if (this.fifthRank != null) {
            this.fifthRank.setPlayer(this.sortedPlayer.Length > 4 ? this.sortedPlayer[4] : null);
        }

        // Number six
        if (this.sixthRank != null) {
            this.sixthRank.setPlayer(this.sortedPlayer.Length > 5 ? this.sortedPlayer[5] : null);
        }

    }

    public void onValidate() {
        if (this.sortedPlayer != null) {
            // Only the first-ranked entry decides the outcome; the order of the other players does
            // not matter.
            if (this.sortedPlayer[0].playerType == PlayerType.Human) {
                MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.EVT_GameWon);
                MonoSingleton<GameController>.Instance.showWinGame();
            }
            else {
                MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.EVT_GameLost);
                MonoSingleton<GameController>.Instance.showLoseGame();
            }
        }
    }
}
