using UnityEngine;

/// <summary>
/// The scores page of the options: the players still in the game, the highest score first, a
/// RankWidget row each.
/// </summary>
public class Scores : MonoBehaviour {

    public UILabel title;
    public UILabel entryTitle;
    public UILabel entryDescription;
    public UIGrid grid;
    public RankWidget entryPrefab;

    void Start() {
        if (title != null) {
            title.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Scores_Title);
        }

        if (entryTitle != null) {
            entryTitle.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Scores_Entry_Title);
        }

        if (entryDescription != null) {
            entryDescription.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Scores_Entry_Description);
        }

        // Outside a game there is no player to rank.
        if (MonoSingleton<GameController>.Instance.players == null || entryPrefab == null) {
            return;
        }

        Player[] players = MonoSingleton<GameController>.Instance.players.alivePlayersSortedByHigherScore();
        for (int i = 0; players != null && i < players.Length; i++) {
            RankWidget entry = (RankWidget)Instantiate(entryPrefab);
            entry.transform.parent = grid != null ? grid.transform : transform;
            entry.setPlayer(players[i]);
            if (entry.rankLabel != null && players[i].nationId.valid()) {
                // The rank, then the nation's name beside its flag.
                entry.rankLabel.text = LocalizeManager.formatLocalNumber(i + 1) + ". " + players[i].nationId.toNation().nameM;
            }
        }

        if (grid != null) {
            grid.repositionNow = true;
        }
    }

    public void onClose() {
        MonoSingleton<GameController>.Instance.closeCurrentScene();
    }
}
