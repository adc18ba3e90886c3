using UnityEngine;

/// <summary>
/// Score tables shows scores for every players during the game and at his end. Because scores are the same 
/// two cases, it doesn't really matter.
/// </summary>
public struct Score{
	/// <summary>
	/// Victory points range from 0 up to the winning score of the game.
	/// </summary>
	public int    vp;  // victory points go between 0 - winningScore, so an int is convenient.
	/// <summary>
	/// A false value marks a defeat, which shows the defeat screen and enables retry.
	/// </summary>
	public bool   won; // usefull in case of a defeat, to display the defeat and enable the retry button.
	public string scenarioName;
	public string nationName;
	public uint   turns;
	public string lastTurnDate;
	public uint   humanPlayerCount;
	public string date;

	/// <summary>
	/// Plain value record, so copies are independent.
	/// </summary>
	public Score(int vp, bool won, string scenarioName, string nationName, 
	             uint turns, string lastTurnDate, uint humanPlayerCount, string date)
	{
		this.vp = vp;
		this.won = won;
		this.scenarioName = scenarioName;
		this.nationName = nationName;
		this.turns = turns;
		this.lastTurnDate = lastTurnDate;
		this.humanPlayerCount = humanPlayerCount;
		this.date = date;
	}

}
