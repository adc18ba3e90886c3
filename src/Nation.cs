/*
 * Holds one nation's names, treasury, AI settings, bonuses, army and navy unit properties,
 * preferred theaters and relations with other nations, and converts all of this to and from plain
 * dictionaries. The AI profiles and predilection theaters are kept as arrays, and every change
 * builds a fresh array, so an array a caller fetched earlier does not see later edits. Relations
 * sit in a private dictionary keyed by the other nation's id, and the query methods return a
 * fallback answer when an id has no entry. toDictionary/fromDictionary carry game data, while
 * stringsToDictionary/stringsFromDictionary carry the localised names under a key built from the
 * id, so the two can be loaded separately.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Node class representing a nation
/// </summary>
public class Nation
{
    #region variables

    /// <summary>
    /// Name in Masculine
    /// </summary>
    public string nameM { get; set; }

    /// <summary>
    /// Name in feminine
    /// </summary>
    public string nameF { get; set; }

    /// <summary>
    /// Name of the adjectif in masculine
    /// </summary>
    public string nameAdjM { get; set; }

    /// <summary>
    /// Name of the adjectif in feminine
    /// </summary>
    public string nameAdjF { get; set; }

    /// <summary>
    /// The tag of the country
    /// </summary>
    public string tag { get; set; }

    /// <summary>
    /// The description of the nation
    /// </summary>
    public string description { get;  set; }

    /// <summary>
    /// The sound of the nation
    /// </summary>
    public string sound { get; set; }

    /// <summary>
    /// Alias of the nation
    /// </summary>
    /// <value>The alias.</value>
    public string alias { get; set; }

	/// <summary>
	/// The unique id of thenation
	/// </summary>
    public NationId id { get; protected set;}

    /// <summary>
    /// The flag texture
    /// </summary>
    public NationFlagType flagType { get; protected set; }

    /// <summary>
    /// The treasury value.
    /// </summary>
    protected ulong pTreasury;

	/// <summary>
	/// The graphic color.
	/// </summary>
    protected Color pGraphic;

	/// <summary>
	/// Gets the graphic.
	/// </summary>
	/// <value>The graphic.</value>
	public Color graphic
	{
		get
		{
			// A minor nation always reports the shared ground region colour, whatever was stored.
			// Because toDictionary serialises through this getter, a minor nation is saved with
			// that colour instead of pGraphic.
			return isMinor ? PreferencesManager.groundRegionColor : pGraphic;
		}
		set
		{
			pGraphic = value;
		}
	}

    /// <summary>
    /// Is minor or not
    /// </summary>
    public bool isMinor { get; set; }

    public bool isRandom { get; protected set; }
    public int pvScore { get; set;}
    public int initialRegionCount { get; protected set;}
    public int initialSupplyCenterCount { get; protected set;}

    public string[] predilectionTheaters { get; protected set; }

    /// <summary>
    /// Holds only relations that were set explicitly. Ids with no entry get a per-method fallback:
    /// false from the isXxxWithNation checks, the preference default from relationTypeWithNation,
    /// and Undefined with turn 0 from relationWithNation.
    /// </summary>
    private Dictionary<NationId, NationRelation> pRelations;

    public uint aiGarrison { get; set;}

    public uint aiUnitFactor { get; set;}

    public string introMainImage { get; protected set; }

    public string introDescription { get; protected set; }

    /// <summary>
    /// Gets or sets the treasury.
    /// </summary>
    /// <value>The treasury.</value>
    public ulong treasury
    {
        get
        {
            return pTreasury;
        }
        set
        {
            if(value > ulong.MaxValue)
            {
                pTreasury = ulong.MaxValue;
            }
            else if(value < 0)
            {
                pTreasury = 0;
            }
            else
            {
                pTreasury = value;
            }
        }
    }

    #endregion

    #region Constructors

    public Nation(NationId id)
    {
        this.id = id;
        // Placeholder names built from the id, for example "Nation3", until stringsFromDictionary
        // fills in localised ones.
        nameM = "Nation" + id;
        nameF = "Nation" + id;
        nameAdjF = "Nation" + id;
        nameAdjM = "Nation" + id;
        tag = string.Empty;
        description = string.Empty;
        introDescription = string.Empty;
        introMainImage = string.Empty;
        isRandom = false;
        // New nations start as minor, so graphic returns the ground colour and setRelation in
        // NationList ignores them until isMinor is cleared or loaded as false.
        isMinor = true;

        pvScore = 0;
        pTreasury = 0;

        // army and navy are not assigned here and keep their default value until fromDictionary or
        // setCostForUnitType sets them.
        pRelations = new Dictionary<NationId, NationRelation>();
        bonuses = new BonusList();
        aiProfils = null;
        predilectionTheaters = null;
        aiGarrison = 10;
        aiUnitFactor = 1;
    }

    #endregion

    #region AI profils

    /// <summary>
    /// Gets the AIprofil.
    /// </summary>
    /// <value>The AIprofil.</value>
    public string[] aiProfils { get; protected set; }

    /// <summary>
    /// Adds the AI profil.
    /// </summary>
    /// <param name="profilName">Profil name.</param>
    public void addAIProfil(string profilName)
    {
        if(string.IsNullOrEmpty(profilName) == true)
        {
            return;
        }
        
        // The array is copied into a list, extended and turned back into a new array, so a caller
        // holding the previous array does not see the change. Duplicate names are not filtered.
        List<string> profils = null;
        if(aiProfils == null)
        {
            profils = new List<string>();
        }
        else
        {
            profils = new List<string>(aiProfils);
        }
        
        profils.Add(profilName);
        aiProfils = profils.ToArray();
    }

    /// <summary>
    /// Adds the AI profil.
    /// </summary>
    /// <param name="profilNames">Profil names.</param>
    public void addAIProfil(string[] profilNames)
    {
        if(profilNames == null)
        {
            return;
        }
        
        List<string> profils = null;
        if(aiProfils == null)
        {
            profils = new List<string>();
        }
        else
        {
            profils = new List<string>(aiProfils);
        }
        
        // Entries are appended exactly as given, including null or empty strings, unlike the
        // single-name overload, which skips those.
        profils.AddRange(profilNames);
        aiProfils = profils.ToArray();
    }

    /// <summary>
    /// Removes the AI profil.
    /// </summary>
    /// <param name="profilName">Profil name.</param>
    public void removeAIProfil(string profilName)
    {
        if(string.IsNullOrEmpty(profilName) == true || aiProfils == null)
        {
            return;
        }
        
        List<string> profils = new List<string>(aiProfils);
        // List.Remove drops only the first matching entry, so a name added twice must be removed
        // twice.
        profils.Remove(profilName);
        
        aiProfils = profils.ToArray();
    }

    #endregion

    #region Bonus management

    /// <summary>
    /// Gets the bonuses.
    /// </summary>
    /// <value>The bonuses.</value>
    public BonusList bonuses { get; protected set; }

    /// <summary>
    /// Add the bonus.
    /// </summary>
    /// <param name="bonus">Bonus to add.</param>
    public void addBonus(Bonus bonus)
    {
        if(bonuses == null)
        {
            // Recreates the list lazily in case it was null, so the add below always has a target.
            bonuses = new BonusList();
        }

        bonuses.addBonus(bonus);
    }

    /// <summary>
    /// Removes the bonus for type.
    /// </summary>
    /// <param name="bonus">Bonus to remove.</param>
    public void removeBonus(Bonus bonus)
    {
        bonuses.removeBonus(bonus);
    }

    /// <summary>
    /// Clears the bonus list.
    /// </summary>
    public void clearBonus()
    {
        // Replaces the list instead of emptying it, so a BonusList reference taken earlier keeps
        // its old entries.
        bonuses = new BonusList();
    }

    #endregion

	#region Relations Management

	public void setRelationWithNation(NationId nationId, NationRelation relation)
	{
		// Null or invalid ids are ignored silently. An existing entry for the id is overwritten,
		// so only the latest relation and turn are kept.
		if(nationId == null || nationId.valid() == false) return;

		if(pRelations.ContainsKey(nationId))
		{
			pRelations[nationId] = relation;
		}
		else
		{
			pRelations.Add(nationId, relation);
		}
	}

	public void setRelationWithNation(NationId nationId, NationRelationType relation, int turn)
	{
		var rel = new NationRelation(relation, turn);
		setRelationWithNation(nationId, rel);
	}

	public bool isInWarWithNation(NationId nationId)
	{
		// Only an explicit Enemy entry counts here. The preference default that
		// relationTypeWithNation falls back to is not consulted, so an id without an entry is
		// never reported as at war.
		if(!pRelations.ContainsKey(nationId)) return false;
		return pRelations[nationId].type == NationRelationType.Enemy;
	}

	public bool isAlliedWithNation(NationId nationId)
	{
		if(!pRelations.ContainsKey(nationId)) return false;
		return pRelations[nationId].type == NationRelationType.Allied;
	}

	public bool isNeutralWithNation(NationId nationId)
	{
		if(!pRelations.ContainsKey(nationId)) return false;
		return pRelations[nationId].type == NationRelationType.Neutral;
	}

	public NationRelationType relationTypeWithNation(NationId nationId)
	{
		// auto relation with self
		if(id == nationId) return NationRelationType.Self;

		// A nation compared with itself yields Self before the dictionary is consulted, and any
		// other id without an entry gets the default relation from PreferencesManager.
		if(!pRelations.ContainsKey(nationId))
		{
			return PreferencesManager.defaultNationRelation;
		}

		return pRelations[nationId].type;
	}

	public NationRelation relationWithNation(NationId nationId)
	{
        // auto relation with self
        if(id == nationId || !pRelations.ContainsKey(nationId))
        {
            return new NationRelation(NationRelationType.Undefined, 0);
        }

		return pRelations[nationId];
	}

    public int relationTurnWithNation(NationId nationId)
    {
        // Both the self case and the missing case return turn 0, so 0 cannot tell "no relation"
        // apart from a relation set on turn 0.
        if(id == nationId) return 0;

        if(!pRelations.ContainsKey(nationId))
        {
            return 0;
        }

        return pRelations[nationId].turn;
    }

	public NationId[] nationsInRelationWith(NationRelationType type)
	{
		var nationIds = new List<NationId>();

		// Scans only explicit entries, so nations that fall back to the default relation are never
		// listed, and the result follows dictionary order.
		foreach(var item in pRelations)
		{
			if(item.Value.type == type) nationIds.Add(item.Key);
		}

		return nationIds.ToArray();
	}

	public void clearRelations()
	{
		// Replaces the dictionary instead of clearing it, so after this every query uses its
		// fallback until new relations are set.
		pRelations = new Dictionary<NationId, NationRelation>();
	}

	#endregion

	#region Unit cost management

	/// <summary>
	/// Computes the cost for unit type.
	/// </summary>
	/// <returns>The cost for unit type.</returns>
	/// <param name="type">Type.</param>
    /// <param name="lifePointsCount">Life points count.</param>
    public uint costForUnitType(UnitType uniType, uint lifePointsCount = 1)
	{
		uint unitCost = 0;

		if(uniType == UnitType.Army)
		{
			// The life point count is scaled by a per-life-point unit factor from preferences, and
			// the cost below is multiplied by it.
			uint multiplier = lifePointsCount * PreferencesManager.armyUnitPerLifePoints;
			// The stored cost is a double and is truncated by the uint cast before the ArmyCost
			// bonus is added. For example, with cost 60.9, a bonus of 0, lifePointsCount 2 and a
			// factor of 10, the result is 20 * 60 = 1200. Unit types other than Army and Navy fall
			// through and cost 0.
			unitCost = multiplier * ((uint)army.cost + (uint)bonuses.addBonusValues(BonusType.ArmyCost, true));
		}
		else if(uniType == UnitType.Navy)
		{
			uint multiplier = lifePointsCount * PreferencesManager.navyUnitPerLifePoints;
			unitCost = multiplier * ((uint)navy.cost + (uint)bonuses.addBonusValues(BonusType.NavyCost, true));
		}

		return unitCost;
	}

	/// <summary>
	/// Sets the cost for unit type.
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="newCost">New cost.</param>
	public void setCostForUnitType(UnitType uniType, double newCost)
	{
		// Only Army and Navy carry properties, so any other type leaves both unchanged.
		if(uniType != UnitType.Army && uniType != UnitType.Navy) return;

		var props = uniType == UnitType.Army ? army : navy;
		// A new NationUnitProperties is built from the current factors, moral and initial count
		// with only the cost replaced, then assigned back to the matching property.
		var unitProperties = new NationUnitProperties(
			props.offensiveFactor,
			props.defensiveFactor,
			props.moral,
			newCost,
			props.initialCount);
		
		if(uniType == UnitType.Army)
		{
			army = unitProperties;
		}
		else
		{
			navy = unitProperties;
		}
	}

	#endregion

	#region NationUnitProperties

	public NationUnitProperties propertiesForUnitType(UnitType type)
	{
		// Returns default(NationUnitProperties) for any unit type other than Army and Navy.
		if(type == UnitType.Army) return army;
		if(type == UnitType.Navy) return navy;

		return default(NationUnitProperties);
	}

	public NationUnitProperties unitProperties(UnitType type)
	{
		if(type == UnitType.Army) return army;
		if(type == UnitType.Navy) return navy;
		
		return default(NationUnitProperties);
	}

	public NationUnitProperties army{ get; set;}
	public NationUnitProperties navy{ get; set;}

	#endregion

	/// <summary>
	/// A nation is major only when it is not minor and its flag type comes before Flag_Ra in the
	/// enum order. A non-minor nation with a later flag type is therefore neither major nor minor.
	/// </summary>
	public bool isMajor	{ get { return !isMinor && flagType < NationFlagType.Flag_Ra; } }

	public bool isPredilectionTheater(string theater)
	{
		if(predilectionTheaters == null) return false;
		
		// Theaters are compared with exact string equality.
		var thearr = new List<string>(predilectionTheaters);
		return thearr.Contains(theater);
	}

	public int predilectionTheatersCount { get { return predilectionTheaters == null ? 0 : predilectionTheaters.Length; } }
	
	public string predilectionTheaterAtIndex(int index)
	{
		// An out-of-range index or an empty list returns an empty string, never throws.
		if(predilectionTheaters == null || index < 0 || index > predilectionTheaters.Length -1)
		{
			return string.Empty;
		}
		
		return predilectionTheaters[index];
	}
	
	public void addPredilectionTheater(string theater)
	{
		List<string> thearr = null;
		
		if(predilectionTheaters == null)
		{
			thearr = new List<string>();
		}
		else
		{
			thearr = new List<string>(predilectionTheaters);
		}
		
		// Adding a theater that is already present leaves the array untouched and allocates no new
		// one.
		if(thearr.Contains(theater)) return;
		
		thearr.Add(theater);
		
		predilectionTheaters = thearr.ToArray();
	}
	
	public void addPredilectionTheaters(string[] theaters)
	{
		List<string> thearr = null;
		
		if(predilectionTheaters == null)
		{
			thearr = new List<string>();
		}
		else
		{
			thearr = new List<string>(predilectionTheaters);
		}
		
		// Duplicates are skipped against both the existing theaters and earlier items of the same
		// input, so passing {"A","A","B"} to an empty list gives {"A","B"}. A null input array
		// throws at theaters.Length.
		int length = theaters.Length;
		for(int i=0; i<length; i++)
		{
			if(thearr.Contains(theaters[i])) continue;
			
			thearr.Add(theaters[i]);
		}
		
		predilectionTheaters = thearr.ToArray();
	}
	
	public void removePredilectionTheater(string theater)
	{
		if(predilectionTheaters == null) return;
		
		var thearr = new List<string>(predilectionTheaters);
		var hasRemoved = thearr.Remove(theater);
		
		// The array is rebuilt only when something was removed, so removing an absent theater
		// keeps the same array instance.
		if(hasRemoved) predilectionTheaters = thearr.ToArray();
	}
	
	public void removePredilectionTheaters(string[] theaters)
	{
		if(predilectionTheaters == null) return;
		
		var thearr = new List<string>(predilectionTheaters);
		
		int length = theaters.Length;
		for(int i=0; i<length; i++)
		{
			// Each name removes only its first occurrence. The array is rebuilt whether or not
			// anything matched.
			thearr.Remove(theaters[i]);
		}
		
		predilectionTheaters = thearr.ToArray();
	}
	
	public void setPredilectionTheaters(string[] theaters)
	{
		// Cleared first so addPredilectionTheaters starts from an empty list and also
		// de-duplicates the new set.
		predilectionTheaters = null;
		
		addPredilectionTheaters(theaters);
	}

	#region PARSER
	
	/// <summary>
	/// Convert this instance to dictionary.
	/// </summary>
	/// <returns>A dictionary.</returns>
	public Dictionary<string, object> toDictionary()
	{
		// The local army and navy dictionaries shadow the properties, so this.army and this.navy
		// are used to read the unit data.
		Dictionary<string, object> army = new Dictionary<string, object>();
		army["offensiveFactor"] = this.army.offensiveFactor;
		army["defensiveFactor"] = this.army.defensiveFactor;
		army["cost"] = this.army.cost;
		army["moral"] = this.army.moral;
		army["initialCount"] = this.army.initialCount;
		
		Dictionary<string, object> navy = new Dictionary<string, object>();
		navy["offensiveFactor"] = this.navy.offensiveFactor;
		navy["defensiveFactor"] = this.navy.defensiveFactor;
		navy["cost"] = this.navy.cost;
		navy["moral"] = this.navy.moral;
		navy["initialCount"] = this.navy.initialCount;
		
		Dictionary<string, object> ret = new Dictionary<string, object>();
		ret["id"] = id.value;
        ret["alias"] = alias;
        ret["minor"] = isMinor;
        ret["isRandom"] = isRandom;
        ret["graphic"] = ConvertUtil.ColorToHex(graphic);
        ret["initialRegionCount"] = initialRegionCount;
        ret["initialSupplyCenterCount"] = initialSupplyCenterCount;
        ret["army"] = army;
        ret["navy"] = navy;
		// flagType is stored as the enum value, while relation types below are stored as strings
		// through ToString.
		ret["flagType"] = flagType;
        ret["treasury"] = treasury;
		ret["pvScore"] = pvScore;
        
        // Nation Bonus
        if(bonuses != null && bonuses.count > 0)
        {
            // The bonus key is written only when the list is non-empty, and fromDictionary leaves
            // the bonuses untouched when the key is absent.
            ret["bonus"] = bonuses.toDictionary();
        }
        
		ret["introMainImage"] = introMainImage;

        // Predilection theaters
        if(predilectionTheaters != null)
        {
            // Written only when the array exists. A null array and an empty one therefore
            // serialise differently, and fromDictionary restores them as null and as an empty
            // array.
            var ptheaters = new List<object>(predilectionTheaters);
            ret["predilectionTheaters"] = ptheaters;
        }

        // Relations
        if(pRelations != null)
        {
            // Each relation becomes its own small dictionary holding the type name, the turn and
            // the other nation's id value, the shape fromDictionary reads back.
            List<object> rels = new List<object>(pRelations.Count);
            Dictionary<string, object> rel = null;

            foreach(var item in pRelations)
            {
                rel = new Dictionary<string, object>();
                rel["relationType"] = item.Value.type.ToString();
                rel["relationTurn"] = item.Value.turn;
                rel["relationNationId"] = item.Key.value;
                rels.Add(rel);
            }

            ret["relations"] = rels;
        }

        return ret;
    }

    /// <summary>
    /// Convert this instance locales to dictionary.
    /// </summary>
    /// <returns>A dictionary.</returns>
	public Dictionary<string, object> stringsToDictionary()
	{
		Dictionary<string, object> ret = new Dictionary<string, object>();
		Dictionary<string, object> name = new Dictionary<string, object>();
		
		name["nameM"] = nameM;
		name["nameF"] = nameF;
		name["nameAdjM"] = nameAdjM;
		name["nameAdjF"] = nameAdjF;
		name["tag"] = tag;
		name["description"] = description;
		name["introDescription"] = introDescription;
        // The single top-level key is id.ToString(), the same key stringsFromDictionary looks up,
        // and NationList merges these per-nation dictionaries into one.
        ret[id.ToString()] = name;

		return ret;
	}

    /// <summary>
    /// Initialize this instance with the specified dictionary.
    /// </summary>
    /// <param name="dictionary">Dictionary.</param>
    public bool fromDictionary(Dictionary<string, object> parser)
    {
        if(parser == null) return false;

		// Each field falls back to its current value when the key is absent, so a partial
		// dictionary updates only the fields it names. The exceptions are the theaters, which are
		// reset, and army and navy, which use fixed fallbacks.
		alias = parser.getStringFromDict("alias", alias);
        introMainImage = parser.getStringFromDict("introMainImage", introMainImage);
		// The fallback is the current graphic passed through the getter, so a minor nation without
		// a graphic key stores the ground colour as its own pGraphic.
		graphic = ConvertUtil.HexToColor(parser.getStringFromDict("graphic", ConvertUtil.ColorToHex(graphic)));
		isMinor = parser.getBooleanFromDict("minor", isMinor);
        isRandom = parser.getBooleanFromDict("isRandom", isRandom);
		// Written through the treasury setter, not straight into pTreasury.
		treasury = parser.getUInt64FromDict("treasury", treasury);

        // Bonus
        if(parser.ContainsKey("bonus") == true)
        {
            var parserBonuses = parser["bonus"] as Dictionary<string, object>;
            // A present bonus key replaces the whole list instead of merging into it.
            bonuses = new BonusList();
            bonuses.fromDictionary(parserBonuses);
        }

		pvScore = parser.getInt32FromDict("pvScore", pvScore);
        initialRegionCount = parser.getInt32FromDict("initialRegionCount", initialRegionCount);
        initialSupplyCenterCount = parser.getInt32FromDict("initialSupplyCenterCount", initialSupplyCenterCount);

		// The flag type is parsed from a string, with the current value's name as the fallback.
		flagType = LocalTypes.str2NationFlagType(parser.getStringFromDict("flagType", flagType.ToString()));
        
        // Relations
        if(parser.ContainsKey("relations") == true)
        {
            // Existing relations are dropped only when the relations key is present. Without the
            // key they are kept as they were.
            if(pRelations != null) pRelations.Clear();

            var barr = parser["relations"] as List<object>;
            if(barr != null)
            {
                // These variables are declared outside the loop and act as fallbacks, so a field
                // missing from one entry inherits the value read from the previous entry. For
                // example, an entry without relationNationId reuses the previous id and overwrites
                // that nation's relation.
                var relType = NationRelationType.Self;
                var relId = (NationId)TallenorId.noID;
                var relRound = 0;
                Dictionary<string, object> rel = null;

                foreach(var robj in barr)
                {
                    rel = robj as Dictionary<string, object>;

                    relType = LocalTypes.str2NationRelationType(rel.getStringFromDict("relationType", relType.ToString()));
                    relRound = rel.getInt32FromDict("relationTurn", relRound);
                    relId = rel.getNationIdFromDict("relationNationId", relId);

                    // Goes through setRelationWithNation, so entries whose id is null or invalid
                    // are skipped and a repeated id keeps the last entry.
                    setRelationWithNation(relId, new NationRelation(relType, relRound));
                }
            }
        }

		#region PREDILECTION THEATERS
		
		// The theaters are reset unconditionally, so a dictionary without the predilectionTheaters
		// key leaves the nation with none. This differs from the other fields, which keep their
		// value.
		if(predilectionTheaters != null) predilectionTheaters = null;
		
        if(parser.ContainsKey("predilectionTheaters") == true)
        {
        	var ptheaters = parser["predilectionTheaters"] as List<object>;
		
        	List<string> listThe = new List<string>(ptheaters.Count);
            foreach(var o in ptheaters)
            {
            	// Each element is stored through ToString, so non-string values become their text
            	// form.
            	listThe.Add(o.ToString());
            }
			predilectionTheaters = listThe.ToArray();
        }

		#endregion

		if(parser.ContainsKey("army"))
		{
			// When the army key is present, fields missing from it fall back to these fixed values
			// instead of the current army values. When the key is absent, army stays unchanged.
			int off = 1;
			int def = 1;
			int mor = 3;
			double cos = 60;
			uint cou = 100;
			
			var armDict = parser["army"] as Dictionary<string, object>;
			
			off = armDict.getInt32FromDict("offensiveFactor", off);
			def = armDict.getInt32FromDict("defensiveFactor", def);
			mor = armDict.getInt32FromDict("moral", mor);
			cou = armDict.getUInt32FromDict("initialCount", cou);
			cos = armDict.getDoubleFromDict("cost", cos);
			
			army = new NationUnitProperties(off, def, mor, cos, cou);
		}
		
		if(parser.ContainsKey("navy"))
		{
			// Same fixed fallbacks as for the army, applied to the navy block only when the navy
			// key is present.
			int off = 1;
			int def = 1;
			int mor = 3;
			double cos = 60;
			uint cou = 100;
			
			var navDict = parser["navy"] as Dictionary<string, object>;
			
			off = navDict.getInt32FromDict("offensiveFactor", off);
			def = navDict.getInt32FromDict("defensiveFactor", def);
			mor = navDict.getInt32FromDict("moral", mor);
			cou = navDict.getUInt32FromDict("initialCount", cou);
			cos = navDict.getDoubleFromDict("cost", cos);
			
			navy = new NationUnitProperties(off, def, mor, cos, cou);
		}
		
		return true;
    }

    /// <summary>
    /// Initialize this instance locales with the specified dictionary.
    /// </summary>
    /// <param name="dictionary">Dictionary.</param>
	public bool stringsFromDictionary(Dictionary<string, object> parser)
	{
		if(parser == null) return false;
		
		// Looks up only this nation's own id key and returns false when it is absent, leaving
		// every string unchanged. Present keys update only the names they contain.
		if(parser.ContainsKey(id.ToString()) == false) return false;
			
		var name = parser[id.ToString()] as Dictionary<string, object>;
		nameM = name.getStringFromDict("nameM", nameM);
		nameF = name.getStringFromDict("nameF", nameF);
		nameAdjM = name.getStringFromDict("nameAdjM", nameAdjM);
		nameAdjF = name.getStringFromDict("nameAdjF", nameAdjF);
		tag = name.getStringFromDict("tag", tag);
		description = name.getStringFromDict("description", description);
		introDescription = name.getStringFromDict("introDescription", introDescription);

		return true;
	}

	#endregion

	#region DEBUG

	public virtual string log(string infos = "")
	{
        var sb = new System.Text.StringBuilder();
        // Builds a one-line summary followed by one ARMY and one NAVY line, with the infos prefix
        // in front.
        sb.Append(infos + "[Nation] ID : " + id +
		          " NameM : " + nameM +
		          " Score : " + pvScore +
		          " Treasury : " + treasury +
		          " Description : " + description +
		          " Alias : " + alias +
		          "\nARMY off " + army.offensiveFactor +
		          " def " + army.defensiveFactor +
		          " moral " + army.moral +
		          " cost " + army.cost +
		          " init " + army.initialCount +
		          "\nNAVY off " + navy.offensiveFactor +
		          " def " + navy.defensiveFactor +
		          " moral " + navy.moral +
		          " cost " + navy.cost +
		          " init " + navy.initialCount);

        // Appends one line per explicit relation. Nations that only fall back to the default
        // relation are not listed.
        if(pRelations != null)
        {
            foreach(var item in pRelations)
            {
                sb.Append("\nRelation " + this.nameM + " (" + this.id + ") - Nation " + item.Key.ToString() +
                          " ==> " + item.Value.type.ToString() + " (" + item.Value.turn + ")");
            }
        }

        return sb.ToString();
	}

	#endregion
}
