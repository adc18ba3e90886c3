/*
 * Keeps the game's players in an array ordered by index and tracks which player is current. It
 * offers counts, filtered lists, lookups and turn rotation over that array. Players are added by
 * copying the array into a list and back, so indices stay stable until reset or initWithNbPlayer
 * clears the list. The current setter moves the playing flag to the new current player, and
 * shiftCurrentPlayer advances it to the next player that is not Disabled. Spy and order-count
 * actions are forwarded to Player, and toDictionary and fromDictionary save and rebuild the whole
 * list together with the current player's id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Linq;

/**
 * \file      PlayerList.cs
 * \version   8.4
 * \date      30 mars 2015
 * \brief     Player list.
 * \details   Data management for a player list.
 */
public class PlayerList
{
    #region Parameters
    /// <summary>
    /// addPlayer skips null, so entries added through it are never null; playerWithId and the
    /// first/last lookups index entries without a null check.
    /// </summary>
    protected Player[] pPlayers;

    /// <summary>
    /// The player whose turn it is. After a load it may be null when the saved id matches no
    /// player.
    /// </summary>
    protected Player pCurrent;
    #endregion

    #region Constructor
    public PlayerList(uint nbPlayer)
    {
        initWithNbPlayer(nbPlayer);
    }
    #endregion
    #region Accessors
    /// <summary>
    /// Null is ignored. Otherwise the previous current player loses its playing flag before the new
    /// one gets it, so this setter leaves at most one player marked playing.
    /// </summary>
    public Player current { get { return pCurrent; } set { if (value == null) { return; } if (pCurrent != null) { pCurrent.playing = false; } pCurrent = value; pCurrent.playing = true; } }

    /// <summary>
    /// Setting a value enables the first value players and disables the rest. Values above
    /// PreferencesManager.nbPlayers only log a warning and change nothing. Example: with 6 players
    /// and value 4, indices 0 to 3 are enabled and 4 and 5 are disabled.
    /// </summary>
    public int count { get { return pPlayers == null ? 0 : pPlayers.Length; } set { if (value > PreferencesManager.nbPlayers) Debugger.LogWarning("[PlayerList] Nombre de joueurs superieur au nombre maximum prévu."); else { for (int i = 0; i < pPlayers.Length; i++) { this.pPlayers[i].enabled = i < value; } } } }

    public int nbEliminatedPlayers { get { int nbEliminated = 0; for (int i = 0, iTo = pPlayers == null ? 0 : pPlayers.Length; i < iTo; ++i) { if (this.playerAtIndex(i).eliminated) { ++nbEliminated; } } return nbEliminated; } }

    /// <summary>
    /// Only human and computer players can be alive; eliminated players are already Disabled, so
    /// this matches playersAlive.Length.
    /// </summary>
    public int nbPlayersAlive { get { return this.playersAlive.Length; } }

    public int nbHumanPlayers { get { int nbHP = 0; foreach (Player p in this.pPlayers) { if (p.playerType == PlayerType.Human) { ++nbHP; } } return nbHP; } }

    public int nbComputerPlayers { get { int nbC = 0; foreach (Player p in this.pPlayers) { if (p.playerType == PlayerType.Computer) { ++nbC; } } return nbC; } }

    /// <summary>
    /// Computed as the remainder of count, so it counts every player whose type is neither Human
    /// nor Computer, Disabled players included.
    /// </summary>
    public int nbMinorPlayers { get { return this.count - this.nbHumanPlayers - this.nbComputerPlayers; } }

    public int nbMajorPlayers { get { return this.nbHumanPlayers + this.nbComputerPlayers; } }

    public Player[] list { get { return pPlayers; } }

    /// <summary>
    /// Player.eliminate also makes a player Disabled, so eliminated players appear here and in
    /// disabledPlayerList.
    /// </summary>
    public Player[] eliminatedPlayerList {  get { BetterList<Player> allEliminated = new BetterList<Player>(); for (int i = 0, cTo = this.pPlayers == null ? 0 : this.pPlayers.Length; i < cTo; i++) { Player p = this.pPlayers[i]; if (p != null && p.eliminated) allEliminated.Add(p); } return allEliminated.ToArray(); } }

    /// <summary>
    /// A player is alive when it is neither eliminated nor Disabled. Each read builds a new array.
    /// </summary>
    public Player[] playersAlive {  get { BetterList<Player> allAlive = new BetterList<Player>(); for (int i = 0, cTo = this.pPlayers == null ? 0 : this.pPlayers.Length; i < cTo; i++) { Player p = this.pPlayers[i]; if (p != null && !p.eliminated && p.playerType != PlayerType.Disabled) allAlive.Add(p); } return allAlive.ToArray(); } }

    /// <summary>
    /// Players that are Disabled or eliminated, each listed once, in index order.
    /// </summary>
    public Player[] nonActivePlayerList
    {
        get
        {
            BetterList<Player> toReturn = new BetterList<Player>();

            int count = this.pPlayers == null ? 0 : this.pPlayers.Length;
            Player p = null;
            for (int i = 0; i < count; i++)
            {
                p = this.pPlayers[i];
                if(p != null)
                {
                    if(p.playerType == PlayerType.Disabled || p.eliminated)
                    toReturn.Add(p);
                }
            }
            return toReturn.ToArray();
        }
    }

    public Player[] nonDisabledPlayerList { get { BetterList<Player> toReturn = new BetterList<Player>(); int count = this.pPlayers == null ? 0 : this.pPlayers.Length; Player p = null; for (int i = 0; i < count; i++) { p = this.pPlayers[i]; if (p != null) { if (p.playerType != PlayerType.Disabled) toReturn.Add(p); } } return toReturn.ToArray(); } }

    public Player[] disabledPlayerList
    {
        get
        {
            BetterList<Player> toReturn = new BetterList<Player>();

            int count = this.pPlayers == null ? 0 : this.pPlayers.Length;
            Player p = null;
            for (int i = 0; i < count; i++)
            {
                p = this.pPlayers[i];
                if (p != null)
                {
                    if (p.playerType == PlayerType.Disabled)
                        toReturn.Add(p);
                }
            }
            return toReturn.ToArray();
        }
    }

    public Player[] humanPlayerList { get { BetterList<Player> toReturn = new BetterList<Player>(); int count = this.pPlayers == null ? 0 : this.pPlayers.Length; Player p = null; for (int i = 0; i < count; i++) { p = this.pPlayers[i]; if (p != null && p.playerType == PlayerType.Human) toReturn.Add(p); } return toReturn.ToArray(); } }

    public PlayerId[] humanPlayerListId
    {
        get
        {
            BetterList<PlayerId> toReturn = new BetterList<PlayerId>();

            int count = this.pPlayers == null ? 0 : this.pPlayers.Length;
            Player p = null;
            for (int i = 0; i < count; i++)
            {
                p = this.pPlayers[i];
                if (p != null && p.playerType == PlayerType.Human)
                    toReturn.Add(p.id);
            }
            return toReturn.ToArray();
        }
    }
    #endregion
    #region Methods
    /// <summary>
    /// Replaces all players with playerCount new ones whose ids and nation ids both run from 0 to
    /// playerCount minus one. Example: 3 gives ids 0, 1, 2 with nations 0, 1, 2. pCurrent is not
    /// changed here.
    /// </summary>
    public void initWithNbPlayer(uint playerCount)
    {
        clearPlayerList();
        Player player = null;
        for(uint iId = 0 ; iId < playerCount ; ++iId)
        {
            player = new Player((PlayerId)iId);
            player.nationId = (NationId)iId;
            this.addPlayer(player);
        }
    }
    public void eliminatePlayer(PlayerId id)
    {
        Player searchedPlayer = playerWithId(id);
        if(searchedPlayer == null)
        {
            return ;
        }
        eliminatePlayer(searchedPlayer);
    }
    public void eliminatePlayer(Player player)
    {
        player.eliminate();
    }

    /// <summary>
    /// Copies the array into a list, appends the player and copies back, so each add allocates a
    /// new array; arrays previously returned by list are not updated.
    /// </summary>
    public void addPlayer(Player player)
    {
        if (player == null)
            return;

        List<Player> newList;
        if (this.pPlayers == null)
        {
            newList = new List<Player>();
        }
        else
        {
            newList = new List<Player>(this.pPlayers);
        }
        newList.Add(player);
        this.pPlayers = newList.ToArray();
    }
    /// <summary>
    /// Finds the first player with this id. Setting searchIndex to the match ends the loop, and a
    /// searchIndex still equal to the length means no match. Example: for ids 0, 1, 2 and id 1, the
    /// loop stops after index 1 and returns that player.
    /// </summary>
    public Player playerWithId(PlayerId playerId)
    {
        if (!playerId.valid() || pPlayers == null) return null;

        int searchIndex = pPlayers.Length;
        for (int i = 0; i < searchIndex; ++i)
        {
            if (pPlayers[i].id.Equals(playerId))
                searchIndex = i;
        }
        return searchIndex == pPlayers.Length ? null : pPlayers[searchIndex];
    }

    public Player playerAtIndex(int index)
    {
        return (pPlayers == null || pPlayers.Length <= index || index < 0) ? null : pPlayers[index];
    }

    /// <summary>
    /// Returns null at once when the nation value exceeds the player count. Otherwise it takes the
    /// first player whose nationId matches, ending the loop by setting i to countTo.
    /// </summary>
    public Player playerForNation(NationId nationId)
    {
        if (pPlayers == null)
            return null;

        Player resultPlayer = null;
        int countTo = pPlayers.Length;
        if (nationId.value > countTo)
            return null;

        for (int i = 0; i < countTo; ++i)
        {
            resultPlayer = playerAtIndex(i);
            if (resultPlayer.nationId == nationId)
            {
                i = countTo;
            }
            else
            {
                resultPlayer = null;
            }
        }
        return resultPlayer;
    }

    /// <summary>
    /// Calls Player.reset on each player. Types are not changed, so eliminated players remain
    /// Disabled.
    /// </summary>
    public void resetPlayersStatus()
    {
        int count = this.pPlayers.Length;
        Player p = null;
        for (int i = 0; i < count; i++)
        {
            p = this.playerAtIndex(i);
            if (p == null)
                continue;
            p.reset();
        }
    }

    /// <summary>
    /// Compares by reference, so only the same Player object matches. Returns -1 when the player is
    /// null or not in the list.
    /// </summary>
    public int indexForPlayer(Player player)
    {
        if (player == null || pPlayers == null)
            return -1;
        int iTo = pPlayers.Length, i = 0;
        while (i < iTo && this.playerAtIndex(i) != player)
        {
            ++i;
        }
        return i == iTo ? -1 : i;
    }

    /// <summary>
    /// Moves current to the next index, wrapping with modulo and skipping Disabled players for at
    /// most count steps; each step goes through the current setter. With no current player,
    /// indexForPlayer gives -1, so the search starts at index 0. Example: with 4 players, current
    /// at 3 and player 0 Disabled, it tries 0 and then settles on 1. If every player is Disabled,
    /// it stops back at the starting index.
    /// </summary>
    public void shiftCurrentPlayer()
    {
        int curInd = this.indexForPlayer(this.current);
        int newInd = 0;
        int count = this.pPlayers.Length;
        int iTo = 0;
        do
        {
            newInd = ++curInd % count;
            this.current = this.playerAtIndex(newInd);
            ++iTo;
        } while (this.current.playerType == PlayerType.Disabled && iTo < count) ;
    }

    public Player firstPlayerOfType(PlayerType type)
    {
        for (int i = 0, iTo = this.pPlayers == null ? 0 : this.pPlayers.Length; i < iTo; ++i)
        {
            if (this.playerAtIndex(i).playerType == type)
                return this.playerAtIndex(i);
        }
        return null;
    }

    /// <summary>
    /// Assigning i to iFrom ends the loop at the first match, so this returns the lowest-index
    /// player whose type differs.
    /// </summary>
    public Player firstPlayerWithTypeDifferentOf(PlayerType type)
    {
        if (this.pPlayers == null)
            return null;
        Player resultPlayer = null;
        int iFrom = this.pPlayers.Length;
        for (int i = 0; i < iFrom; ++i)
        {
            if (this.playerAtIndex(i).playerType != type)
            {
                resultPlayer = this.playerAtIndex(i);
                iFrom = i;
            }
        }

        return resultPlayer;
    }

    /// <summary>
    /// Scans every player and keeps overwriting the result, so the highest-index match wins.
    /// </summary>
    public Player lastPlayerOfType(PlayerType type)
    {
        if (this.pPlayers == null)
            return null;
        int iTo = this.pPlayers.Length;
        Player resultPlayer = null;
        for (int i = 0; i < iTo; ++i)
        {
            if (this.playerAtIndex(i).playerType == type)
            {
                resultPlayer = this.playerAtIndex(i);
            }
        }
        return resultPlayer;
    }

    public Player lastPlayerWithTypeDifferentOf(PlayerType type)
    {
        if (this.pPlayers == null)
            return null;
        int iTo = this.pPlayers.Length;
        Player resultPlayer = null;
        for (int i = 0; i < iTo; ++i)
        {
            if (this.playerAtIndex(i).playerType != type)
            {
                resultPlayer = this.playerAtIndex(i);
            }
        }
        return resultPlayer;
    }

    /// <summary>
    /// When any Human or Computer player exists, the id is compared with the first non-Disabled
    /// player; otherwise with the first Disabled one.
    /// </summary>
    public bool isFirstPlayer(PlayerId playerId)
    {
        if (this.pPlayers == null)
            return false;

        if (nbHumanPlayers > 0 || nbComputerPlayers > 0)
            return playerId == this.firstPlayerWithTypeDifferentOf(PlayerType.Disabled).id;
        else
            return playerId == this.firstPlayerOfType(PlayerType.Disabled).id;
    }

    /// <summary>
    /// Uses the same rule as isFirstPlayer, with the highest-index match instead of the lowest.
    /// </summary>
    public bool isLastPlayer(PlayerId playerId)
    {
        if (this.pPlayers == null)
            return false;

        if (nbHumanPlayers > 0 || nbComputerPlayers > 0)
            return playerId == this.lastPlayerWithTypeDifferentOf(PlayerType.Disabled).id;
        else
            return playerId == this.lastPlayerOfType(PlayerType.Disabled).id;
    }

    protected void clearPlayerList()
    {
        this.pPlayers = new List<Player>().ToArray();
    }

    /// <summary>
    /// Here i holds the array length and iTo is the running index. Each write goes through
    /// Player.score to the nation, so players without a valid nation are left unchanged.
    /// </summary>
    public void resetPlayersScore()
    {
        if (pPlayers == null)
        {
            return;
        }
        for(int i = pPlayers.Length, iTo = 0; iTo < i; ++iTo)
        {
            playerAtIndex(iTo).score = 0;
        }
    }

    /// <summary>
    /// Sorts a copy in descending score order by comparing p2 with p1; when withDisabled is false,
    /// only non-Disabled players are included. Example: scores 5, 9, 2 give 9, 5, 2. Array.Sort is
    /// not stable, so tied players may come out in any order.
    /// </summary>
    public Player[] playerSortedByHigherScore(bool withDisabled = true)
    {
        if(pPlayers == null)
        {
            return null;
        }
        Player[] sortedList = new Player[withDisabled ? pPlayers.Length : nonDisabledPlayerList.Length];
        if(withDisabled)
        {
            pPlayers.CopyTo(sortedList, 0);
        }else
        {
            nonDisabledPlayerList.CopyTo(sortedList, 0);
        }
        Array.Sort(sortedList, (p1, p2) =>
        {
            return p2.score.CompareTo(p1.score);
        });
        return sortedList;
    }

    /// <summary>
    /// Same descending order, limited to players that are neither eliminated nor Disabled.
    /// </summary>
    public Player[] alivePlayersSortedByHigherScore ()
    {
        if (pPlayers == null)
        {
            return null;
        }
        Player[] alive = playersAlive;
        Player[] sortedList = new Player[alive.Length];
        playersAlive.CopyTo(sortedList, 0);
        Array.Sort(sortedList, (p1, p2) =>
        {
            return p2.score.CompareTo(p1.score);
        });
        return sortedList;
    }

    public bool spied(PlayerId playerId, RegionId regionId)
    {
        Player player = this.playerWithId(playerId);
        if (player != null)
        {
            return player.spied(regionId);
        }
        return false;
    }

    /// <summary>
    /// Unknown player ids are ignored, and Player.addSpyDatas ignores the noID region.
    /// </summary>
    public void addSpyDatas(PlayerId playerId, RegionId regionId, SpyData spyData)
    {
        Player player = this.playerWithId(playerId);
        if (player != null)
        {
            player.addSpyDatas(regionId, spyData);
        }
    }

    public SpyData spyDataForRegionId(PlayerId playerId, RegionId regionId)
    {
        Player player = this.playerWithId(playerId);
        if (player != null)
        {
            return player.spyDataForRegionId(regionId);
        }
        return null;
    }

    public void  resetPlayersMoveCount()
    {
        int count = this.pPlayers.Length;
        Player p = null;
        for (int i = 0; i < count; i++)
        {
            p = this.playerAtIndex(i);
            if (p == null)
                continue;
            p.orderCountReset();
        }
    }
    #endregion
    #region Actions 
    public void reset()
    {
        this.clearPlayerList();
    }
    #endregion
    #region Events
    /// <summary>
    /// At the end of each turn, every player's order counts are refilled to their per-type maximum.
    /// </summary>
    public void turnEndedEvent()
    {
        this.resetPlayersMoveCount();
    }

    public void onSeasonChanged()
    {
    }

    public void regionSelectedChangedEvent()
    {
    }

    public void gameStartedEvent()
    {
    }

    public void gameEndedEvent()
    {

    }

    public void onChangeLocalization(SystemLanguage locale)
    {
    }
    #endregion
    #region Serialization
    /// <summary>
    /// current is saved as the id value, or noID when there is no current player. Players are saved
    /// in index order, so reloading keeps their indices.
    /// </summary>
    public Dictionary<string, object> toDictionary()
    {
        Dictionary<string, object> parser = new Dictionary<string, object>();

        List<object> players = new List<object>();
        parser["current"] = pCurrent == null ? TallenorId.noID : pCurrent.id.value;

        for (int i = pPlayers.Length, iTo = 0; iTo < i; ++iTo)
        {
            players.Add(pPlayers[iTo].toDictionary());
        }
        parser["players"] = players;
        players = null;

        return parser;
    }

    /// <summary>
    /// Returns false without changing anything when the dictionary is null or has no players key;
    /// otherwise the list is cleared first. Each entry is created with its saved id, and
    /// Player.fromDictionary fills in the rest.
    /// </summary>
    public bool fromDictionary(Dictionary<string, object> parser)
    {
        if (parser == null)
        {
            return false;
        }

        List<object> players = null;
        if (parser.ContainsKey("players"))
        {
            players = parser["players"] as List<object>;
        }
        else
        {
            return false;
        }

        this.reset();
        Player curPlayer = null;
        foreach (Dictionary<string, object> playerParser in players)
        {
            PlayerId playerId = playerParser.getPlayerIdFromDict("id", (PlayerId)TallenorId.noID);

            curPlayer = new Player(playerId);
            curPlayer.fromDictionary(playerParser);
            addPlayer(curPlayer);
        }

        // pCurrent is assigned directly, bypassing the current setter, so the playing flags stay
        // as loaded from each player's data. The default passed is id 0 when players exist, and
        // noID otherwise.
        if (parser.ContainsKey("current"))
        {
            pCurrent = this.playerWithId(parser.getPlayerIdFromDict("current", (PlayerId)(this.count > 0 ? (uint)0 : TallenorId.noID)));
        }

        curPlayer = null;
        players = null;
        return true;
    }
    #endregion

    /// <summary>
    /// Returns an empty string when there is no array; otherwise one block per player, headed by
    /// its id.
    /// </summary>
    public string log(String infos = "")
    {
        if(pPlayers==null)
        {
            return String.Empty;
        }
        StringBuilder sb = new StringBuilder();
        foreach(Player p in pPlayers)
        {
            sb.AppendFormat("\nPlayer {0} :\n{1}", p.id, p.log(String.Empty));
        }
        return sb.ToString();
    }
}
