/*
 * Holds one game scenario: its turn calendar of years and seasons, an era table keyed by start
 * year, an ordered list of map layer names, and saving and loading of all of it. The calendar is
 * driven by turnCount, beginYear and seasonBegin. season is a separately stored value that
 * nextSeason advances together with turnCount. toDictionary writes the scenario fields and many
 * global PreferencesManager settings into one flat dictionary, then wraps it under a "scenario"
 * key. fromDictionary reads that inner flat dictionary back into both this object and the global
 * preferences. stringsFromDictionary takes the outer root and fills in only the description.
 */
using System;
using System.Collections.Generic;
using System.Text;


/// <summary>
/// Most properties have protected setters, so outside code changes them through the set methods,
/// nextSeason, reset or fromDictionary. Only the two dates and the three flags are publicly
/// settable.
/// </summary>
public class ScenarioModel
{
  /// <summary>
  /// Starts a fresh scenario at turn 0, in Spring of 1800, with Spring as the begin season. Player
  /// count, winning score and version come from PreferencesManager. beginPlayTime is set to now so
  /// toDictionary can add the running session to playedTime.
  /// </summary>
  public ScenarioModel(string name)
  {
    this.name = name;
    this.description = String.Empty;
    this.introImage = String.Empty;
    this.nbPlayers = PreferencesManager.nbPlayers;
    this.turnCount = 0;
    this.beginYear = 1800;
    this.winningScore = PreferencesManager.defaultWinningScore;
    this.scenarioVersion = PreferencesManager.gameVersion;
    this.season = SeasonType.Spring;
    this.seasonBegin = SeasonType.Spring;
    this.backgroundMap = String.Empty;
    this.beginPlayTime = DateTime.Now;
    this.allowAdvCommand = false;
    this.randomizeEconomy = false;
    this.newScenario = true;
  }

  public int beginYear { get; protected set; }
  public int nbPlayers { get; protected set; }
  public int turnCount { get; protected set; }
  public int winningScore { get; protected set; } // < 0 = deathmach
  public string name { get; protected set; }
  public string description { get; protected set; }
  public string introImage { get; protected set; }
  public string backgroundMap { get; protected set; }
  public string scenarioVersion { get; protected set; }
  /// <summary>
  /// Play time from earlier sessions, as loaded by fromDictionary. The running session is added
  /// only when toDictionary computes the saved value.
  /// </summary>
  public TimeSpan playedTime { get; protected set; }
  public DateTime lastDatePlayed { get; set; }
  /// <summary>
  /// Start of the current session, used only by toDictionary to work out the saved play time. The
  /// constructor and reset set it to now; fromDictionary leaves it alone.
  /// </summary>
  public DateTime beginPlayTime { get; set; }

  public bool newScenario { get; set; }
  public bool allowAdvCommand { get; set; }
  public bool randomizeEconomy { get; set; }

  /// <summary>
  /// Current season. nextSeason moves it together with turnCount, while setSeason changes it alone.
  /// </summary>
  public SeasonType season { get; protected set; }
  /// <summary>
  /// Season of turn 0. Its index offsets the turn and year conversions.
  /// </summary>
  public SeasonType seasonBegin { get; protected set; }


  /// <summary>
  /// True only in Spring, whatever seasonBegin is.
  /// </summary>
  public bool isNewTurnSeason()
  {
    return (this.season == SeasonType.Spring);
  }
  /// <summary>
  /// Turn number = (year - beginYear) * 4 + the given season index - the begin season
  /// index. For example, beginYear 1800, year 1802, season 1 and begin season 0 give 8 + 1
  /// - 0 = 9.
  /// </summary>
  public Int32 yearSeason2Turn(int year, SeasonType season)
  {
    int seasonBegin = LocalTypes.enumType2Int<SeasonType>(this.seasonBegin);

    // The result can be negative for a date before the begin season. For example, beginYear 1800,
    // year 1800, season index 0 and begin index 2 give 0 + 0 - 2 = -2.
    return (year - this.beginYear) * 4 + LocalTypes.enumType2Int<SeasonType>(season) - seasonBegin;
  }

  /// <summary>
  /// Adds the begin-season offset before the integer division, so the year changes when the season
  /// index wraps past 3. With beginYear 1800 and begin index 2, turn 1 gives (1+2)/4 = 0, so 1800.
  /// Turn 2 gives 4/4 = 1, so 1801.
  /// </summary>
  public Int32 turn2Year(int turn)
  {
    int seasonBegin = LocalTypes.enumType2Int<SeasonType>(this.seasonBegin);
    return this.beginYear + (turn + seasonBegin) / 4;
  }

  /// <summary>
  /// Maps turn % 4 straight to a season, with 0 as Spring; unlike turn2Year, seasonBegin is not
  /// added here. A negative turn gives a negative remainder in C#, which falls to the default
  /// branch and yields Spring: -1 % 4 = -1.
  /// </summary>
  public SeasonType turn2Season(int turn)
  {
    int season = turn % 4;

    switch (season)
    {
      case 3:
        return SeasonType.Winter;
      case 2:
        return SeasonType.Autumn;
      case 1:
        return SeasonType.Summer;
      default:
      case 0:
        return SeasonType.Spring;
    }
  }

  /// <summary>
  /// Changes only the current season. turnCount is untouched, so year stays as derived from
  /// turnCount.
  /// </summary>
  public void setSeason(SeasonType season)
  {
    this.season = season;
  }

  /// <summary>
  /// Before any turn has been played, a current season whose index is below the new begin season is
  /// lifted up to it. This keeps the season at turn 0 from coming before the begin season. Example:
  /// season index 0, new begin index 2 and turnCount 0 make the season the begin season. With
  /// turnCount 3 the season is left as it is.
  /// </summary>
  public void setSeasonBegin(SeasonType season)
  {
    this.seasonBegin = season;
    if (this.turnCount == 0 && LocalTypes.enumType2Int<SeasonType>(this.season) < LocalTypes.enumType2Int<SeasonType>(this.seasonBegin))
    {
      this.season = this.seasonBegin;
    }
  }

  public void setWinningScore(int score)
  {
    this.winningScore = score;
  }

  /// <summary>
  /// No year is stored; it is worked out from turnCount on each read, so changing beginYear or
  /// seasonBegin changes it too.
  /// </summary>
  public int year
  {
    get
    {
      return turn2Year(this.turnCount);
    }
  }

  /// <summary>
  /// The step that advances play. It moves season to whatever LocalTypes.shiftSeasonTypeFrom
  /// returns and adds one turn, so year follows through turnCount.
  /// </summary>
  public void nextSeason()
  {
    this.season = LocalTypes.shiftSeasonTypeFrom(this.season);
    this.turnCount++;
  }
  // Era pour les scenarios
  protected Dictionary<UInt32, ScenarioEraType> pEraYears;

  /// <summary>
  /// retourne l'ere du jeu en fonction de l'année demandée.
  /// </summary>
  /// <param name="year"></param>
  /// <returns></returns>
  public ScenarioEraType eraForYear(int year)
  {
    // With no era table, because none was set or loaded, no year has an era.
    if (pEraYears == null)
    {
      return ScenarioEraType.None;
    }

    // Dictionary order is not relied on: every entry is scanned, and the one with the greatest
    // start year not above the requested year wins. With 1800 to A, 1850 to B, 1900 to C and year
    // 1870, both 1800 and 1850 qualify and B is returned. Year 1790 matches nothing and gives
    // None.
    ScenarioEraType era = ScenarioEraType.None;
    bool found = false;
    UInt32 bestYear = 0;
    foreach (KeyValuePair<UInt32, ScenarioEraType> pair in pEraYears)
    {
      if (pair.Key <= (uint)year && (!found || pair.Key >= bestYear))
      {
        era = pair.Value;
        bestYear = pair.Key;
        found = true;
      }
    }
    return era;
  }
  /// <summary>
  /// retourne l'année de l'ère en parametre
  /// </summary>
  /// <param name="era"></param>
  /// <returns></returns>
  public UInt32 yearForEra(ScenarioEraType era)
  {
    // Gives 0 both when the table is null and when the era is absent. A caller cannot tell those
    // cases from an era really keyed at year 0.
    if (pEraYears == null)
    {
      return 0;
    }
    // Returns the first matching year in dictionary enumeration order. If the same era sits under
    // several years, which year comes back depends on that order.
    foreach (KeyValuePair<UInt32, ScenarioEraType> pair in pEraYears)
    {
      if (pair.Value == era)
      {
        return pair.Key;
      }
    }
    return 0;
  }
  /// <summary>
  /// The table is created on first use and keyed by year. Each year holds one era, and a second
  /// call for the same year replaces it, while one era may appear under several years.
  /// </summary>
  public void setEraYear(ScenarioEraType era, UInt32 year)
  {
    if (pEraYears == null)
    {
      pEraYears = new Dictionary<UInt32, ScenarioEraType>();
    }
    pEraYears[year] = era;
  }

  public bool isDeathMatch
  {
    get { return this.winningScore < 0; }
  }


  /// <summary>
  /// Restores the constructor defaults and clears the name. playedTime, lastDatePlayed, the era
  /// table and the map layers are not touched, so they keep their values.
  /// </summary>
  public void reset()
  {
    this.name = String.Empty;
    this.description = String.Empty;
    this.introImage = String.Empty;
    this.nbPlayers = PreferencesManager.nbPlayers;
    this.turnCount = 0;
    this.beginYear = 1800;
    this.scenarioVersion = PreferencesManager.gameVersion;
    this.winningScore = PreferencesManager.defaultWinningScore;
    this.season = SeasonType.Spring;
    this.seasonBegin = SeasonType.Spring;
    this.backgroundMap = String.Empty;
    this.beginPlayTime = DateTime.Now;
    this.allowAdvCommand = false;
    this.randomizeEconomy = false;
    this.newScenario = true;
  }
  #region MapLayer

  /// <summary>
  /// Layer names in order, or null until the first add, set or load. Add and remove build a new
  /// array, while setMapLayer writes into the current one. An array a caller got earlier therefore
  /// sees later set changes but not adds or removes.
  /// </summary>
  protected string[] pOrderedLayerMap;

  /// <summary>
  /// Empty names are ignored. With no array yet, the name is appended whatever the index. Otherwise
  /// only slots 1 to Length-1 are replaced; index 0 and any out-of-range index leave the list
  /// unchanged.
  /// </summary>
  public void setMapLayer(int index, string mapLayerName)
  {
    if (mapLayerName == String.Empty)
    {
      return;
    }
    if (pOrderedLayerMap == null)
    {
      addMapLayer(mapLayerName);
    }
    else if (index > 0 && index < pOrderedLayerMap.Length)
    {
      pOrderedLayerMap[index] = mapLayerName;
    }
  }

  /// <summary>
  /// Appends by copying into a list and back to a new array, and duplicates are allowed. An empty
  /// name returns the current array untouched, which is null when no layer exists yet.
  /// </summary>
  public string[] addMapLayer(string mapLayerName)
  {
    if (mapLayerName == String.Empty)
    {
      return this.pOrderedLayerMap;
    }
    List<string> lst = null;
    if (pOrderedLayerMap == null)
    {
      lst = new List<string>();
    }
    else
    {
      lst = new List<string>(pOrderedLayerMap);
    }
    lst.Add(mapLayerName);
    pOrderedLayerMap = lst.ToArray();
    return pOrderedLayerMap;
  }
  /// <summary>
  /// A missing array or a negative or too-large index returns the current array unchanged. Callers
  /// get the array as it stands after the call either way.
  /// </summary>
  public string[] removeMapLayerAtIndex(int index)
  {
    if (pOrderedLayerMap == null || index < 0)
    {
      return pOrderedLayerMap;
    }
    if (index >= pOrderedLayerMap.Length)
    {
      return pOrderedLayerMap;
    }
    List<string> lst = new List<string>(pOrderedLayerMap);
    lst.RemoveAt(index);
    pOrderedLayerMap = lst.ToArray();

    return pOrderedLayerMap;
  }

  /// <summary>
  /// An unknown or empty name gives index -1, which the index &lt; 0 guard in removeMapLayerAtIndex
  /// turns into a no-op. When a name appears twice, only its first occurrence is removed.
  /// </summary>
  public string[] removeMapLayer(string mapLayerName)
  {
    return removeMapLayerAtIndex(indexForMapLayer(mapLayerName));
  }
  public int indexForMapLayer(string mapLayerName)
  {
    if (mapLayerName == String.Empty)
    {
      return -1;
    }
    if (pOrderedLayerMap == null)
    {
      return -1;
    }
    // index starts at Length as a not-found marker and also bounds the loop, so setting it to i on
    // a match ends the loop and the first match wins. For [a, b, a] searching a: i = 0 matches,
    // index becomes 0, the test 1 < 0 fails, and 0 is returned.
    int index = pOrderedLayerMap.Length;
    for (int i = 0; i < index; ++i)
    {
      if (pOrderedLayerMap[i].Equals(mapLayerName))
      {
        index = i;
      }
    }
    if (index != pOrderedLayerMap.Length)
    {
      return index;
    }
    return -1;
  }

  /// <summary>
  /// Returns an empty string instead of throwing when there is no array or the index is outside 0
  /// to Length-1.
  /// </summary>
  public string mapLayerAtIndex(int index)
  {
    if (pOrderedLayerMap == null || index < 0)
    {
      return String.Empty;
    }
    if (index >= pOrderedLayerMap.Length)
    {
      return String.Empty;
    }
    return pOrderedLayerMap[index];
  }

  public int mapLayerCount
  {
    // Zero while no layer array exists.
    get { return pOrderedLayerMap == null ? 0 : pOrderedLayerMap.Length; }
  }


  #endregion
  /// <summary>
  /// Builds the save data: scenario fields and global PreferencesManager settings go into one flat
  /// dictionary, returned under the key "scenario". Every key here must match the one
  /// fromDictionary reads, including keys whose names differ from their fields. Examples are
  /// stringHiddenRegionInfomartion and economicHelpMajorLoanEndWar, which holds
  /// economicHelpAILoanEndWar.
  /// </summary>
  public Dictionary<string, object> toDictionary()
  {
    Dictionary<string, object> dict = new Dictionary<string, object>();
    dict["gameVersion"] = this.scenarioVersion;
    dict["newScenario"] = this.newScenario;
    dict["beginYear"] = this.beginYear;
    dict["turnCount"] = this.turnCount;
    dict["nbPlayers"] = this.nbPlayers;
    dict["winningScore"] = this.winningScore;

    dict["name"] = this.name;
    dict["introImage"] = this.introImage;
    dict["backgroundMap"] = this.backgroundMap;

    // Seasons are saved as integers from seasonType2Int and read back with int2EnumType, so both
    // conversions must use the same numbering.
    dict["season"] = LocalTypes.seasonType2Int(this.season);
    dict["seasonBegin"] = LocalTypes.seasonType2Int(this.seasonBegin);
    // The saved total is the loaded play time plus the current session. Two hours loaded and a
    // session begun 30 minutes ago give 02:30:00. playedTime itself is not updated here, so saving
    // twice in one session does not count the session twice.
    dict["playedTime"] = this.playedTime.Add(DateTime.Now.Subtract(this.beginPlayTime)).ToString();
    // DateTime.ToString writes in the current culture's format, and DateTime.Parse in
    // fromDictionary also reads with the current culture by default.
    dict["lastDatePlayed"] = this.lastDatePlayed.ToString();
    dict["allowAdvCommand"] = this.allowAdvCommand;
    dict["randomizeEconomy"] = this.randomizeEconomy;
    // The dictionary holds the layer array itself, not a copy. A setMapLayer call made before the
    // data is written out changes what gets saved.
    dict["mapLayers"] = this.pOrderedLayerMap;

    #region preferences

    dict["spyApproxPercentIncomeValueMin"] = PreferencesManager.spyApproxPercentIncomeValueMin;
    dict["spyApproxPercentIncomeValueMax"] = PreferencesManager.spyApproxPercentIncomeValueMax;
    dict["spyApproxPercentArmyCountMin"] = PreferencesManager.spyApproxPercentArmyCountMin;
    dict["spyApproxPercentArmyCountMax"] = PreferencesManager.spyApproxPercentArmyCountMax;
    dict["spyFortifiedRegionCost"] = PreferencesManager.spyFortifiedRegionCost;
    dict["spyUnfortifiedRegionCost"] = PreferencesManager.spyUnfortifiedRegionCost;
    dict["subversionAmountStep"] = PreferencesManager.subversionAmountStep;
    dict["subversionArmyLifePointsRemovedPerStep"] = PreferencesManager.subversionArmyLifePointsRemovedPerStep;
    dict["moralRemovedPerRoundLost"] = PreferencesManager.moralRemovedPerRoundLost;
    dict["soundVolume"] = PreferencesManager.soundVolume;
    dict["maxSoundVolume"] = PreferencesManager.maxSoundVolume;
    dict["playingTurnDuration"] = PreferencesManager.playingTurnDuration;
    dict["turnBetweenAutoSave"] = PreferencesManager.turnBetweenAutoSave;
    dict["turnBetweenStatSave"] = PreferencesManager.turnBetweenStatSave;
    dict["defaultDevise"] = PreferencesManager.defaultDevise;
    dict["armyUnitPerLifePoints"] = PreferencesManager.armyUnitPerLifePoints;
    dict["navyUnitPerLifePoints"] = PreferencesManager.navyUnitPerLifePoints;
    dict["armyMaxMovements"] = PreferencesManager.armyMaxMovements;
    dict["navyMaxMovements"] = PreferencesManager.navyMaxMovements;
    dict["groundRegionsMinArmyAllowedInLifePoints"] = PreferencesManager.groundRegionsMinArmyAllowedInLifePoints;
    dict["groundRegionsMinNavyAllowedInLifePoints"] = PreferencesManager.groundRegionsMinNavyAllowedInLifePoints;
    dict["groundRegionsMinVehicleAllowedInLifePoints"] = PreferencesManager.groundRegionsMinVehicleAllowedInLifePoints;
    dict["seaRegionsMinArmyAllowedInLifePoints"] = PreferencesManager.seaRegionsMinArmyAllowedInLifePoints;
    dict["seaRegionsMinNavyAllowedInLifePoints"] = PreferencesManager.seaRegionsMinNavyAllowedInLifePoints;
    dict["seaRegionsMinVehicleAllowedInLifePoints"] = PreferencesManager.seaRegionsMinVehicleAllowedInLifePoints;
    dict["groundRegionsMaxArmyAllowedInLifePoints"] = PreferencesManager.groundRegionsMaxArmyAllowedInLifePoints;
    dict["groundRegionsMaxNavyAllowedInLifePoints"] = PreferencesManager.groundRegionsMaxNavyAllowedInLifePoints;
    dict["groundRegionsMaxVehicleAllowedInLifePoints"] = PreferencesManager.groundRegionsMaxVehicleAllowedInLifePoints;
    dict["seaRegionsMaxArmyAllowedInLifePoints"] = PreferencesManager.seaRegionsMaxArmyAllowedInLifePoints;
    dict["seaRegionsMaxNavyAllowedInLifePoints"] = PreferencesManager.seaRegionsMaxNavyAllowedInLifePoints;
    dict["seaRegionsMaxVehicleAllowedInLifePoints"] = PreferencesManager.seaRegionsMaxVehicleAllowedInLifePoints;
    dict["regionMaxCity"] = PreferencesManager.regionMaxCity;
    dict["regionMaxPort"] = PreferencesManager.regionMaxPort;
    dict["regionMaxSupplyCenter"] = PreferencesManager.regionMaxSupplyCenter;
    dict["regionMaxFortification"] = PreferencesManager.regionMaxFortification;
    dict["regionMaxBurning"] = PreferencesManager.regionMaxBurning;
    dict["regionMaxSeaPort"] = PreferencesManager.regionMaxSeaPort;
    dict["regionMaxOthers"] = PreferencesManager.regionMaxOthers;
    dict["stringHiddenRegionInfomartion"] = PreferencesManager.stringHiddenRegionInformation;
    dict["fortifyAmount"] = PreferencesManager.fortifyAmount;  
    dict["economicHelpMajorLoanMightEndWarMinRange"] = PreferencesManager.economicHelpMajorLoanMightEndWarMinRange;
    dict["economicHelpMajorLoanMightEndWarMaxRange"] = PreferencesManager.economicHelpMajorLoanMightEndWarMaxRange;
    dict["economicHelpMajorLoanEndWar"] = PreferencesManager.economicHelpAILoanEndWar;
    dict["economicHelpLoanStep"] = PreferencesManager.economicHelpLoanStep;
    dict["economicHelpMinorBuildCountLifePointPerStep"] = PreferencesManager.economicHelpMinorBuildCountLifePointPerStep;

    dict["maxMouvementPerRounds"] = PreferencesManager.maxMouvementPerRounds; 
    // Rank dice are stored as integers through diceType2Int. diceTypeForCombat below is stored as
    // its enum name and read back through str2DiceType.
    dict["economicIncomeValueForRank0Dice"] = LocalTypes.diceType2Int(PreferencesManager.economicIncomeValueForRank0Dice);
    dict["economicIncomeValueForRankADice"] = LocalTypes.diceType2Int(PreferencesManager.economicIncomeValueForRankADice);
    dict["economicIncomeValueForRankBDice"] = LocalTypes.diceType2Int(PreferencesManager.economicIncomeValueForRankBDice);
    dict["economicIncomeValueForRankCDice"] = LocalTypes.diceType2Int(PreferencesManager.economicIncomeValueForRankCDice);
    dict["economicIncomeValueForRankDDice"] = LocalTypes.diceType2Int(PreferencesManager.economicIncomeValueForRankDDice);
    dict["economicIncomeValueForRank0Factor"] = PreferencesManager.economicIncomeValueForRank0Factor;  
    dict["economicIncomeValueForRankAFactor"] = PreferencesManager.economicIncomeValueForRankAFactor;
    dict["economicIncomeValueForRankBFactor"] = PreferencesManager.economicIncomeValueForRankBFactor;
    dict["economicIncomeValueForRankCFactor"] = PreferencesManager.economicIncomeValueForRankCFactor;         
    dict["economicIncomeValueForRankDFactor"] = PreferencesManager.economicIncomeValueForRankDFactor;
    dict["economicIncomeValueForRank0Base"] = PreferencesManager.economicIncomeValueForRank0Base;                  
    dict["economicIncomeValueForRankABase"] = PreferencesManager.economicIncomeValueForRankABase;
    dict["economicIncomeValueForRankBBase"] = PreferencesManager.economicIncomeValueForRankBBase;                  
    dict["economicIncomeValueForRankCBase"] = PreferencesManager.economicIncomeValueForRankCBase;
    dict["economicIncomeValueForRankDBase"] = PreferencesManager.economicIncomeValueForRankDBase;          

    dict["militaryDefenseValueForRank0Dice"] = LocalTypes.diceType2Int(PreferencesManager.militaryDefenseValueForRank0Dice);
    dict["militaryDefenseValueForRankADice"] = LocalTypes.diceType2Int(PreferencesManager.militaryDefenseValueForRankADice);
    dict["militaryDefenseValueForRankBDice"] = LocalTypes.diceType2Int(PreferencesManager.militaryDefenseValueForRankBDice);
    dict["militaryDefenseValueForRankCDice"] = LocalTypes.diceType2Int(PreferencesManager.militaryDefenseValueForRankCDice);
    dict["militaryDefenseValueForRankDDice"] = LocalTypes.diceType2Int(PreferencesManager.militaryDefenseValueForRankDDice);
    dict["militaryDefenseValueForRank0Factor"] = PreferencesManager.militaryDefenseValueForRank0Factor;  
    dict["militaryDefenseValueForRankAFactor"] = PreferencesManager.militaryDefenseValueForRankAFactor;
    dict["militaryDefenseValueForRankBFactor"] = PreferencesManager.militaryDefenseValueForRankBFactor;
    dict["militaryDefenseValueForRankCFactor"] = PreferencesManager.militaryDefenseValueForRankCFactor;         
    dict["militaryDefenseValueForRankDFactor"] = PreferencesManager.militaryDefenseValueForRankDFactor;
    dict["militaryDefenseValueForRank0Base"] = PreferencesManager.militaryDefenseValueForRank0Base;                  
    dict["militaryDefenseValueForRankABase"] = PreferencesManager.militaryDefenseValueForRankABase;
    dict["militaryDefenseValueForRankBBase"] = PreferencesManager.militaryDefenseValueForRankBBase;                  
    dict["militaryDefenseValueForRankCBase"] = PreferencesManager.militaryDefenseValueForRankCBase;
    dict["militaryDefenseValueForRankDBase"] = PreferencesManager.militaryDefenseValueForRankDBase;

    
    
    dict["zoomMouseSensibility"] = PreferencesManager.zoomMouseSensibility;
 
    // The sea color is stored as a hex string, which fromDictionary turns back into a color with
    // HexToColor.
    dict["seaRegionColor"] = ConvertUtil.ColorToHex(PreferencesManager.seaRegionColor); 
    dict["inverseMapZoom"] = PreferencesManager.inverseMapZoom;
    dict["seaFrontierEnabled"] = PreferencesManager.seaFrontierEnabled;
    dict["pvAmountWinBattle"] = PreferencesManager.pvAmountWinBattle;
    dict["pvAmountLoseBattle"] = PreferencesManager.pvAmountLoseBattle;
    dict["pvValueMin"] = PreferencesManager.pvValueMin;
    dict["pvValueMax"] = PreferencesManager.pvValueMax;
    dict["diceTypeForCombat"] = PreferencesManager.diceTypeForCombat.ToString();
   

    dict["aiProvisionCenterGarrisonMultiplier"] = PreferencesManager.aiProvisionCenterGarrisonMultiplier;
    dict["aiPresenceCountSameTheater"] = PreferencesManager.aiPresenceCountSameTheater;
    dict["aiPresenceCountPredilectionTheaterPeace"] = PreferencesManager.aiPresenceCountPredilectionTheaterPeace;
    dict["aiPresenceCountPredilectionTheaterWar"] = PreferencesManager.aiPresenceCountPredilectionTheaterWar;
    dict["aiPresenceCountAboveAvgGarrison"] = PreferencesManager.aiPresenceCountAboveAvgGarrison;
    dict["aiGarrisonSpyThreshold"] = PreferencesManager.aiGarrisonSpyThreshold;
    dict["aiFortifiedDefBasedAttackMultiplier"] = PreferencesManager.aiFortifiedDefBasedAttackMultiplier;
    dict["aiDefBasedAttackMultiplier"] = PreferencesManager.aiDefBasedAttackMultiplier;

    // These keys were already set above. The indexer overwrites them with the same values, so each
    // key appears once in the result.
    dict["maxMouvementPerRounds"] = PreferencesManager.maxMouvementPerRounds;
    dict["pvAmountWinBattle"] = PreferencesManager.pvAmountWinBattle;
    dict["pvAmountLoseBattle"] = PreferencesManager.pvAmountLoseBattle;
    dict["defenseModifierPlain"] = PreferencesManager.defenseModifierPlain;
    dict["defenseModifierForest"] = PreferencesManager.defenseModifierForest;
    dict["defenseModifierMountain"] = PreferencesManager.defenseModifierMountain;
    dict["defenseModifierDesert"] = PreferencesManager.defenseModifierDesert;
    dict["defenseModifierJungle"] = PreferencesManager.defenseModifierJungle;
    dict["fortifiedShotsMultiplier"] = PreferencesManager.fortifiedShotsMultiplier;
    dict["supplyCenterShotsMultiplier"] = PreferencesManager.supplyCenterShotsMultiplier;

 
    #endregion
    // The era table is written only when one exists. Years become string keys and eras their
    // ToString names, parsed back in fromDictionary with uint.Parse and str2ScenarioEraType.
    if (pEraYears != null)
    {
      Dictionary<string, object> erasDict = new Dictionary<string, object>(pEraYears.Count);
      foreach (KeyValuePair<uint, ScenarioEraType> pair in pEraYears)
      {
        erasDict[pair.Key.ToString()] = pair.Value.ToString();
      }
      dict["eraYears"] = erasDict;
    }
    // The caller gets this outer root. fromDictionary must be given the inner dictionary under
    // "scenario", while stringsFromDictionary takes the root itself.
    Dictionary<string, object> root = new Dictionary<string, object>();
    root["scenario"] = dict;

    return root;
  }

  /// <summary>
  /// Reads a flat scenario dictionary like the one toDictionary places under "scenario". Each
  /// lookup passes the current value as its fallback, so a missing key leaves that field as it was.
  /// The method also writes global PreferencesManager values, so loading a scenario changes
  /// settings for the whole program. It returns false only for a null dictionary.
  /// </summary>
  public bool fromDictionary(Dictionary<string, object> parser)
  {
    if (parser == null)
      return false;

     this.beginYear = ParserUtil.getInt32FromDict(parser, "beginYear", this.beginYear);
     this.turnCount = ParserUtil.getInt32FromDict(parser, "turnCount", this.turnCount);
     this.nbPlayers = ParserUtil.getInt32FromDict(parser, "nbPlayers", this.nbPlayers);
     this.winningScore = ParserUtil.getInt32FromDict(parser, "winningScore", this.winningScore);

    // A missing date falls back to now and a missing play time to zero. A string that
    // DateTime.Parse or TimeSpan.Parse cannot read throws a FormatException out of this method.
    this.lastDatePlayed = DateTime.Parse(ParserUtil.getStringFromDict(parser, "lastDatePlayed", DateTime.Now.ToString()));
    this.playedTime = TimeSpan.Parse(ParserUtil.getStringFromDict(parser, "playedTime", TimeSpan.Zero.ToString()));

    this.name = ParserUtil.getStringFromDict(parser, "name", this.name);
    this.description = ParserUtil.getStringFromDict(parser, "description", this.description);;
    this.backgroundMap = ParserUtil.getStringFromDict(parser, "backgroundMap", this.backgroundMap);
    this.introImage = ParserUtil.getStringFromDict(parser, "introImage", this.introImage);
    this.scenarioVersion = ParserUtil.getStringFromDict(parser, "gameVersion", this.scenarioVersion);

    this.allowAdvCommand = ParserUtil.getBooleanFromDict(parser, "allowAdvCommand", this.allowAdvCommand);
    this.randomizeEconomy = ParserUtil.getBooleanFromDict(parser, "randomizeEconomy", this.randomizeEconomy);

    // When the lookup gives null, the scenario gets the three default layer names from
    // PreferencesManager. After a load the layer array is therefore never null.
    this.pOrderedLayerMap = ParserUtil.getStringArrayFromDict(parser, "mapLayers", null);
    if (this.pOrderedLayerMap == null)
    {
      List<string> lst = new List<string>(3);
      lst.Add(PreferencesManager.mapLayer0Name);
      lst.Add(PreferencesManager.mapLayer1Name);
      lst.Add(PreferencesManager.mapLayer2Name);
      pOrderedLayerMap = lst.ToArray();
    }
 


 
    // A present eraYears entry replaces the whole era table, even when none of its entries parse.
    // Without the key, the previous table stays.
    if (parser.ContainsKey("eraYears"))
    {
      Dictionary<string, object> erasDict = parser["eraYears"] as Dictionary<string, object>;
      this.pEraYears = new Dictionary<uint, ScenarioEraType>(erasDict.Count);
      foreach (KeyValuePair<string, object> pair in erasDict)
      {
        try 
        {
          // An entry whose key is not a valid uint, or whose era conversion throws, is dropped by
          // the empty catch; the remaining entries still load.
          this.pEraYears[uint.Parse(pair.Key)] = LocalTypes.str2ScenarioEraType(pair.Value.ToString());
        }
        catch { }
      }
    }
    // Order matters here. turnCount is already loaded and season is set before setSeasonBegin
    // runs, so a turn-0 season can be lifted up to the begin season just as for a new game.
    this.season = LocalTypes.int2EnumType<SeasonType>(ParserUtil.getInt32FromDict(parser, "season", LocalTypes.enumType2Int<SeasonType>(this.season)));

    setSeasonBegin(LocalTypes.int2EnumType<SeasonType>(ParserUtil.getInt32FromDict(parser, "seasonBegin", LocalTypes.enumType2Int<SeasonType>(this.seasonBegin))));


    // From here on, values go into global PreferencesManager state rather than into this object.
    PreferencesManager.spyApproxPercentIncomeValueMin = ParserUtil.getInt32FromDict(parser, "spyApproxPercentIncomeValueMin", PreferencesManager.spyApproxPercentIncomeValueMin);
    PreferencesManager.spyApproxPercentIncomeValueMax = ParserUtil.getInt32FromDict(parser, "spyApproxPercentIncomeValueMax", PreferencesManager.spyApproxPercentIncomeValueMax);
    // A minimum above its maximum is pulled down to the maximum, so min 30 and max 20 become 20
    // and 20. The army count pair below is clamped the same way.
    if (PreferencesManager.spyApproxPercentIncomeValueMin > PreferencesManager.spyApproxPercentIncomeValueMax)
    {
      PreferencesManager.spyApproxPercentIncomeValueMin = PreferencesManager.spyApproxPercentIncomeValueMax;
    }

    PreferencesManager.spyApproxPercentArmyCountMin = ParserUtil.getInt32FromDict(parser, "spyApproxPercentArmyCountMin", PreferencesManager.spyApproxPercentArmyCountMin);
    PreferencesManager.spyApproxPercentArmyCountMax = ParserUtil.getInt32FromDict(parser, "spyApproxPercentArmyCountMax", PreferencesManager.spyApproxPercentArmyCountMax);
    if (PreferencesManager.spyApproxPercentArmyCountMin > PreferencesManager.spyApproxPercentArmyCountMax)
    {
      PreferencesManager.spyApproxPercentArmyCountMin = PreferencesManager.spyApproxPercentArmyCountMax;
    }

    PreferencesManager.spyFortifiedRegionCost = ParserUtil.getUInt32FromDict(parser, "spyFortifiedRegionCost", PreferencesManager.spyFortifiedRegionCost);
    PreferencesManager.spyUnfortifiedRegionCost = ParserUtil.getUInt32FromDict(parser, "spyUnfortifiedRegionCost", PreferencesManager.spyUnfortifiedRegionCost);
    PreferencesManager.subversionAmountStep = ParserUtil.getUInt32FromDict(parser, "subversionAmountStep", PreferencesManager.subversionAmountStep);
    PreferencesManager.subversionArmyLifePointsRemovedPerStep = ParserUtil.getUInt32FromDict(parser, "subversionArmyLifePointsRemovedPerStep", PreferencesManager.subversionArmyLifePointsRemovedPerStep);
    PreferencesManager.soundVolume = ParserUtil.getInt32FromDict(parser, "soundVolume", PreferencesManager.soundVolume);
    PreferencesManager.maxSoundVolume = ParserUtil.getInt32FromDict(parser, "maxSoundVolume", PreferencesManager.maxSoundVolume);
    // nbPlayers and winningScore also become the global defaults. Scenarios built later, and
    // reset, then pick up the loaded values.
    PreferencesManager.nbPlayers = ParserUtil.getInt32FromDict(parser, "nbPlayers", PreferencesManager.nbPlayers);
    PreferencesManager.defaultWinningScore = ParserUtil.getInt32FromDict(parser, "winningScore", PreferencesManager.defaultWinningScore);
    PreferencesManager.playingTurnDuration = ParserUtil.getInt32FromDict(parser, "playingTurnDuration", PreferencesManager.playingTurnDuration);
    PreferencesManager.turnBetweenAutoSave = ParserUtil.getInt32FromDict(parser, "turnBetweenAutoSave", PreferencesManager.turnBetweenAutoSave);
    PreferencesManager.turnBetweenStatSave = ParserUtil.getInt32FromDict(parser, "turnBetweenStatSave", PreferencesManager.turnBetweenStatSave);
    PreferencesManager.inverseMapZoom = ParserUtil.getBooleanFromDict(parser, "inverseMapZoom", PreferencesManager.inverseMapZoom);
    PreferencesManager.defaultDevise = ParserUtil.getStringFromDict(parser, "defaultDevise", PreferencesManager.defaultDevise);
    PreferencesManager.armyUnitPerLifePoints = ParserUtil.getUInt32FromDict(parser, "armyUnitPerLifePoints", PreferencesManager.armyUnitPerLifePoints);
    PreferencesManager.navyUnitPerLifePoints = ParserUtil.getUInt32FromDict(parser, "navyUnitPerLifePoints", PreferencesManager.navyUnitPerLifePoints);
    PreferencesManager.armyMaxMovements = ParserUtil.getUInt32FromDict(parser, "armyMaxMovements", PreferencesManager.armyMaxMovements);
    PreferencesManager.navyMaxMovements = ParserUtil.getUInt32FromDict(parser, "navyMaxMovements", PreferencesManager.navyMaxMovements);
    PreferencesManager.moralRemovedPerRoundLost = ParserUtil.getUInt32FromDict(parser, "moralRemovedPerRoundLost", PreferencesManager.moralRemovedPerRoundLost);


    PreferencesManager.groundRegionsMinArmyAllowedInLifePoints = ParserUtil.getUInt32FromDict(parser, "groundRegionsMinArmyAllowedInLifePoints", PreferencesManager.groundRegionsMinArmyAllowedInLifePoints);
    PreferencesManager.groundRegionsMinNavyAllowedInLifePoints = ParserUtil.getUInt32FromDict(parser, "groundRegionsMinNavyAllowedInLifePoints", PreferencesManager.groundRegionsMinNavyAllowedInLifePoints);
    PreferencesManager.groundRegionsMinVehicleAllowedInLifePoints = ParserUtil.getUInt32FromDict(parser, "groundRegionsMinVehicleAllowedInLifePoints", PreferencesManager.groundRegionsMinVehicleAllowedInLifePoints);

    PreferencesManager.seaRegionsMinArmyAllowedInLifePoints = ParserUtil.getUInt32FromDict(parser, "seaRegionsMinArmyAllowedInLifePoints", PreferencesManager.seaRegionsMinArmyAllowedInLifePoints);
    PreferencesManager.seaRegionsMinNavyAllowedInLifePoints = ParserUtil.getUInt32FromDict(parser, "seaRegionsMinNavyAllowedInLifePoints", PreferencesManager.seaRegionsMinNavyAllowedInLifePoints);
    PreferencesManager.seaRegionsMinVehicleAllowedInLifePoints = ParserUtil.getUInt32FromDict(parser, "seaRegionsMinVehicleAllowedInLifePoints", PreferencesManager.seaRegionsMinVehicleAllowedInLifePoints);

    PreferencesManager.groundRegionsMaxArmyAllowedInLifePoints = ParserUtil.getUInt32FromDict(parser, "groundRegionsMaxArmyAllowedInLifePoints", PreferencesManager.groundRegionsMaxArmyAllowedInLifePoints);
    PreferencesManager.groundRegionsMaxNavyAllowedInLifePoints = ParserUtil.getUInt32FromDict(parser, "groundRegionsMaxNavyAllowedInLifePoints", PreferencesManager.groundRegionsMaxNavyAllowedInLifePoints);
    PreferencesManager.groundRegionsMaxVehicleAllowedInLifePoints = ParserUtil.getUInt32FromDict(parser, "groundRegionsMaxVehicleAllowedInLifePoints", PreferencesManager.groundRegionsMaxVehicleAllowedInLifePoints);

    PreferencesManager.seaRegionsMaxArmyAllowedInLifePoints = ParserUtil.getUInt32FromDict(parser, "seaRegionsMaxArmyAllowedInLifePoints", PreferencesManager.seaRegionsMaxArmyAllowedInLifePoints);
    PreferencesManager.seaRegionsMaxNavyAllowedInLifePoints = ParserUtil.getUInt32FromDict(parser, "seaRegionsMaxNavyAllowedInLifePoints", PreferencesManager.seaRegionsMaxNavyAllowedInLifePoints);
    PreferencesManager.seaRegionsMaxVehicleAllowedInLifePoints = ParserUtil.getUInt32FromDict(parser, "seaRegionsMaxVehicleAllowedInLifePoints", PreferencesManager.seaRegionsMaxVehicleAllowedInLifePoints);
    PreferencesManager.regionMaxCity = ParserUtil.getUInt32FromDict(parser, "regionMaxCity", PreferencesManager.regionMaxCity);
    PreferencesManager.regionMaxPort = ParserUtil.getUInt32FromDict(parser, "regionMaxPort", PreferencesManager.regionMaxPort);
    PreferencesManager.regionMaxSupplyCenter = ParserUtil.getUInt32FromDict(parser, "regionMaxSupplyCenter", PreferencesManager.regionMaxSupplyCenter);
    PreferencesManager.regionMaxFortification = ParserUtil.getUInt32FromDict(parser, "regionMaxFortification", PreferencesManager.regionMaxFortification);
    PreferencesManager.regionMaxBurning = ParserUtil.getUInt32FromDict(parser, "regionMaxBurning", PreferencesManager.regionMaxBurning);
    PreferencesManager.regionMaxSeaPort = ParserUtil.getUInt32FromDict(parser, "regionMaxSeaPort", PreferencesManager.regionMaxSeaPort);
    PreferencesManager.regionMaxOthers = ParserUtil.getUInt32FromDict(parser, "regionMaxOthers", PreferencesManager.regionMaxOthers);

    PreferencesManager.stringHiddenRegionInformation = ParserUtil.getStringFromDict(parser, "stringHiddenRegionInfomartion", PreferencesManager.stringHiddenRegionInformation);
    PreferencesManager.fortifyAmount = ParserUtil.getUInt32FromDict(parser, "fortifyAmount", PreferencesManager.fortifyAmount);

 
    PreferencesManager.economicHelpMajorLoanMightEndWarMinRange = ParserUtil.getUInt64FromDict(parser, "economicHelpMajorLoanMightEndWarMinRange", PreferencesManager.economicHelpMajorLoanMightEndWarMinRange);
    PreferencesManager.economicHelpMajorLoanMightEndWarMaxRange = ParserUtil.getUInt64FromDict(parser, "economicHelpMajorLoanMightEndWarMaxRange", PreferencesManager.economicHelpMajorLoanMightEndWarMaxRange);
    PreferencesManager.economicHelpAILoanEndWar = ParserUtil.getUInt32FromDict(parser, "economicHelpMajorLoanEndWar", PreferencesManager.economicHelpAILoanEndWar);
    PreferencesManager.economicHelpLoanStep = ParserUtil.getUInt32FromDict(parser, "economicHelpLoanStep", PreferencesManager.economicHelpLoanStep);
    PreferencesManager.economicHelpMinorBuildCountLifePointPerStep = ParserUtil.getUInt32FromDict(parser, "economicHelpMinorBuildCountLifePointPerStep", PreferencesManager.economicHelpMinorBuildCountLifePointPerStep);
    // The loan range is clamped like the spy ranges, once both ends have been read.
    if (PreferencesManager.economicHelpMajorLoanMightEndWarMinRange > PreferencesManager.economicHelpMajorLoanMightEndWarMaxRange)
    {
      PreferencesManager.economicHelpMajorLoanMightEndWarMinRange = PreferencesManager.economicHelpMajorLoanMightEndWarMaxRange;
    }

    // Combat dice are read by name. The rank dice below are read as integers through int2DiceType.
    PreferencesManager.diceTypeForCombat = LocalTypes.str2DiceType(ParserUtil.getStringFromDict(parser, "diceTypeForCombat", PreferencesManager.diceTypeForCombat.ToString()));

    PreferencesManager.maxMouvementPerRounds = ParserUtil.getInt32FromDict(parser, "maxMouvementPerRounds", PreferencesManager.maxMouvementPerRounds);
    PreferencesManager.pvAmountWinBattle = ParserUtil.getInt32FromDict(parser, "pvAmountWinBattle", PreferencesManager.pvAmountWinBattle);
    PreferencesManager.pvAmountLoseBattle = ParserUtil.getInt32FromDict(parser, "pvAmountLoseBattle", PreferencesManager.pvAmountLoseBattle);

    // This pair is read without the min/max clamp applied to the spy and loan ranges.
    PreferencesManager.pvValueMax = ParserUtil.getUInt32FromDict(parser, "pvValueMax", PreferencesManager.pvValueMax);
    PreferencesManager.pvValueMin = ParserUtil.getUInt32FromDict(parser, "pvValueMin", PreferencesManager.pvValueMin);
    
    PreferencesManager.economicIncomeValueForRank0Dice = LocalTypes.int2DiceType(ParserUtil.getInt32FromDict(parser, "economicIncomeValueForRank0Dice", LocalTypes.diceType2Int(PreferencesManager.economicIncomeValueForRank0Dice) ));
    PreferencesManager.economicIncomeValueForRankADice = LocalTypes.int2DiceType(ParserUtil.getInt32FromDict(parser, "economicIncomeValueForRankADice", LocalTypes.diceType2Int(PreferencesManager.economicIncomeValueForRankADice)));
    PreferencesManager.economicIncomeValueForRankBDice = LocalTypes.int2DiceType(ParserUtil.getInt32FromDict(parser, "economicIncomeValueForRankBDice", LocalTypes.diceType2Int(PreferencesManager.economicIncomeValueForRankBDice)));
    PreferencesManager.economicIncomeValueForRankCDice = LocalTypes.int2DiceType(ParserUtil.getInt32FromDict(parser, "economicIncomeValueForRankCDice", LocalTypes.diceType2Int(PreferencesManager.economicIncomeValueForRankCDice)));
    PreferencesManager.economicIncomeValueForRankDDice = LocalTypes.int2DiceType(ParserUtil.getInt32FromDict(parser, "economicIncomeValueForRankDDice", LocalTypes.diceType2Int(PreferencesManager.economicIncomeValueForRankDDice)));
    PreferencesManager.economicIncomeValueForRank0Factor = ParserUtil.getUInt32FromDict(parser, "economicIncomeValueForRank0Factor", PreferencesManager.economicIncomeValueForRank0Factor);
    PreferencesManager.economicIncomeValueForRankAFactor = ParserUtil.getUInt32FromDict(parser, "economicIncomeValueForRankAFactor", PreferencesManager.economicIncomeValueForRankAFactor);
    PreferencesManager.economicIncomeValueForRankBFactor = ParserUtil.getUInt32FromDict(parser, "economicIncomeValueForRankBFactor", PreferencesManager.economicIncomeValueForRankBFactor);
    PreferencesManager.economicIncomeValueForRankCFactor = ParserUtil.getUInt32FromDict(parser, "economicIncomeValueForRankCFactor", PreferencesManager.economicIncomeValueForRankCFactor);
    PreferencesManager.economicIncomeValueForRankDFactor = ParserUtil.getUInt32FromDict(parser, "economicIncomeValueForRankDFactor", PreferencesManager.economicIncomeValueForRankDFactor);
    PreferencesManager.economicIncomeValueForRank0Base = ParserUtil.getUInt32FromDict(parser, "economicIncomeValueForRank0Base", PreferencesManager.economicIncomeValueForRank0Base);
    PreferencesManager.economicIncomeValueForRankABase = ParserUtil.getUInt32FromDict(parser, "economicIncomeValueForRankABase", PreferencesManager.economicIncomeValueForRankABase);
    PreferencesManager.economicIncomeValueForRankBBase = ParserUtil.getUInt32FromDict(parser, "economicIncomeValueForRankBBase", PreferencesManager.economicIncomeValueForRankBBase);
    PreferencesManager.economicIncomeValueForRankCBase = ParserUtil.getUInt32FromDict(parser, "economicIncomeValueForRankCBase", PreferencesManager.economicIncomeValueForRankCBase);
    PreferencesManager.economicIncomeValueForRankDBase = ParserUtil.getUInt32FromDict(parser, "economicIncomeValueForRankDBase", PreferencesManager.economicIncomeValueForRankDBase);

    PreferencesManager.militaryDefenseValueForRank0Dice = LocalTypes.int2DiceType(ParserUtil.getInt32FromDict(parser, "militaryDefenseValueForRank0Dice", LocalTypes.diceType2Int(PreferencesManager.militaryDefenseValueForRank0Dice) ));
    PreferencesManager.militaryDefenseValueForRankADice = LocalTypes.int2DiceType(ParserUtil.getInt32FromDict(parser, "militaryDefenseValueForRankADice", LocalTypes.diceType2Int(PreferencesManager.militaryDefenseValueForRankADice)));
    PreferencesManager.militaryDefenseValueForRankBDice = LocalTypes.int2DiceType(ParserUtil.getInt32FromDict(parser, "militaryDefenseValueForRankBDice", LocalTypes.diceType2Int(PreferencesManager.militaryDefenseValueForRankBDice)));
    PreferencesManager.militaryDefenseValueForRankCDice = LocalTypes.int2DiceType(ParserUtil.getInt32FromDict(parser, "militaryDefenseValueForRankCDice", LocalTypes.diceType2Int(PreferencesManager.militaryDefenseValueForRankCDice)));
    PreferencesManager.militaryDefenseValueForRankDDice = LocalTypes.int2DiceType(ParserUtil.getInt32FromDict(parser, "militaryDefenseValueForRankDDice", LocalTypes.diceType2Int(PreferencesManager.militaryDefenseValueForRankDDice)));
    PreferencesManager.militaryDefenseValueForRank0Factor = ParserUtil.getUInt32FromDict(parser, "militaryDefenseValueForRank0Factor", PreferencesManager.militaryDefenseValueForRank0Factor);
    PreferencesManager.militaryDefenseValueForRankAFactor = ParserUtil.getUInt32FromDict(parser, "militaryDefenseValueForRankAFactor", PreferencesManager.militaryDefenseValueForRankAFactor);
    PreferencesManager.militaryDefenseValueForRankBFactor = ParserUtil.getUInt32FromDict(parser, "militaryDefenseValueForRankBFactor", PreferencesManager.militaryDefenseValueForRankBFactor);
    PreferencesManager.militaryDefenseValueForRankCFactor = ParserUtil.getUInt32FromDict(parser, "militaryDefenseValueForRankCFactor", PreferencesManager.militaryDefenseValueForRankCFactor);
    PreferencesManager.militaryDefenseValueForRankDFactor = ParserUtil.getUInt32FromDict(parser, "militaryDefenseValueForRankDFactor", PreferencesManager.militaryDefenseValueForRankDFactor);
    PreferencesManager.militaryDefenseValueForRank0Base = ParserUtil.getUInt32FromDict(parser, "militaryDefenseValueForRank0Base", PreferencesManager.militaryDefenseValueForRank0Base);
    PreferencesManager.militaryDefenseValueForRankABase = ParserUtil.getUInt32FromDict(parser, "militaryDefenseValueForRankABase", PreferencesManager.militaryDefenseValueForRankABase);
    PreferencesManager.militaryDefenseValueForRankBBase = ParserUtil.getUInt32FromDict(parser, "militaryDefenseValueForRankBBase", PreferencesManager.militaryDefenseValueForRankBBase);
    PreferencesManager.militaryDefenseValueForRankCBase = ParserUtil.getUInt32FromDict(parser, "militaryDefenseValueForRankCBase", PreferencesManager.militaryDefenseValueForRankCBase);
    PreferencesManager.militaryDefenseValueForRankDBase = ParserUtil.getUInt32FromDict(parser, "militaryDefenseValueForRankDBase", PreferencesManager.militaryDefenseValueForRankDBase);

    PreferencesManager.zoomMouseSensibility = ParserUtil.getUInt32FromDict(parser, "zoomMouseSensibility", PreferencesManager.zoomMouseSensibility);
    PreferencesManager.zoomKeySensibility = ParserUtil.getFloatFromDict(parser, "zoomKeySensibility", PreferencesManager.zoomKeySensibility);
    
    // The fallback is the current color converted to hex, so a missing key keeps the current color
    // after HexToColor.
    PreferencesManager.seaRegionColor = ConvertUtil.HexToColor(ParserUtil.getStringFromDict(parser, "seaRegionColor", ConvertUtil.ColorToHex(PreferencesManager.seaRegionColor)));
    PreferencesManager.seaFrontierEnabled = ParserUtil.getBooleanFromDict(parser, "seaFrontierEnabled", PreferencesManager.seaFrontierEnabled);

    PreferencesManager.aiProvisionCenterGarrisonMultiplier = ParserUtil.getUInt32FromDict(parser, "aiProvisionCenterGarrisonMultiplier", PreferencesManager.aiProvisionCenterGarrisonMultiplier);
    PreferencesManager.aiGarrisonSpyThreshold = ParserUtil.getUInt32FromDict(parser, "aiGarrisonSpyThreshold", PreferencesManager.aiGarrisonSpyThreshold);
    PreferencesManager.aiGarrisonSpyThreshold = ParserUtil.getUInt32FromDict(parser, "aiGarrisonSpyThreshold", PreferencesManager.aiGarrisonSpyThreshold);

    PreferencesManager.aiPresenceCountSameTheater = ParserUtil.getInt32FromDict(parser, "aiPresenceCountSameTheater", PreferencesManager.aiPresenceCountSameTheater);
    PreferencesManager.aiPresenceCountPredilectionTheaterPeace = ParserUtil.getInt32FromDict(parser, "aiPresenceCountPredilectionTheaterPeace", PreferencesManager.aiPresenceCountPredilectionTheaterPeace);
    PreferencesManager.aiPresenceCountPredilectionTheaterWar = ParserUtil.getInt32FromDict(parser, "aiPresenceCountPredilectionTheaterWar", PreferencesManager.aiPresenceCountPredilectionTheaterWar);
    PreferencesManager.aiPresenceCountAboveAvgGarrison = ParserUtil.getInt32FromDict(parser, "aiPresenceCountAboveAvgGarrison", PreferencesManager.aiPresenceCountAboveAvgGarrison);
    PreferencesManager.aiDefBasedAttackMultiplier = ParserUtil.getUInt32FromDict(parser, "aiDefBasedAttackMultiplier", PreferencesManager.aiDefBasedAttackMultiplier);
    PreferencesManager.aiFortifiedDefBasedAttackMultiplier = ParserUtil.getUInt32FromDict(parser, "aiFortifiedDefBasedAttackMultiplier", PreferencesManager.aiFortifiedDefBasedAttackMultiplier);

    PreferencesManager.maxMouvementPerRounds = ParserUtil.getInt32FromDict(parser, "maxMouvementPerRounds", PreferencesManager.maxMouvementPerRounds);
    PreferencesManager.pvAmountWinBattle = ParserUtil.getInt32FromDict(parser, "pvAmountWinBattle", PreferencesManager.pvAmountWinBattle);
    PreferencesManager.pvAmountLoseBattle = ParserUtil.getInt32FromDict(parser, "pvAmountLoseBattle", PreferencesManager.pvAmountLoseBattle);

    PreferencesManager.defenseModifierPlain = ParserUtil.getInt32FromDict(parser, "defenseModifierPlain", PreferencesManager.defenseModifierPlain);
    PreferencesManager.defenseModifierForest = ParserUtil.getInt32FromDict(parser, "defenseModifierForest", PreferencesManager.defenseModifierForest);
    PreferencesManager.defenseModifierMountain = ParserUtil.getInt32FromDict(parser, "defenseModifierMountain", PreferencesManager.defenseModifierMountain);
    PreferencesManager.defenseModifierDesert = ParserUtil.getInt32FromDict(parser, "defenseModifierDesert", PreferencesManager.defenseModifierDesert);
    PreferencesManager.defenseModifierJungle = ParserUtil.getInt32FromDict(parser, "defenseModifierJungle", PreferencesManager.defenseModifierJungle);
    PreferencesManager.fortifiedShotsMultiplier = ParserUtil.getUInt32FromDict(parser, "fortifiedShotsMultiplier", PreferencesManager.fortifiedShotsMultiplier);
    PreferencesManager.supplyCenterShotsMultiplier = ParserUtil.getUInt32FromDict(parser, "supplyCenterShotsMultiplier", PreferencesManager.supplyCenterShotsMultiplier);
 

    return true;
  }

  /// <summary>
  /// Unlike fromDictionary, this takes the root dictionary and looks inside its "scenario" entry.
  /// It fills only description. It returns false when the root is null, lacks that key, or holds
  /// something other than a Dictionary&lt;string, object&gt; there.
  /// </summary>
  public bool stringsFromDictionary(Dictionary<string, object> parser)
  {

    if (parser == null)
      return false;
    if (!parser.ContainsKey("scenario"))
      return false;
    parser = parser["scenario"] as Dictionary<string, object>;
    if (parser == null)
      return false;

    description = ParserUtil.getStringFromDict(parser, "description", description);
    return true;
  }


  /// <summary>
  /// One-line summary for logging, prefixed by infos. year is worked out through turn2Year at the
  /// moment of the call.
  /// </summary>
  public virtual string log(string infos = "")
  {
    StringBuilder sb = new StringBuilder();

    sb.Append(infos + "[Scenario] Name : " + this.name + " Description : " + this.description + " NbPlayers : " + this.nbPlayers +
      " Year : " + this.year + " Season : " + this.season.ToString() + " Background Map : " + this.backgroundMap);
    return sb.ToString();
  }

}
