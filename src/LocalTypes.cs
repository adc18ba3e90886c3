/*
 * Converts between game enums and their integer and string forms, so values can be stored, read
 * back from text data or picked at random. Each enum group repeats one pattern: Convert.ToInt32
 * turns a value into its number, Enum.ToObject turns a number back into the enum, and a parser
 * maps a name to a value, usually falling back to a per-type default when Enum.Parse throws.
 * RegionLandType is handled as a bit set: it is written as member names joined by
 * defaultStrSeparator, and str2RegionLandType splits that text and ORs the parts back together. A
 * few helpers step an enum to its next value with wraparound, and generic versions cover any enum
 * type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class LocalTypes
{	
	public static int noID = -1;
    /// <summary>
    /// Shared by regionLandType2Str, which appends it after each flag name, and str2RegionLandType,
    /// which splits on it, so the two must agree.
    /// </summary>
    public static char defaultStrSeparator = '|';
	
	//--------------------------------------------------------------------------
	// Regions
	//--------------------------------------------------------------------------
	public static int regionConnectionType2Int(RegionConnectionType c) {
		// Convert.ToInt32 on an enum yields its underlying numeric value, not a position in the
		// declaration list.
		return Convert.ToInt32(c);
	}
	public static RegionConnectionType int2RegionConnectionType(int c) {
		// Enum.ToObject does not validate, so an integer with no matching member still comes back
		// as that raw value rather than as Undefined.
		return (RegionConnectionType)Enum.ToObject(typeof(RegionConnectionType), c);
	}
	public static RegionConnectionType str2RegionConnectionType(string c) {
		// Enum.Parse is case-sensitive and also accepts numeric strings; null or an unknown name
		// throws, and the catch maps that to Undefined. A numeric string such as "99" parses
		// without throwing even if no member has that value.
		try
		{
			return (RegionConnectionType)Enum.Parse(typeof(RegionConnectionType), c);
		}
		catch 
		{
			return RegionConnectionType.Undefined;
		}	
	}
    public static bool isAdjacent(RegionConnectionType c)
    {
        return (c == RegionConnectionType.AdjacentGround || c == RegionConnectionType.AdjacentSeaGround);
    }
	
	//--------------------------------------------------------------------------
	// Order
	//--------------------------------------------------------------------------
	public static int orderType2Int(OrderType o) {
		return Convert.ToInt32(o);
	}
	public static OrderType int2OrderType(int o) {
		return (OrderType)Enum.ToObject(typeof(OrderType), o);
	}
	public static OrderType str2OrderType(string o) {
		try
		{
			return (OrderType)Enum.Parse(typeof(OrderType), o);
		}
		catch 
		{
			return OrderType.Undefined;
		}	
	}
	
	//--------------------------------------------------------------------------
	// Scenario
	//--------------------------------------------------------------------------
	public static int scenarioEraTypee2Int(ScenarioEraType s) {
		return Convert.ToInt32(s);
	}
	public static ScenarioEraType int2ScenarioEraType(int s) {
		return (ScenarioEraType)Enum.ToObject(typeof(ScenarioEraType), s);
	}
	public static ScenarioEraType str2ScenarioEraType(string s) {
		try
		{
			return (ScenarioEraType)Enum.Parse(typeof(ScenarioEraType), s);
		}
		catch 
		{
			return ScenarioEraType.None;
		}
	}	
	
	//--------------------------------------------------------------------------
	// Nation
	//--------------------------------------------------------------------------
	public static int nationRelationType2Int(NationRelationType n) {
		return Convert.ToInt32(n);
	}
	public static NationRelationType int2NationRelationType(int n) {
		return (NationRelationType)Enum.ToObject(typeof(NationRelationType), n);
	}
	public static NationRelationType str2NationRelationType(string n) {
		try
		{
			return (NationRelationType)Enum.Parse(typeof(NationRelationType), n);
		}
		catch 
		{
			return NationRelationType.Undefined;
		}
	}
	public static int nationConflictStateType2Int(NationConflictStateType n) {
		return Convert.ToInt32(n);
	}
	public static NationConflictStateType int2NationConflictStateType(int n) {
		return (NationConflictStateType)Enum.ToObject(typeof(NationConflictStateType), n);
	}
	public static NationConflictStateType str2NationConflictStateType(string n) {
		try
		{
			return (NationConflictStateType)Enum.Parse(typeof(NationConflictStateType), n);
		}
		catch 
		{
			return NationConflictStateType.Undefined;
		}
	}	
	
	//--------------------------------------------------------------------------
	// Random Event
	//--------------------------------------------------------------------------
	public static int randomEventType2Int(FlashInfoType r) {
		return Convert.ToInt32(r);
	}
	public static FlashInfoType int2FlashInfoType(int r) {
		return (FlashInfoType)Enum.ToObject(typeof(FlashInfoType), r);
	}
	public static FlashInfoType str2FlashInfoType(string r) {
		// Unlike the neighbouring parsers there is no try/catch here, so a null or unknown name
		// throws to the caller instead of yielding a default.
		return (FlashInfoType)Enum.Parse(typeof(FlashInfoType), r);
	}
	
	//--------------------------------------------------------------------------
	// Region Rank
	//--------------------------------------------------------------------------
	public static int regionRankTypeType2Int(RegionRankType r) {
		return Convert.ToInt32(r);
	}
	public static RegionRankType int2RegionRankType(int r) {
		return (RegionRankType)Enum.ToObject(typeof(RegionRankType), r);
	}	
	public static RegionRankType str2RegionRankType(string r) {
		try
		{
			return (RegionRankType)Enum.Parse(typeof(RegionRankType), r);
		}
		catch 
		{
			// An unparseable rank falls back to Rank_0 rather than to an Undefined member.
			return RegionRankType.Rank_0;
		}
	}	
	
	//--------------------------------------------------------------------------
	// Dice
	//--------------------------------------------------------------------------
	public static int diceType2Int(DiceType d) {
		return Convert.ToInt32(d);
	}
	public static DiceType int2DiceType(int d) {
		return (DiceType)Enum.ToObject(typeof(DiceType), d);
	}
	public static DiceType str2DiceType(string d) {
		try
		{
			return (DiceType)Enum.Parse(typeof(DiceType), d);
		}
		catch 
		{
			return DiceType.DICE_Undefined;
		}
	}

    /// <summary>
    /// The enum's own numeric value is passed as the upper bound, so each DiceType member's number
    /// sets the size of the roll; DICE_Undefined short-circuits to 0 without consuming a random
    /// draw.
    /// </summary>
    public static int diceRandomValue(DiceType d) {
        if (d == DiceType.DICE_Undefined) {
            return 0;
        }
        return SystemUtil.randomRange(1,diceType2Int(d));
    }
	
	//--------------------------------------------------------------------------
	// Nation Flag
	//--------------------------------------------------------------------------
	public static int nationFlagType2Int(NationFlagType n) {
		return Convert.ToInt32(n);
	}
	public static NationFlagType int2NationFlagType(int n) {
		return (NationFlagType)Enum.ToObject(typeof(NationFlagType), n);
	}
	public static NationFlagType str2NationFlagType(string n) {
		try
		{
			return (NationFlagType)Enum.Parse(typeof(NationFlagType), n);
		}
		catch 
		{
			return NationFlagType.Undefined;
		}
	}	
	
	/// <summary>
	/// Steps to the next numeric value and wraps by the member count, e.g. with four members
	/// numbered 0..3, value 3 gives ++3 = 4, and 4 % 4 = 0. The wrap lands on the first member only
	/// when values run contiguously from 0.
	/// </summary>
	public static NationFlagType shiftNationFlagTypeFrom( NationFlagType n) {
		int total = Enum.GetValues(typeof(NationFlagType)).Length;
		int value = nationFlagType2Int(n);
		// The prefix increment happens before the modulo, so this computes (value + 1) % total.
		int nextValue = ++value %total ;
		return int2NationFlagType(nextValue);
	}
	
	//--------------------------------------------------------------------------
	// Region
	//--------------------------------------------------------------------------	
	public static int regionType2Int(RegionType r) {
		return Convert.ToInt32(r);
	}
	public static RegionType int2RegionType(int r) {
		return (RegionType)Enum.ToObject(typeof(RegionType), r);
	}
	public static RegionType str2RegionType(string r) {
		try
		{
			return (RegionType)Enum.Parse(typeof(RegionType), r);
		}
		catch 
		{
			return RegionType.Undefined;
		}
	}	
	
	//--------------------------------------------------------------------------
	// RegionLand
	//--------------------------------------------------------------------------		
	public static int regionLandType2Int(RegionLandType l) {
		return Convert.ToInt32(l);
	}
	public static RegionLandType int2RegionLandType(int l) {
		return (RegionLandType)Enum.ToObject(typeof(RegionLandType), l);
	}
    /// <summary>
    /// Builds a separator-terminated list of the member names whose bits overlap l, in
    /// Enum.GetValues order (sorted by value). For example, Forest|Mountain becomes
    /// "Forest|Mountain|" with a trailing separator. A member whose value is 0 can never match,
    /// because x &amp; 0 is 0.
    /// </summary>
    public static string regionLandType2Str(RegionLandType l)
    {
        RegionLandType[] at = (RegionLandType[])Enum.GetValues(typeof(RegionLandType));

        string rv = string.Empty;

        // Impassable is returned before the bit loop as its single name, with no trailing
        // separator and without the names of any other members that share its bits.
        if (l == RegionLandType.Impassable)
        {
            return Enum.GetName(typeof(RegionLandType), (int)RegionLandType.Impassable);
        }

        foreach (RegionLandType item in at)
		{
			// Any overlap counts, so a member that combines several bits is listed whenever l
			// shares at least one of those bits with it.
			if((item & l)!=0)
            {
                rv += item.ToString()+ defaultStrSeparator;
            }
		}

        return rv;
    }
	/// <summary>
	/// Inverse of regionLandType2Str: each separated name is trimmed, parsed and ORed into the
	/// result, which starts at Undefined. Names that fail to parse are logged and skipped, so the
	/// result holds only the names that did parse. A null argument throws from Split before any
	/// parsing.
	/// </summary>
	public static RegionLandType str2RegionLandType(string l) {		

        String[] strs = l.Split(defaultStrSeparator);

        RegionLandType rv = RegionLandType.Undefined;

        if (strs.Length == 0)
        {
            return rv;
        }

        foreach (string s in strs)
        {
            try
            {
                // Trim lets input such as "Forest | Plain" parse the same as "Forest|Plain".
                RegionLandType v = (RegionLandType)Enum.Parse(typeof(RegionLandType), s.Trim());

                // This filter drops numeric strings that parse to values with no declared member,
                // such as "64" when no member has that value, so they never reach the OR.
                if (Enum.IsDefined(typeof(RegionLandType), v))
                {
                    rv |= v;
                }
            }
            catch (ArgumentException)
            {
                // Only ArgumentException is caught here; any other exception from Enum.Parse
                // propagates out of the method.
                Debugger.LogError("Erreur : " + s + " n'existe pas dans le type RegionLandType");                
            }           
        }

        return rv;		
	}
	
	//--------------------------------------------------------------------------
	// RegionAnchor
	//--------------------------------------------------------------------------		
	public static int regionAnchorType2Int(RegionAnchorType r) {
		return Convert.ToInt32(r);
	}
	public static RegionAnchorType int2RegionAnchorType(int r) {
		return (RegionAnchorType)Enum.ToObject(typeof(RegionAnchorType), r);
	}
	public static RegionAnchorType str2RegionAnchorType(string r) {
		try
		{
			return (RegionAnchorType)Enum.Parse(typeof(RegionAnchorType), r);
		}
		catch 
		{
			return RegionAnchorType.Undefined;
		}
	}	

	//--------------------------------------------------------------------------
	// Unit
	//--------------------------------------------------------------------------	
	public static int unitType2Int(UnitType u) {
		return Convert.ToInt32(u);
	}
	public static UnitType int2UnitType(int u) {
		return (UnitType)Enum.ToObject(typeof(UnitType), u);
	}
	public static UnitType str2UnitType(string u) {
		try
		{
			return (UnitType)Enum.Parse(typeof(UnitType), u);
		}
		catch 
		{
			return UnitType.None;
		}
	}	
	
	//--------------------------------------------------------------------------
	// PlayerType
	//--------------------------------------------------------------------------		
	public static int playerType2Int(PlayerType p) {
		return Convert.ToInt32(p);
	}
	public static PlayerType int2PlayerType(int p) {
		return (PlayerType)Enum.ToObject(typeof(PlayerType), p);
	}
	public static PlayerType str2PlayerType(string p) {
		try
		{
			return (PlayerType)Enum.Parse(typeof(PlayerType), p);
		}
		catch 
		{
			return PlayerType.Disabled;
		}
	}
	/// <summary>
	/// Same wraparound step as shiftNationFlagTypeFrom, used to cycle a player slot to the next
	/// PlayerType.
	/// </summary>
	public static PlayerType shiftPlayerTypeFrom( PlayerType p) {
		int total = Enum.GetValues(typeof(PlayerType)).Length;
		int value = playerType2Int(p);
		int nextValue = ++value %total ;
		return int2PlayerType(nextValue);
	}
	
	//--------------------------------------------------------------------------
	// SeasonType
	//--------------------------------------------------------------------------		
	public static int seasonType2Int(SeasonType s) {
		return Convert.ToInt32(s);
	}
	public static SeasonType int2SeasonType(int s) {
		return (SeasonType)Enum.ToObject(typeof(SeasonType), s);
	}
	public static SeasonType str2SeasonType(string s) {
		try
		{
			return (SeasonType)Enum.Parse(typeof(SeasonType), s);
		}
		catch 
		{
			// An unparseable season falls back to Spring rather than to a neutral value.
			return SeasonType.Spring;
		}
	}
	
	/// <summary>
	/// Cycles the season by numeric value, wrapping the highest value back to 0 when members are
	/// numbered from 0.
	/// </summary>
	public static SeasonType shiftSeasonTypeFrom( SeasonType s) {
		int total = Enum.GetValues(typeof(SeasonType)).Length;
		int value = seasonType2Int(s);
		int nextValue = ++value %total ;
		return int2SeasonType(nextValue);
	}	

	//--------------------------------------------------------------------------
	// DifficultyLevel
	//--------------------------------------------------------------------------		
	public static int difficultyLevel2Int(DifficultyLevel d) {
		return Convert.ToInt32(d);
	}
	public static DifficultyLevel int2DifficultyLevel(int d) {
		return (DifficultyLevel)Enum.ToObject(typeof(DifficultyLevel), d);
	}
	public static DifficultyLevel str2DifficultyLevel(string d) {
		try
		{
			return (DifficultyLevel)Enum.Parse(typeof(DifficultyLevel), d);
		}
		catch 
		{
			return DifficultyLevel.Easy;
		}
	}	
	
		
	//--------------------------------------------------------------------------
	// NationAIUnitFactor
	//--------------------------------------------------------------------------		
	public static int nationAIUnitFactor2int(NationAIUnitFactor n) {
		return Convert.ToInt32(n);
	}
	public static NationAIUnitFactor int2NationAIUnitFactor(int n) {
		return (NationAIUnitFactor)Enum.ToObject(typeof(NationAIUnitFactor), n);
	}

    //--------------------------------------------------------------------------
    // Helpers
    //--------------------------------------------------------------------------         
    public static T random<T>() where T : struct, IConvertible
    {
        // Enum.GetValues throws ArgumentException if T is not an enum; the struct and IConvertible
        // constraints do not enforce that. The index passed to GetValue is drawn between 0 and
        // Length - 1 by SystemUtil.randomRange.
        System.Array values = Enum.GetValues(typeof(T));
        return (T)values.GetValue(SystemUtil.randomRange(0, values.Length - 1));
    }    

    public static int enumType2Int<T>(T v) where T : struct, IConvertible
    {
        return Convert.ToInt32(v);
    }

    public static T int2EnumType<T>(int v) where T : struct, IConvertible
    {
        return (T)System.Enum.ToObject(typeof(T), v);
    }

    /// <summary>
    /// Generic form of the per-type parsers: the caller supplies the fallback that is returned
    /// whenever Enum.Parse throws.
    /// </summary>
    public static T str2EnumType<T>(string v, T defaultVal) where T : struct, IConvertible
    {
        try
        {
            return (T)System.Enum.Parse(typeof(T), v);
        }
        catch
        {
            return defaultVal;
        }
    }

   
    /// <summary>
    /// Maps each member's numeric value to its name. Members that share a value collapse into a
    /// single key, with the last one written winning. Values that do not fit in an int make
    /// Convert.ToInt32 throw, and the empty catch skips them.
    /// </summary>
    public static Dictionary<int,string> enum2Dictionary<T>() where T :struct
    {
        Dictionary<int, string> dict = new Dictionary<int, string>();

        foreach (var v in Enum.GetValues(typeof(T)))
        {
            try
            {
                dict[System.Convert.ToInt32(v, System.Globalization.CultureInfo.InvariantCulture)] = v.ToString();
            }
            catch 
            {
            }            
        }

        return dict;
    }

    /// <summary>
    /// The array from Enum.GetValues has the runtime element type T, so the as-cast yields T[] in
    /// value order; a non-enum T throws inside GetValues.
    /// </summary>
    public static T[] enum2ValuesArray<T>() where T : struct
    {
        return Enum.GetValues(typeof(T)) as T[];
    }
}
