/*
 * Owns the array of Nation objects and a per-nation initial region count, and routes lookups,
 * pairwise relation changes and serialisation through them. Nations are found by linear scans over
 * the array, and addNation rebuilds that array on every append. The relation setters look up both
 * nations and write the relation into each side, so a pair stays symmetric. fromDictionary merges
 * data into nations already present by id and appends new ones, and stringsFromDictionary then
 * lets each nation pick its own strings out of an id-keyed dictionary.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Node class representing the nation list
/// </summary>
public class NationList
{
    #region variables

	Nation[] pNations;

    /// <summary>
    /// Created lazily on the first set or on load, so readers treat a null map as every count being
    /// 0.
    /// </summary>
    protected Dictionary<NationId, uint> pInitialNationRegionCount;

    #endregion

    public NationList(uint nbNations)
    {
        initWithNbNations(nbNations);
    }

    #region LISTS

    public Nation[] list { get { return pNations; } }

    public int count { get { return pNations == null ? 0 : pNations.Length; } }

    /// <summary>
    /// Major and minor are not complementary. A non-minor nation whose flag type fails the isMajor
    /// check appears in neither list.
    /// </summary>
    public Nation[] listMajor
    {
        get
        {
            if(pNations == null) return null;

            var ret = new List<Nation>();
            int length = pNations.Length;
            for(int i=0; i<length; i++)
            {
                if(pNations[i].isMajor) ret.Add(pNations[i]);
            }

            return ret.ToArray();
        }
    }

    public Nation[] listMinor
    {
        get
        {
            if(pNations == null) return null;
            
            var ret = new List<Nation>();
            int length = pNations.Length;
            for(int i=0; i<length; i++)
            {
                if(pNations[i].isMinor) ret.Add(pNations[i]);
            }
            
            return ret.ToArray();
        }
    }

	#endregion

    #region Initialization

    public void initWithNbNations(uint nationCount)
    {
        // Any previous nations are discarded first. The new ones get ids 0 to nationCount-1, so
        // initWithNbNations(3) yields ids 0, 1 and 2, all minor with placeholder names.
        clearNationList();

        Nation n = null;
        for(uint i=0; i<nationCount; i++)
        {
            n = new Nation((NationId)i);
            addNation(n);
        }
    }

    public uint initialNationRegionCountForNation(NationId nation)
    {
        if(pInitialNationRegionCount == null || pInitialNationRegionCount.ContainsKey(nation) == false)
        {
            return 0;
        }

        // Returns 0 both for an id that was never set and when the map does not exist yet.
        return pInitialNationRegionCount[nation];
    }

    public void setInitialNationRegionCountForNation(NationId nation, uint count)
    {
        if(pInitialNationRegionCount == null)
        {
            pInitialNationRegionCount = new Dictionary<NationId, uint>();
        }

        pInitialNationRegionCount[nation] = count;
    }

    public void addNation(Nation nation)
	{
		if(nation == null) return;
		
		List<Nation> countries = null;
		if(pNations == null)
		{
			countries = new List<Nation>();
		}
		else
		{
			// The array is copied, extended and replaced, so each append costs a full copy and a
			// previously fetched list array keeps its old contents. Duplicate ids are not checked.
			countries = new List<Nation>(pNations);
		}
		
		countries.Add(nation);
		
		pNations = countries.ToArray();
		
		countries = null;
	}
	
	public void clearNationList()
	{
		// Leaves an empty array rather than null, so count returns 0 and the list getters return
		// empty arrays.
		pNations = new Nation[0];
	}

    #endregion

    #region Relations management

    public Nation nationWithId(NationId nationId)
	{
		if(pNations == null) return null;
		
		var index = pNations.Length;
		// The loop does not stop at the first match, so if several nations share an id the last
		// one is returned. Returning index unchanged from the array length means not found.
		for(int i=0; i<index; i++)
		{
			if(pNations[i].id.Equals(nationId)) index = i;
		}
		
		return index == pNations.Length ? null : pNations[index];
	}

	public NationRelationType nationsRelation(Nation nationA, Nation nationB)
	{
		// Reads only nationA's side of the relation, with the self and default fallbacks of
		// relationTypeWithNation.
		return nationA.relationTypeWithNation(nationB.id);
	}

	public void setRelation(NationId nationIDA, NationId nationIDB, NationRelationType relation, int turn)
	{
		Nation nationA = nationWithId(nationIDA);
		Nation nationB = nationWithId(nationIDB);

		// Nothing is written when either id is unknown.
		if(nationA == null || nationB == null) return;
		
		// Relations involving a minor nation are never stored, so queries on such pairs fall back
		// to their defaults.
		if(nationA.isMinor || nationB.isMinor)
		{
			nationB = null;
			nationA = null;
			return;
		}

		NationRelation rel = new NationRelation(relation, turn);

		// The same relation value is written into both nations, keeping A's view of B and B's view
		// of A identical.
		if(nationA != null) nationA.setRelationWithNation(nationIDB, rel);
		if(nationB != null) nationB.setRelationWithNation(nationIDA, rel);
	}

	public void setRelation(NationId nationIDA, NationId nationIDB, NationRelation relation)
	{
		Nation nationA = nationWithId(nationIDA);
		Nation nationB = nationWithId(nationIDB);

		if(nationA == null || nationB == null) return;

		if(nationA.isMinor || nationB.isMinor)
		{
			nationB = null;
			nationA = null;
			return;
		}

		// The caller's relation value is stored on both sides unchanged.
		if(nationA != null) nationA.setRelationWithNation(nationIDB, relation);
		if(nationB != null) nationB.setRelationWithNation(nationIDA, relation);
	}

    public NationRelation nationRelation(NationId nationA, NationId nationB)
    {
        if(nationA.valid())
        {
            // Resolves nationA through toNation and returns that nation's view of nationB. An
            // invalid nationA yields Undefined with turn 0.
            return nationA.toNation().relationWithNation(nationB);
        }

        return new NationRelation(NationRelationType.Undefined, 0);
    }

	public NationId[] relationForType(Nation nation, NationRelationType relation)
	{
		if(nation == null) return null;
		
		List<NationId> arr = null;
		
		var nationsCount = count;
		// Every nation in the list is tested, including the given nation itself, whose relation is
		// Self. Nations without an explicit entry match when the preference default equals the
		// requested type.
		for(int i=0; i<nationsCount; i++)
		{
			if(nation.relationTypeWithNation(pNations[i].id) == relation)
			{
				if(arr == null) arr = new List<NationId>();
				
				arr.Add(pNations[i].id);
			}
		}
		
		// Returns null instead of an empty array when no nation matches.
		return arr == null ? null : arr.ToArray();
	}

    #endregion

    #region GETTERS

    public Nation nationAtIndex(int index)
    {
        if(pNations == null || index >= pNations.Length || index < 0) return null;
        
        return pNations[index];
    }

    public int indexForNation(NationId id)
    {
        // Returns -1 for a null or invalid id as well as for an id not in the list. Null slots are
        // skipped, and unlike nationWithId the first match wins.
        if(pNations == null || id == null || id.valid() == false) return -1;
        
        int count = pNations.Length;
        for(int i=0; i<count; i++)
        {
            if(pNations[i] != null && pNations[i].id == id) return i;
        }
        
        return -1;
    }

    /// <summary>
    /// Returns the nation from of a given id shifted a the number if its index.
    /// </summary>
    /// <param name="nationId">Nation identifier.</param>
    /// <example>If 'nationId' is the last element of the list, it returns tje first nation.</example>
    public Nation shiftNationFrom(NationId nationId)
    {
        int index = 0;
        int count = pNations.Length;

        while(index < count && pNations[index].id != nationId) index++;

        // Returns the nation after the given one and wraps to the start. With 3 nations and the id
        // at index 2, ++index becomes 3 and 3 % 3 gives index 0. An id not in the list returns
        // null.
        return index == count ? null : pNations[++index % count];
    }

    public string[] nationsName()
    {
        if(pNations == null) return null;
        
        List<string> names = new List<string>();
        
        int length = pNations.Length;
        
        for(int i=0; i<length; i++)
        {
            // The names follow list order, so index i here matches nationAtIndex(i).
            names.Add(pNations[i].nameM);
        }
        
        return names.ToArray();
    }

    public string[] nationsAlias()
    {
        if(pNations == null) return null;
        
        List<string> aliasList = new List<string>();
        
        int length = pNations.Length;
        
        for(int i=0; i<length; i++)
        {
            aliasList.Add(pNations[i].alias);
        }
        
        return aliasList.ToArray();
    }

    public Nation nationsWithAlias(string alias)
    {
        if(pNations == null) return null;
        
        var index = pNations.Length;
        for(int i=0; i<index; i++)
        {
            // As in nationWithId, the scan runs to the end, so the last nation with a matching
            // alias is returned.
            if(pNations[i].alias.Equals(alias)) index = i;
        }
        
        return index == pNations.Length ? null : pNations[index];
    }

    public Nation[] nationSortedByHigherScore()
    {
        if(pNations == null) return null;

        var arr = new Nation[pNations.Length];
        // Sorting a copy keeps the list's own order intact. Array.Sort is not stable, so nations
        // with equal scores may come out in any order.
        pNations.CopyTo(arr, 0);
        Array.Sort(arr,
        	delegate(Nation p1, Nation p2)
            {
                return p2.pvScore.CompareTo(p1.pvScore);
            }
            );

        return arr;
    }

    #endregion

    #region EVENTS

    /// <summary>
    /// Resets all nations
    /// </summary>
    public void reset()
    {
        clearNationList();
    }

    /// <summary>
    /// Called at the end of each turn to update nation states.
    /// </summary>
    public void turnEndedEvent() { }

    /// <summary>
    /// Called when a new year = 4 turns.
    /// </summary>
    public void newYearEvent() { }

    public void onSeasonChanged() { }

    public void regionSelectedChangedEvent() { }
    
    public void gameStartedEvent() { }

    public void gameEndedEvent() { }

	public void onChangeLocalization(SystemLanguage locale)
	{

	}

    #endregion

    #region PARSER

    /// <summary>
    /// Convert this instance to dictionary.
    /// </summary>
    /// <returns>The dictionary.</returns>
    public Dictionary<string, object> toDictionary()
    {
        Dictionary<string, object> ret = new Dictionary<string, object>();

        List<object> data_o = new List<object>();
        
        int nCount = pNations.Length;
        for(int i=0; i<nCount; i++)
        {
            // Each nation serialises its game data only. Localised names go through
            // stringsToDictionary.
            data_o.Add(pNations[i].toDictionary());
        }
        
        ret["nations"] = data_o;

        if(pInitialNationRegionCount != null)
        {
            var regions = new Dictionary<string, object>(pInitialNationRegionCount.Count);
            foreach(var item in pInitialNationRegionCount)
            {
                // Counts are keyed by the id's string form, which fromDictionary turns back into
                // an id with NationId.parse.
                regions[item.Key.ToString()] = item.Value;
            }

            ret["initialRegionCount"] = regions;
        }

        data_o = null;
        
        return ret;
    }
    
    /// <summary>
    /// Convert this instance locales to dictionary.
    /// </summary>
    /// <returns>A dictionary.</returns>
    public Dictionary<string, object> stringsToDictionary()
    {
        Dictionary<string, object> ret = new Dictionary<string, object>();
        
        // Keyed by nation id, the form that stringsFromDictionary and the locale files use.
        Dictionary<string, object> data_o = new Dictionary<string, object>();
        
        int nCount = pNations.Length;
        for(int i=0; i<nCount; i++)
        {
            // Merges each nation's single id-keyed entry into one dictionary. If two nations had
            // the same id string, the later one would overwrite the earlier.
            foreach(KeyValuePair<string, object> entry in pNations[i].stringsToDictionary())
                data_o[entry.Key] = entry.Value;
        }
        
        ret["nations"] = data_o;
        
        data_o = null;
        return ret;
    }

    /// <summary>
    /// Initialize this instance with the specified dictionary.
    /// </summary>
    /// <param name="dictionary">Dictionary.</param>
	public bool fromDictionary(Dictionary<string, object> parser)
	{
		if(parser == null) return false;

		List<object> arr = null;
		Dictionary<string, object> dic = null;
        
		if(parser.ContainsKey("nations"))
		{
			arr = parser["nations"] as List<object>;
		}
		else
		{
			return false;
		}

        if(parser.ContainsKey("initialRegionCount"))
        {
            dic = parser["initialRegionCount"] as Dictionary<string, object>;
            if(dic != null)
            {
                // A present initialRegionCount block replaces the whole map.
                pInitialNationRegionCount = new Dictionary<NationId, uint>(dic.Count);
                var id = (NationId)TallenorId.noID;
                foreach(var kvp in dic)
                {
                    id = NationId.parse(kvp.Key);
                    // Keys that do not parse to a valid id are skipped.
                    if(id.valid() == false) continue;
                    
                    try
                    {
                        pInitialNationRegionCount[id] = Convert.ToUInt32(kvp.Value);
                    }
                    catch
                    {
                        // A value that cannot be converted to uint is stored as 1, not skipped.
                        pInitialNationRegionCount[id] = 1;
                    }
                }
            }
        }

		Nation nation = null;
        var nid = (NationId)TallenorId.noID;
		foreach(var obj in arr)
		{
			dic = obj as Dictionary<string, object>;
			nid = dic.getNationIdFromDict("id", (NationId)TallenorId.noID);
			
			// An id already in the list is updated in place, so loading several sources in turn
			// layers their data onto the same nations.
			nation = nationWithId(nid);
			if(nation == null)
			{
				// Unknown ids get a new nation that is filled before being appended. The bool
				// returned by Nation.fromDictionary is ignored here and below.
				nation = new Nation(nid);

                nation.fromDictionary(dic);

                addNation(nation);
			}
			else
			{
                nation.fromDictionary(dic);
			}
		}

		nation = null;
		arr = null;
		
		return true;
	}

    /// <summary>
    /// Initialize this instance locales with the specified dictionary.
    /// </summary>
    /// <param name="dictionary">Dictionary.</param>
    public bool stringsFromDictionary(Dictionary<string, object> parser)
    {
        if(parser == null || pNations == null) return false;
        
        if(parser.ContainsKey("nations"))
        {
            // The nations entry is expected to be a dictionary keyed by nation id, as
            // stringsToDictionary writes it. When it is not, parser becomes null and every nation
            // returns false.
            parser = parser["nations"] as Dictionary<string, object>;
        }
        else
        {
            return false;
        }
        
        var count = pNations.Length;
        
        for(int i=0; i<count; i++)
        {
            // Every nation searches the same id-keyed dictionary for its own entry. Nations
            // without an entry keep their current strings, and the method still returns true.
            nationAtIndex(i).stringsFromDictionary(parser);
        }

        return true;
    }

    #endregion

    #region DEBUG

    public string log(string infos = "")
    {
        var sb = new StringBuilder();

        return sb.ToString();
    }

    #endregion
}
