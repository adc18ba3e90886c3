/*
 * Implements debug console commands that read statistics from StatisticsManager and turn them into
 * text reports. Each public method takes the split command line with the command name at index 0,
 * answers a help request, and parses its arguments. A parse failure returns the shared
 * wrong-format error as LogType.Error. A finished report returns a header and a body as
 * LogType.Warning. The score and treasury histories walk turns up to the scenario's turnCount,
 * while the war report reads battle data for one turn below the current turn count.
 */
using System.Text;
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public static class DebugCommandStats
{
    /// <summary>
    /// Get turn history score of a player.
    /// </summary>
    /// <param name="parameters">List of parameters.</param>
    /// <returns>Result of command.</returns>
    public static DebugCommandDefs.CommandResult scoreHistory(string[] parameters)
    {
        // A null argument list means no command at all; it has to be rejected before parameters[0]
        // is read for the help text.
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult ("No command", LogType.Error, string.Empty);
        }

        // parameters[0] is the command name as typed, so the help line echoes it back followed by
        // the expected argument.
        string	helpMsg = DebugCommandDefs.helpMessage + parameters[0] + " <playerID> ";
        
        // && binds tighter than ||, so help is shown for the bare command or for exactly one "?"
        // argument; ["cmd", "?", "x"] falls through and then fails the player id parse.
        if (parameters.Length == 1 || parameters.Length == 2 && parameters[1].Equals("?")) // help
        {
            return new DebugCommandDefs.CommandResult (helpMsg, LogType.Log, string.Empty);
        }
        
        // 1st parameter is player id
        PlayerId	playerId;
        // Any exception thrown by PlayerId.parse is caught and reported as the shared wrong-format
        // error, so bad input never escapes to the console.
        try
        {
            playerId = PlayerId.parse(parameters[1]);
        }
        catch
        {
            return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError, LogType.Error, string.Empty);
        }
        
        // The turn range comes from the scenario, so the report covers turns 0 to turnCount - 1.
        int								nbTurn = GameController.Instance.scenario.turnCount;
        StatisticsPlayer				stat = null;
        StringBuilder					sb = new StringBuilder();
        
        for (int i = 0; i < nbTurn; ++i)
        {
            stat = StatisticsManager.Instance.statForPlayerId(i, playerId);
            // A missing entry still produces a line, so the output keeps exactly one row per turn
            // and gaps stay visible.
            if (stat == null)
            {
                sb.AppendFormat("\t- No Stats for player {0} @ year {1}",
                    playerId, GameController.Instance.scenario.turn2Year(i));
                sb.Append("\n");
                continue;
            }
			// {0, 4} right-aligns the score in four characters, e.g. a score of 12 prints as "
			// 12", so the scores line up in a column; the season is shown along with the year.
			sb.AppendFormat("\t- Score {0, 4} @ Year {1} {2}",
				stat.pvScore, GameController.Instance.scenario.turn2Year(i), GameController.Instance.scenario.turn2Season(i));
			sb.Append("\n");
        }
        // The header names the player, and the per-turn lines go in the third field as the body.
        return new DebugCommandDefs.CommandResult ("Score history for Player ID " + playerId + "\n",
            LogType.Warning, sb.ToString());
    }
    
    /// <summary>
    /// Get turn history treasury of a player.
    /// </summary>
    /// <param name="parameters">List of parameters.</param>
    /// <returns>Result of command.</returns>
    public static DebugCommandDefs.CommandResult treasuryHistory(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult ("No command", LogType.Error, string.Empty);
        }
        
        string	helpMsg = DebugCommandDefs.helpMessage + parameters[0] + " <playerID> ";
        
        // Uses the same help rule as scoreHistory: only the bare command or a single "?" shows
        // help.
        if (parameters.Length == 1 || parameters.Length == 2 && parameters[1].Equals("?")) // help
        {
            return new DebugCommandDefs.CommandResult (helpMsg, LogType.Log, string.Empty);
        }
        
        // 1st parameter is player id
        PlayerId	playerId;
        try
        {
            playerId = PlayerId.parse(parameters[1]);
        }
        catch
        {
            return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError, LogType.Error, string.Empty);
        }
        
        int								nbTurn = GameController.Instance.scenario.turnCount;
        StatisticsPlayer				stat = null;
        StringBuilder					sb = new StringBuilder();
        
        // Samples every fourth turn instead of each turn; with a turnCount of 10 it reads turns 0,
        // 4 and 8.
        for (int i = 0; i < nbTurn; i+= 4)
        {
            stat = StatisticsManager.Instance.statForPlayerId(i, playerId);
            if (stat == null)
            {
                sb.AppendFormat("\t- No Stats for player {0} @ year {1}",
                    playerId, GameController.Instance.scenario.turn2Year(i));
                sb.Append("\n");
                continue;
            }
			// The earned treasury goes through LocalizeManager.formatLocalDevise for display, and
			// only the year is printed, not the season.
			sb.AppendFormat("\t- Treasury {0} @ year {1}",
				LocalizeManager.formatLocalDevise(stat.treasuryEarned), GameController.Instance.scenario.turn2Year(i));
			sb.Append("\n");
        }
        return new DebugCommandDefs.CommandResult ("Treasury history for Player ID " + playerId + "\n",
            LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Get some stats.
    /// </summary>
    /// <param name="parameters">List of parameters.</param>
    /// <returns>Result of command.</returns>
    public static DebugCommandDefs.CommandResult showStats(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult ("No command", LogType.Error, string.Empty);
        }

        // Two arguments are expected: a turn number first, then a player id.
        string	helpMsg = DebugCommandDefs.helpMessage + parameters[0] + " <turn> <playerID> ";

        if (parameters.Length == 1 || parameters.Length == 2 && parameters[1].Equals("?")) // help
        {
            return new DebugCommandDefs.CommandResult (helpMsg, LogType.Log, string.Empty);
        }

        int	turn = 0;
        // 1st parameter is int value
        try
        {
            // int.Parse throws on text such as "abc" or on values beyond the int range, and the
            // catch turns that into the wrong-format error.
            turn = int.Parse(parameters[1]);
        }
        catch
        {
            return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError, LogType.Error, string.Empty);
        }

        // 2nd parameter is player id
        PlayerId	playerId;
        try
        {
            // The player id is the third token here, because the turn number takes index 1.
            playerId = PlayerId.parse(parameters[2]);
        }
        catch
        {
            return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError, LogType.Error, string.Empty);
        }

        // The header repeats the raw player id text from parameters[2] rather than the parsed
        // value; the body is whatever StatisticsManager.logStr builds for that turn and player.
        return new DebugCommandDefs.CommandResult ("Statistics for turn " + turn + " for Player ID " + parameters[2] + "\n",
                                                    LogType.Warning, StatisticsManager.Instance.logStr(turn, playerId));
	}

	/// <summary>
	/// Get order results of a player for the given turn.
	/// </summary>
	/// <param name="parameters">List of parameters.</param>
	/// <returns>Result of command.</returns>
	public static DebugCommandDefs.CommandResult showStatsListOrderResult(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command", LogType.Error, string.Empty);
		}

		// Takes the same turn and player arguments as showStats, and parses them the same way.
		string	helpMsg = DebugCommandDefs.helpMessage + parameters[0] + " <turn> <playerID> ";
		
		if (parameters.Length == 1 || parameters.Length == 2 && parameters[1].Equals("?")) // help
		{
			return new DebugCommandDefs.CommandResult (helpMsg, LogType.Log, string.Empty);
		}
		
		int	turn = 0;
		// 1st parameter is int value
		try
		{
			turn = int.Parse(parameters[1]);
		}
		catch
		{
			return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError, LogType.Error, string.Empty);
		}
		
		// 2nd parameter is player id
		PlayerId	playerId;
		try
		{
			playerId = PlayerId.parse(parameters[2]);
		}
		catch
		{
			return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError, LogType.Error, string.Empty);
		}
		
		StringBuilder	sb = new StringBuilder();
		// Order results are addressed by index within a turn and player, from 0 up to this count.
		int				count = StatisticsManager.Instance.orderResultCount(turn, playerId);
		OrderResult		orderRes = null;
		for (int i = 0; i < count; ++i)
		{
			orderRes = StatisticsManager.Instance.orderResultAtIndex(turn, playerId, i);
			// Null entries are skipped without any output, but they still count in the total shown
			// in the header.
			if (orderRes == null)
				continue;
            // When the origin region does not resolve, the short form names only the destination
            // region and nation; otherwise the line shows both the origin and the destination.
            if (orderRes.originRegion.toRegion() == null)
            {
                sb.Append(string.Format("\n - Order type : {0} . Cost : {1} . For region {2} ({3}) . Done {4}", orderRes.orderType.ToString(),
    			orderRes.treasuryCost, orderRes.destinationRegion.toRegion().name, orderRes.destinationNation.toNation().nameAdjF, orderRes.done));
            }
            else
            {
			    sb.Append(string.Format("\n - Order type : {0} . Cost : {1} . From region {2} ({3}) to {4} ({5}) . Done {6}", orderRes.orderType.ToString(),
				orderRes.treasuryCost, orderRes.originRegion.toRegion().name, orderRes.originNation.toNation().nameAdjF, orderRes.destinationRegion.toRegion().name, orderRes.destinationNation.toNation().nameAdjF, orderRes.done));
            }
		}
		
		// For example, a count of 3 with one null entry reports "(3)" while listing two orders.
		return new DebugCommandDefs.CommandResult ("List order results (" + count + ") for turn " + turn + " :\n",
		                                            LogType.Warning, sb.ToString());
	}

	/// <summary>
	/// Get combat reports for the given player.
	/// </summary>
	/// <param name="parameters">List of parameters.</param>
	/// <returns>Result of command.</returns>
	public static DebugCommandDefs.CommandResult warReportDetails(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command", LogType.Error, string.Empty);
		}

		// Only a player id is taken; the turn is not an argument but is derived from the scenario
		// below.
		string	helpMsg = DebugCommandDefs.helpMessage + parameters[0] + " <playerID>";
		
		if (parameters.Length == 1 || parameters.Length == 2 && parameters[1].Equals("?")) // help
		{
			return new DebugCommandDefs.CommandResult (helpMsg, LogType.Log, string.Empty);
		}
		
		// 1st parameter is player id
		PlayerId	playerId;
		try
		{
			playerId = PlayerId.parse(parameters[1]);
		}
		catch
		{
			return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError, LogType.Error, string.Empty);
		}
		
		// Inspects the turn one below current.turnCount, e.g. a count of 5 reads turn 4; this
		// reads scenario.current, while the history commands read scenario.turnCount.
		int								turn = GameController.Instance.scenario.current.turnCount - 1;
		RegionId[]						ids = StatisticsManager.Instance.attackedRegionId(turn, playerId);
		// A null array means no attacks were recorded for that turn and player, so the command
		// stops with an error instead of printing an empty report.
		if (ids == null)
		{
			return new DebugCommandDefs.CommandResult ("No attack order found.", LogType.Error, string.Empty);
		}
		int								count = ids.Length;
		int								roundCount = 0;
		int								itemCount = 0;
		Region							targetReg = null;
		BattleStats						battleStats = null;
		BattlefieldRoundStats			roundStats = null;
		int[]							combatRounds = null;
		UnitOffenseGroupInfos[]			roundGroups = null;
		StringBuilder					sb = new StringBuilder();
		// The count line comes first; each region section then starts with a line of asterisks and
		// ends with a line of dashes.
		sb.AppendFormat("Region attacked found : {0}", count);
		for (int i = 0; i < count; ++i)
		{
			sb.Append("\n********************************************");
			targetReg = ids[i].toRegion();
			// An id that does not resolve to a region is reported and skipped, and the loop goes
			// on to the next id.
			if (targetReg == null)
			{
				sb.Append("\nError, attacked region not valid.");
				continue;
			}
			sb.AppendFormat("\nRegion Attacked {0}/{1} - {2}", i + 1, count, targetReg.name);
			// Battle data is looked up by turn, attacking player and target region id.
			battleStats = StatisticsManager.Instance.statsForAttackedRegion(turn, playerId, targetReg.id);
			// combatRounds holds round numbers, not positions; later lookups pass combatRounds[j],
			// so an array of {2, 3} queries rounds 2 and 3.
			combatRounds = battleStats.combatRounds;
			if (combatRounds == null)
			{
				sb.Append("\nError, no rounds found.");
				continue;
			}
			roundCount = combatRounds.Length;
			sb.AppendFormat("\nCombat rounds ({0}) :", roundCount);
			for (int j = 0; j < roundCount; ++j)
			{
				sb.AppendFormat(" {0}", combatRounds[j]);
			}
			
			// These totals cover the whole battle and come before the per-round breakdown.
			sb.AppendFormat("\n\nTOTAL Unit Losses Attacker Army {0} / Navy {1} - Defender Army {2} / Navy {3}",
			                	battleStats.totalAttackerUnitLost(UnitType.Army), battleStats.totalAttackerUnitLost(UnitType.Navy),
			                		battleStats.totalDefenderUnitLost(UnitType.Army), battleStats.totalDefenderUnitLost(UnitType.Navy));
			
			sb.AppendFormat("\nTOTAL Moral Losses Attacker Army {0} / Navy {1} - Defender Army {2} / Navy {3}",
			                	battleStats.totalAttackerMoralLost(UnitType.Army), battleStats.totalAttackerMoralLost(UnitType.Navy),
			                		battleStats.totalDefenderMoralLost(UnitType.Army), battleStats.totalDefenderMoralLost(UnitType.Navy));

			for (int j = 0; j < roundCount; ++j)
			{
				sb.AppendFormat("\n\nFOR ROUND {0}", combatRounds[j]);
				// Round stats may be null; they are used only for the victory-point line below.
				roundStats = battleStats.battlefieldRoundStatsForRound(combatRounds[j]);
				sb.AppendFormat("\n\nInitial Attacker Army {0} / Moral {1} - Navy {2} / Moral {3}",
				                	battleStats.initialAttackerUnitForRound(UnitType.Army, combatRounds[j]), battleStats.initialAttackerMoralForRound(UnitType.Army, combatRounds[j]),
				                		battleStats.initialAttackerUnitForRound(UnitType.Navy, combatRounds[j]), battleStats.initialAttackerMoralForRound(UnitType.Navy, combatRounds[j]));
				sb.AppendFormat("\nInitial Defender Army {0} / Moral {1} - Navy {2} / Moral {3}",
				                	battleStats.initialDefenderUnitForRound(UnitType.Army, combatRounds[j]), battleStats.initialDefenderMoralForRound(UnitType.Army, combatRounds[j]),
				                		battleStats.initialDefenderUnitForRound(UnitType.Navy, combatRounds[j]), battleStats.initialDefenderMoralForRound(UnitType.Navy, combatRounds[j]));

				sb.AppendFormat("\n\nAttacker Lost Army {0} - Navy {1} / Defender Lost Army {2} - Navy {3}",
				                	battleStats.attackerUnitLostForRound(UnitType.Army, combatRounds[j]),
				                		battleStats.attackerUnitLostForRound(UnitType.Navy, combatRounds[j]),
				                	battleStats.defenderUnitLostForRound(UnitType.Army, combatRounds[j]),
				                		battleStats.defenderUnitLostForRound(UnitType.Navy, combatRounds[j]));

				if (roundStats != null)
				{
					sb.AppendFormat("\n\nAttacker VP {0} / Defender VP {1}", roundStats.attackerVP, roundStats.defenderVP);
				}
				else
				{
					sb.AppendFormat("No battlefieldRoundStats for round {0}", combatRounds[j]);
				}

				// When a round has no offense groups, continue skips the rest of that round's
				// section, including the win lists that follow.
				roundGroups = battleStats.unitOffenseGroupForRound(combatRounds[j]);
				if (roundGroups == null)
				{
					sb.Append("\nError, no Unit Offense Group found.");
					continue;
				}
				itemCount = roundGroups.Length;
				sb.AppendFormat("\n\nUnit Offense Group used in combat ({0}):", itemCount);
				// Each group is indented with dots: eight for a total or a group-level figure,
				// sixteen for the attack and defense lines listed under a total.
				for (int k = 0; k < itemCount; ++k)
				{
					sb.AppendFormat("\n\n Group {0} - ID {1}", k, roundGroups[k].id);
					sb.AppendFormat("\n ........ Initial Army {0} / Moral {1} - Navy {2} / Moral {3}",
                                    roundGroups[k].lifepointsInitial(UnitType.Army), roundGroups[k].moralInitial(UnitType.Army),
									    roundGroups[k].lifepointsInitial(UnitType.Navy), roundGroups[k].moralInitial(UnitType.Navy));
					sb.AppendFormat("\n ........ TOTAL Lost Army {0} / Moral {1} - Navy {2} / Moral {3}",
                                    roundGroups[k].lifepointsLost(UnitType.Army), roundGroups[k].moralLost(UnitType.Army),
                                        roundGroups[k].lifepointsLost(UnitType.Navy), roundGroups[k].moralLost(UnitType.Navy));
					sb.AppendFormat("\n ................ Lost In Attack Army {0} - Navy {1}",
                            		roundGroups[k].lifepointsLostInAttack(UnitType.Army), roundGroups[k].lifepointsLostInAttack(UnitType.Navy));
					sb.AppendFormat("\n ................ Lost In Defense Army {0} - Navy {1}",
                            		roundGroups[k].lifepointsLostInDefense(UnitType.Army), roundGroups[k].lifepointsLostInDefense(UnitType.Navy));
					sb.AppendFormat("\n ........ TOTAL Killed by Army {0} - Navy {1}",
                            		roundGroups[k].unitKilled(UnitType.Army), roundGroups[k].unitKilled(UnitType.Navy));
					sb.AppendFormat("\n ................ Killed In Attack by Army {0} - Navy {1}",
                            		roundGroups[k].unitKilledInAttack(UnitType.Army), roundGroups[k].unitKilledInAttack(UnitType.Navy));
					sb.AppendFormat("\n ................ Killed In Defense by Army {0} - Navy {1}",
                            		roundGroups[k].unitKilledInDefense(UnitType.Army), roundGroups[k].unitKilledInDefense(UnitType.Navy));
					sb.AppendFormat("\n ........ Retreated Army {0} - Navy {1}",
                            		roundGroups[k].lifepointsRetreated(UnitType.Army), roundGroups[k].lifepointsRetreated(UnitType.Navy));
					sb.AppendFormat("\n ........ Colony Army {0} - Navy {1}",
                            		roundGroups[k].lifepointsInColony(UnitType.Army), roundGroups[k].lifepointsInColony(UnitType.Navy));
					sb.AppendFormat("\n ........ MIA Army {0} - Navy {1}",
                            		roundGroups[k].lifepointsLostMIA(UnitType.Army), roundGroups[k].lifepointsLostMIA(UnitType.Navy));
				}
				
				// Attacker victory
				int[]	attackerWonRounds = battleStats.roundsAttackerWon();
				// The ground and naval lists are printed only when the overall attacker-won list
				// is non-null; attackerWonRounds is reused to hold each of the three lists in
				// turn.
				if (attackerWonRounds != null)
				{
					itemCount = attackerWonRounds.Length;
					sb.AppendFormat("\n\n ATTACKER WON (rounds) :");
					for (int k = 0; k < itemCount; ++k)
					{
						sb.AppendFormat(" {0}", attackerWonRounds[k]);
					}
					attackerWonRounds = battleStats.attackerWinGround();
					if (attackerWonRounds != null)
					{
						itemCount = attackerWonRounds.Length;
						sb.AppendFormat("\n ............ Ground Victory (rounds) :");
						for (int k = 0; k < itemCount; ++k)
						{
							sb.AppendFormat(" {0}", attackerWonRounds[k]);
						}
					}
					attackerWonRounds = battleStats.attackerWinNaval();
					if (attackerWonRounds != null)
					{
						itemCount = attackerWonRounds.Length;
						sb.AppendFormat("\n ............ Naval Victory (rounds) :");
						for (int k = 0; k < itemCount; ++k)
						{
							sb.AppendFormat(" {0}", attackerWonRounds[k]);
						}
					}
				}
				
				// Defender victory
				int[]	defenderWonRounds = battleStats.roundsDefenderWon();
				// Mirrors the attacker block for the defender, with the ground and naval lists
				// nested under the overall list in the same way.
				if (defenderWonRounds != null)
				{
					itemCount = defenderWonRounds.Length;
					sb.AppendFormat("\n\n DEFENDER WON on rounds (rounds) :");
					for (int k = 0; k < itemCount; ++k)
					{
						sb.AppendFormat(" {0}", defenderWonRounds[k]);
					}
					defenderWonRounds = battleStats.defenderWinGround();
					if (defenderWonRounds != null)
					{
						itemCount = defenderWonRounds.Length;
						sb.AppendFormat("\n ............ Ground Victory (rounds) :");
						for (int k = 0; k < itemCount; ++k)
						{
							sb.AppendFormat(" {0}", defenderWonRounds[k]);
						}
					}
					defenderWonRounds = battleStats.defenderWinNaval();
					if (defenderWonRounds != null)
					{
						itemCount = defenderWonRounds.Length;
						sb.AppendFormat("\n ............ Naval Victory (rounds) :");
						for (int k = 0; k < itemCount; ++k)
						{
							sb.AppendFormat(" {0}", defenderWonRounds[k]);
						}
					}
				}
			}
			// Closes this region's section, including one whose rounds were missing.
			sb.Append("\n---------------------------------------------");
		}
		return new DebugCommandDefs.CommandResult ("War Report for Player " + playerId + " :\n",
		                                            LogType.Warning, sb.ToString());
	}
}
