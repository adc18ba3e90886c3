/*
 * Holds the per-player state of a game: identity, nation, PlayerType, status flags, one spy report
 * per region, and the number of orders still allowed per unit type. The constructor sets defaults
 * and then calls reset. reset fills the order counts from PreferencesManager and creates an empty
 * spy table, so both tables exist before any other call. Orders are spent with orderAdd and given
 * back with orderRemove, bounded by a per-type maximum, and orderCountReset refills them.
 * toDictionary and fromDictionary convert this state to nested string-keyed dictionaries and back,
 * using the same keys on both sides.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Linq;

/**
 * \file      Player.cs
 * \version   8.4
 * \date      30 mars 2015
 * \brief     Player.
 * \details   Data management for a player.
 */
public class Player
{
    #region Parameters
    /// <summary>
    /// Latest spy report per region. Adding a report for a region that already has one replaces it,
    /// so each region holds at most one SpyData.
    /// </summary>
    protected Dictionary<RegionId, SpyData> pSpyDatas;

    /// <summary>
    /// Orders still allowed per unit type. orderCountReset sets each UnitType value to its maximum,
    /// orderAdd lowers a count and orderRemove raises it back.
    /// </summary>
    protected Dictionary<UnitType, uint> pUnitOrderCount;
    #endregion

    #region Constructor

    /// <summary>
    /// New players start as Computer with no nation and no AI object. reset then sets the flags and
    /// builds the spy and order tables, which toDictionary and addSpyDatas use without a null check
    /// on the order table.
    /// </summary>
    public Player(PlayerId id)
    {
		this.id = id;
		this.name = string.Format("Player{0}", id.ToString());
        this.nationId = (NationId)TallenorId.noID;
        this.playerType = PlayerType.Computer;
        this.computerIA = null;
		
		this.reset ();
    }
    #endregion

    #region Accessors

    /// <summary>
    /// Assigned only by the constructor and by setIA, which stores the AI only while the player is
    /// a Computer.
    /// </summary>
    public TallenorIA computerIA{ get; protected set; }

    public PlayerId id { get; protected set; }

    public NationId nationId { get; set;}

    public string name { get; protected set; }

    public bool enabled { get; set; }

    public bool eliminated { get; protected set; }

    public bool playing { get; set; }

    public PlayerType playerType { get; set; }

    /// <summary>
    /// The score lives on the nation, not on the player: reads give 0 and writes are dropped while
    /// nationId is not valid.
    /// </summary>
    public int score { get { return nationId.valid() ? nationId.toNation().pvScore : 0; } set { if(nationId.valid()) { nationId.toNation().pvScore = value; } } }
    #endregion

    /// <summary>
    /// Restores start-of-game flags, spy data and order counts. playerType and nationId are not
    /// touched, so a player turned Disabled by eliminate stays Disabled.
    /// </summary>
    public void reset()
    {
        this.enabled = true;
        this.eliminated = false;
        this.playing = false;
        this.clearSpyDatas();
        
		this.orderCountReset ();
    }

    /// <summary>
    /// The noID region is ignored. For Computer players, the spy table is afterwards rebuilt from a
    /// copy of its entries sorted by ascending armyCount.
    /// </summary>
    public void addSpyDatas(RegionId regionId, SpyData spyData)
    {
        if(regionId == (RegionId)TallenorId.noID)
        {
            return;
        }
        if (pSpyDatas == null)
        {
            pSpyDatas = new Dictionary<RegionId, SpyData>();
        }
        pSpyDatas[regionId] = spyData;

        if (playerType == PlayerType.Computer)
        {
            var movements = pUnitOrderCount.ToList();
            movements.Sort((firstPair,nextPair) =>
            {
                return firstPair.Value.CompareTo(nextPair.Value);
            });

            var regionsSpyLevel = pSpyDatas.ToList();
            regionsSpyLevel.Sort((firstPair,nextPair) =>
            {
                return firstPair.Value.armyCount.CompareTo(nextPair.Value.armyCount);
            });           
            pSpyDatas = regionsSpyLevel.ToDictionary(x => x.Key, y => y.Value);
        }
    }

    /// <summary>
    /// Elimination also switches the type to Disabled. This removes the player from PlayerList's
    /// alive and non-disabled lists and makes later setIA calls do nothing.
    /// </summary>
    public void eliminate()
    {
        this.eliminated = true;
		this.playerType = PlayerType.Disabled;
    }

    #region Orders
    public void clearSpyDatas()
    {
        pSpyDatas = new Dictionary<RegionId, SpyData>();
    }
    #endregion

    #region SpyPlayer
    public bool spied(RegionId regionId)
    {
        return pSpyDatas == null ? false : pSpyDatas.ContainsKey(regionId);
    }

    /// <summary>
    /// True only when the region has a report and that report's year equals the given year; a
    /// report from any other year gives false.
    /// </summary>
    public bool spiedOnYear(RegionId regionId, int year)
    {
        if(pSpyDatas == null)
        {
            return false;
        }

        return !pSpyDatas.ContainsKey(regionId) ? false : pSpyDatas[regionId].year == year;
    }

    public SpyData spyDataForRegionId(RegionId regionId)
    {
        return this.spied(regionId) ? pSpyDatas[regionId] : null;
    }

    /// <summary>
    /// Returns null while the spy table is null, whereas spiedRegionsListForYear returns an empty
    /// array in that case.
    /// </summary>
    public RegionId[] spiedRegionsList()
    {
        return pSpyDatas == null ? null : (new List<RegionId>(pSpyDatas.Keys)).ToArray();
    }

    public RegionId[] spiedRegionsListForYear(int year)
    {
        BetterList<RegionId> regionIdList = new BetterList<RegionId>();

        if (pSpyDatas != null)
        {
            foreach (var pair in pSpyDatas)
            {
                if (pair.Value.year == year)
                {
                    regionIdList.Add(pair.Key);
                }
            }
        }

        return regionIdList.ToArray();
    }

    public int spiedRegionsCount { get { return pSpyDatas == null ? 0 : pSpyDatas.Count; } }
    #endregion

    #region Computer

    /// <summary>
    /// Because of the type check, the AI can only be attached once playerType is Computer;
    /// fromDictionary sets the type before calling this.
    /// </summary>
    public void setIA(TallenorIA ia)
    {
        if (playerType == PlayerType.Computer)
        {
            this.computerIA = ia;
        }
    }

    public bool isIAWorking()
    {
        return this.computerIA != null && this.computerIA.working;
    }

    /// <summary>
    /// With no AI object, nothing is played and only an error is logged.
    /// </summary>
    public void playIA(ScenarioController sC)
    {
        if (this.computerIA != null)
        {
            this.computerIA.play(sC);
        }
        else
        {
            Debugger.LogError("[Player::playIA] Error this.pComputerIA == null.");
        }
    }
    #endregion
	
	#region OrderCount

	/// <summary>
	/// Returns 0 both when the unit type has no entry and when its orders are used up.
	/// </summary>
	public uint orderCountLeft(UnitType unitType)
	{
		return pUnitOrderCount == null ? 0 : (pUnitOrderCount.ContainsKey (unitType) ? pUnitOrderCount [unitType] : 0);
	}

	/// <summary>
	/// Spends one order. It returns false and changes nothing when the type is unknown or already
	/// at 0, so the uint never wraps below zero. Example: with 2 left, two calls return true and a
	/// third returns false.
	/// </summary>
	public bool orderAdd(UnitType unitType)
	{
		if (pUnitOrderCount == null)
			return false;
		if (!pUnitOrderCount.ContainsKey (unitType))
			return false;
		if (pUnitOrderCount [unitType] == 0)
			return false;

		pUnitOrderCount [unitType]--;

		return true;
	}

    /// <summary>
    /// Gives back one order, refusing to go above PreferencesManager.maxMovementsForUnitType. With
    /// a maximum of 3 and a count of 3, it returns false.
    /// </summary>
    public bool orderRemove(UnitType unitType)
    {
        if (pUnitOrderCount == null)
            return false;
        if (!pUnitOrderCount.ContainsKey(unitType))
            return false;
        if ((pUnitOrderCount[unitType] + 1) > PreferencesManager.maxMovementsForUnitType(unitType))
            return false;

        pUnitOrderCount[unitType]++;

        return true;
    }

	/// <summary>
	/// Keeps the existing dictionary and overwrites one entry per UnitType value with that type's
	/// maximum.
	/// </summary>
	public void orderCountReset()
	{
		if (pUnitOrderCount == null)
		{
			pUnitOrderCount = new Dictionary<UnitType, uint> ();
		}
        UnitType[] unitsType = LocalTypes.enum2ValuesArray<UnitType>();
        for (int i = 0, count = unitsType.Length; i < count; i++)
        {
            pUnitOrderCount[unitsType[i]] = PreferencesManager.maxMovementsForUnitType(unitsType[i]);
        }
	}
	#endregion

    #region Serialization
    /// <summary>
    /// The player id is written as its raw value, while nationId is written as the NationId itself.
    /// The spy section is written only when at least one report exists.
    /// </summary>
    public Dictionary<string, object> toDictionary()
    {
        Dictionary<string, object> parser = new Dictionary<string, object>();
        parser["name"] = name;
        parser["id"] = id.value;
        parser["nationId"] = nationId;
        parser["enabled"] = enabled;
        parser["eliminated"] = eliminated;
        parser["playing"] = playing;
        parser["playerType"] = LocalTypes.playerType2Int(playerType);

        Dictionary<string, object> movementsCounts = new Dictionary<string, object>();
        foreach (var pair in pUnitOrderCount)
        {
            movementsCounts[pair.Key.ToString()] = pair.Value;
        }

        parser["movementsCounts"] = movementsCounts;

        //Parse player spy results
        if (pSpyDatas != null && pSpyDatas.Count > 0)
        {
            // Region keys are written with RegionId.ToString and read back in fromDictionary with
            // RegionId.parse.
            Dictionary<string, object> spyDatas = new Dictionary<string, object>(pSpyDatas.Count);
            Dictionary<string, object> spyData = null;
            foreach (var pair in pSpyDatas)
            {
                spyData = new Dictionary<string, object>(1);
                spyData["playerSpyDatasEcoVal"] = pair.Value.economicValue;
                spyData["playerSpyDatasEcoCoef"] = pair.Value.economicApproxCoef;
                spyData["playerSpyDatasNavyCnt"] = pair.Value.navyCount;
                spyData["playerSpyDatasNavyCoef"] = pair.Value.navyApproxCoef;
                spyData["playerSpyDatasArmyCnt"] = pair.Value.armyCount;
                spyData["playerSpyDatasArmyCoef"] = pair.Value.armyApproxCoef;
                spyData["playerSpyDatasYear"] = pair.Value.year;

                spyDatas[pair.Key.ToString()] = spyData;
            }
            parser["playerSpyDatas"] = spyDatas;
        }

        return parser;
    }

    /// <summary>
    /// Missing keys keep the current name, id, nation and type, while enabled, eliminated and
    /// playing fall back to false. Returns false only for a null dictionary.
    /// </summary>
    public bool fromDictionary(Dictionary<string, object> parser)
    {
        if (parser == null)
        {
            return false;
        }

        name = parser.getStringFromDict("name", name);
        id = parser.getPlayerIdFromDict("id", id);
        nationId = parser.getNationIdFromDict("nationId", nationId);
        // The type is stored as an int and converted through LocalTypes in both directions. It
        // must be set before the Computer check below, since setIA depends on it.
        playerType = LocalTypes.int2EnumType<PlayerType>(parser.getInt32FromDict("playerType", LocalTypes.enumType2Int<PlayerType>(playerType)));
        Debugger.Log("PLAYER (" + id + ") TYPE " + playerType.ToString(), Debugger.ColorLogType.cyan);
        if (playerType == PlayerType.Computer)
        {
            this.setIA(new TallenorIA());
        }
        enabled = parser.getBooleanFromDict("enabled", false);
        eliminated = parser.getBooleanFromDict("eliminated", false);
        playing = parser.getBooleanFromDict("playing", false);

        if (parser.ContainsKey("movementsCounts"))
        {
            Dictionary<string, object> movementsCounts = parser["movementsCounts"] as Dictionary<string, object>;
            // Fill it with value, and set to max if missing
            if (pUnitOrderCount == null)
            {
                pUnitOrderCount = new Dictionary<UnitType, uint>();
            }
            // Unit types absent from the saved data keep their current count, which after
            // construction is the maximum.
            foreach (var pair in movementsCounts)
            {
                try
                {
                    pUnitOrderCount[LocalTypes.str2UnitType(pair.Key)] = Convert.ToUInt32(pair.Value);
                }
                catch
                {
                    // A value that Convert.ToUInt32 cannot convert, such as a negative or
                    // non-numeric one, falls back to the maximum for that type.
                    pUnitOrderCount[LocalTypes.str2UnitType(pair.Key)] = PreferencesManager.maxMovementsForUnitType(LocalTypes.str2UnitType(pair.Key));
                }
            }
        }

        // Parse player spy results
        if (parser.ContainsKey("playerSpyDatas"))
        {
            // Existing reports are dropped only when saved reports are present, so loading
            // replaces the table instead of merging into it.
            this.clearSpyDatas();
            Dictionary<string, object> spyDatas = parser["playerSpyDatas"] as Dictionary<string, object>;
            Dictionary<string, object> spyData = null;
            SpyData data = null;
            foreach(var pair in spyDatas)
            {
                spyData = (pair.Value as Dictionary<string, object>);
                // SpyData's constructor takes economic value, army count, navy count, then the
                // three coefficients in that same order, then the year. This differs from the
                // order in which toDictionary writes the keys.
                data = new SpyData(spyData.getUInt32FromDict("playerSpyDatasEcoVal", 0)
                        , spyData.getUInt32FromDict("playerSpyDatasArmyCnt", 0)
                        , spyData.getUInt32FromDict("playerSpyDatasNavyCnt", 0)
                        , spyData.getFloatFromDict("playerSpyDatasEcoCoef", 0)
                        , spyData.getFloatFromDict("playerSpyDatasArmyCoef", 0)
                        , spyData.getFloatFromDict("playerSpyDatasNavyCoef", 0)
                        , spyData.getInt32FromDict("playerSpyDatasYear", 0));
                pSpyDatas[RegionId.parse(pair.Key)] = data;
            }
        }
        return true;
    }
    #endregion

    /// <summary>
    /// Builds a one-line debugging summary, with infos prefixed exactly as given.
    /// </summary>
    public virtual string log(string infos = "")
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(infos + "[Player] ID : " + id + "/ Name : " + name + "/ NationId : " + nationId + "/ Type : " + playerType.ToString() + "/ Playing " + playing + "/ Eliminated " + eliminated + "/ Enabled " + enabled + "/ IA " + ((computerIA == null) ? "None" : computerIA.aiProfile));
        return builder.ToString();
    }
}
