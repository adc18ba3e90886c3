/*
 * Holds one turn's game statistics, with one StatisticsPlayer per player id. The add methods
 * create a player's entry on demand through create, and updatePlayer refreshes or inserts an entry
 * from a Player. Most read methods check that the id is valid and present, then forward to that
 * player's StatisticsPlayer; otherwise they return null, false or 0. regionDefended and nbBattle
 * combine data across several players. toDictionary and fromDictionary save and restore the whole
 * map under the "statisticsPlayer" key, turning player ids into strings and back.
 */
using System;
using System.Collections.Generic;
using System.Text;



public class StatisticTurn
{
	//This holds all the stats related to the current game turn




	// properties -----------------------------------------------------------------------------
	
	// Our dictionary of StatsForPlayers.
	protected Dictionary<PlayerId, StatisticsPlayer> pStatPlayers;
	
	
	
	// constructors ---------------------------------------------------------------------------
	public StatisticTurn ()
	{
		this.pStatPlayers = new Dictionary<PlayerId, StatisticsPlayer>();
	}	
		
		
		
	// operations -----------------------------------------------------------------------------
	
	protected bool create(PlayerId playerId)
	{
		// Makes sure an entry exists before an add method writes to it. It returns false only for
		// an invalid id, so callers skip the write. An existing entry is left untouched, so
		// repeated adds keep adding to the same player's stats and do not reset them.
		if ( ! playerId.valid() )
		{
			return false;
		}
		
		if ( this.pStatPlayers == null )
		{
			this.pStatPlayers = new Dictionary<PlayerId, StatisticsPlayer>();
		}
		
		if ( ! this.pStatPlayers.ContainsKey(playerId) )
		{
			// A new entry is built from the player that the id resolves to.
			this.pStatPlayers[playerId] = new StatisticsPlayer(playerId.toPlayer());
		}
		return true;
	}
	public void updatePlayer(Player player)
	{
		// This path does not go through create, so the key is taken from player.id without a
		// valid() check.
		if ( player == null ||this.pStatPlayers == null )
		{
			return;
		}
		// An existing entry is updated in place, which keeps the stats already collected for that
		// player; otherwise a fresh entry is built from the given Player.
		if ( this.pStatPlayers.ContainsKey(player.id) == true )
		{
			this.pStatPlayers[player.id].updatePlayer(player);
		}
		else
		{
			this.pStatPlayers[player.id] = new StatisticsPlayer(player);
		}
	}
	public void addOrderResult(PlayerId playerId, OrderResult result)
	{
		// Each add method follows this pattern: create the entry first, then pass the data to that
		// player's StatisticsPlayer, so it never writes to a missing key.
		if ( ! this.create(playerId) )
		{
			return ;
		}
		this.pStatPlayers[playerId].addOrdersResults(result);
	}
	public OrderResult orderResultAtIndex(PlayerId playerId, int index)
	{
		// Each read method follows this pattern: an invalid id, a null map or an unknown player
		// gives the neutral value (here null) instead of creating an entry.
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return null;
		}
		
		return this.pStatPlayers[playerId].orderResultAtIndex(index);
	}
	public void addBattleStats(PlayerId playerId, BattleStats stats, RegionId region)
	{
		if ( ! this.create(playerId) )
		{
			return ;
		}
		this.pStatPlayers[playerId].addBattleStats(stats, region);
	}
	public void addBattlefieldRoundStats(PlayerId playerId, BattlefieldRoundStats stats, RegionId region, int round)
	{
		if ( ! this.create(playerId) )
		{
			return ;
		}
		this.pStatPlayers[playerId].addBattlefieldRoundStats(stats, region, round);
	}
	public BattlefieldRoundStats statsForAttackedRegion(PlayerId playerId, RegionId regionId, int round)
	{
		// This overload and the next one check only whether the player is present, not valid().
		if ( this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return null;
		}
		return this.pStatPlayers[playerId].statsForAttackedRegion(regionId, round);
	}
	public BattleStats statsForAttackedRegion(PlayerId playerId, RegionId regionId)
	{
		if ( this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return null;
		}
		return this.pStatPlayers[playerId].statsForAttackedRegion(regionId);
	}
	public RegionId[] ecoHelpedRegionId(PlayerId playerId)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return null;
		}
		return this.pStatPlayers[playerId].ecoHelpedRegionId();
	}
	public bool ecoHelped(PlayerId playerId, RegionId regionId)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return false;
		}
		return this.pStatPlayers[playerId].ecoHelped(regionId);
	}
	public RegionId[] subvertedRegionId(PlayerId playerId, bool onlySucceeded = false)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return null;
		}
		return this.pStatPlayers[playerId].subvertedRegionId(onlySucceeded);
	}
	public int subversionAttempt(PlayerId playerId)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].subversionAttempt();
	}
	public uint movedUnitsLifePoints(PlayerId playerId, UnitType type)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].movedUnitsLifePoints(type);
	}
	public RegionId[] fortifiedRegionId(PlayerId playerId)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return null;
		}
		return this.pStatPlayers[playerId].fortifiedRegionId();
	}
	public uint builtUnitsLifePoints(PlayerId playerId, UnitType type)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].builtUnitsLifePoints(type);
	}
	public RegionId[] spiedRegionId(PlayerId playerId)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return null;
		}
		return this.pStatPlayers[playerId].spiedRegionId();
	}
	public RegionId[] regionAttackedNotTaken(PlayerId playerId)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return null;
		}
		return this.pStatPlayers[playerId].regionAttackedNotTaken();
	}

	
	public RegionId[] regionAttacked(PlayerId playerId)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return null;
		}
		return this.pStatPlayers[playerId].regionAttacked();
	}



	// Next region defended by the given player. The result is a dictionary with the player enemy as a key and the regionId as value.
	// So we know each player the current one helps
	public Dictionary<PlayerId, RegionId[]> regionDefended(PlayerId playerId)
	{
		
		// Unlike the other readers, this one does not need the given player to have an entry,
		// because it only reads other players' attacks.
		if ( ! playerId.valid() || this.pStatPlayers == null)
		{
			return null;
		}
		
		// A single list is reused for every other player and cleared at the end of each pass, so
		// each result array holds only the regions found for that one attacker.
		BetterList<RegionId> defendedRegionIds = new BetterList<RegionId>();
		RegionId[] _regionAttacked = null;
		Dictionary<PlayerId, RegionId[]> _tmpRegionDefended = null;
		int _count = 0;
		BattleStats _battleStat = null;

		// go through each of the player stats.
		foreach (KeyValuePair<PlayerId, StatisticsPlayer> entry in this.pStatPlayers)
		{
			// A player's own attacks are not counted as defences of itself.
			if ( entry.Key == playerId )
			{
				// It's the current palyer, no need to continue.
				continue;
			}
			

			
			
			// We got all the region attacked by this player
			_regionAttacked = entry.Value.regionAttacked( );
			if ( _regionAttacked == null || _regionAttacked.Length == 0 )
			{
				continue;
			}
			
			_count = _regionAttacked.Length;
			// check if they were attacked by the given player
			for (int i = 0; i < _count; i++) 
			{
				
				// Looks up the attacker's battle data for that region through the overload that
				// takes no round.
				_battleStat = this.statsForAttackedRegion(entry.Key, _regionAttacked[i]);
				if ( _battleStat == null )
				{
					continue;
				}
				// A region counts as defended when the attacker's battle stats show it had the
				// given player's nation. For example, if A is queried and B attacked R1 and R2 but
				// only R1 had A's nation, the result is {B: [R1]}.
				if ( _battleStat.regionHadNationality (playerId.toPlayer().nationId))
				{
					// This skips duplicate region ids, so each region appears once per attacker.
					if ( ! defendedRegionIds.Contains(_regionAttacked[i]) )
					{
						defendedRegionIds.Add(_regionAttacked[i]);
					}
				}
			}
			if ( defendedRegionIds.size != 0 )
			{
				// The dictionary is created only when a first match is found, so the method
				// returns null, not an empty dictionary, when nobody attacked this player's
				// regions.
				if ( _tmpRegionDefended == null )
				{
					_tmpRegionDefended = new Dictionary<PlayerId, RegionId[]>();
				}
				_tmpRegionDefended[entry.Key] = defendedRegionIds.ToArray();
			}
			defendedRegionIds.Clear();
		}
		return _tmpRegionDefended;
	}

	public RegionId[] regionGained(PlayerId playerId)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return null;
		}
		return this.pStatPlayers[playerId].regionGained();
	}
	public uint defenderMoralLost(PlayerId playerId, UnitType type, RegionId defenderRegionId, int round)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].defenderMoralLost(type, defenderRegionId, round);
	}
	public uint defenderMoralLost(PlayerId playerId, UnitType type, RegionId defenderRegionId)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].defenderMoralLost(type, defenderRegionId);
	}
	public uint defenderMoralLost(PlayerId playerId, UnitType type)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].defenderMoralLost(type);
	}
	



	public uint attackerMoralLost(PlayerId playerId, UnitType type, RegionId defenderRegionId, int round)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].attackerMoralLost(type, defenderRegionId, round);
	}
	public uint attackerMoralLost(PlayerId playerId, UnitType type, RegionId defenderRegionId)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].attackerMoralLost(type, defenderRegionId);
	}

	
	public uint attackerMoralLost(PlayerId playerId, UnitType type)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].attackerMoralLost(type);
	}
	
	public uint defenderLifePointsLost(PlayerId playerId, UnitType type, RegionId defenderRegionId, int round)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].defenderLifePointsLost(type, defenderRegionId, round);
	}
	public uint defenderLifePointsLost(PlayerId playerId, UnitType type, RegionId defenderRegionId)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].defenderLifePointsLost(type, defenderRegionId);
	}

	
	public uint defenderLifePointsLost(PlayerId playerId, UnitType type)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].defenderLifePointsLost(type);
	}
	
	
	public uint attackerLifePointsLost(PlayerId playerId, UnitType type, RegionId defenderRegionId, int round)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].attackerLifePointsLost(type, defenderRegionId, round);
	}
	public uint attackerLifePointsLost(PlayerId playerId, UnitType type, RegionId defenderRegionId)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].attackerLifePointsLost(type, defenderRegionId);
	}
	
	public uint attackerLifePointsLost(PlayerId playerId, UnitType type)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].attackerLifePointsLost(type);
	}
	

	

	public uint treasurySpent(PlayerId playerId, OrderType type)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].treasurySpent(type);
	}
	public uint treasurySpent(PlayerId playerId)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		return this.pStatPlayers[playerId].treasurySpent();
	}


	
	public int orderResultCount(PlayerId playerId)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		
		return this.pStatPlayers[playerId].orderResultCount();
	}
	
	public int nbOrdersForType(PlayerId playerId, OrderType type)
	{
		if ( ! playerId.valid() || this.pStatPlayers == null || ! this.pStatPlayers.ContainsKey(playerId) )
		{
			return 0;
		}
		
		return this.pStatPlayers[playerId].nbOrdersForType(type);
	}
	
	/// <summary>
	/// Adds up nbBattle(playerId) for every player. Each attack can therefore appear twice: once in
	/// the attacker's regionAttacked and once in the defender's regionDefended.
	/// </summary>
	public int nbBattle()
	{
		if ( this.pStatPlayers == null )
		{
			return 0;
		}
		int count = 0;

		foreach ( KeyValuePair<PlayerId, StatisticsPlayer> entry in this.pStatPlayers )
		{
			count += this.nbBattle(entry.Key);
		}

		return count;
	}

	public int nbBattle(PlayerId playerId)
	{
		int count = 0;

		// Adds the number of enemies this player defended against (dictionary entries, not
		// regions) to the number of regions it attacked. For example, if A attacked 2 regions and
		// B and C each attacked regions of A, A's count is 2 + 2 = 4.
		Dictionary<PlayerId, RegionId[]> _regiondefended = this.regionDefended(playerId);
		if ( _regiondefended != null )
		{
			count += _regiondefended.Count;
		}
		RegionId[] _regionAttacked = this.regionAttacked(playerId);
		if ( _regionAttacked != null )
		{
			count += _regionAttacked.Length;
		}

		return count;
	}

	public OrderResult[] ordersForType(PlayerId playerId, OrderType type)
	{
		// Only the presence of the key is checked here; valid() is not called.
		if ( this.pStatPlayers == null )
		{
			return null;
		}
		if ( this.pStatPlayers.ContainsKey(playerId) )
		{
			return this.pStatPlayers[playerId].ordersForType(type);
		}
		return null;
	}

	public StatisticsPlayer statForPlayerId(PlayerId playerId)
	{
		if ( this.pStatPlayers == null )
		{
			return null;
		}
		if ( this.pStatPlayers.ContainsKey(playerId) )
		{
			// Returns the stored StatisticsPlayer itself, so changes the caller makes to it affect
			// this turn's statistics.
			return this.pStatPlayers[playerId];
		}
		return null;
	}

	// Saving
	public Dictionary<string, object> toDictionary()
	{
		// An empty dictionary is returned when the map is null, and fromDictionary then leaves the
		// state unchanged.
		Dictionary<string, object> _dic = new Dictionary<string, object>();

		if ( this.pStatPlayers != null )
		{
			Dictionary<string, object> _dicPlayer = new Dictionary<string, object>();
			
			foreach ( KeyValuePair<PlayerId, StatisticsPlayer> entry in this.pStatPlayers )
			{
				// Each player's key is saved as PlayerId.ToString(), which fromDictionary reads
				// back with PlayerId.parse. The value is the player's own nested dictionary.
				_dicPlayer [entry.Key.ToString()] = entry.Value.toDictionary();
				// Logs each player as it is saved.
				Debugger.Log("SAVING PLayer " + entry.Key.ToString(), Debugger.ColorLogType.orange, false, false);
			}
			_dic ["statisticsPlayer"] = _dicPlayer;
		}

		return _dic;
	}

	public void fromDictionary(Dictionary<string, object> parser)
	{
		// A null input or a missing "statisticsPlayer" key leaves the current map unchanged.
		if ( parser == null )
		{
			return ;
		}
		if ( ! parser.ContainsKey("statisticsPlayer") )
		{
			return ;
		}

		Dictionary<string, object> _dicPlayer = parser["statisticsPlayer"] as Dictionary<string, object>;

		PlayerId _playerID = (PlayerId) TallenorId.noID;

		StatisticsPlayer playerStats = null;

		// Loaded entries are merged into the existing map. The map is not cleared first, so
		// players missing from the saved data keep their current stats, while saved players
		// replace any existing entry.
		foreach ( KeyValuePair<string, object> entry in _dicPlayer)
		{
			// A StatisticsPlayer with no Player is created first, then filled from its saved
			// sub-dictionary.
			playerStats = new StatisticsPlayer(null);
			try
			{
				// A key that cannot be parsed as a player id throws, and that entry is skipped.
				_playerID = PlayerId.parse(entry.Key);
			}
			catch{
				continue;
			}
			playerStats.fromDictionary(entry.Value as Dictionary<string, object>);
			if ( playerStats == null )
			{
				continue;
			}
			if ( this.pStatPlayers == null )
			{
				// When the map has to be recreated, it is sized to the number of saved players.
				this.pStatPlayers = new Dictionary<PlayerId, StatisticsPlayer>(_dicPlayer.Count);
			}
			this.pStatPlayers [_playerID] = playerStats;
		}
	}
	
	public string log(string infos = "")
	{
		StringBuilder sb = new StringBuilder ();
		
		// The caller's prefix comes first, so several turn logs can be told apart.
		sb.Append(infos + " [StatisticsTurn] --- ");
		if ( this.pStatPlayers == null )
		{
			sb.Append(" this.pStatPlayers == null ");
		}
		else
		{
			foreach ( KeyValuePair<PlayerId, StatisticsPlayer> entry in this.pStatPlayers )
			{
				// Each player's section starts with a header that names its id. The player's own
				// log follows, indented with a tab, and then a separator line.
				sb.Append(" ------> Nation with ID " + entry.Key + " <------" );
				
				sb.Append(entry.Value.log("\t") );
				sb.Append("\n++++++++++");
			}
		}
		
		return sb.ToString();
	}


}
