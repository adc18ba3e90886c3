using System.Collections.Generic;

/// <summary>
/// What a spy reported on a region in a given year: its income and its army and navy life points,
/// each given with the approximation coefficient it was measured with (0.1 means within 10%).
/// </summary>
public class SpyData
{
	public SpyData(uint economicValue, uint armyCount, uint navyCount, float economicApproxCoef, float armyApproxCoef, float navyApproxCoef, int year)
	{
		this.economicValue = economicValue;
		this.armyCount = armyCount;
		this.navyCount = navyCount;
		this.economicApproxCoef = economicApproxCoef;
		this.armyApproxCoef = armyApproxCoef;
		this.navyApproxCoef = navyApproxCoef;
		this.year = year;
	}
	public uint economicValue{ get; protected set; }
	public uint armyCount{ get; protected set; }
	public uint navyCount{ get; protected set; }
	public float economicApproxCoef{ get; protected set; }
	public float armyApproxCoef{ get; protected set; }
	public float navyApproxCoef{ get; protected set; }
	public int year{ get; protected set; }

	// SERIALIZABLE
	/// <summary>
	/// Same keys as the reports a player saves.
	/// </summary>
	public Dictionary<string, object> toDictionary()
	{
		Dictionary<string, object> parser = new Dictionary<string, object>();
		parser["playerSpyDatasEcoVal"] = this.economicValue;
		parser["playerSpyDatasEcoCoef"] = this.economicApproxCoef;
		parser["playerSpyDatasNavyCnt"] = this.navyCount;
		parser["playerSpyDatasNavyCoef"] = this.navyApproxCoef;
		parser["playerSpyDatasArmyCnt"] = this.armyCount;
		parser["playerSpyDatasArmyCoef"] = this.armyApproxCoef;
		parser["playerSpyDatasYear"] = this.year;
		return parser;
	}
	public static SpyData fromDictionary(Dictionary<string, object> parser)
	{
		if (parser == null)
			return null;
		return new SpyData(ParserUtil.getUInt32FromDict(parser, "playerSpyDatasEcoVal", 0)
			, ParserUtil.getUInt32FromDict(parser, "playerSpyDatasArmyCnt", 0)
			, ParserUtil.getUInt32FromDict(parser, "playerSpyDatasNavyCnt", 0)
			, ParserUtil.getFloatFromDict(parser, "playerSpyDatasEcoCoef", 0)
			, ParserUtil.getFloatFromDict(parser, "playerSpyDatasArmyCoef", 0)
			, ParserUtil.getFloatFromDict(parser, "playerSpyDatasNavyCoef", 0)
			, ParserUtil.getInt32FromDict(parser, "playerSpyDatasYear", 0));
	}
}
