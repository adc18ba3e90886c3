/*
 * Console commands that inspect and edit nation and player state held by the GameController
 * singleton: predilection theaters, major status, score, army and navy figures, treasury and
 * relations between two nations. Read-only listings cover nations, their bonuses and their region
 * counts. Each editing handler parses an ID from parameters[1] and looks it up only if the
 * controller's collection exists, treating a missing entry as a failed result. Optional trailing
 * arguments are parsed before anything is written, so a malformed value returns early and leaves
 * the game state as it was. Replies carry a header in message and multi-line detail in result.
 */
using System.Text;
using UnityEngine;

public static class DebugCommandNations {

	/// <summary>
	/// Adds, removes or replaces a nation's preferred theaters, then lists the resulting set; with
	/// only the ID it just lists them.
	/// </summary>
	public static DebugCommandDefs.CommandResult predilectionTheaters(string[] parameters) {
		if (parameters == null) {
			return new DebugCommandDefs.CommandResult("No command", LogType.Error);
		}
		
		string helpStr = DebugCommandDefs.helpMessage+parameters[0]+" <nationID> (<add|rm|set> <Name_Theater_1,Name_Theater_2,...>) - Use ',' and NO space between each Name_Theater.";
		
		// && binds tighter than ||, so usage is returned for one argument, for "ID ?", and for
		// exactly three arguments, which is an action with no theater list.
		if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?") || parameters.Length == 3)) {
			return new DebugCommandDefs.CommandResult(helpStr, LogType.Warning);
		}

		NationId nationID;
		try {
			nationID = NationId.parse(parameters[1]);
		} catch {
			return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
		}

		Nation nation = null;
		if (MonoSingleton<GameController>.Instance.nations != null) {
			// An unknown ID gives null here and is reported as a warning, while treasury and
			// nationUnitProps report the same case as an error.
			nation = MonoSingleton<GameController>.Instance.nations.nationWithId(nationID);
		}
		if (nation == null) {
			return new DebugCommandDefs.CommandResult("Nation ID is not valid", LogType.Warning);
		}

		if (parameters.Length > 3) {
			string predilection = parameters[3];
			if (parameters[2].Equals("add")) {
				// Split on ',' keeps spaces, so "A, B" yields "A" and " B"; this is why the help
				// text forbids spaces.
				nation.addPredilectionTheaters(predilection.Split(','));
			} else if (parameters[2].Equals("rm")) {
				nation.removePredilectionTheaters(predilection.Split(','));
			} else if (parameters[2].Equals("set")) {
				nation.setPredilectionTheaters(predilection.Split(','));
			} else {
				// An unknown action returns before any change and before the listing.
				return new DebugCommandDefs.CommandResult("Options available are add, rm or set", LogType.Error);
			}
		}

		// A nation with no theaters, including one emptied by rm, gets an error instead of an
		// empty list.
		if (nation.predilectionTheaters == null || nation.predilectionTheaters.Length == 0) {
			return new DebugCommandDefs.CommandResult("No predilection theaters assigned.", LogType.Error);
		}

		StringBuilder result = new StringBuilder();
		int xCount = nation.predilectionTheaters.Length;
		for (int x = 0; x < xCount; x++) {
			result.Append(string.Format("\n{0}",nation.predilectionTheaters[x]));
		}

		// The header count comes from predilectionTheatersCount, while the lines come from the
		// array.
		return new DebugCommandDefs.CommandResult("Predilection theater(s) ("+nation.predilectionTheatersCount+") for nation "+nation.nameAdjF+" : ", LogType.Log, result.ToString());
	}


	public static DebugCommandDefs.CommandResult major(string[] parameters) {
		if (parameters == null) {
			return new DebugCommandDefs.CommandResult("No command", LogType.Error);
		}
		
		string helpStr = DebugCommandDefs.helpMessage+parameters[0]+" <nationID> (<0|1>)";
		
		if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?"))) {
			return new DebugCommandDefs.CommandResult(helpStr, LogType.Warning);
		}
		NationId nationID;
		try {
			nationID = NationId.parse(parameters[1]);
		} catch {
			return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
		}

		Nation nation = null;
		if (MonoSingleton<GameController>.Instance.nations != null) {
			nation = MonoSingleton<GameController>.Instance.nations.nationWithId(nationID);
		}
		if (nation == null) {
			return new DebugCommandDefs.CommandResult("Nation ID is not valid", LogType.Warning);
		}
		
		short major = (short)(nation.isMajor?1:0);
		if (parameters.Length > 2) {
			try {
				major = short.Parse(parameters[2]);
			} catch {
				return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
			}
			// Stored through isMinor: 0 or any negative makes the nation minor, any positive value
			// such as 2 makes it major; the reply then reads isMajor back.
			nation.isMinor = (major<=0);
		}		
		return new DebugCommandDefs.CommandResult("Nation "+nationID+((nation.isMajor)?" is Major":" is not Major"), LogType.Log);
	}


	public static DebugCommandDefs.CommandResult score(string[] parameters) {
		if (parameters == null) {
			return new DebugCommandDefs.CommandResult("No command", LogType.Error);
		}
		
		string helpStr = DebugCommandDefs.helpMessage+parameters[0]+" <playerID> (<value>)";
		
		if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?"))) {
			return new DebugCommandDefs.CommandResult(helpStr, LogType.Warning);
		}
		PlayerId playerID;
		try {
			playerID = PlayerId.parse(parameters[1]);
		} catch {
			return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
		}
		if (!playerID.valid()) {
			return new DebugCommandDefs.CommandResult("Player ID is not valid", LogType.Error);
		}
		int score = 0;
		Player player = null;
		// If the controller has no player collection, the lookup is skipped and player stays null,
		// so a new value below is echoed but not stored.
		if (MonoSingleton<GameController>.Instance.players != null) {
			player = MonoSingleton<GameController>.Instance.players.playerWithId(playerID);
			if (player == null) {
				return new DebugCommandDefs.CommandResult("Player ID is doesn't exist", LogType.Error);
			}
			score = player.score;
		}
		
		if (parameters.Length > 2) {
			try {
				// int.Parse accepts a leading minus, so a score can be set below zero.
				score = int.Parse(parameters[2]);
			} catch {
				return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
			}
			if (player != null) {
				player.score = score;
			}
		}
		return new DebugCommandDefs.CommandResult("Score for player ID "+playerID+" is "+score, LogType.Log);
	}


	public static DebugCommandDefs.CommandResult nationUnitProps(string[] parameters) {
		if (parameters == null) {
			return new DebugCommandDefs.CommandResult("No command", LogType.Error);
		}
		
		string helpStr = DebugCommandDefs.helpMessage+parameters[0]+" <nationID> <Army|Navy> (<offensiveFactor>) (<defensiveFactor>) (<moral>) (<cost>)";
		
		if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?"))) {
			return new DebugCommandDefs.CommandResult(helpStr, LogType.Warning);
		}
		NationId nationID;
		try {
			nationID = NationId.parse(parameters[1]);
		} catch {
			return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
		}

		Nation nation = null;
		if (MonoSingleton<GameController>.Instance.nations != null) {
			nation = MonoSingleton<GameController>.Instance.nations.nationWithId(nationID);
		}
		if (nation == null) {
			return new DebugCommandDefs.CommandResult("Nation ID is not valid", LogType.Error);
		}

		// A missing unit type, index 2 past the array end, throws inside this try and is reported
		// as wrong format.
		UnitType unitType = UnitType.None;
		try {
			unitType = LocalTypes.str2UnitType(parameters[2]);
		} catch {
			return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
		}
		
		int defensiveFactor;
		int offensiveFactor;
		int moral;
		double cost;

		// Start from the current values so omitted trailing arguments keep them; any type other
		// than Army or Navy, such as None, gets usage.
		if (unitType == UnitType.Army) {
			defensiveFactor = nation.army.defensiveFactor;
			offensiveFactor = nation.army.offensiveFactor;
			moral			= nation.army.moral;
			cost			= nation.army.cost;
		} else if (unitType == UnitType.Navy) {
			defensiveFactor = nation.navy.defensiveFactor;
			offensiveFactor = nation.navy.offensiveFactor;
			moral			= nation.navy.moral;
			cost			= nation.navy.cost;
		} else {
			return new DebugCommandDefs.CommandResult(helpStr, LogType.Warning);
		}

		// Arguments are positional, so changing cost needs all four values, as in "ID Navy 5 4 3
		// 120".
		if (parameters.Length > 3) {
			try {
				offensiveFactor = int.Parse(parameters[3]);
			} catch {
				return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
			}
		}
		if (parameters.Length > 4) {
			try {
				defensiveFactor = int.Parse(parameters[4]);
			} catch {
				return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
			}
		}
		if (parameters.Length > 5) {
			try {
				moral = int.Parse(parameters[5]);
			} catch {
				return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
			}
		}
		if (parameters.Length > 6) {
			try {
				cost = double.Parse(parameters[6]);
			} catch {
				return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
			}
		}

		// Reached only after every supplied value parsed; a new NationUnitProperties replaces the
		// old one and carries over its initialCount.
		if (parameters.Length > 3) {
			if (unitType == UnitType.Army) {
				nation.army = new NationUnitProperties(offensiveFactor,defensiveFactor,moral,cost,nation.army.initialCount);
			} else if (unitType == UnitType.Navy) {
				nation.navy = new NationUnitProperties(offensiveFactor,defensiveFactor,moral,cost,nation.navy.initialCount);
			}
		}

		return new DebugCommandDefs.CommandResult("Properties of unit "+unitType.ToString()+" for Nation ID "+nationID+" is offense : "+offensiveFactor+" - defense : "+defensiveFactor+" - moral : "+moral+" - cost : "+cost, LogType.Log);
	}


	public static DebugCommandDefs.CommandResult listNations(string[] parameters) {
		if (parameters == null) {
			return new DebugCommandDefs.CommandResult("No command", LogType.Error);
		}
		StringBuilder nations = new StringBuilder();
		// Without a nations collection this still succeeds with an empty body; only a null list is
		// an error.
		if (MonoSingleton<GameController>.Instance.nations != null) {
			Nation[] listNations = MonoSingleton<GameController>.Instance.nations.list;
			if (listNations == null) {
				return new DebugCommandDefs.CommandResult("No nations available", LogType.Error);	
			}
			int nationsCount = listNations.Length;
			for (int i = 0; i < nationsCount; i++) {
				// Each row shows nameM, pvScore, YES or NO for major, and the id to pass to the
				// nation commands.
				nations.Append(string.Format("\n{0} - Score : {1} - Major : {2} - ID : {3}",listNations[i].nameM,listNations[i].pvScore,((listNations[i].isMajor)?"YES":"NO"),listNations[i].id));
			}
		}
		return new DebugCommandDefs.CommandResult("List nations : ", LogType.Log, nations.ToString());
	}


	public static DebugCommandDefs.CommandResult listNationBonus(string[] parameters) {
		if (parameters == null) {
			return new DebugCommandDefs.CommandResult("No command", LogType.Error);
		}
		StringBuilder nations = new StringBuilder();
		if (MonoSingleton<GameController>.Instance.nations != null) {
			Nation[] listNations = MonoSingleton<GameController>.Instance.nations.list;
			if (listNations == null) {
				return new DebugCommandDefs.CommandResult("No nations available", LogType.Error);	
			}
			int nationsCount = listNations.Length;
			for (int i = 0; i < nationsCount; i++) {
				// Unlike the other listings no newline is put first; each entry is "Nation" plus
				// nameAdjF, then the bonuses' own log text.
				nations.AppendFormat("Nation {0}\n{1}",listNations[i].nameAdjF,listNations[i].bonuses.log());
			}
		}
		return new DebugCommandDefs.CommandResult("List Nations bonus : ", LogType.Log, nations.ToString());
	}


	public static DebugCommandDefs.CommandResult nationsRegionsCount(string[] parameters) {
		if (parameters == null) {
			return new DebugCommandDefs.CommandResult("No command", LogType.Error);
		}
		StringBuilder nations = new StringBuilder();
		// Needs both collections; a nation whose region lookup returns null is skipped rather than
		// listed with zero.
		if (MonoSingleton<GameController>.Instance.nations != null && MonoSingleton<GameController>.Instance.regions != null) {
			Nation[] listNations = MonoSingleton<GameController>.Instance.nations.list;
			RegionId[] regions = null;
			if (listNations == null) {
				return new DebugCommandDefs.CommandResult("No nations available", LogType.Error);	
			}
			int nationsCount = listNations.Length;
			for (int i = 0; i < nationsCount; i++) {
				regions = MonoSingleton<GameController>.Instance.regions.regionsForNation(listNations[i].id);
				if (regions == null) {
					continue;
				}
				nations.Append(string.Format("\nNations {0} has {1} regions.",listNations[i].nameF,regions.Length));
			}
		}
		return new DebugCommandDefs.CommandResult("Regions count for nations : ", LogType.Log, nations.ToString());
	}


	public static DebugCommandDefs.CommandResult treasury(string[] parameters) {
		if (parameters == null) {
			return new DebugCommandDefs.CommandResult("No command", LogType.Error);
		}
		
		string helpStr = DebugCommandDefs.helpMessage+parameters[0]+" <nationID> (<treasuryAmount>)";
		
		if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?"))) {
			return new DebugCommandDefs.CommandResult(helpStr, LogType.Warning);
		}
		NationId nationID;
		try {
			nationID = NationId.parse(parameters[1]);
		} catch {
			return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
		}

		Nation nation = null;
		if (MonoSingleton<GameController>.Instance.nations != null) {
			nation = MonoSingleton<GameController>.Instance.nations.nationWithId(nationID);
		}
		if (nation == null) {
			return new DebugCommandDefs.CommandResult("Nation ID is not valid", LogType.Error);
		}
		
		if (parameters.Length > 2) {
			ulong treasury;
			try {
				// ulong rejects negative and too-large amounts; such input returns usage as a
				// warning, not the wrong-format error.
				treasury = ulong.Parse(parameters[2]);
			} catch {
				return new DebugCommandDefs.CommandResult(helpStr, LogType.Warning);
			}
			nation.treasury = treasury;
		}		
		return new DebugCommandDefs.CommandResult("Treasury for Nation ID "+nationID+" is "+nation.treasury, LogType.Log);
	}


	/// <summary>
	/// Shows or sets the relation between two nations and the year it began.
	/// </summary>
	public static DebugCommandDefs.CommandResult relation(string[] parameters) {
		if (parameters == null) {
			return new DebugCommandDefs.CommandResult("No command", LogType.Error);
		}
		
		string helpStr = DebugCommandDefs.helpMessage+parameters[0]+" <nationID_A> <nationID_B> (<War|Peace>)";
		
		if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?"))) {
			return new DebugCommandDefs.CommandResult(helpStr, LogType.Warning);
		}
		NationId nationIDA;
		NationId nationIDB;
		try {
			nationIDA = NationId.parse(parameters[1]);
			nationIDB = NationId.parse(parameters[2]);
		} catch {
			return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
		}

		Nation nationA = null;
		Nation nationB = null;
		// Starts as a default NationRelation and is replaced by the stored one only when both
		// nations resolve; the null checks come after the lookup.
		NationRelation relation = new NationRelation();
		if (MonoSingleton<GameController>.Instance.nations != null) {
			nationA = MonoSingleton<GameController>.Instance.nations.nationWithId(nationIDA);
			nationB = MonoSingleton<GameController>.Instance.nations.nationWithId(nationIDB);
			if (nationA != null && nationB != null) {
				relation = MonoSingleton<GameController>.Instance.nations.nationRelation(nationA.id,nationB.id);
			}
		}
		if (nationA == null) {
			return new DebugCommandDefs.CommandResult("Nation ID A is not valid", LogType.Error);
		}
		if (nationB == null) {
			return new DebugCommandDefs.CommandResult("Nation ID B is not valid", LogType.Error);
		}
		
		if (parameters.Length > 3) {
			// Matching is case-sensitive after trimming: War stores Enemy and Peace stores
			// Neutral, both stamped with the current turnCount. Any other word changes nothing and
			// the stored relation is shown.
			if (parameters[3].Trim().Equals("War")) {
				relation = new NationRelation(NationRelationType.Enemy,MonoSingleton<GameController>.Instance.scenario.turnCount);
				MonoSingleton<GameController>.Instance.nations.setRelation(nationA.id,nationB.id,relation);
			} else if (parameters[3].Trim().Equals("Peace")) {
				relation = new NationRelation(NationRelationType.Neutral,MonoSingleton<GameController>.Instance.scenario.turnCount);
				MonoSingleton<GameController>.Instance.nations.setRelation(nationA.id,nationB.id,relation);
			}
		}	
		// The relation's turn is converted to a calendar year for display.
		int relationYear = MonoSingleton<GameController>.Instance.scenario.turn2Year(relation.turn);
		return new DebugCommandDefs.CommandResult("Relation for Nations "+nationA.nameAdjF+" and "+nationB.nameAdjF+" is "+relation.type.ToString()+" since "+relationYear, LogType.Log, string.Empty);
	}
}
