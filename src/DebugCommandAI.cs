/*
 * Console commands that inspect or change the computer-controlled side of a player (conflict
 * state, era, AI profile and log) and list the AI profile files on disk. Each handler gets the
 * split command line with the command name at index 0. It turns the ID at index 1 into a player
 * whose computerIA must be non-null, then replies through a CommandResult whose severity sets
 * isOk. With only the ID the current value is shown; an extra argument is parsed or checked first
 * and stored only if that succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class DebugCommandAI {

	/// <summary>
	/// Reads or sets the War/Peace conflict state of a computer player's AI; a successful reply
	/// names the state now in effect.
	/// </summary>
	public static DebugCommandDefs.CommandResult aiConflictState(string[] parameters) {
		if (parameters == null) {
			return new DebugCommandDefs.CommandResult("No command", LogType.Error);
		}
		
		string helpStr = DebugCommandDefs.helpMessage+parameters[0]+" <playerID> (<War|Peace>)";
		
		// A bare command or a lone "?" returns usage as a warning, which CommandResult marks as
		// not ok.
		if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?"))) {
			return new DebugCommandDefs.CommandResult(helpStr, LogType.Warning);
		}
		PlayerId playerID;
		try {
			playerID = PlayerId.parse(parameters[1]);
		} catch {
			return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
		}
		// An ID that parses but maps to no player is rejected here; human players pass this check
		// and are stopped by the computerIA test below.
		if (playerID.toPlayer() == null) {
			return new DebugCommandDefs.CommandResult("Player ID is not valid", LogType.Error);
		}
		TallenorIA playerIA = playerID.toPlayer().computerIA;
		if (playerIA == null) {
			return new DebugCommandDefs.CommandResult("Player "+parameters[1]+" is not a Computer", LogType.Warning);
		}

		// Start from the live value so that, with no third argument, the command is a query. The
		// new state is parsed before it is stored, so an unknown word leaves the AI unchanged.
		NationConflictStateType cst = playerIA.conflictStateType;
		if (parameters.Length > 2) {
			try {
				cst = LocalTypes.str2NationConflictStateType(parameters[2]);
			} catch {
				return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
			}
			playerIA.conflictStateType = cst;
		}		
		return new DebugCommandDefs.CommandResult("Player "+playerID+" AI conflict state is "+cst, LogType.Log);
	}


	/// <summary>
	/// Same flow as aiConflictState, applied to the scenario era the AI plays by.
	/// </summary>
	public static DebugCommandDefs.CommandResult aiEra(string[] parameters) {
		if (parameters == null) {
			return new DebugCommandDefs.CommandResult("No command", LogType.Error);
		}
		
		string helpStr = DebugCommandDefs.helpMessage+parameters[0]+" <playerID> (<Colonialism|EmpireExtension|Imperialism>)";
		
		if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?"))) {
			return new DebugCommandDefs.CommandResult(helpStr, LogType.Warning);
		}
		PlayerId playerID;
		try {
			playerID = PlayerId.parse(parameters[1]);
		} catch {
			return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
		}
		if (playerID.toPlayer() == null) {
			return new DebugCommandDefs.CommandResult("Player ID is not valid", LogType.Error);
		}
		TallenorIA playerIA = playerID.toPlayer().computerIA;
		if (playerIA == null) {
			return new DebugCommandDefs.CommandResult("Player "+parameters[1]+" is not a Computer", LogType.Warning);
		}
		
		ScenarioEraType eraType = playerIA.eraType;
		if (parameters.Length > 2) {
			try {
				eraType = LocalTypes.str2ScenarioEraType(parameters[2]);
			} catch {
				return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
			}
			playerIA.eraType = eraType;
		}		
		return new DebugCommandDefs.CommandResult("Player "+playerID+" AI era is "+eraType, LogType.Log);
	}


	public static DebugCommandDefs.CommandResult aiLog(string[] parameters) {
		if (parameters == null) {
			return new DebugCommandDefs.CommandResult("No command", LogType.Error);
		}
		
		string helpStr = DebugCommandDefs.helpMessage+parameters[0]+" <playerID>";
		
		if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?"))) {
			return new DebugCommandDefs.CommandResult(helpStr, LogType.Warning);
		}
		PlayerId playerID;
		try {
			playerID = PlayerId.parse(parameters[1]);
		} catch {
			return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
		}
		if (playerID.toPlayer() == null) {
			return new DebugCommandDefs.CommandResult("Player ID is not valid", LogType.Error);
		}
		TallenorIA playerIA = playerID.toPlayer().computerIA;
		if (playerIA == null) {
			return new DebugCommandDefs.CommandResult("Player "+parameters[1]+" is not a Computer", LogType.Warning);
		}

		// The text returned by log, called with an empty string, becomes the result body under the
		// header in message.
		string log = playerIA.log(string.Empty);

		// Texts of 25000 characters or more are replaced by a link to logFileStr in the console's
		// bracket markup, so a 30000-character log shows only the short link text.
		if (log.Length >= 25000) {
			log = "Text is too long to be displayed.\nYou can check the log in [url=file://"+playerIA.logFileStr+"][u]this file[/u][/url]";
		}

		return new DebugCommandDefs.CommandResult("Player "+playerID+" AI log :", LogType.Log, log);
	}


	public static DebugCommandDefs.CommandResult aiProfil(string[] parameters) {
		if (parameters == null) {
			return new DebugCommandDefs.CommandResult("No command", LogType.Error);
		}
		
		string helpStr = DebugCommandDefs.helpMessage+parameters[0]+" <playerID> (<ProfilName>)";
		
		if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?"))) {
			return new DebugCommandDefs.CommandResult(helpStr, LogType.Warning);
		}
		PlayerId playerID;
		try {
			playerID = PlayerId.parse(parameters[1]);
		} catch {
			return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Error);
		}
		if (playerID.toPlayer() == null) {
			return new DebugCommandDefs.CommandResult("Player ID is not valid", LogType.Error);
		}
		TallenorIA playerIA = playerID.toPlayer().computerIA;
		if (playerIA == null) {
			return new DebugCommandDefs.CommandResult("Player "+parameters[1]+" is not a Computer", LogType.Warning);
		}

		string aiProfile = playerIA.aiProfile;
		if (parameters.Length > 2) {
			// The name is taken without extension: "Aggressive" is checked as pathToGameAIDir
			// combined with Aggressive plus dataFileExt, and assigned only if that file exists.
			aiProfile = parameters[2];
			string iaFile = SystemUtil.combinePath(PreferencesManager.pathToGameAIDir, aiProfile+PreferencesManager.dataFileExt);
			if (!SystemUtil.fileExists(iaFile)) {
				return new DebugCommandDefs.CommandResult("Profil "+aiProfile+" not found", LogType.Error);
			}
			playerIA.aiProfile = aiProfile;
		}		
		return new DebugCommandDefs.CommandResult("AI profile for player "+playerID+" is "+aiProfile, LogType.Log);
	}


	/// <summary>
	/// A null listing is an error, while an empty one succeeds with a count of 0 and an empty body.
	/// </summary>
	public static DebugCommandDefs.CommandResult listAIProfils(string[] parameters) {
		if (parameters == null) {
			return new DebugCommandDefs.CommandResult("No command", LogType.Error);
		}
		FileInfo[] files = SystemUtil.getAllFilesNameFromPath(PreferencesManager.pathToGameAIDir, PreferencesManager.aiProfilsearchPattern);
		if (files == null) {
			return new DebugCommandDefs.CommandResult("No ai files", LogType.Error);
		}
		
		List<string> profils = new List<string>(files.Length);
		int filesCount = files.Length;
		for (int i = 0; i < filesCount; i++) {
			// The extension is stripped so each entry is a name that aiProfil and
			// listAIProfilValues accept.
			profils.Add(string.Format(" - {0}",Path.GetFileNameWithoutExtension(files[i].Name)));
		}
		
		return new DebugCommandDefs.CommandResult("List of available profile(s) ("+filesCount+") :", LogType.Log, string.Join("\n",profils.ToArray()));
	}


	/// <summary>
	/// Dumps a profile's values for each of the six era and conflict state pairs, without needing a
	/// player.
	/// </summary>
	public static DebugCommandDefs.CommandResult listAIProfilValues(string[] parameters) {
		if (parameters == null) {
			return new DebugCommandDefs.CommandResult("No command", LogType.Error);
		}
		string helpStr = DebugCommandDefs.helpMessage+parameters[0]+" <ProfileName> (<Score>) - Pour deathmatch -1, sinon 500, 1000, 1500";
		
		if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?"))) {
			return new DebugCommandDefs.CommandResult(helpStr, LogType.Warning);
		}

		if (!SystemUtil.fileExists(SystemUtil.combinePath(PreferencesManager.pathToGameAIDir, parameters[1]+PreferencesManager.dataFileExt))) {
			return new DebugCommandDefs.CommandResult("Error profil name "+parameters[1]+" not found.", LogType.Error);
		}

		// The score only decides the first argument to logProfile: a negative value makes it true,
		// which the help text ties to deathmatch. No score gives 0 and an unparsable one gives
		// 500, so both make it false.
		int score = 0;
		if (parameters.Length > 2) {
			try {
				score = Convert.ToInt32(parameters[2]);
			} catch {
				score = 500;
			}
		}
		// A fresh TallenorIA is created only to format the profile, so no live player's AI is touched.
		TallenorIA ia = new TallenorIA();
		List<string> strs = new List<string>();

		strs.Add(string.Format("\n\n|----------\n|   PROFILE \"{0}\"\n|----------",parameters[1]));
		strs.Add(ia.logProfile(score<0,parameters[1],ScenarioEraType.Colonialism,NationConflictStateType.Peace));
		strs.Add(ia.logProfile(score<0,parameters[1],ScenarioEraType.Colonialism,NationConflictStateType.War));
		strs.Add(ia.logProfile(score<0,parameters[1],ScenarioEraType.EmpireExtension,NationConflictStateType.Peace));
		strs.Add(ia.logProfile(score<0,parameters[1],ScenarioEraType.EmpireExtension,NationConflictStateType.War));
		strs.Add(ia.logProfile(score<0,parameters[1],ScenarioEraType.Imperialism,NationConflictStateType.Peace));
		strs.Add(ia.logProfile(score<0,parameters[1],ScenarioEraType.Imperialism,NationConflictStateType.War));

		return new DebugCommandDefs.CommandResult("Profil "+parameters[1]+" values :", LogType.Log, string.Join("\n",strs.ToArray()));
	}

}
