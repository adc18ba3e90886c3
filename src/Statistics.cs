using UnityEngine;
using System.Text;

/// <summary>
/// The statistics page of the options: for each player of the running game, the orders given by
/// type, the battles fought, and the score and treasury after each turn played.
/// </summary>
public class Statistics : MonoBehaviour {

    public UILabel title;
    public UIGrid grid;
    public UILabel entryPrefab;

    /// <summary>
    /// The orders counted, each shown under the name of its command.
    /// </summary>
    static readonly OrderType[] orderTypes = { OrderType.Move, OrderType.Attack, OrderType.Build, OrderType.Fortify, OrderType.EconomicHelp, OrderType.Spy, OrderType.Subversion };
    static readonly LocalizedStrCode[] orderNames = { LocalizedStrCode.GameScene_TT_Command_MoveForces, LocalizedStrCode.GUIWarReport_AttackTab,
        LocalizedStrCode.GameScene_TT_Command_BuildForces, LocalizedStrCode.GameScene_TT_Command_Fortification, LocalizedStrCode.GameScene_TT_Command_EconomicHelp,
        LocalizedStrCode.GameScene_TT_Command_Spy, LocalizedStrCode.GameScene_TT_Command_Subversion };

    void Start() {
        if (title != null) {
            title.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Statistics_Title);
        }

        GameController game = MonoSingleton<GameController>.Instance;
        // Outside a game there are no statistics to show.
        if (game.players == null || game.scenario == null || entryPrefab == null) {
            return;
        }

        Player[] players = game.players.nonDisabledPlayerList;
        for (int i = 0; i < players.Length; i++) {
            UILabel entry = (UILabel)Instantiate(entryPrefab);
            entry.transform.parent = grid != null ? grid.transform : transform;
            entry.text = statisticsText(players[i], game.scenario.turnCount);
        }

        if (grid != null) {
            grid.repositionNow = true;
        }
    }

    protected static string statisticsText(Player player, int turnCount) {
        StatisticsManager stats = MonoSingleton<StatisticsManager>.Instance;
        LocalizeManager localize = MonoSingleton<LocalizeManager>.Instance;
        StringBuilder text = new StringBuilder(player.nationId.valid() ? player.nationId.toNation().nameM : player.name);

        for (int i = 0; i < orderTypes.Length; i++) {
            text.AppendFormat(i == 0 ? "\n{0} {1}" : "  {0} {1}", localize.strFor(orderNames[i]), stats.nbOrdersForType(player.id, orderTypes[i]));
        }
        text.AppendFormat("\n{0} {1}", localize.strFor(LocalizedStrCode.Rules_Tab_Combats), stats.nbBattle(player.id));

        // The score and the treasury after each turn played, the first turn first; a turn whose
        // statistics are not loaded is left out.
        StringBuilder scores = new StringBuilder();
        StringBuilder treasuries = new StringBuilder();
        for (int turn = 0; turn < turnCount; turn++) {
            StatisticsPlayer stat = stats.statForPlayerId(turn, player.id);
            if (stat != null) {
                scores.Append(" " + LocalizeManager.formatLocalNumber(stat.pvScore));
                treasuries.Append(" " + LocalizeManager.formatLocalDevise(stat.treasuryEarned));
            }
        }
        text.AppendFormat("\n{0}{1}", localize.strFor(LocalizedStrCode.GameScene_TT_VP), scores);
        text.AppendFormat("\n{0}{1}", localize.strFor(LocalizedStrCode.GeneralStrings_Treasury), treasuries);
        return text.ToString();
    }

    public void onClose() {
        MonoSingleton<GameController>.Instance.closeCurrentScene();
    }
}
