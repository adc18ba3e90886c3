/*
 * Console handlers that read or change game-tuning values kept as static members of
 * PreferencesManager, each returning a DebugCommandDefs.CommandResult with the reply text and a
 * LogType. Every handler except paths receives the split command line with the command name at
 * index 0 and, after it, an optional value; one handler takes a War/Peace word before the value. A
 * null array yields "No command", a lone "?" yields the help line as a warning, and otherwise the
 * value is parsed, stored and echoed back. Most handlers store even when no value follows, writing
 * the current value back unchanged, so a bare command just reports it. paths ignores its argument
 * and lists directories.
 */
using System;
using UnityEngine;

/*
 * Setting of game preferences, for instance for speeding up or for testing purpose
 */
public static class DebugCommandPreferences
{
	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult subversionArmyLifePointsRemovedPerStep(string[] parameters)
	{
		// A null array is the only input turned away before indexing. A non-null array must still
		// hold the command name at index 0, because the help text reads it before any length
		// check.
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		// The help line is built from the name as typed at index 0, followed by the argument
		// syntax in parentheses to mark the value as optional.
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<lifePoints>) ";
		// Help is shown only for exactly one argument equal to "?". A call like "cmd ? x" has
		// length 3, falls through to parsing, fails to read "?" as a number and returns the
		// wrong-format result.
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Starting from the stored value means a bare command (length 1) skips parsing, writes
			// the same value back and only reports it.
			uint lastPointRemMove = PreferencesManager.subversionArmyLifePointsRemovedPerStep;
			if (parameters.Length > 1)
			{
				try
				{
					// uint.Parse rejects a minus sign, so "-5" raises an OverflowException, "abc"
					// raises a FormatException, and anything above 4294967295 overflows. The bare
					// catch maps all of them to the same wrong-format result. Arguments after
					// index 1 are ignored.
					lastPointRemMove = uint.Parse(parameters[1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			// The assignment comes after a successful parse, so a bad argument returns early and
			// the previous value stays in place.
			PreferencesManager.subversionArmyLifePointsRemovedPerStep = lastPointRemMove;
			return new DebugCommandDefs.CommandResult (@"Army life points removed per subversion is " + lastPointRemMove.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult subversionAmountStep(string[] parameters)
	{
		// Same guard as above: only a null array is answered with "No command".
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<amount>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Same read, parse and store sequence as the previous handler, here on
			// PreferencesManager.subversionAmountStep. For example, "cmd 25" stores 25 and replies
			// "Subversion cost is 25 per try".
			uint subvInterval = PreferencesManager.subversionAmountStep;
			if (parameters.Length > 1)
			{
				try
				{
					// Only parameters[1] is read, so "cmd 25 30" stores 25 and drops 30.
					subvInterval = uint.Parse(parameters[1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			PreferencesManager.subversionAmountStep = subvInterval;
			// The reply echoes the value just stored, or the unchanged current value for a bare
			// command.
			return new DebugCommandDefs.CommandResult (@"Subversion cost is " + subvInterval.ToString () + " per try", LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult fortifyAmount(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<amount>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Works on PreferencesManager.fortifyAmount with the same pattern. "cmd 0" is accepted
			// and stores zero, since uint has no lower bound above 0.
			uint fortify = PreferencesManager.fortifyAmount;
			if (parameters.Length > 1)
			{
				try
				{
					// With the default integer number style, uint.Parse allows leading and
					// trailing white space, so " 7 " parses as 7. Inner spaces or a decimal point
					// such as "7.5" fail.
					fortify = uint.Parse(parameters[1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			PreferencesManager.fortifyAmount = fortify;
			return new DebugCommandDefs.CommandResult (@"Fortification amount is " + fortify.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult economicHelpLoanStep(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<loan>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// The loan step is a uint, so values from 0 up to 4294967295 are accepted. A bare
			// command rewrites the current step unchanged.
			uint Loan = PreferencesManager.economicHelpLoanStep;
			if (parameters.Length > 1)
			{
				try
				{
					Loan = uint.Parse(parameters[1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			// The step is stored only after parsing succeeds; on failure the handler has already
			// returned.
			PreferencesManager.economicHelpLoanStep = Loan;
			return new DebugCommandDefs.CommandResult (@"Loan step for economic help is " + Loan.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult economicHelpMajorLoanEndWar(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<loan>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// The command name and the field differ: this handler reads and writes
			// PreferencesManager.economicHelpAILoanEndWar, while its reply speaks of peace with a
			// major.
			uint Loan = PreferencesManager.economicHelpAILoanEndWar;
			if (parameters.Length > 1)
			{
				try
				{
					Loan = uint.Parse(parameters[1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			// Writing back the same field read at the start keeps a bare call neutral.
			PreferencesManager.economicHelpAILoanEndWar = Loan;
			return new DebugCommandDefs.CommandResult (@"Economic help loan for peace with a major is " + Loan.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult roundsCombatMax(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<nbRound>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// This handler edits PreferencesManager.maxMouvementPerRounds, the same field as the
			// maxMouvementPerRounds command further down. A value set here shows up there, and the
			// other way round, although the two replies word it differently.
			int rounds = PreferencesManager.maxMouvementPerRounds;
			if (parameters.Length > 1)
			{
				try
				{
					// The argument is parsed as a signed int, so "-1" is stored as -1, while
					// "3000000000" overflows int and yields the wrong-format result.
					rounds = int.Parse(parameters[1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			PreferencesManager.maxMouvementPerRounds = rounds;
			return new DebugCommandDefs.CommandResult (@"Max round per combat is " + rounds.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult economicHelpMinorBuildCountLifePointPerStep(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<lifePoints>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Reads PreferencesManager.economicHelpMinorBuildCountLifePointPerStep as a uint, so
			// negative text is refused as a format error.
			uint points = PreferencesManager.economicHelpMinorBuildCountLifePointPerStep;
			if (parameters.Length > 1)
			{
				try
				{
					points = uint.Parse(parameters[1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			// For example, "cmd 12" stores 12 and the reply ends with "is 12".
			PreferencesManager.economicHelpMinorBuildCountLifePointPerStep = points;
			return new DebugCommandDefs.CommandResult (@"Minor build life points per economic help step is " + points.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult paths(string[] parameters)
	{
		// The parameters are never read, so even a null array produces the listing. Each entry is
		// a newline, a label padded with dots to a fixed width, then the path value.
		System.Text.StringBuilder content = new System.Text.StringBuilder ();
		content.Append ("\nGame Data ............... ");
		// StringBuilder.Append with a null string appends nothing, so an unset path leaves its
		// label alone on the line.
		content.Append (PreferencesManager.pathToGameData);
		content.Append ("\nGame Default Config Dir . ");
		content.Append (PreferencesManager.pathToGameDefaultConfigDir);
		content.Append ("\nGame Dir ................ ");
		content.Append (PreferencesManager.pathToGameDir);
		content.Append ("\nGame Graphics Data ...... ");
		content.Append (PreferencesManager.pathToGameGraphicsData);
		content.Append ("\nGame Maps Dir ........... ");
		content.Append (PreferencesManager.pathToGameMapsDir);
		content.Append ("\nGame Save Dir ........... ");
		content.Append (PreferencesManager.pathToUserSaveDir);
		content.Append ("\nGame Sound Data ......... ");
		content.Append (PreferencesManager.pathToGameSoundData);
		content.Append ("\nGame Graphics Data ...... ");
		content.Append (PreferencesManager.pathToGameUserGraphicsData);
		content.Append ("\nGame Rules Dir .......... ");
		content.Append (PreferencesManager.pathToGameRulesDir);
		content.Append ("\nGame User Dir ........... ");
		content.Append (PreferencesManager.pathToGameUserDir);
		content.Append ("\nGame User Config Dir .... ");
		content.Append (PreferencesManager.pathToGameUserConfigDir);
		content.Append ("\nGame User Sound Data .... ");
		content.Append (PreferencesManager.pathToGameUserSoundData);

		// The short heading and the full listing go in separate CommandResult arguments, with the
		// listing as the third.
		return new DebugCommandDefs.CommandResult ("Paths : ", LogType.Log, content.ToString());
	}

	//--------------------------------------------------------
	public static DebugCommandDefs.CommandResult gameDifficulty(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		// The help text offers only Easy and Medium as level names.
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<Easy|Medium>)";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Unlike most handlers here, the preference is assigned only inside the argument
			// branch. A bare command reports the level without writing it.
			DifficultyLevel level = PreferencesManager.gameDifficultyLevel;
			if (parameters.Length > 1)
			{
				try
				{
					// Any exception from LocalTypes.str2DifficultyLevel is mapped to the
					// wrong-format result, and the stored level is left as it was.
					level = LocalTypes.str2DifficultyLevel(parameters[1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
				// A successfully parsed Difficult is refused after parsing but before storing, so
				// gameDifficultyLevel keeps its earlier value.
				if (level == DifficultyLevel.Difficult)
				{
					return new DebugCommandDefs.CommandResult ("This level is not supported");
				}
				PreferencesManager.gameDifficultyLevel = level;
			}
			// The reply prints the enum name through ToString, for example "Game difficulty is
			// Medium".
			return new DebugCommandDefs.CommandResult (@"Game difficulty is " + level.ToString (), LogType.Log);
		}
	}

	//--------------------------------------------------------
	public static DebugCommandDefs.CommandResult combatDice(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value[1 .. 20]>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// The dice type changes only when exactly one value follows the name. With two or more
			// values the handler skips parsing and only reports the current dice type.
			DiceType diceType = PreferencesManager.diceTypeForCombat;
			if (parameters.Length == 2)
			{
				int diceIntType;
				try
				{
					// Conversion is split into two guarded steps: text to int here, then int to
					// DiceType. A failure in either returns the same wrong-format result and
					// leaves diceTypeForCombat untouched.
					diceIntType = int.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
				try
				{
					// Whatever range LocalTypes.int2DiceType accepts decides the valid values.
					// This handler only catches its exceptions and does not check the range
					// itself.
					diceType = LocalTypes.int2DiceType(diceIntType);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
				// Stored only after both conversions succeed.
				PreferencesManager.diceTypeForCombat = diceType;
			}
			return new DebugCommandDefs.CommandResult (@"Combat dice value is " + diceType.ToString (), LogType.Log);
		}
	}

	//-------------- AI -----------------------------------------------------------

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult aiProvisionCenterGarrisonMultiplier(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Reads PreferencesManager.aiProvisionCenterGarrisonMultiplier as a uint. Zero is
			// accepted, and negative text fails to parse.
			uint multiplier = PreferencesManager.aiProvisionCenterGarrisonMultiplier;
			if (parameters.Length > 1)
			{
				try
				{
					multiplier = uint.Parse(parameters[1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			// Unconditional write-back, as in the other single-value handlers.
			PreferencesManager.aiProvisionCenterGarrisonMultiplier = multiplier;
			return new DebugCommandDefs.CommandResult (@"Provision center garrison multiplier is " + multiplier.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult aiPresenceCountSameTheater(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// A signed count, so negative values pass parsing and are stored as given.
			int count = PreferencesManager.aiPresenceCountSameTheater;
			if (parameters.Length > 1)
			{
				try
				{
					count = int.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			PreferencesManager.aiPresenceCountSameTheater = count;
			// The reply shows the count just stored, for example "cmd 2" ends with ": 2".
			return new DebugCommandDefs.CommandResult (@"Presence count in Spy list for 'Same theater' : " + count.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult aiPresenceCountPredilectionTheater(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		// The mode word is required, so the help line shows it outside the parentheses and keeps
		// only the value optional.
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " <War|Peace> (<value>) ";
		// && binds tighter than ||, so this reads as (exactly one argument equal to "?") or (no
		// argument at all). A bare command therefore gets the help line instead of a report.
		if (parameters.Length == 2 && parameters[1].Equals ("?") || parameters.Length < 2)
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		// Initialised only to satisfy definite assignment. Every path that reaches the parse has
		// overwritten it from one of the two preferences.
		int count=0;
		// The mode word is compared case-sensitively with Equals, so "war" or "PEACE" reach the
		// last branch and get the help line.
		if (parameters [1].Equals ("War"))
		{
			// Loading the current value first lets "cmd War" with no number write the same War
			// count back and report it.
			count = PreferencesManager.aiPresenceCountPredilectionTheaterWar;
		}
		else if (parameters [1].Equals ("Peace"))
		{
			count = PreferencesManager.aiPresenceCountPredilectionTheaterPeace;
		}
		else
		{
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		if (parameters.Length > 2)
		{
			try
			{
				// The value sits at index 2, after the mode word. "cmd Peace 3" parses 3, while
				// "cmd Peace x" returns the wrong-format result without storing.
				count = int.Parse (parameters [2]);
			}
			catch
			{
				return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
			}
		}
		// The mode is tested again to choose the field to write. Only "War" or "Peace" can get
		// here, because any other word returned earlier.
		if (parameters [1].Equals ("War"))
		{
			PreferencesManager.aiPresenceCountPredilectionTheaterWar = count;
		}
		else if (parameters [1].Equals ("Peace"))
		{
			PreferencesManager.aiPresenceCountPredilectionTheaterPeace = count;
		}
		// The reply repeats the mode as typed, so "cmd Peace 3" gives "... in Peace : 3".
		return new DebugCommandDefs.CommandResult (@"Presence count in Spy list for 'Predilection theater' in " + parameters [1] + " : " + count.ToString (), LogType.Log);
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult aiPresenceCountAboveAvgGarrison(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// A signed count stored in PreferencesManager.aiPresenceCountAboveAvgGarrison.
			int count = PreferencesManager.aiPresenceCountAboveAvgGarrison;
			if (parameters.Length > 1)
			{
				try
				{
					count = int.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			PreferencesManager.aiPresenceCountAboveAvgGarrison = count;
			// The reply embeds the current aiGarrisonSpyThreshold. With a threshold of 2, "cmd 4"
			// replies "... 'Enemy armies x2 superior at average garrison' : 4". Changing the
			// threshold through aiGarrisonSpyThreshold changes this text.
			return new DebugCommandDefs.CommandResult (@"Presence count in Spy list for 'Enemy armies x" + PreferencesManager.aiGarrisonSpyThreshold + " superior at average garrison' : " + count.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult aiGarrisonSpyThreshold(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Parsed as a uint, so negative thresholds are refused. The value stored here is also
			// printed inside aiPresenceCountAboveAvgGarrison's reply.
			uint count = PreferencesManager.aiGarrisonSpyThreshold;
			if (parameters.Length > 1)
			{
				try
				{
					count = uint.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			PreferencesManager.aiGarrisonSpyThreshold = count;
			return new DebugCommandDefs.CommandResult (@"Enemy army garrison threshold for AI spy list : " + count.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult aiDefBasedAttackMultiplier(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// PreferencesManager.aiDefBasedAttackMultiplier is a uint, so "cmd 3" stores 3 while
			// "cmd -3" returns the wrong-format result.
			uint value = PreferencesManager.aiDefBasedAttackMultiplier;    
			if (parameters.Length > 1)
			{
				try
				{
					value = uint.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			// Written back even when no value was given.
			PreferencesManager.aiDefBasedAttackMultiplier = value;
			return new DebugCommandDefs.CommandResult (@"Enemy defense based attack multiplier : " + value.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult aiFortifiedDefBasedAttackMultiplier(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Same handling as aiDefBasedAttackMultiplier, on the separate field for fortified
			// defenses. Setting one leaves the other unchanged.
			uint value = PreferencesManager.aiFortifiedDefBasedAttackMultiplier;    
			if (parameters.Length > 1)
			{
				try
				{
					value = uint.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			PreferencesManager.aiFortifiedDefBasedAttackMultiplier = value;
			return new DebugCommandDefs.CommandResult (@"Enemy fortified defense based attack multiplier : " + value.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult maxMouvementPerRounds(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Shares PreferencesManager.maxMouvementPerRounds with roundsCombatMax. "cmd 4" here
			// and "roundsCombatMax 4" leave the same stored value.
			int value = PreferencesManager.maxMouvementPerRounds;    
			if (parameters.Length > 1)
			{
				try
				{
					// Signed parse, so zero and negative values are accepted and stored as given.
					value = int.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			PreferencesManager.maxMouvementPerRounds = value;
			return new DebugCommandDefs.CommandResult (@"Max mouvements per turn allowed is " + value.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult pvAmountWinBattle(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// A signed amount, so "cmd -10" parses and stores -10.
			int value = PreferencesManager.pvAmountWinBattle;    
			if (parameters.Length > 1)
			{
				try
				{
					value = int.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			// Overwrites PreferencesManager.pvAmountWinBattle only; the lose-battle amount is
			// handled by the next command.
			PreferencesManager.pvAmountWinBattle = value;
			return new DebugCommandDefs.CommandResult (@"PV won per battle is " + value.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult pvAmountLoseBattle(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Independent of pvAmountWinBattle: each has its own command and field.
			int value = PreferencesManager.pvAmountLoseBattle;    
			if (parameters.Length > 1)
			{
				try
				{
					value = int.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			// As elsewhere, a failed parse has already returned, so this write only sees a valid
			// int.
			PreferencesManager.pvAmountLoseBattle = value;
			return new DebugCommandDefs.CommandResult (@"PV lost per battle is " + value.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult defenseModifierPlain(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Each region type has its own modifier field and its own command; this one edits
			// Plain only.
			int value = PreferencesManager.defenseModifierPlain;    
			if (parameters.Length > 1)
			{
				try
				{
					value = int.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			// A negative modifier is accepted, since parsing is signed.
			PreferencesManager.defenseModifierPlain = value;
			return new DebugCommandDefs.CommandResult (@"Defense modifier for region type Plain is " + value.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult defenseModifierForest(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Edits PreferencesManager.defenseModifierForest with the same signed parse as Plain.
			int value = PreferencesManager.defenseModifierForest;    
			if (parameters.Length > 1)
			{
				try
				{
					value = int.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			PreferencesManager.defenseModifierForest = value;
			return new DebugCommandDefs.CommandResult (@"Defense modifier for region type Forest is " + value.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult defenseModifierMountain(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Edits PreferencesManager.defenseModifierMountain. "cmd 2" stores 2 and names
			// Mountain in the reply.
			int value = PreferencesManager.defenseModifierMountain;    
			if (parameters.Length > 1)
			{
				try
				{
					value = int.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			PreferencesManager.defenseModifierMountain = value;
			return new DebugCommandDefs.CommandResult (@"Defense modifier for region type Mountain is " + value.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult defenseModifierDesert(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Edits PreferencesManager.defenseModifierDesert. A bare command reports the current
			// modifier and writes it back.
			int value = PreferencesManager.defenseModifierDesert;    
			if (parameters.Length > 1)
			{
				try
				{
					value = int.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			PreferencesManager.defenseModifierDesert = value;
			return new DebugCommandDefs.CommandResult (@"Defense modifier for region type Desert is " + value.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult defenseModifierJungle(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Edits PreferencesManager.defenseModifierJungle, the last of the region-type
			// modifiers handled here.
			int value = PreferencesManager.defenseModifierJungle;    
			if (parameters.Length > 1)
			{
				try
				{
					value = int.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			PreferencesManager.defenseModifierJungle = value;
			return new DebugCommandDefs.CommandResult (@"Defense modifier for region type Jungle is " + value.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult fortifiedShotsMultiplier(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Unsigned multiplier for fortified regions, so zero is accepted and negative text is
			// refused.
			uint value = PreferencesManager.fortifiedShotsMultiplier;    
			if (parameters.Length > 1)
			{
				try
				{
					value = uint.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			// Stored separately from supplyCenterShotsMultiplier below.
			PreferencesManager.fortifiedShotsMultiplier = value;
			return new DebugCommandDefs.CommandResult (@"Battle shot multiplier for fortified regions is " + value.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult supplyCenterShotsMultiplier(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Same unsigned handling, on the supply-center multiplier.
			uint value = PreferencesManager.supplyCenterShotsMultiplier;    
			if (parameters.Length > 1)
			{
				try
				{
					value = uint.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			// Reached only after a successful parse or with no argument at all.
			PreferencesManager.supplyCenterShotsMultiplier = value;
			return new DebugCommandDefs.CommandResult (@"Battle shot multiplier for supply center regions is " + value.ToString (), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult enableAI(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<0|1>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// The boolean preference is turned into 1 or 0 so it can share the integer parse path.
			// A bare command therefore keeps the current state.
			int enable = PreferencesManager.enableAI?1:0;    
			if (parameters.Length > 1)
			{
				try
				{
					// Any integer text is accepted, not only 0 or 1. "cmd 5" parses as 5, and "cmd
					// yes" returns the wrong-format result.
					enable = int.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			// Any value above zero enables the AI. "cmd 1" and "cmd 5" enable it, while "cmd 0"
			// and "cmd -1" both disable it.
			PreferencesManager.enableAI = enable > 0 ?true :false;
			// The reply applies the same greater-than-zero test, so it always matches the stored
			// flag.
			return new DebugCommandDefs.CommandResult (@"AI is " + (enable > 0?"enabled" : "disabled"), LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	/// <summary>
	/// Nb total de chars armies.
	/// </summary>
	/// <returns>The max generated.</returns>
	/// <param name="parameters">Parameters.</param>
	public static DebugCommandDefs.CommandResult armyMaxGenerated(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Signed int read from PreferencesManager.armyMaxGenerated. Negative values pass
			// parsing and are stored as given.
			int value = PreferencesManager.armyMaxGenerated;    
			if (parameters.Length > 1)
			{
				try
				{
					value = int.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			PreferencesManager.armyMaxGenerated = value;
			// Concatenating the int converts it with ToString implicitly, giving the same text as
			// the explicit calls elsewhere.
			return new DebugCommandDefs.CommandResult (@"Maximum Army unit generated is " + value, LogType.Log);
		}
	}

	//---------------------------------------------------------------------------
	public static DebugCommandDefs.CommandResult navyMaxGenerated(string[] parameters)
	{
		if (parameters == null)
		{
			return new DebugCommandDefs.CommandResult ("No command");
		}
		string helpCmdArgumentOnly = DebugCommandDefs.helpMessage + parameters [0] + " (<value>) ";
		if (parameters.Length == 2 && parameters[1].Equals ("?"))
		{
			//--------- help message
			return new DebugCommandDefs.CommandResult(helpCmdArgumentOnly, LogType.Warning);
		}
		else
		{
			// Counterpart for navy units, with its own field and the same signed parse.
			int value = PreferencesManager.navyMaxGenerated;    
			if (parameters.Length > 1)
			{
				try
				{
					value = int.Parse (parameters [1]);
				}
				catch
				{
					return new DebugCommandDefs.CommandResult (DebugCommandDefs.wrongFormatError);
				}
			}
			// Written back unconditionally, so a bare command reports the current navy maximum
			// unchanged.
			PreferencesManager.navyMaxGenerated = value;
			return new DebugCommandDefs.CommandResult (@"Maximum navy unit generated is " + value, LogType.Log);
		}
	}
}

//-------------------------------------------------------------------------------------------
