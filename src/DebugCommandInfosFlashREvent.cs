/*
 * Console commands that report flash events: every defined event with its chance of occurring, and
 * the events attached to one player with their turn window and status flags. Both build one line
 * per event in a StringBuilder and return it as the result body, treating a null event array as an
 * error.
 */
using System.Text;
using UnityEngine;

public static class DebugCommandInfosFlashREvent {

	/// <summary>
	/// Takes no arguments, so parameters is never read, even when null.
	/// </summary>
	public static DebugCommandDefs.CommandResult listEvents(string[] parameters) {
		TallenorFlashInfo[] events = TallenorFlashInfoManager.listEvents();
		if (events == null) {
			return new DebugCommandDefs.CommandResult("No Events.", LogType.Error);
		}
		StringBuilder result = new StringBuilder();

		int eventsCount = events.Length;
		for (int i = 0; i < eventsCount; i++) {
			// chanceOfOccuring is on a 0-100 scale; dividing by 100 feeds the percent specifier,
			// which multiplies back, so 25 prints as 25 percent.
			result.AppendFormat("\n{0} - Chance Occuring {1:p}",events[i].title, events[i].chanceOfOccuring/100f);
		}
		return new DebugCommandDefs.CommandResult("List Events : ", LogType.Log, result.ToString());
	}


	public static DebugCommandDefs.CommandResult eventsForPlayer(string[] parameters) {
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
		// Validity comes from the ID itself through valid(), unlike the AI commands, which resolve
		// the player.
		if (!playerID.valid()) {
			return new DebugCommandDefs.CommandResult("Player ID is not valid", LogType.Error);
		}

		TallenorFlashInfo[] events = MonoSingleton<TallenorFlashInfoManager>.Instance.infosEventsForPlayer(playerID);
		if (events == null) {
			return new DebugCommandDefs.CommandResult("No events for player "+playerID, LogType.Error);
		}
		StringBuilder result = new StringBuilder();

		int eventsCount = events.Length;
		for (int i = 0; i < eventsCount; i++) {
			// Placeholders run out of numeric order: {7} is the executed flag and {8} the shown
			// flag.
			result.AppendFormat("\n{0} - Turn {1} to {2} - Executed {7} - Done {3} - Permanent {4} - AutoExec {5} - Type {6} - Shown {8}",events[i].title,events[i].turnBegin,events[i].turnEnd,events[i].done.ToString(),events[i].isPermanent.ToString(),events[i].autoExecute.ToString(),events[i].type.ToString(),events[i].executed.ToString(),events[i].shown.ToString());
		}
		return new DebugCommandDefs.CommandResult("Current events for player "+playerID+" : ", LogType.Log, result.ToString());
	}

}
