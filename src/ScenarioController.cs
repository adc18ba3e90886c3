/*
 * Holds the loaded scenario model and its lists of orders, units, players, nations and regions,
 * and runs a game's turn cycle on them. A turn end advances the season, adds incomes on a new-turn
 * season, clears per-region flags, runs the move orders round by round with the battles they
 * start, and then scores the players. Save writes each list and the statistics to its own file
 * under scenarioBaseDirPath, and load reads them back in a fixed order. Localized names are read
 * last, over the loaded data, and can be read again when the language changes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;

public class ScenarioController
{
	/// <summary>
	/// These lists are the shared state every turn step reads and writes; load replaces or refills
	/// them from the scenario files.
	/// </summary>
	public OrderList	orders					= null;
	public UnitList		units					= null;
	public PlayerList	players					= null;
	public NationList	nations					= null;
	public RegionList	regions					= null;

	protected string		pCurrentScenario	= string.Empty;
	/// <summary>
	/// Folder that save writes to and load reads from; load and loadBaseScenarioFiles return false
	/// at once while it is empty.
	/// </summary>
	public 	string			scenarioBaseDirPath	= string.Empty;

	/// <summary>
	/// Fills every list so the turn methods have objects to work on before any load; current stays
	/// null until a scenario file is loaded.
	/// </summary>
	public ScenarioController()
	{
		units	= new UnitList();
		nations	= new NationList(PreferencesManager.defaultPlayerCount);
		players	= new PlayerList(PreferencesManager.defaultPlayerCount);
		regions	= new RegionList();
		orders	= new OrderList();
	}

	//----------------------------------------------------------------------------------------//
	//********************************** ACCESSORS & MUTATORS **********************************//
	//----------------------------------------------------------------------------------------//

	public ScenarioModel current { get; protected set; }
	
	/// <summary>
	/// Year, the turn helpers and turnCount fall back to 0 when no scenario is loaded, so callers
	/// can query them before load.
	/// </summary>
	public int year { get { return current == null ? 0 : current.year; } }
	public int	turn2Year(int turn)		{ return current == null ? 0 : current.turn2Year(turn); }
	public SeasonType	turn2Season(int turn)
	{
		// With no scenario loaded, this returns the SeasonType whose value is 0.
		return (SeasonType)(current == null ? 0 : (int)current.turn2Season(turn));
	}
	
	public int turnCount { get { return current == null ? 0 : current.turnCount; } }
	
	/// <summary>
	/// These map-layer calls need a loaded scenario: unlike year and turnCount they have no null
	/// fallback for current.
	/// </summary>
	public void setMapLayer(int index, string mapLayerName)		{ current.setMapLayer(index, mapLayerName); }
	public string[] addMapLayer(string mapLayerName) 			{ return current.addMapLayer(mapLayerName); }
	public string[] removeMapLayerAtIndex(int index) 			{ return current.removeMapLayerAtIndex(index); }
	public string[] removeMapLayer(string mapLayerName) 		{ return current.removeMapLayer(mapLayerName); }
	public string mapLayerAtIndex(int index)					{ return current.mapLayerAtIndex(index); }
	public int indexForMapLayer(string mapLayerName)			{ return current.indexForMapLayer(mapLayerName); }
	/// <summary>
	/// Zero when no scenario is loaded.
	/// </summary>
	public int mapLayerCount									{ get { return current != null ? current.mapLayerCount : 0; } }

	/// <summary>
	/// Finds the first existing file for a graphic name by trying folders in order and returns its
	/// combined path, or an empty string when no candidate exists.
	/// </summary>
	public string graphicDataPath(string graphicDataName)
	{
		// On Android only the game graphics folder is searched: first the folder named after the
		// scenario, then the common folder.
		if (SystemUtil.isOnAndroidDevice())
		{
			string candidatePath = SystemUtil.combinePath(
									PreferencesManager.pathToGameGraphicsData,
									current.name.ToString(),
									graphicDataName);
			if (SystemUtil.streamingAssetFileExists(candidatePath))
				return candidatePath;
			candidatePath = SystemUtil.combinePath(
									PreferencesManager.pathToGameGraphicsData,
									PreferencesManager.gameCommonDir,
									graphicDataName);
			if (SystemUtil.streamingAssetFileExists(candidatePath))
				return candidatePath;
		}
		else
		{
			// Elsewhere the user graphics folder is searched before the game graphics folder, each
			// with the scenario's own folder first and then the common folder, so a user file
			// shadows a game file of the same name.
			string candidatePath = SystemUtil.combinePath(
									PreferencesManager.pathToGameUserGraphicsData,
									current.name.ToString(),
									graphicDataName);
			if (SystemUtil.streamingAssetFileExists(candidatePath))
				return candidatePath;
			candidatePath = SystemUtil.combinePath(
									PreferencesManager.pathToGameUserGraphicsData,
									PreferencesManager.gameCommonDir,
									graphicDataName);
			if (SystemUtil.streamingAssetFileExists(candidatePath))
				return candidatePath;
			candidatePath = SystemUtil.combinePath(
									PreferencesManager.pathToGameGraphicsData,
									current.name.ToString(),
									graphicDataName);
			if (SystemUtil.streamingAssetFileExists(candidatePath))
				return candidatePath;
			candidatePath = SystemUtil.combinePath(
									PreferencesManager.pathToGameGraphicsData,
									PreferencesManager.gameCommonDir,
									graphicDataName);
			if (SystemUtil.streamingAssetFileExists(candidatePath))
				return candidatePath;
		}
		// No candidate matched; callers get an empty string rather than null.
		return string.Empty;
	}

	//----------------------------------------------------------------------------------------//
	//**************************************** METHODS *****************************************//
	//----------------------------------------------------------------------------------------//

	public ScenarioEraType scenarioEraByMinorPercent()
	{
		// Picks an era from how many regions are held by minor nations, compared against the two
		// era limits from preferences.
		if (regions == null)
			return ScenarioEraType.None;

		float percent = 0f;
		int nbMinorRegions = 0;
		int countReg = regions.count;
		// Counts regions whose owning nation id is valid and resolves to a minor nation; regions
		// with no valid owner are left out of the count.
		for (int i = 0; i < countReg; i++)
		{
			if (regions.regionAtIndex(i).nationId.valid() &&
				regions.regionAtIndex(i).nationId.toNation().isMinor)
				nbMinorRegions ++;
		}
		// Total regions divided by minor-held regions, not a percentage: with 40 regions and 10
		// held by minors the value is 4.
		percent = (float)countReg/(float)nbMinorRegions;

		if (percent < PreferencesManager.scenarioEraImperialLimit)
			return ScenarioEraType.Imperialism;
		else if (percent >= PreferencesManager.scenarioEraColonialLimit)
			return ScenarioEraType.Colonialism;
			else return ScenarioEraType.EmpireExtension;
	}

	public ScenarioEraType scenarioEraByYear()
	{
		// Same three-way choice as scenarioEraByMinorPercent, but compares the scenario's current
		// year with the era limits; no scenario gives None.
		if (current == null)
			return ScenarioEraType.None;

		if (current.year < PreferencesManager.scenarioEraImperialLimit)
			return ScenarioEraType.Imperialism;
		else if (current.year >= PreferencesManager.scenarioEraColonialLimit)
			return ScenarioEraType.Colonialism;
			else return ScenarioEraType.EmpireExtension;
	}

	/// <summary>
	/// Returns the winning player or null. A lone surviving player wins at once; otherwise a
	/// positive scoreToWin picks the first non-eliminated player whose score reaches it, and a
	/// negative scoreToWin picks a player only when exactly one is not eliminated.
	/// </summary>
	public Player hasAWinner(int scoreToWin)
	{
		Player winner = null;
		Player[] alivePlayers = null;

		if (players != null)
		{
			// With one entry in playersAlive that player is returned before any score is checked.
			alivePlayers = players.playersAlive;

			if(alivePlayers != null && alivePlayers.Length == 1)
				return alivePlayers[0];

			int countP = players.count;
			for (int i = 0; i < countP; i++)
			{
				if (!players.playerAtIndex(i).eliminated)
				{
					if (scoreToWin > 0 && players.playerAtIndex(i).score >= scoreToWin)
					{
						// Setting countP to i ends the loop after this pass, so the first player
						// in list order who qualifies wins: with scoreToWin 100 and players 1 and
						// 3 both at 100 or more, player 1 is returned.
						countP = i;
						winner = players.playerAtIndex(i);
					}
					else if (scoreToWin < 0 && (players.count - players.nbEliminatedPlayers) == 1)
					{
						// Same early end as the score case. A scoreToWin of 0 matches neither
						// branch, so only the lone-survivor check above can name a winner.
						countP = i;
						winner = players.playerAtIndex(i);
					}
				}
			}
		}

		// Null when no rule matched or when players is null.
		return winner;
	}
	
	public bool	isEndTurn()
	{
		// True when the current player is the last in turn order according to PlayerList.
		return players.isLastPlayer(players.current.id);
	}
	
	/// <summary>
	/// Adds each major nation's turn income to its treasury: the income of every region it holds, a
	/// fixed bonus per full theater, and its income bonuses.
	/// </summary>
	public void	computeIncomes()
	{
		int countN = nations.count;
		int countTFR = 0;

		RegionId[] regIds = null;
		string[] theatersId = null;

		Nation nat = null;
		Region reg = null;

		// Unsigned 64-bit total, reset for each nation so one nation's income never carries into
		// the next.
		UInt64 income = 0;

		for (int i = 0; i < countN; i++)
		{
			income = 0;
			nat = nations.nationAtIndex(i);

			// Minor nations and null entries get no income.
			if (nat == null || nat.isMinor)
				continue;

			regIds = regions.regionsForNation(nat.id);

			int countRID = (regIds == null ? 0 : regIds.Length);

			Debugger.Log("Compute Income For Nation " + nat.nameF + "(" + nat.treasury + ")",
			             Debugger.ColorLogType.olive);

			for (int j = 0; j < countRID; j++)
			{
				reg = regIds[j].toRegion();
				if (reg == null)
					return;
				income += reg.income;
			}
			
			theatersId = regions.theatersFullForNation(nat.id);
			countTFR = (theatersId == null ? 0 : theatersId.Length);

			// Example: regions yielding 5 and 7, two full theaters with a bonus of 10 each and an
			// income bonus of 3 add 12 + 20 + 3 = 35 to the treasury.
			nat.treasury =	nat.treasury +
					income +
					(UInt64)countTFR*PreferencesManager.theaterFullIncomeBonus +
					(UInt64)nat.bonuses.addBonusValues(BonusType.Income);

			Debugger.Log("Treasury For Nation " + nat.nameF + " = " + nat.treasury, Debugger.ColorLogType.olive);
		}
	}
	
	public void	computeVictoryPoints()
	{
		// Scores are gathered per player id first and written back at the end, so each player's
		// new score is its old score plus the victory points of the land regions its nation holds.
		Dictionary<PlayerId, int>	playerScores	= new Dictionary<PlayerId, int>();
		
		int			count				= players.count;
		Player		pl					= null;
		Region		reg					= null;
		
		// Init PlayerScore
		for (int i = 0; i < count; i++)
		{
			pl = players.playerAtIndex(i);
			// Players without a valid nation or with a minor nation get no entry, so they are
			// skipped below and their score is left as it was.
			if (!pl.nationId.valid() || pl.nationId.toNation().isMinor)
				continue;
			
			playerScores[pl.id] = pl.score;
		}
		
		// Compute Region Scores
		count = regions.list.Length;
		for (int i = 0; i < count; i++)
		{
			reg = regions.regionAtIndex(i);
			// Unowned regions and sea regions give no victory points.
			if (!reg.nationId.valid() || reg is SeaRegion)
				continue;
			
			pl = players.playerForNation(reg.nationId);
			// The ContainsKey check keeps points away from players left out in the first loop.
			if (pl == null || !playerScores.ContainsKey(pl.id) || pl.nationId.toNation().isMinor)
				continue;
			
			// pvValue is cast to int before it is added: a player with score 10 holding land
			// regions worth 3 and 4 ends at 17.
			playerScores[pl.id] += (int)reg.pvValue;
		}
		
		// Update Players Points
		foreach (KeyValuePair<PlayerId, int> kvp in playerScores)
			players.playerWithId(kvp.Key).score = kvp.Value;
	}
	
	/// <summary>
	/// Runs the move orders in rounds: in round i each active player's i-th order runs if it is a
	/// MoveOrder, then every region attacked so far fights a battle for that player. After the last
	/// round the battle statistics are recorded and the battlefields are cleared.
	/// </summary>
	public void	executeMovementOrders()
	{
		MoveOrder							ord				= null;
		Dictionary<PlayerId, Region[]>		playerRegAtt	= null;
		Dictionary<PlayerId, Order[]>		ordersForP		= null;
		List<Region>						target			= null;
		
		int			max						= PreferencesManager.maxMouvementPerRounds;
		int			count					= players.count;
		int			countReg				= 0;
		Player		pl						= null;
		Region		orig					= null;
		Region		dest					= null;

		int round = 0;

		// The number of rounds is fixed by preferences; a player with fewer orders simply has
		// nothing to run in the later rounds.
		for (int i = 0; i < max; i++)
		{
			round = i;
			// FOR EACH PLAYERS 1
			for (int j = 0; j < count; j++)
			{
				pl = players.playerAtIndex(j);
				if (pl == null || pl.playerType == PlayerType.Disabled || pl.eliminated)
					continue;
				
				// INIT
				if (ordersForP == null || !ordersForP.ContainsKey(pl.id))
				{
					// A player's orders are read once, on the first round that needs them, and
					// cached for the later rounds; players with no orders are skipped without an
					// entry.
					Order[] ords = orders.ordersForPlayer(pl.id);
					if (ords == null || ords.Length == 0)
						continue;
	
					if (ordersForP == null)
						ordersForP = new Dictionary<PlayerId, Order[]>();
					ordersForP[pl.id] = ords;
				}

				Debugger.Log("********** ROUND " + i + " ORDERS FOR PLAYER " + pl.name);

				// Only a MoveOrder at this round's index is run; orders of other kinds at that
				// index are passed over.
				if (i < ordersForP[pl.id].Length && ordersForP[pl.id][i] is MoveOrder)
				{
					Debugger.Log ("Execution Ordre ...");

					ord = ordersForP[pl.id][i] as MoveOrder;
					ord.round = round;

					// The result is recorded in the statistics under turnCount - 1 even when the
					// order could not be executed.
					if (ord.canBeExecuted())
					{
						ord.execute(pl.id);
					}
					MonoSingleton<StatisticsManager>.Instance.addOrderResult(current.turnCount - 1, pl.id, ord.result);

					// Only a finished, enabled, not cancelled attack starts a battle at its
					// destination.
					if (ord.done && !ord.canceled && ord.enabled && ord.type == OrderType.Attack)
					{
						orig = ord.regionOriginId.toRegion();
						Debugger.Log( "Region Origin : " + orig.name);
						dest = ord.regionDestinationId.toRegion();
						Debugger.Log("Ordre NON termine ajout de la destination : " + (dest == null ? string.Empty : dest.name));


					// CHANGE REGION ATTACK STATUS (-> BATTLE!!)

						// Add dest for execution of fight
						if (dest != null)
						{
							if (playerRegAtt == null)
								playerRegAtt = new Dictionary<PlayerId, Region[]>();

							// The player's target array is rebuilt with the new region added, so a
							// region attacked twice by the same player is listed once.
							if (!playerRegAtt.ContainsKey(pl.id) || playerRegAtt[pl.id] == null)
								target = new List<Region>();
							else target = new List<Region>(playerRegAtt[pl.id]);
							if (!target.Contains(dest))
							{
								target.Add(dest);
								playerRegAtt[pl.id] = target.ToArray();
							}

							Debugger.Log("Declaration de guerre "
							             + orig.nationId + " VS " + dest.nationId + " Year " + current.year);

							// An attack makes the two owning nations enemies, stamped with the
							// current turn count, if they were not enemies already.
							if (nations.nationsRelation(orig.nationId.toNation(), dest.nationId.toNation()) 
							    != NationRelationType.Enemy)
							{
								nations.setRelation(orig.nationId, dest.nationId, NationRelationType.Enemy,
								                    current.turnCount);
							}

							// The region connection tied to this order is removed from the origin
							// region once the attack has been handled.
							RegionConnection conn = orig.connectionForOrderId(ord.id);
							if (conn != null)
								orig.removeConnection(conn.id);
						}
					}
				}
			}

			// EXECUTE FIGHT FOR THIS ROUND ONLY FOR EACH PODIUM IN CASE OF MORE THAN ONE PODIUM
			for (int k = 0; k < count; k++)
			{
				pl = players.playerAtIndex(k);
				if (pl == null || playerRegAtt == null || !playerRegAtt.ContainsKey(pl.id))
					continue;

				// Target lists keep the regions from earlier rounds, so a region attacked in round
				// 0 fights again in each later round for that player.
				target = new List<Region>(playerRegAtt[pl.id]);
				countReg = target.Count;
				for (int j = 0; j < countReg; j++)
				{
					Debugger.Log("Execution de la bataille pour la region " + target[j].name);
					target[j].battlefield.executeBattle(pl.id, round, year, current.season);
				}
			}
		}

		// After all rounds, each attacked region's battle statistics for the attacking player are
		// stored under turnCount - 1.
		for (int j = 0; j < count; j++)
		{
			pl = players.playerAtIndex(j);
			if (playerRegAtt == null || !playerRegAtt.ContainsKey(pl.id))
				continue;
			
			target = new List<Region>(playerRegAtt[pl.id]);
			countReg = target.Count;
			for (int z = 0; z < countReg; z++)
			{
				BattleStats stats = target[z].battlefield.battleStats(pl.id);
				MonoSingleton<StatisticsManager>.Instance.addBattleStats(
					current.turnCount - 1, pl.id, target[z].id, stats);
			}
		}

		// Battlefields are cleaned and destroyed only after the statistics are read, since
		// battleStats reads them.
		for (int k = 0; k < count; k++)
		{
			pl = players.playerAtIndex(k);
			if (playerRegAtt == null || !playerRegAtt.ContainsKey(pl.id))
				continue;

			target = new List<Region>(playerRegAtt[pl.id]);
			countReg = target.Count;
			for (int h = 0; h < countReg; h++)
			{
				if (target[h].battlefield != null)
				{
					target[h].battlefield.cleanBattlefield();
					target[h].destroyBattlefield();
				}
			}
		}

		// Without animations the region view is refreshed and the orders are reset here.
		if (!MonoSingleton<GameController>.Instance.userProfile.enableAnimations)
		{
			regions.updateViewForRegion(dest, true, true);
			orders.reset();
		}

		// Both maps are local to this call and dropped, so the next turn starts with fresh caches.
		ordersForP = null;
		playerRegAtt = null;
	}

	/// <summary>
	/// Turns a major nation into a minor one: it takes the army, navy and names of the last entry
	/// in the minor list, loses its score and treasury, and each of its regions loses its origin.
	/// </summary>
	public void	disableNation(Nation nation)
	{
		if (nation == null || nation.isMinor)
			return ;
		
		// If there are no minor nations, the nation keeps its names and forces but is still made
		// minor below.
		Nation[] nats = nations.listMinor;
		if (nats != null && nats.Length > 0)
		{
			Nation minor = nats[nats.Length - 1];
			
			nation.army				= minor.army;
			nation.navy				= minor.navy;
			nation.nameAdjF			= minor.nameAdjF;
			nation.nameAdjM			= minor.nameAdjM;
			nation.nameF			= minor.nameF;
			nation.nameM			= minor.nameM;
		}
		
		nation.isMinor	= true;
		nation.pvScore	= 0;
		nation.treasury	= 0;

		RegionId[] regionIds = regions.regionsForNation(nation.id);
		int countR = (regionIds == null ? 0 : regionIds.Length);
		Region reg = null;
		for (int i = 0; i < countR; i++)
		{
			reg = regionIds[i].toRegion();
			if (reg == null)
				continue;
			// Missing regions are skipped, so every region that resolves is reset.
			reg.setNoOrigin();
		}
	}
	
	public void	regionSelectedChangedEvent()
	{
	}
	
	/// <summary>
	/// Picks a starting player when none is set: the first player whose type is not Disabled, else
	/// the first player in the list.
	/// </summary>
	public void gameStartedEvent()
	{
		if (current == null || players == null)
			return ;
		
		if (players.current == null)
		{
			players.current = players.firstPlayerWithTypeDifferentOf(PlayerType.Disabled);
			if (players.current == null && players.count > 0)
				players.current = players.playerAtIndex(0);
		}
	}
	
	public void	gameEndedEvent()
	{
	}
	
	public  void onNextPlayerEvent()
	{
		// Moves the turn to the next player as PlayerList decides.
		players.shiftCurrentPlayer();
	}
	
	/// <summary>
	/// Order matters: the season advances, then income is added on a new-turn season, then
	/// per-region flags are cleared before moves so regions changed by battles keep their new
	/// flags. Once the orders and battles have run, the players score their regions; player events
	/// and statistics follow, so the statistics hold the scores of the turn.
	/// </summary>
	public void	turnEndedEvent()
	{	
		// The season advances before the new-turn check, so that check looks at the season just
		// entered.
		current.nextSeason();
		
		if (current.isNewTurnSeason())
		{
			// Advanced commands are allowed again at the start of each new turn.
			if (!current.allowAdvCommand)
				current.allowAdvCommand = true;
			
			// Compute Incomes
			computeIncomes();
		}
		
		// reset burn, spy, eco validation
		int count = regions.count;
		Region reg = null;
		// Null regions are skipped; every other region has its burning, acquired, spied, economic
		// help and subverted flags cleared.
		for (int i = 0; i < count; i++)
		{
			reg = regions.regionAtIndex(i);
			if (reg == null)
				continue;
			reg.burning = false;
			reg.newlyAcquired = false;
			reg.spied = false;
			reg.ecoHelped = false;
			reg.subverted = false;
		}
		
		executeMovementOrders();
		computeVictoryPoints();

		// Players Events
		players.turnEndedEvent();

		// Update statistics
		int countP = players.count;
		Player pl = null;
		for (int i = 0; i < countP; i++)
		{
			pl = players.playerAtIndex(i);
			if (pl == null)
				continue;
			// Statistics are filed under turnCount - 1, the same index the move orders and battles
			// used during this turn.
			MonoSingleton<StatisticsManager>.Instance.updatePlayer(pl, current.turnCount - 1);
		}
	}

	/// <summary>
	/// The interface language has changed: the scenario's names and descriptions are read again in
	/// that language, as load reads them.
	/// </summary>
	public void onChangeLocalization(SystemLanguage locale)
	{
		// Reads the localization file from the save folder, which save copies there and load
		// reads.
		loadLocaleFile(SystemUtil.combinePath(scenarioBaseDirPath, PreferencesManager.localizationScenarioDataFileName), locale);
	}

	protected void okError()
	{
	}
	
	//----------------------------------------------------------------------------------------//
	//****************************************** SAVE ******************************************//
	//----------------------------------------------------------------------------------------//
	
	public void	save(bool force = false)
	{
		// DATA
		string playerDataFilePath 	= SystemUtil.combinePath(scenarioBaseDirPath,
		                                              PreferencesManager.playersDataFileName);
		string regionDataFilePath 	= SystemUtil.combinePath(scenarioBaseDirPath,
		                                              PreferencesManager.regionsDataFilename);
		string scenarioDataFilePath 	= SystemUtil.combinePath(scenarioBaseDirPath,
		                                              PreferencesManager.scenarioDataFileName);
		string orderDataFilePath 	= SystemUtil.combinePath(scenarioBaseDirPath,
		                                              PreferencesManager.ordersDataFileName);
		string unitDataFilePath		= SystemUtil.combinePath(scenarioBaseDirPath, 
		                                              PreferencesManager.unitsDataFileName);
		string natDataFilePath		= SystemUtil.combinePath(scenarioBaseDirPath,
		                                              PreferencesManager.nationsDataFileName);
		string statsDataFilePath	= SystemUtil.combinePath(scenarioBaseDirPath,
		                                              PreferencesManager.statisticsDataFileName);

		// A forced save deletes the whole save folder first, so only the files written below
		// remain.
		if (force)
			SystemUtil.deleteDir(scenarioBaseDirPath, true);
		
		// Each file is saved in its own try block so a FileExistsException on one file is logged
		// and the remaining files are still written; other exceptions are not caught here.
		try
		{
			ParserUtil.save(current.toDictionary(), scenarioDataFilePath, force);
		}
		catch (FileExistsException e)
		{
			Debugger.LogWarning("Error while saving " + scenarioDataFilePath);
		}
		
		try
		{
			ParserUtil.save(regions.toDictionary(), regionDataFilePath, force);
		}
		catch (FileExistsException e)
		{
			Debugger.LogWarning("Error while saving " + regionDataFilePath);
		}

		try
		{
			ParserUtil.save(nations.toDictionary(), natDataFilePath, force);
		}
		catch (FileExistsException e)
		{
			Debugger.LogWarning("Error while saving " + natDataFilePath);
		}

		try
		{
			ParserUtil.save(players.toDictionary(), playerDataFilePath, force);
		}
		catch (FileExistsException e)
		{
			Debugger.LogWarning("Error while saving " + playerDataFilePath);
		}

		try
		{
			ParserUtil.save(units.toDictionary(), unitDataFilePath, force);
		}
		catch (FileExistsException e)
		{
			Debugger.LogWarning("Error while saving " + unitDataFilePath);
		}

		try
		{
			ParserUtil.save(orders.toDictionary(), orderDataFilePath, force);
		}
		catch (FileExistsException e)
		{
			Debugger.LogWarning("Error while saving " + orderDataFilePath);
		}
		
		try
		{
			ParserUtil.save(MonoSingleton<StatisticsManager>.Instance.toDictionary(),
							statsDataFilePath, force);
		}
		catch(FileExistsException e)
		{
			Debugger.LogWarning("Error while saving " + statsDataFilePath);
		}

		// The flash infos are saved by their manager into the same folder with the same force
		// flag.
		MonoSingleton<TallenorFlashInfoManager>.Instance.save(scenarioBaseDirPath, force);

		string gameLocaFileStoragePath = SystemUtil.combinePath(
			PreferencesManager.pathToGameMapsDir,
			current.name.ToString(),
			PreferencesManager.localizationScenarioDataFileName);
		string gameLocaFileNewPath = SystemUtil.combinePath(
			scenarioBaseDirPath,
			PreferencesManager.localizationScenarioDataFileName);

		// The map's scenario localization file, which load reads back, is copied only when it
		// exists, overwriting any copy in the save.
		if (SystemUtil.fileExists(gameLocaFileStoragePath))
			SystemUtil.copyFile(gameLocaFileStoragePath, gameLocaFileNewPath, true);
	}
	
	//----------------------------------------------------------------------------------------//
	//****************************************** LOAD ******************************************//
	//----------------------------------------------------------------------------------------//
	
	public bool	load(bool newScenario = true)
	{
		// Returns false as soon as a required file fails. Fields replaced before the failure stay
		// replaced: if the units file fails, current and nations already hold the new data.
		if (scenarioBaseDirPath == string.Empty)
			return (false);
		
		string	scenarioFile	= SystemUtil.combinePath(scenarioBaseDirPath,
		                                          PreferencesManager.scenarioDataFileName);
		string	regionFile		= SystemUtil.combinePath(scenarioBaseDirPath,
		                                          PreferencesManager.regionsDataFilename);
		string	unitFile		= SystemUtil.combinePath(scenarioBaseDirPath,
		                                          PreferencesManager.unitsDataFileName);
		string	nationFile		= SystemUtil.combinePath(scenarioBaseDirPath,
		                                          PreferencesManager.nationsDataFileName);
		string  localFile		= SystemUtil.combinePath(scenarioBaseDirPath,
		                                          PreferencesManager.localizationScenarioDataFileName);
		string  statsFile		= SystemUtil.combinePath(scenarioBaseDirPath, 
		                                          PreferencesManager.statisticsDataFileName);
		Debugger.Log ("Loading " + scenarioBaseDirPath);

		// Each list is passed by ref so the load helper fills the existing object, or creates one
		// when it is null, and the result is then stored back.
		ScenarioModel		scen		= null;
		NationList			nList		= nations;
		UnitList			uList		= units;
		RegionList			rList		= regions;

		// Nations are read before units and regions, and the scenario first of all.
		if (!loadScenarioFile(scenarioFile, ref scen))
			return (false);
		current = scen;
		Debugger.Log("LOAD Scenario File \t\t[ OK ]");

		if (!loadNationsFile(nationFile, ref nList))
			return (false);
		nations = nList;
		Debugger.Log("LOAD Nations File \t\t[ OK ]");

		if (!loadUnitsFile(unitFile, ref uList))
			return (false);
		units = uList;
		Debugger.Log("LOAD Units File \t\t\t[ OK ]");

		if (!loadRegionsFile(regionFile, ref rList))
			return (false);
		regions = rList;
		Debugger.Log("LOAD Regions File \t\t[ OK ]");


		// A missing statistics file only logs a warning; loading goes on.
		if (loadStatsFile(statsFile))
			Debugger.Log("LOAD Statistics File \t\t[ OK ]");
		else Debugger.LogWarning("LOAD Statistics File \t\t[ FAILED ]");

		// Orders and players are read only when resuming a saved game; a new scenario keeps the
		// lists it already has.
		if (!newScenario)
		{
			string	playerFile	= SystemUtil.combinePath(scenarioBaseDirPath,
		                                                 PreferencesManager.playersDataFileName);
			string	orderFile	= SystemUtil.combinePath(scenarioBaseDirPath,
		                                                 PreferencesManager.ordersDataFileName);
			OrderList			oList	= orders;
			PlayerList			pList	= players;

			if (!loadOrdersFile(orderFile, ref oList))
				return (false);
			orders = oList;
			Debugger.Log("LOAD Orders File \t\t[ OK ]");

			if (!loadPlayersFile(playerFile, ref pList))
				return (false);
			players = pList;
			Debugger.Log("LOAD Players File \t\t[ OK ]");
		}

		// Localized strings go over the loaded scenario, nations and regions; this step never
		// fails the load.
		loadLocaleFile(localFile, MonoSingleton<LocalizeManager>.Instance.currentLocale);

		// The flash infos last, so a nation's intro takes the nation's name read above.
		if (!newScenario)
		{
			MonoSingleton<TallenorFlashInfoManager>.Instance.load(scenarioBaseDirPath);
			Debugger.Log("LOAD RandomEvents File \t\t[ OK ]");
		}
		return (true);
	}

	/// <summary>
	/// The names and descriptions of the scenario, its nations and regions in that language, from
	/// the scenario's localization file.
	/// </summary>
	protected bool loadLocaleFile(string localFile, SystemLanguage locale)
	{
		Dictionary<string, object>	dict	= null;
		
		// A missing or unreadable file only logs a warning and still returns true.
		try
		{
		    dict = ParserUtil.load(localFile);
		}
		
		catch
		{
		    Debugger.LogWarning("Can't load file : " + localFile);
		    // Every path of this method returns true.
		    return (true);
		}
		
		Debugger.Log("LOAD Locale File \t\t\t[ OK ]");
		// Only that locale's section is applied; other languages are ignored.
		if (dict != null && dict.ContainsKey(locale.ToString()))
		{
			dict = dict[locale.ToString()] as Dictionary<string, object>;
			if (dict == null)
				return true;
			current.stringsFromDictionary(dict);
			nations.stringsFromDictionary(dict);
			regions.stringsFromDictionary(dict);
		}
		return (true);
	}

	/// <summary>
	/// Quick load of the scenario, its nations and their localized strings; regions, units,
	/// players, orders and statistics are left untouched.
	/// </summary>
	public bool	loadBaseScenarioFiles()
	{
		if (scenarioBaseDirPath == string.Empty)
			return (false);
		
		string	scenarioFile	= SystemUtil.combinePath(scenarioBaseDirPath,
		                                                 PreferencesManager.scenarioDataFileName);
		string  localFile		= SystemUtil.combinePath(scenarioBaseDirPath, 
		                                                 PreferencesManager.localizationScenarioDataFileName);
		string	nationFile		= SystemUtil.combinePath(scenarioBaseDirPath,
		                                                 PreferencesManager.nationsDataFileName);
		Debugger.Log ("Loading (Quick) " + scenarioBaseDirPath);
		
		ScenarioModel		scen		= null;
		NationList			nList		= nations;

		if (!loadScenarioFile(scenarioFile, ref scen))
			return (false);
		current = scen;
		Debugger.Log("LOAD Scenario File \t\t[ OK ]");
		
		if (!loadNationsFile(nationFile, ref nList))
			return (false);
		nations = nList;
		Debugger.Log("LOAD Nations File \t\t[ OK ]");
		
		// Unlike loadLocaleFile, only the scenario and the nations get localized names, since
		// regions are not read here.
		Dictionary<string, object>	dict	= null;
		
		try
		{
		    dict = ParserUtil.load(localFile);
		}
		
		catch
		{
		    Debugger.LogWarning("Can't load file : " + localFile);
		}
		
		// A missing file, or one without the current locale's section, only logs and still returns
		// true.
		if (dict != null)
		{
			Debugger.Log("LOAD Locale File \t\t\t[ OK ]");
            if (dict.ContainsKey(MonoSingleton<LocalizeManager>.Instance.currentLocale.ToString()))
            {
                dict = dict[MonoSingleton<LocalizeManager>.Instance.currentLocale.ToString()] as Dictionary<string, object>;
                if (dict != null)
                {
                    current.stringsFromDictionary(dict);
                    nations.stringsFromDictionary(dict);
                }
            }
		}
		else
		{
		    Debugger.LogWarning("Error loading file : " + localFile);
		}

		return (true);
	}
	
	/// <summary>
	/// Reads the scenario model from a file. The data may sit under a "scenario" key or at the top
	/// level, and must carry a non-empty name; an existing model passed in is filled as it is, and
	/// a new one is built only when null.
	/// </summary>
	public static bool	loadScenarioFile(string pathToSFile, ref ScenarioModel s)
	{
		Dictionary<string, object> dict = null;

		// Load File
		try
		{
			dict = ParserUtil.load(pathToSFile);
		}
		catch
		{
			Debugger.LogWarning("Can't load Scenario file : " + pathToSFile);
			return false;
		}
		
		// Load Scenario
		if (dict != null && dict.ContainsKey("scenario"))
		    dict = dict["scenario"] as Dictionary<string, object>;

		// Also reached when the "scenario" entry is not a dictionary.
		if(dict == null)
			return false;
		
		// A file without a name fails before the model is touched.
		string name = ParserUtil.getStringFromDict(dict, "name");
		if (string.IsNullOrEmpty(name))
			return false;

		if (s == null)
			s = new ScenarioModel(name);
		s.fromDictionary(dict);

		return true;
	}

	/// <summary>
	/// Same as the other overload, then applies the strings for lang from the localization file
	/// when a path is given. This overload has no try block, so an exception from the parser is not
	/// caught here.
	/// </summary>
	public static bool	loadScenarioFile(string pathToSFile, string pathToLocaFile,
	                                     SystemLanguage lang, ref ScenarioModel s)
	{
		Dictionary<string, object>	dict	= ParserUtil.load(pathToSFile);

		if (dict == null)
		{
			Debugger.LogWarning("Can't load Scenario file : " + pathToSFile);
			return false;
		}

		if (dict != null && dict.ContainsKey("scenario"))
		    dict = dict["scenario"] as Dictionary<string, object>;
		
		if(dict == null)
			return false;
		
		string name = ParserUtil.getStringFromDict(dict, "name");
		if (string.IsNullOrEmpty(name))
			return false;
		
		if (s == null)
			s = new ScenarioModel(name);
		s.fromDictionary(dict);

		// A missing localization file only logs; the scenario loaded above still counts as a
		// success.
		if (!string.IsNullOrEmpty(pathToLocaFile))
		{
			dict = ParserUtil.load(pathToLocaFile);
			if (dict == null)
			{
				Debugger.LogWarning("Can't load file : " + pathToLocaFile);
			}
		    if (dict != null && dict.ContainsKey(lang.ToString()))
		    {
		        dict = dict[lang.ToString()] as Dictionary<string, object>;
			    // Returns false if the language section is not a dictionary, even though the
			    // scenario data has already been applied to s.
			    if (dict == null)
			    	return false;
				s.stringsFromDictionary(dict);
			}
		}
		return (true);
	}

	/// <summary>
	/// Fills the statistics singleton from the file; a null result from the parser gives false and
	/// leaves the statistics as they were.
	/// </summary>
	public static bool	loadStatsFile(string pathToFile)
	{
		Dictionary<string, object>	dict	= ParserUtil.load(pathToFile);

		if (dict != null)
			MonoSingleton<StatisticsManager>.Instance.fromDictionary(dict);
		else
		{
			Debugger.LogWarning("Can't load file : " + pathToFile);
			return (false);
		}
		return (true);
	}

	/// <summary>
	/// Like the other list loaders: creates the list when null, fills it from the file, and returns
	/// false when the parser yields nothing.
	/// </summary>
	public static bool	loadNationsFile(string pathToFile, ref NationList n)
	{
		if (n == null)
			n = new NationList(PreferencesManager.defaultPlayerCount);

		Dictionary<string, object>	dict	= ParserUtil.load(pathToFile);

		if (dict != null)
			n.fromDictionary(dict);
		else
		{
			Debugger.LogWarning("Can't load file : " + pathToFile);
			return (false);
		}
		return (true);
	}
	
	public static bool	loadPlayersFile(string pathToFile, ref PlayerList p)
	{
		if (p == null)
			p = new PlayerList(PreferencesManager.defaultPlayerCount);

		Dictionary<string, object>	dict	= ParserUtil.load(pathToFile);

		if (dict != null)
			p.fromDictionary(dict);
		else
		{
			Debugger.LogWarning("Can't load file : " + pathToFile);
			return (false);
		}
		return (true);
	}

	public static bool	loadUnitsFile(string pathToFile, ref UnitList u)
	{
		if (u == null)
			u = new UnitList();

		Dictionary<string, object>	dict	= ParserUtil.load(pathToFile);

		if (dict != null)
			u.fromDictionary(dict);
		else
		{
			Debugger.LogWarning("Can't load file : " + pathToFile);
			return (false);
		}
		return (true);
	}

	
	/// <summary>
	/// Same pattern as the other list loaders, but an instance method.
	/// </summary>
	public bool	loadOrdersFile(string pathToFile, ref OrderList o)
	{
		if (o == null)
			o = new OrderList();

		Dictionary<string, object>	dict	= ParserUtil.load(pathToFile);

		if (dict != null)
			o.fromDictionary(dict);
		else
		{
			Debugger.LogWarning("Can't load file : " + pathToFile);
			return (false);
		}
		return (true);
	}

	public static bool	loadRegionsFile(string pathToFile, ref RegionList r)
	{
		if (r == null)
			r = new RegionList();

		Dictionary<string, object>	dict	= ParserUtil.load(pathToFile);

		if (dict != null)
			r.fromDictionary(dict);
		else
		{
			Debugger.LogWarning("Can't load file : " + pathToFile);
			return (false);
		}
		return (true);
	}

	/// <summary>
	/// Empty when no scenario is loaded; otherwise the scenario model builds the text with the
	/// given infos.
	/// </summary>
	public virtual string log(string infos = "")
	{
		return current == null ? string.Empty : current.log(infos);
	}
}
