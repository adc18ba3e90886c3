using UnityEngine;

public static class DebugCommandDefs {

	/// <summary>
	/// The result of a console command: a headline message, an optional body, and a severity.
	/// </summary>
	public struct CommandResult {
		public readonly string message;
		public readonly string result;
		public readonly LogType logType;
		public readonly bool isOk;

		/// <summary>
		/// The body defaults to an empty string, not null, so callers can append it without a
		/// check. Without a severity the result is an error.
		/// </summary>
		public CommandResult(string message, LogType logType=LogType.Error, string result="") {
			this.message = message;
			this.logType = logType;
			this.result = result;
			// Only LogType.Log counts as success, so help text returned as a Warning has isOk
			// false.
			this.isOk = (logType==LogType.Log);
		}
	}

	/// <summary>
	/// Colour codes are in the console's bracket markup, and [-] closes the current colour.
	/// </summary>
	public static string commandOkColor = "[00AA00]";
	public static string commandOutputColor = "[000000]";
	public static string commandErrorColor = "[BB0000]";
	public static string commandWarningColor = "[997700]";
	public static string commandHelpColor = "[3366FF]";
	public static string commandEndColor = "[-]";

	public static string pAliasKey = "!";
	public static string pSaveLogFileName = "DebugCmdLogSaved.txt";
	public static string pHistoryFileName = "DebugCmdHistory.txt";
	public static string wrongFormatError = "Wrong format";
	public static string helpMessage = "Usage : ";
	/// <summary>
	/// The number of commands kept in history.
	/// </summary>
	public static int	pHistoryStack = 20;
	public static string pHistoryJSONKey = "history";

}
