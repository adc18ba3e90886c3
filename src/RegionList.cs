using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The 'Model' class for the Region value objects
/// </summary>
public class RegionList
{

	//
	// Private
	//
	private Region[] pRegions;

	// the RegionView key is the region id, add here a new view when it is registered and remove it, when unregistered
	private Dictionary<RegionId,RegionView[]> pRegionViews;

	//
	// Constructor
	//
	public RegionList() {
		pRegionViews = new Dictionary<RegionId,RegionView[]>();
	}


	private RegionId currentHighlightedSelectedId { get; set; }
	private RegionId currentSelectedId { get; set; }

	public Region currentSelected {
		get {
			if (pRegions == null)
				return null;
			
			return regionWithId(currentSelectedId);
		}
	}
	
	public Region currentHighlightedSelected
	{
		get
		{
			if (pRegions == null)
				return null;
			
			return regionWithId(currentHighlightedSelectedId);
		}
	}



	public Region[] list {
		get {
			return pRegions;
		}
	}

	//
	// Public Methods, Value Accessors
	//
	public RegionId[] listId {
		get {
			if (pRegions == null)
				return null;
			
			List<RegionId> regionIdList = new List<RegionId>(pRegions.Length);
			
			foreach (Region region in pRegions)
				regionIdList.Add(region.id);
			
			return regionIdList.ToArray();
		}
	}
	
	/// <summary>
	/// Gets the region with the given index.
	/// </summary>
	/// <returns>
	/// The <see cref="Region"/>.
	/// </returns>
	/// <param name='index'>
	/// int index
	/// </param>
	public Region regionAtIndex(int index) {
		if (pRegions == null)
			return null;
		
		if (index >= pRegions.Length)
			return null;
		
		return pRegions[index];
	}
	
	
	/// <summary>
	/// Returns the first region with the given region id.
	/// </summary>
	/// <returns>
	/// The <see cref="Region"/>.
	/// </returns>
	/// <param name='regionId'>
	/// Region identifier.
	/// </param>
	public Region regionWithId(RegionId regionId) {
		if (pRegions == null)
			return null;
		
		int count = pRegions.Length;
		int i = 0;
		
		// Stops at the first match, so when ids are duplicated the earlier region in the array
		// wins.
		while (i < count && pRegions[i].id != regionId)
			i++;
		
		return i == count ? null : pRegions[i];
	}
	
	/// <summary>
	/// Returns the next unused RegionId
	/// </summary>
	/// <returns>The free region identifier.</returns>
	public RegionId nextFreeRegionId() {
		// With no list, noID is returned rather than 1.
		if (pRegions == null)
			return (RegionId)RegionId.noID;

		uint maxValue = 0;

		int count = pRegions.Length;
		
		for (int i = 0; i < count; i++) {
			UInt32? regionId = pRegions[i].id.value;

			// Regions without an id value are ignored. Example: ids 3, 7 and one without a value
			// give 8.
			if (regionId.HasValue && regionId.Value > maxValue) {
				maxValue = pRegions[i].id.value.Value;
			}
		}

		// If the list is present but empty, maxValue stays 0 and the result is id 1.
		return RegionId.parse( (++maxValue).ToString() );
	}
	
	/// <summary>
	/// Returns the regions with anchors for the given nation.
	/// </summary>
	/// <returns>
	/// An array of <see cref="RegionId"/>.
	/// </returns>
	/// <param name='type'>
	/// Anchor type.
	/// </param>
	/// <param name='nationId'>
	/// Nation identifier.
	/// </param>
	/// <param name='anchorEnabled'>
	/// Anchor enabled state.
	/// </param>
	public RegionId[] regionsWithAnchorForNation(RegionAnchorType type, NationId nationId, bool anchorEnabled) {
		if (pRegions == null)
			return null;
		
		List<RegionId> regionIdList = new List<RegionId>();
		
		int count = pRegions.Length;
		
		for (int i = 0; i < count; i++) {
			
			if (pRegions[i].nationId == nationId && pRegions[i].isAnchorType(type, anchorEnabled)) {
				regionIdList.Add (pRegions[i].id);
			}
		}
		
		return regionIdList.ToArray ();
	}
	
	/// <summary>
	/// Returns the regions without anchors.
	/// </summary>
	/// <returns>
	/// An array of <see cref="RegionId"/>.
	/// </returns>
	/// <param name='type'>
	/// Anchor type.
	/// </param>
	public RegionId[] regionsWithoutAnchor(RegionAnchorType type) {
		if (pRegions == null)
			return null;
		
		List<RegionId> regionIdList = new List<RegionId>();
		
		int count = pRegions.Length;
		
		for (int i = 0; i < count; i++) {
			
			// A region counts as lacking the anchor only if both the enabled and the disabled
			// checks fail, so regions that pass either check are left out.
			if (!pRegions[i].isAnchorType(type, true) && !pRegions[i].isAnchorType(type, false)) {
				regionIdList.Add (pRegions[i].id);
			}
		}
		
		return regionIdList.ToArray ();
	}

	/// <summary>
	/// Returns the regions with anchors.
	/// </summary>
	/// <returns>
	/// An array of <see cref="RegionId"/>.
	/// </returns>
	/// <param name='type'>
	/// Anchor type.
	/// </param>
	/// <param name='anchorEnabled'>
	/// Anchor enabled state.
	/// </param>
	public RegionId[] regionsWithAnchor(RegionAnchorType type, bool anchorEnabled) {
		if (pRegions == null)
			return null;
		
		List<RegionId> regionIdList = new List<RegionId>();
		
		int count = pRegions.Length;
		
		for (int i = 0; i < count; i++) {
			
			if (pRegions[i].isAnchorType(type, anchorEnabled)) {
				regionIdList.Add (pRegions[i].id);
			}
		}
		
		return regionIdList.ToArray ();
	}
	
	/// <summary>
	/// Returns the regions with anchors enabled or disabled.
	/// </summary>
	/// <returns>
	/// An array of <see cref="RegionId"/>.
	/// </returns>
	/// <param name='type'>
	/// Anchor type.
	/// </param>
	public RegionId[] regionsWithAnchor(RegionAnchorType type) {
		if (pRegions == null)
			return null;
		
		List<RegionId> regionIdList = new List<RegionId>();
		
		int count = pRegions.Length;
		
		for (int i = 0; i < count; i++) {
			
			if (pRegions[i].isAnchorType(type, true) || pRegions[i].isAnchorType(type, false)) {
				regionIdList.Add (pRegions[i].id);
			}
		}
		
		return regionIdList.ToArray ();
	}
	
	
	/// <summary>
	/// Returns the first region with the given region name.
	/// </summary>
	/// <returns>
	/// The <see cref="Region"/>.
	/// </returns>
	/// <param name='name'>
	/// Region name.
	/// </param>
	/// <param name='rawName'>
	/// Raw name.
	/// </param>
	public Region regionWithName(string name, bool rawName = false) {
		if (pRegions == null)
			return null;
		
		int count = pRegions.Length;
		
		for (int i = 0; i < count; i++) {
			
			if (rawName && pRegions[i].nameRaw.Equals (name))
				return pRegions[i];
			
			if (!rawName && pRegions[i].name.Equals (name))
				return pRegions[i];
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns an array with the regions for the given type.
	/// </summary>
	/// <returns>
	/// An array of <see cref="RegionId"/>
	/// </returns>
	/// <param name='type'>
	/// Type.
	/// </param>
	public RegionId[] regionsForType(RegionType type) {
		if (pRegions == null)
			return null;
		
		int count = pRegions.Length;
		List<RegionId> regionIdList = new List<RegionId>(count);
		
		for (int i = 0; i < count; i++) {
			if (pRegions[i].type.Equals(type))
				regionIdList.Add(pRegions[i].id);
		}
		
		return regionIdList.ToArray();
	}
	
	public RegionId[] regionsForNation(NationId nationId) {
		if (pRegions == null)
			return null;
		
		List<RegionId> regionIdList = new List<RegionId>();
		
		int count = pRegions.Length;
		
		for (int i = 0; i < count; i++) {
			
			if (pRegions[i].nationId == nationId)
				regionIdList.Add(pRegions[i].id);
		}
		
		return regionIdList.ToArray();
	}
	
	public RegionId[] regionsWithoutNation(NationId nationId) {
		if (pRegions == null)
			return null;
		
		List<RegionId> regionIdList = new List<RegionId>();
		
		int count = pRegions.Length;
		
		for (int i = 0; i < count; i++) {
			
			// Regions without a valid owner are also excluded, not only those owned by nationId.
			if (pRegions[i].nationId == nationId || !pRegions[i].nationId.valid())
				continue;
			
			regionIdList.Add(pRegions[i].id);
		}
		
		return regionIdList.ToArray();
	}
	
	public RegionId[] regionsWithoutNations(NationId[] nationsId) {
		if (pRegions == null || nationsId == null)
			return null;
		
		List<RegionId> regionIdList = new List<RegionId>();
		
		int regionCount = pRegions.Length;
		int nationCount = nationsId.Length;
		
		for (int i = 0; i < regionCount; i++) {
			
			if (!pRegions[i].nationId.valid())
				continue;
			
			bool excluded = false;
			
			for (int j = 0; j < nationCount && !excluded; j++) {
				
				if (pRegions[i].nationId == nationsId[j])
					excluded = true;
			}
			
			if (!excluded)
				regionIdList.Add(pRegions[i].id);
		}
		
		return regionIdList.ToArray();
	}
	
	public RegionId[] regionsMinorNation() {
		if (pRegions == null)
			return null;
		
		// Returns null, not an empty array, when there are no minor regions, unlike the other
		// queries.
		List<RegionId> regionIdList = null;
		
		int count = pRegions.Length;
		
		for (int i = 0; i < count; i++) {
			
			if (pRegions[i].nationId.valid() && pRegions[i].nationId.toNation ().isMinor) {
				if (regionIdList == null)
					regionIdList = new List<RegionId>();
				
				regionIdList.Add(pRegions[i].id);
			}
		}
		
		return regionIdList == null ? null : regionIdList.ToArray();
	}
	
	/// <summary>
	/// Returns an array of all Theater names.
	/// </summary>
	/// <returns>
	/// An array of strings with the Theater names.
	/// </returns>
	public string[] listTheaters() {
		if (pRegions == null)
			return null;
		
		List<string> theaterList = new List<string>();
		
		int count = pRegions.Length;
		
		for (int i = 0; i < count; i++) {
			
			if (theaterList.Contains(pRegions[i].theater))
				continue;
			
			theaterList.Add(pRegions[i].theater);
		}
		
		return theaterList.ToArray();
	}
	
	/// <summary>
	/// Returns an array of all Theater names that are conquerable (with playable regions).
	/// </summary>
	/// <returns>
	/// An array of strings with the Theater names.
	/// </returns>
	public string[] listConquerableTheaters() {
		if (pRegions == null)
			return null;

		List<string> theaterList = new List<string>();

		int count = pRegions.Length;

		for (int i = 0; i < count; i++) {

			if (!pRegions[i].playable || pRegions[i].type != RegionType.Ground)
				continue;
			
			if (theaterList.Contains(pRegions[i].theater))
				continue;

			theaterList.Add(pRegions[i].theater);
		}

		return theaterList.ToArray();
	}
	
	/// <summary>
	/// Returns an array with all regions inside the given Theater name.
	/// </summary>
	/// <returns>
	/// An array of RegionId objects
	/// </returns>
	/// <param name='theater'>
	/// Theater name.
	/// </param>
	public RegionId[] regionsForTheater(string theater) {
		if (theater.Equals (string.Empty) || pRegions == null)
			return null;
		
		int count = pRegions.Length;
		List<RegionId> regionIdList = new List<RegionId>();
		
		for (int i = 0; i < count; i++) {
			
			if (pRegions[i].theater.Equals(theater))
				regionIdList.Add (pRegions[i].id);
		}
		
		return regionIdList.ToArray();
	}


	/// <summary>
	/// Returns an array with all conquerable regions (with playable equal true) inside the given Theater name.
	/// </summary>
	/// <returns>
	/// An array of RegionId objects
	/// </returns>
	/// <param name='theater'>
	/// Theater name.
	/// </param>
	public RegionId[] conquerableRegionsForTheater(string theater) {
		if (theater.Equals (string.Empty) || pRegions == null)
			return null;
		
		int count = pRegions.Length;
		List<RegionId> regionIdList = new List<RegionId>();
		
		for (int i = 0; i < count; i++) {

			if (!pRegions[i].playable || pRegions[i].type != RegionType.Ground)
				continue;

			if (pRegions[i].theater.Equals(theater))
				regionIdList.Add (pRegions[i].id);
		}
		
		return regionIdList.ToArray();
	}

	/// <summary>
	/// Returns an array with all regions inside the Theater name which does not belong to nation.
	/// </summary>
	/// <returns>
	/// An array of RegionId objects
	/// </returns>
	/// <param name='theater'>
	/// Theater name.
	/// </param>
	/// <param name='nationId'>
	/// Nation identifier.
	/// </param>
	public RegionId[] regionsForTheaterExceptNation(string theater, NationId nationId) {
		if (theater.Equals (string.Empty) || pRegions == null)
			return null;
		
		int count = pRegions.Length;
		List<RegionId> regionIdList = new List<RegionId>();
		
		for (int i = 0; i < count; i++) {
			
			if (pRegions[i].theater.Equals(theater) && pRegions[i].nationId != nationId)
				regionIdList.Add (pRegions[i].id);
		}
		
		return regionIdList.ToArray();
	}
	
	/// <summary>
	/// Returns an array with all Theater names where there's at least one region of the given nation.
	/// <param name="nation">The given nation.</param>
	/// <param name="regionType">The kind of region: ground or sea.</param>
	/// </summary>
	/// <returns>
	/// An array of Strings with the name of each Theater.
	/// </returns>
	public string[] theatersForNation(NationId nation, RegionType regionType = RegionType.Ground) {
		// Unlike the other queries this has no null check, so it throws if the list was never
		// filled.
		int count = pRegions.Length;

		List<string> theaterList = new List<string>();

		for (int i = 0; i < count; i++) {

			if (pRegions[i].nationId != nation || theaterList.Contains (pRegions[i].theater))
				continue;
			if (pRegions[i].type != regionType)
				continue;
			
			theaterList.Add (pRegions[i].theater);
		}
		
		return theaterList.ToArray();
	}


	/// <summary>
	/// Returns all theaters with at least a region owned for the nation.
	/// </summary>
	/// <param name="nationId">Nation ID</param>
	public string[] theatersForNationAndPredilected(NationId nationId)
	{
		// Only return the predilected theaters of the nation
		Nation nation = nationId.toNation();
		if(nation == null)
		{
			return null;
		}
		string[] theaters = nation.predilectionTheaters;
		if(theaters == null || theaters.Length == 0)
		{
			return null;
		}

		// Process
		int regionsC = this.count;
		int theaterC = theaters.Length;
		List<string> matches = new List<string>();
		Region region = null;
		for(int r = 0; r < regionsC; ++r)
		{
			// Check the region
			region = pRegions[r];
			if(region == null || region.nationId != nationId)
			{
				continue;
			}

			// Check the theather
			for(int t = 0; t < theaterC; ++t)
			{
				if(!theaters[t].Equals(region.theater) || matches.Contains(theaters[t]))
				{
					continue;
				}

				matches.Add(theaters[t]);
			}
		}

		// Finish
		return matches.ToArray();
	}
	
	/// <summary>
	/// Returns an array of RegionId where the nation owns a region and the region belongs to the given Theater.
	/// </summary>
	/// <returns>
	/// An array of RegionId or null if something goess wrong.
	/// </returns>
	/// <param name='nationId'>
	/// Nation identifier.
	/// </param>
	/// <param name='theater'>
	/// Theater.
	/// </param>
	public RegionId[] regionsForNationAndTheater(NationId nationId, string theater) {
		RegionId[] regionIdsTheater = regionsForTheater(theater);
		
		if (regionIdsTheater == null)
			return null;
		
		RegionId[] regionIdsNation = regionsForNation(nationId);
		
		if (regionIdsNation == null)
			return null;
		
		List<RegionId> regionIdsNationList = new List<RegionId>(regionIdsNation);
		
		int count = regionIdsTheater.Length;
		
		List<RegionId> resultRegionList = new List<RegionId>();
		
		for (int i = 0; i < count; i++) {
			
			if (regionIdsNationList.Contains(regionIdsTheater[i]))
				resultRegionList.Add(regionIdsTheater[i]);
		}
		
		return resultRegionList.ToArray();
	}
	
	/// <summary>
	/// Returns an array of Theaters that belong to the nation.
	/// </summary>
	/// <returns>
	/// An array of Theater names or null if there is none.
	/// </returns>
	/// <param name='nationId'>
	/// Nation iId.
	/// </param>
	public string[] theatersFullForNation(NationId nationId) {
		// theatersForNation uses its default ground type, so theaters where the nation only owns
		// sea regions are never checked.
		string[] theaters = theatersForNation(nationId);
		
		if (theaters == null)
			return null;

		RegionId[] regionIds = null;
		List<RegionId> regionIdsReduced = null;
		List<string> theaterList = null;
		
		int theaterCount = theaters.Length;
		int regionCount = 0;
		
		for (int i = 0; i < theaterCount; i++) {
			
			regionIds = regionsForTheater(theaters[i]);
			
			if (regionIds == null)
				continue;
			
			// A theater counts as full when removing every region the nation owns empties its
			// region list. Example: theater {A,B} with nation owning {A,B,C} becomes empty after A
			// and B, so it is added.
			regionIdsReduced = new List<RegionId>(regionIds);
			
			regionIds = regionsForNation(nationId);
			
			if (regionIds == null)
				continue;
			
			regionCount = regionIds.Length;
			
			for (int j = 0; j < regionCount; j++) {
				
				regionIdsReduced.Remove(regionIds[j]);
				
				if (regionIdsReduced.Count == 0) {
					
					if (theaterList == null)
						theaterList = new List<string>();
					
					theaterList.Add( theaters[i] );
					
					// Setting j to the count ends the inner loop so the theater is not added
					// twice.
					j = regionCount;
				}
			}
		}
		
		return theaterList == null ? null : theaterList.ToArray();
	}
	
	/// <summary>
	/// Determines if the given region belongs to a theater that is full for its nation.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the regio belongs to a theater full of the region owener's nation <c>false</c> otherwise.
	/// </returns>
	/// <param name='regionId'>
	/// Region identifier.
	/// </param>
	public bool theaterFullForRegion(RegionId regionId) {
		Region region = regionId.toRegion();
		
		if (region == null)
			return false;
		
		string[] theaters = theatersFullForNation(region.nationId);
		
		int count = theaters == null ? 0 : theaters.Length;
		
		for (int i = 0; i < count; i++) {
			
			if (theaters[i] == region.theater)
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns an array with the nations that are present in a given theater.
	/// If the theater is not present it returns null.
	/// </summary>
	/// <returns>An array of NationId or null on error</returns>
	/// <param name="theater">The theater to search the nations for.</param>
	public NationId[] nationsForTheater(string theater) {
		if ( string.IsNullOrEmpty(theater) ) {
			return null;
		}

		// Prepare the result.
		RegionId[] regionIds = this.regionsForTheater(theater);

		int regionIdsLenght = regionIds == null ? 0 : regionIds.Length;
		List<NationId> result = null;
		Region region = null;

		// Iterates the Regions and get the NationIds from them.
		for (int i = 0; i < regionIdsLenght; i++) 
		{
			region = regionIds[i].toRegion();
			// Each nation appears once in the result. An invalid nation id is also collected if a
			// region has one.
			if (region == null || (result != null && result.Contains(region.nationId)) ) {
				continue;
			}

			if (result == null) {
				result = new List<NationId>();
			}

			result.Add(region.nationId);
		}

		return result == null ? null : result.ToArray ();
	}

	//
	// Public Methods, List
	//
	/// <summary>
    /// Gets the # of regions currently in our region list
    /// </summary>
    /// <value>
    /// The count.
    /// </value>
	public int count {
		get {
			return pRegions == null ? 0 : pRegions.Length;
		}
	}
	
	//
	// Public Methods, Functions
	//

	public void highlightRegionConnections(RegionId regionID, RegionConnectionType type) 
	{
		RegionConnection[] connections = regionsConnectionsForID(regionID);

		if(connections == null) {
			return;
		}

		foreach (RegionConnection connection in connections) {

			if(!(connection.connectionType == type)) {
				continue;
			}

			Region adjacentRegion = regionWithId(connection.idRegion);

			if(adjacentRegion == null) {
				continue;
			}

			adjacentRegion.highlighted = true;

			try {
				
				// A region with no registered views makes the indexer throw; this is logged and
				// the highlight flag on the model is still kept.
				RegionView[] regionViews = pRegionViews[adjacentRegion.id];

				foreach (RegionView regionView in regionViews) {
					regionView.setHighlighted(adjacentRegion.highlighted);
				}

			} catch (KeyNotFoundException e) {
				Debugger.LogWarning("[RegionList - highlightRegionConnections] Key Not Found : " + e.Message);
			}
		}
	}

	/// <summary>
	/// Highlights all regions of the given type and unhighlights all other regions.
	/// <param name="type">The region type (ground, sea, undefined)</param>
	/// </summary>
	public void highlightRegionType(RegionType type) 
	{
		foreach (Region region in pRegions) {

			// Selected regions are left as they are, so their highlight is not changed by a type
			// highlight.
			if(!region.selected) {

				region.highlighted = region.type == type;

				try {

					RegionView[] regionViews = pRegionViews[region.id];

					foreach(RegionView regionView in regionViews ) {
						regionView.setHighlighted(region.highlighted);
					}

				} catch (KeyNotFoundException e) {
					Debugger.LogWarning("[RegionList - highlightRegionType] Key Not Found : " + e.Message);
				}
			}
		}
	}
	
	/// <summary>
	/// Highlights the region with the given RegionId.
	/// </summary>
	/// <param name="regionId">RegionId</param>
	/// <param name="highlighted">If set to <c>true</c> highlight.</param>
	public void highlightRegion(RegionId regionId, bool highlighted = true) {
		// Unlike selectRegion's callers, this expects an existing id; an unknown id gives a null
		// region and throws.
		Region region = regionWithId(regionId);

		region.highlighted = highlighted;

		// The last region passed here is remembered even when highlighted is false.
		currentHighlightedSelectedId = regionId;

		try {
			
			RegionView[] regionViews = pRegionViews[region.id];

			foreach(RegionView regionView in regionViews ) {
				regionView.setHighlighted(region.highlighted);
			}

		} catch (KeyNotFoundException e) {
			Debugger.LogWarning("[RegionList - highlightRegion] Key Not Found : " + e.Message);
		}
	}

	/// <summary>
	/// Highlights all regions
	/// </summary>
	/// <param name="enable"></param>
	public void highlightAllRegions(bool enable)
	{
		if(pRegions == null)
		{
			return;
		}
		foreach (Region curRegion in pRegions)
		{
			curRegion.highlighted = enable;
			try
			{
				RegionView[] regionViews = pRegionViews[curRegion.id];
				foreach(RegionView regionView in regionViews)
				{
					regionView.setHighlighted(curRegion.highlighted);
				}
			} 
			catch (KeyNotFoundException e)
			{
				Debugger.LogWarning("[RegionList - highlightAllRegions] Key Not Found : " + e.Message);
			}
		}
	}
	
	/// <summary>
	/// Shadows all regions
	/// </summary>
	/// <param name="enable"></param>
    public void shadowAllRegions(bool enable)
    {
        if (pRegions == null)
        {
            return;
        }
        foreach (Region curRegion in pRegions)
        {
            curRegion.shadowed = enable;
            try
            {
                RegionView[] regionViews = pRegionViews[curRegion.id];
                foreach (RegionView regionView in regionViews)
                {
                    regionView.setShadowed(curRegion.shadowed);
                }
            }
            catch (KeyNotFoundException e)
            {
                Debugger.LogWarning("[RegionList - shadowAllRegions] Key Not Found : " + e.Message);
            }
        }
    }

	/// <summary>
	/// Unselects all regions
	/// </summary>
	public void unselectAllRegions() {
		if(pRegions == null) {
			return;
		}

		foreach (Region region in pRegions) {

			region.selected = false;

			try {
				
				RegionView[] regionViews = pRegionViews[region.id];
				
				foreach (RegionView regionView in regionViews) {
					regionView.setSelected(region.selected);
				}
			}  catch (KeyNotFoundException e) {
				Debugger.LogWarning("[RegionList - unselectAllRegions] Key Not Found : " + e.Message);
			}
		}
		
		currentSelectedId = (RegionId)RegionId.noID;
	}
	
	/// <summary>
	/// Selects the region with the given RegionId.
	/// </summary>
	/// <param name="regionId">RegionId</param>
	/// <param name="selected">If set to <c>true</c> selected.</param>
	/// <param name="exclusive">If set to <c>true</c> exclusive.</param>
	public void selectRegion(RegionId regionId, bool selected = true, bool exclusive = true) {
		
		Region region = regionWithId(regionId);

		if(exclusive) {
			// Unselecting all first resets currentSelectedId, which is then set again below.
			unselectAllRegions ();
		}

		region.selected = selected;
		// The id is stored even when selected is false, so currentSelected can point to a region
		// that is not selected.
		currentSelectedId = regionId;

		try {
			
			RegionView[] regionViews = pRegionViews[region.id];

			foreach (RegionView regionView in regionViews) {
				regionView.setSelected(region.selected);
			}

		} catch (KeyNotFoundException e) {
			Debugger.LogWarning("[RegionList - selectRegion] Key Not Found : " + e.Message);
		}
	}


    //
    // Witchcraft region management, public
    //
	/// <summary>
	/// Select the specified region and exclusive.
	/// </summary>
	/// <param name="regionView">Region view.</param>
	/// <param name="selected">If set to <c>true</c> selected.</param>
	/// <param name="exclusive">If set to <c>true</c> exclusive.</param>
	public void selectRegion(RegionView regionView, bool selected = true, bool exclusive = true) {
		
		Region region = regionForView(regionView);

		selectRegion (region.id, selected, exclusive);
	}

	/// <summary>
	/// Adds a region of any type to the list
	/// </summary>
	/// <param name="region">the given Region</param>
	public void addRegion(Region region) {
		if (region == null)
			return;
			
		List<Region> regionList;
		
		if (pRegions == null)
			regionList = new List<Region>();
		else
			regionList = new List<Region>(pRegions);
				
		regionList.Add(region);
		
		// The array is rebuilt on each add, so adding n regions copies O(n²) entries; duplicate
		// ids are not checked.
		pRegions = regionList.ToArray();
	}
	
	/// <summary>
	/// Removes the first region with the given region identifier.
	/// </summary>
	/// <param name='regionId'>
	/// Region identifier.
	/// </param>
	public bool removeRegion(RegionId regionId) {
		
		if (pRegions == null || !regionId.valid())
			return false;
		
		List<Region> regionList = new List<Region>(pRegions);
		
		int numRegions = regionList.Count;
		
		int i = 0;
		while (i < numRegions) {
			if (regionList[i].id == regionId) {

				// Remove this region from the list of views
				RegionView[] regionViews = viewForRegion(regionList[i]);

				int length = regionViews == null ? 0 : regionViews.Length;

				for (int j = 0; j < length; j++) {
					// The array read before the loop is kept, since unregisterView stores a new,
					// shorter array for the region.
					unregisterView (regionViews[j]);
				}

				// Remove the region from the list of regions
				regionList.RemoveAt (i);

				pRegions = regionList.ToArray ();

				// Only the first region with the id is removed; this jumps past the end of the
				// loop.
				i = numRegions;
			}
			
			i += 1;
		}

		// True only if a region was removed.
		return numRegions != regionList.Count;
	}

	public void clearRegionList()
	{
		pRegions = new List<Region>().ToArray();
	}

	public RegionId[] regionIdsForTheater(string theater)  {
		if (pRegions == null)
			return null;
		
		int count = pRegions.Length;

		List<RegionId> regionIds = new List<RegionId>();

		for (int i = 0; i < count; i++) {
			if (pRegions[i].theater == theater)
				regionIds.Add(pRegions[i].id);
		}

		return regionIds.ToArray ();
	}

	/// <summary>
	/// This call is a wrapper to add a connecton to its region and a counterpart connection to the connected region.
	/// </summary>
	/// <param name="regionIDSource"></param>
	/// <param name="connection"></param>
	/// <param name="addView"></param>
	public void addConnectionBidirectional(RegionId regionIDSource, RegionConnection connection, bool addView = false) {

		Region regionSource = regionWithId (regionIDSource);

		if (regionSource == null) {
			return;
		}

		Region regionTarget = regionWithId (connection.idRegion);

		if (regionTarget == null) {
			return;
		}
		
		regionSource.addConnection (connection);
		
		// The reverse link uses the same type with a fixed last argument of 1 and takes a new
		// connection id from the target.
		regionTarget.addConnection (new RegionConnection(regionTarget.nextFreeConnectionId(), regionSource.id, connection.connectionType, 1));

		if (addView) {
			RegionView[] regionViews = viewForRegion(regionSource);

			if (regionViews != null) {
				regionViews[0].addConnectionView (regionSource.id, connection);
			}

			regionViews = viewForRegion(regionTarget);

			if (regionViews != null) {
				// Only the first view of each region gets the connection view.
				// nextFreeConnectionId is called again after the connection was added above, so
				// this view's id can differ from the model's.
				regionViews[0].addConnectionView (regionTarget.id, new RegionConnection(regionTarget.nextFreeConnectionId(), regionSource.id, connection.connectionType, 1));
			}
		}
	}

	public void addConnectionsBidirectional(RegionId regionIDSource, RegionConnection[] connectionArray, bool addView = false) {
		foreach(RegionConnection connection in connectionArray) {
			addConnectionBidirectional(regionIDSource, connection, addView);
		}
	}

	public void addConnectionUnidirectional(RegionId regionIDSource, RegionConnection connection, bool addView = false) {
		
		Region region = regionWithId (regionIDSource);
		
		if (region == null)
			return;

		region.addConnection (connection);

		if (addView) {
			RegionView[] regionViews = viewForRegion(region);
			
			if (regionViews != null) {
				regionViews[0].addConnectionView (region.id, connection);
			}
		}
	}
	
	public void addConnectionsUnidirectional(RegionId regionIDSource, RegionConnection[] connectionArray, bool addView = false) {
		foreach(RegionConnection connection in connectionArray) {
			addConnectionUnidirectional(regionIDSource, connection, addView);
		}
	}

	public RegionConnection[] regionsConnectionsForID(RegionId regionID) {
		
		Region region = regionWithId (regionID);

		if (region != null)
			return region.connections;
		
		return null;
	}
	
	/// <summary>
	/// Returns the Major Region with the highest value of the given UnitType. Adding the value of the moveOrders
	/// Affecting that region.
	/// </summary>
	/// <returns>
	/// The <see cref="Region"/>.
	/// </returns>
	/// <param name='influencedRegionId'>
	/// Influenced region identifier.
	/// </param>
	/// <param name='unitType'>
	/// Unit type.
	/// </param>
	public Region adjacentMajorRegionWithHighestUnitType(RegionId influencedRegionId, UnitType unitType, bool addUnitsInMoveOrders = true) {
		if (!influencedRegionId.valid ())
			return null;
		
		RegionConnection[] connections = regionsConnectionsForID (influencedRegionId);
		
		if (connections == null)
			return null;
		
		Region result = null;
		Region adjacentRegion = null;
		
		UnitId adjacentRegionUnitId = (UnitId)UnitId.noID;
		
		uint highestLifePoints = 0;
		uint currentRegionLifePoints = 0;
		
		foreach (RegionConnection connection in connections) {
			
			// Only adjacent connection types count; owners that are not valid or not major are
			// skipped.
			if (!LocalTypes.isAdjacent (connection.connectionType))
				continue;
			
			if (!connection.idRegion.valid ())
				continue;
			
			adjacentRegion = connection.idRegion.toRegion ();
			
			currentRegionLifePoints = 0;

			if (!adjacentRegion.nationId.valid ())
				continue;
			
			if (!adjacentRegion.nationId.toNation ().isMajor)
				continue;

			if (adjacentRegion.unitTypePresent (unitType)) {
				
				adjacentRegionUnitId = adjacentRegion.unitIdForType(unitType);
				
				if (adjacentRegionUnitId.valid ()) {
					if (adjacentRegionUnitId.toUnit () != null) {
						currentRegionLifePoints += adjacentRegionUnitId.toUnit().lifePoints;
					}
				}
			}

			if (addUnitsInMoveOrders) {
				currentRegionLifePoints += DraftUtils.lifePointsForRegionOrders (unitType, adjacentRegion.id);
			}
			
			// The comparison is strict, so the first region wins a tie, and a region totalling 0
			// is never chosen.
			if (currentRegionLifePoints > highestLifePoints) {
				highestLifePoints = currentRegionLifePoints;
				result = adjacentRegion;
			}
		}
		
		return result;
	}
	
	public RegionId[] adjacentMinorRegion(RegionId regionId) {
		if (!regionId.valid ())
			return null;
		
		RegionConnection[] connections = regionsConnectionsForID (regionId);
		
		if (connections == null)
			return null;
		
		List<RegionId> regionIdList = new List<RegionId>();
		
		Region region = null;

		foreach (RegionConnection connection in connections) {
			
			region = connection.idRegion.toRegion();

			// The type must be AdjacentGround, so the isAdjacent check adds no further filter.
			if (connection.connectionType != RegionConnectionType.AdjacentGround || !LocalTypes.isAdjacent (connection.connectionType) || region == null || !region.nationId.valid ())
				continue;

			if (region.nationId.toNation().isMinor) 
				regionIdList.Add (region.id);
		}
		
		return regionIdList.ToArray();
	}
	
	public RegionId[] adjacentMajorRegion(RegionId regionId) {
		if ( ! regionId.valid ())
			return null;
		
		RegionConnection[] connections = this.regionsConnectionsForID (regionId);
		
		if (connections == null)
			return null;
		
		List<RegionId> regionIdList = new List<RegionId>();
		
		Region region = null;
		
		foreach (RegionConnection connection in connections) {
			
			region = connection.idRegion.toRegion();
			
			if (connection.connectionType != RegionConnectionType.AdjacentGround || !LocalTypes.isAdjacent (connection.connectionType) || region == null || !region.nationId.valid ())
				continue;
			
			if (region.nationId.toNation().isMajor) 
				regionIdList.Add (region.id);
		}
		
		return regionIdList.ToArray();
	}
	
	/// <summary>
	/// Returns an array of RegionId for the adjacent regions to the given regionId.
	/// </summary>
	/// <returns>
	/// An array of RegionId
	/// </returns>
	/// <param name='regionId'>
	/// Region identifier.
	/// </param>
	public RegionId[] adjacentRegion(RegionId regionId) {
		if ( ! regionId.valid ())
			return null;
		
		RegionConnection[] connections = this.regionsConnectionsForID(regionId);
		
		if (connections == null)
			return null;
		
		List<RegionId> regionIdList = null;
		
		foreach (RegionConnection connection in connections) {
			
			if (LocalTypes.isAdjacent(connection.connectionType)) {
				if (regionIdList == null) {
					regionIdList = new List<RegionId>();
				}

				regionIdList.Add( connection.idRegion );
			}
		}
		
		return regionIdList == null ? null : regionIdList.ToArray();
	}
	
	/// <summary>
	/// Returns an array with the RegionId of the adjacent minor regions to the ones the nation owns.
	/// </summary>
	/// <returns>
	/// An array of RegionId or null if something goes wrong.
	/// </returns>
	/// <param name='nationId'>
	/// Nation identifier.
	/// </param>
	public RegionId[] adjacentMinorRegionForNation(NationId nationId) {
		if (!nationId.valid ())
			return null;
		
		RegionId[] regionIds = this.regionsForNation (nationId);
		
		if (regionIds == null)
			return null;
		
		List<RegionId> regionIdList = null;
		
		int outerLength = regionIds.Length;
		int innerLength = 0;
		RegionId[] adjacentRegionIds = null;
		
		for (int o = 0; o < outerLength; o++) {
			
			adjacentRegionIds = this.adjacentMinorRegion(regionIds[o]);
			
			if (adjacentRegionIds == null)
				continue;
			
			
			innerLength = adjacentRegionIds.Length;
			
			for (int i = 0; i < innerLength; i++) {
				
				if (regionIdList == null)
					regionIdList = new List<RegionId> ();
				
				if (regionIdList.Contains (adjacentRegionIds[i]))
					continue;
				
				regionIdList.Add (adjacentRegionIds[i]);
			}
		}
		
		return regionIdList == null ? null : regionIdList.ToArray ();
	}
	
	/// <summary>
	/// Returns an array with the RegionId of the adjacent major regions to the ones the nation owns.
	/// </summary>
	/// <returns>
	/// An array of RegionId or null if something goes wrong.
	/// </returns>
	/// <param name='nationId'>
	/// Nation identifier.
	/// </param>
	public RegionId[] adjacentMajorRegionForNation(NationId nationId) {
		if (!nationId.valid ())
			return null;
		
		RegionId[] regionIds = this.regionsForNation (nationId);
		
		if (regionIds == null)
			return null;
		
		List<RegionId> regionIdList = null;
		
		int outerLength = regionIds.Length;
		int innerLength = 0;
		RegionId[] adjacentRegionIds = null;
		
		for (int o = 0; o < outerLength; o++) {
			
			adjacentRegionIds = this.adjacentMajorRegion(regionIds[o]);
			
			if (adjacentRegionIds == null)
				continue;
			
			
			innerLength = adjacentRegionIds.Length;
			
			for (int i = 0; i < innerLength; i++) {
				
				if (regionIdList == null)
					regionIdList = new List<RegionId> ();
				
				if (regionIdList.Contains (adjacentRegionIds[i]))
					continue;
				
				regionIdList.Add (adjacentRegionIds[i]);
			}
		}
		
		return regionIdList == null ? null : regionIdList.ToArray ();
	}
	
	public RegionId[] adjacentRegionsWithAnchor(RegionId region, RegionAnchorType anchorType) {
		
		RegionConnection[] connections = this.regionsConnectionsForID (region);

		if (connections == null || connections.Length == 0)
			return null;

		List<RegionId> regionIdArray = new List<RegionId>();

		foreach (RegionConnection connection in connections) {

			if(!connection.idRegion.valid())
				continue;

			Region adjacentRegion = connection.idRegion.toRegion();
			
			// toRegion is not null-checked here, so a valid id with no region throws.
			foreach (RegionAnchor anchor in adjacentRegion.anchors) {
				if (anchor.type == anchorType) {
					regionIdArray.Add (connection.idRegion);
					break;
				}
			}
		}

		return regionIdArray.ToArray();
	}
	
	public RegionId[] adjacentRegionsForNation(NationId nationId, RegionType regionType = RegionType.Ground) {
		RegionId[] regionIds = this.regionsForNation (nationId);
		
		if (regionIds == null)
			return null;
		
		List<RegionId> regionIdList = null;
		
		int outerLength = regionIds.Length;
		int innerLength = 0;
		RegionId[] adjacentRegionIds = null;

		Region adjacentRegion = null;
		
		for (int o = 0; o < outerLength; o++) {
			
			adjacentRegionIds = this.adjacentRegion(regionIds[o]);
			
			if (adjacentRegionIds == null)
				continue;

			innerLength = adjacentRegionIds.Length;
			
			for (int i = 0; i < innerLength; i++) {

				adjacentRegion = adjacentRegionIds[i].toRegion();

				// Regions of the wrong type and those the nation already owns are dropped;
				// duplicates from shared borders appear once.
				if (adjacentRegion == null || adjacentRegion.type != regionType || adjacentRegion.nationId == nationId)
					continue;
				
				if (regionIdList == null)
					regionIdList = new List<RegionId> ();
				
				if (!regionIdList.Contains(adjacentRegionIds[i]))
					regionIdList.Add (adjacentRegionIds[i]);
			}
		}
		
		return regionIdList == null ? null : regionIdList.ToArray ();
	}

	public RegionId[] adjacentRegionsForNation(RegionId regionId, NationId nationId) {

		RegionConnection[] connections = this.regionsConnectionsForID(regionId);

		if (connections == null)
			return null;
		
		List<RegionId> regionIdList = new List<RegionId>();
		
		Region region = null;
		
		foreach (RegionConnection connection in connections) {
			
			region = connection.idRegion.toRegion();
			
			if (region == null || connection.connectionType != RegionConnectionType.AdjacentGround || !LocalTypes.isAdjacent(connection.connectionType) || !region.nationId.Equals(nationId))
				continue;
			
			regionIdList.Add (region.id);
			
		}
		
		return regionIdList.ToArray();
	}


	/// <summary>
	/// Get the list of region ID where the given region can move to
	/// </summary>
	/// <param name="fromRegion">Region from ID</param>
	/// <param name="type">Type of the region where the first one can move to</param>
	public RegionId[] moveToRegionsList(RegionId fromRegion, RegionType type = RegionType.Undefined) {

		Region region = fromRegion.toRegion ();

		if(region == null) {
			return null;
		}
		return region.moveToRegionsList(type);
	}


	/// <summary>
	/// Get the list of region ID where the given region can move to of a precise nation
	/// </summary>
	/// <param name="fromRegion">Region from ID</param>
	/// <param name="type">Type of the region where the first one can move to</param>
	public RegionId[] moveToRegionsList(RegionId fromRegion, NationId nation, RegionType type = RegionType.Undefined) {

		Region region = fromRegion.toRegion ();
		
		if(region == null) {
			return null;
		}
		return region.moveToRegionsList(nation, type);
	}

	public RegionView[] viewForRegion(Region region) {
		if (pRegionViews == null || region == null)
			return null;
		
		if (pRegionViews.ContainsKey(region.id))
			return pRegionViews[region.id];
		
		return null;
	}

	public void registerView(RegionView viewToAdd, Region region) {
		
		if (viewToAdd == null || region == null)
			return;
		
		List<RegionView> regionViewsList = null;

		if (pRegionViews == null) {
			pRegionViews = new Dictionary<RegionId,RegionView[]>();
		}
			
		if(!pRegionViews.ContainsKey(region.id) ) {					
			regionViewsList = new List<RegionView>();
		} else {
			regionViewsList = new List<RegionView>(pRegionViews[region.id]);
		}

		int numViews = regionViewsList.Count;
		
		int i = 0;
		// Setting numViews to the match index ends the loop and marks a duplicate, so a view with
		// the same viewId is not registered twice.
		while (i < numViews) {
			if (regionViewsList[i].viewId == viewToAdd.viewId) {
				numViews = i;
			}

			i += 1;
		}
		
		if (numViews != regionViewsList.Count)
			return;

		regionViewsList.Add (viewToAdd);

		pRegionViews[region.id] = regionViewsList.ToArray ();
	}


	public void unregisterView(RegionView viewToRemove) {

		if (viewToRemove == null || viewToRemove.region == null || pRegionViews == null)
			return;
		
		RegionId regionIdKey = viewToRemove.region.id;

		// The indexer throws if the region has no view entry.
		List<RegionView> regionViewsList = new List<RegionView>(pRegionViews[regionIdKey]);

		// This removes by reference, while registration compares viewId.
		regionViewsList.Remove (viewToRemove);
		
		pRegionViews[regionIdKey] = regionViewsList.ToArray();
	}

	public void clearRegionViewList() {
		pRegionViews = new Dictionary<RegionId, RegionView[]>();
	}

	public Region regionForView(RegionView view) {
		if (view == null) {
			return null;
		}

		int count = 0;
		int i     = 0;

		foreach(KeyValuePair<RegionId, RegionView[]> pair in pRegionViews ) {
			
			count = pair.Value.Length;

			// count is set to the matching index to stop the scan; a changed count below means the
			// view was found.
			while(i < count) {			
				if(pair.Value[i] == view) {
					count = i;
				}

				i += 1;
			}

			if(count != pair.Value.Length) {
				return regionWithId(pair.Key);
			}

			i = 0;
		}

		Debugger.LogWarning("[RegionList - regionForView] Should not be here ...");
		return null;
	}
	
	
    /// <summary>
    /// Updates all view for a region based on their visual update flags
    /// </summary>
    /// <param name="region">Region</param>
    /// <param name="anchorView">Update the anchor view</param>
    /// <param name="connectionView">Update the connection view</param>
	public void updateViewForRegion(Region region, bool anchorView = false, bool connectionView = false) {
		
		if (region == null)
			return;

		if (!pRegionViews.ContainsKey(region.id))
			return;
		
		int count = pRegionViews[region.id].Length;
		
		for (int r = 0; r < count; r ++) {
			pRegionViews[region.id][r].updateView();
			
			if (anchorView) {
				pRegionViews[region.id][r].updateAnchorsView();
			}
			
			if (connectionView) {
				pRegionViews[region.id][r].updateConnectionsView();
			}
		}
	}

	/// <summary>
	/// Enables the region connections view colliders
	/// </summary>
	/// <param name="enable"></param>
	public void enableRegionConnectionsViewColliders(bool enable) {

		foreach (Region region in list) {

			RegionView[] regionViews = viewForRegion(region);
			
			if(regionViews == null)
				continue;
			
			// Only the first registered view's connections are changed.
			RegionConnectionsView connectionsView =  regionViews[0].getConnectionsView();

			if (connectionsView == null)
				continue;
			
			connectionsView.enableColliders(enable);
		}
	}

	/// <summary>
	/// currentHighlightedSelectedId is not reset here.
	/// </summary>
	public void reset() {
		clearRegionList();
		clearRegionViewList();
		currentSelectedId = (RegionId)RegionId.noID;
	}

	public void turnEndedEvent() {
	}

	public void onSeasonChanged() {
	}

	public void newYearEvent() {
	}

	public void regionSelectedChangedEvent() {
	}

	public void gameStartedEvent() {
	}

	public void gameEndedEvent() {
	}

	/// <summary>
	/// Raises the change localization event.
	/// </summary>
	/// <param name="locale">Locale.</param>
	public void onChangeLocalization(SystemLanguage locale) {

	}



	/// <summary>
	/// Provision centers of the given nation
	/// </summary>
	/// <returns>The provision centers.</returns>
	/// <param name="nation">Nation.</param>
	public RegionId[] provisionsCenters(NationId nation) {
		RegionId[] regionIDs = regionsForNation(nation);
		if(regionIDs == null) {
			return null;
		}

		BetterList<RegionId> ids = new BetterList<RegionId>();

		Region region = null;
		for(int i = 0, imax = regionIDs.Length; i < imax; ++i) {

			region = regionIDs[i].toRegion();
			if(region == null) {
				continue;
			}

			if(region.isProvisionCenter) {
				ids.Add(region.id);
			}
		}

		return ids.ToArray();
	}

	/// <summary>
	/// Shortest path from a none port region to a port region in the same continent.
	/// </summary>
	/// <param name="fromId">From identifier.</param>
	/// <param name="toPortId">To port region identifier.</param>
	/// <param name="previous">Previous regions.</param>
	public Dictionary<int, RegionId> shortestPathToPortRegionSameNation(RegionId fromId, RegionId toPortId, Dictionary<int, RegionId> previous = null) {
		Region fromRegion = fromId.toRegion();
		Region portRegion = toPortId.toRegion();
		
		if(fromRegion == null || portRegion == null) {

			return null;
		}

		// If the target is not a port, return null
		if(!portRegion.port) {
			return null;
		}
		
		// Start
		if(previous == null) {
			previous = new Dictionary<int, RegionId>();
		} 
		
		// The path is a dictionary used as a list: keys run 0..Count-1 in visit order, so
		// previous.Count is the next free index and previous[previous.Count - 1] is the last step.
		// Removing any key but the last would break this numbering.
		previous[previous.Count] = fromId;						
		
		// Can walk directly to target region
		if(fromRegion.canMoveTo(toPortId, RegionType.Undefined)) {
			previous[previous.Count] = toPortId;
			return previous;
		}
		
		// Get all the movements avaible in the last added region
		RegionId[] allMovements = fromRegion.moveToRegionsList (RegionType.Undefined);
		int size = allMovements.Length;

		Dictionary<int, RegionId> result = null;
		Nation nation = null;
		Region region = null;

		// Process them
		for(int i = 0; i < size; ++i) {

			region = allMovements[i].toRegion();
			if(region == null) {
				continue;
			}

			// Only from invaded continent
			if(region.nationId != fromRegion.nationId) {
				continue;
			}

			// To major regions
			nation = region.nationId.toNation();
			
			if(nation == null || nation.isMinor) {
				continue;
			}
			
			// we already tested this part of the path...
			if(previous != null && previous.ContainsValue (allMovements[i])) {
				continue;
			}

			// Check
			int depth = previous.Count;
			Dictionary<int, RegionId> found = shortestPathToPortRegionSameNation (allMovements[i], toPortId, previous);
			
			// If there's no valid path, the branch's steps are dropped
			if (found == null) {
				while (previous.Count > depth) { previous.Remove(previous.Count - 1); }
				continue;
			}
			previous = found;

			// If the last-1 is not the target, go back a step
			if(previous[previous.Count - 1] != toPortId) {
				previous.Remove(previous.Count - 1);
				continue;
			}
			
			// If it's a better path than the last one, save it
			if(result == null || result.Count > previous.Count) {
				result = new Dictionary<int, RegionId>(previous);
			}
			
			// We need to go back
			for(int j = previous.Count - 1; j > 0; --j) {
				
				if(previous[j] == allMovements[i]) {
					previous.Remove(j);
					j = 0;
				} else {
					previous.Remove(j);
				}
			}
		}
		
		// Send the shortest-path ...
		return result;
	}


	/// <summary>
	/// Shortests path to region same continent.
	/// </summary>
	/// <param name="fromId">From identifier.</param>
	/// <param name="toId">To identifier.</param>
	/// <param name="previous">Previous regions.</param>
	public Dictionary<int, RegionId> shortestPathToRegionSameContinent(RegionId fromId, RegionId toId, Dictionary<int, RegionId> previous = null) {
		Region fromRegion = fromId.toRegion();
		Region toRegion = toId.toRegion();

		if(fromRegion == null || toRegion == null) {
			Debugger.Log("fromRegion == null || toRegion == null");
			return null;
		}

		// pSearchCallCount counts the calls of one outer search and is cleared when that search
		// returns, so after 100 calls within a search every later call returns its partial path
		// straight away.
		bool outerCall = pSearchCallCount == 0;
		pSearchCallCount ++;
		if(previous == null) {
			previous = new Dictionary<int, RegionId>();
		} 

		previous[previous.Count] = fromId;				

		// Returning the unfinished path here makes the caller see a last entry that is not toId,
		// so it drops that step and treats the branch as a dead end.
		if(pSearchCallCount > 100) {
			Debugger.Log("------------- Limit > 10");
			return previous;
		}

		// Only ground moves are followed, so the path stays on one landmass; this differs from the
		// port searches, which use RegionType.Undefined.
		if(fromRegion.canMoveTo(toId, RegionType.Ground)) {
			previous[previous.Count] = toId;
			Debugger.Log(fromRegion.name + " canMoveTo(toId, RegionType.Ground)");
			if(outerCall) { pSearchCallCount = 0; }
			return previous;
		}

		RegionId[] allMovements = fromRegion.moveToRegionsList (RegionType.Ground);
		int size = allMovements.Length;
		Dictionary<int, RegionId> result = null;
		
		Region region = null;	
		for(int i = 0; i < size; ++i) {
			region = allMovements[i].toRegion();
			if(region == null) {
				Debugger.Log("region == null");
				continue;
			}
			Debugger.Log("NEXT : "+region.name+" - DICT SIZE : "+ ((previous == null) ? (0) : (previous.Count)));
			
			if(previous != null && previous.ContainsValue(allMovements[i])) {
				Debugger.Log("LOOP LOOP !");
				continue;
			}
			

			int depth = previous.Count;
			Dictionary<int, RegionId> found = shortestPathToRegionSameContinent (allMovements[i], toId, previous);
			if(found == null) {
				Debugger.Log("found == null");
				while (previous.Count > depth) { previous.Remove(previous.Count - 1); }
				continue;
			}
			previous = found;


			if(previous[previous.Count - 1] != toId) {
				previous.Remove(previous.Count - 1);
				continue;
			}
			
			if(result == null || result.Count > previous.Count) {
				result = new Dictionary<int, RegionId>(previous);
			}
			
			for(int j = previous.Count - 1; j > 0; --j) {
				
				if(previous[j] == allMovements[i]) {
					previous.Remove(j);
					j = 0;
				} else {
					previous.Remove(j);
				}
			}
		}
		
		if(outerCall) { pSearchCallCount = 0; }
		return result;
	}


	/// <summary>
	/// Closest port for this for this region
	/// </summary>
	/// <param name="fromId">From identifier.</param>
	/// <param name="previous">Previous.</param>
	public Dictionary<int, RegionId> closestPort(RegionId fromId, Dictionary<int, RegionId> previous = null) {
		
		Region fromRegion = fromId.toRegion();
		if(fromRegion == null) {
			return null;
		}
		
		// Set path start
		if(previous == null) {
			previous = new Dictionary<int, RegionId>();
		} 
		
		// A region that is already a port ends the search with a one-entry path.
		previous[previous.Count] = fromId;
		
		// If it is a port, stop
		if(fromRegion.port) {
			return previous;
		}
		
		
		// Get all the movements avaible in the last added region
		RegionId[] allMovements = fromRegion.moveToRegionsList (RegionType.Undefined);
		int size = allMovements.Length;
		Dictionary<int, RegionId> result = null;
		
		// Process them
		Region region = null;
		for(int i = 0; i < size; ++i) {
			region = allMovements[i].toRegion();
			if(region == null) {
				continue;
			}

			// we already tested this part of the path...
			if(previous != null && previous.ContainsValue(allMovements[i])) {
				continue;
			}

			// Check
			int depth = previous.Count;
			Dictionary<int, RegionId> found = closestPort (allMovements[i], previous);
			
			// If there's no valid path, the branch's steps are dropped
			if (found == null) {
				while (previous.Count > depth) { previous.Remove(previous.Count - 1); }
				continue;
			}
			previous = found;

			// If it's not a port on the end, go back a step
			region = previous[previous.Count - 1].toRegion();
			if(region == null || !region.port) {
				previous.Remove(previous.Count - 1);
				continue;
			}
			
			// If it's a better path than the last one, save it
			if(result == null || result.Count > previous.Count) {
				result = new Dictionary<int, RegionId>(previous);
			} 
			
			// We need to go back
			for(int j = previous.Count - 1; j > 0; --j) {
				
				if(previous[j] == allMovements[i]) {
					previous.Remove(j);
					j = 0;
				} else {
					previous.Remove(j);
				}
			}
		}
		
		// Send the shortest-path ...
		return result;
	}

	public Dictionary<int, RegionId> closestProvisionCenter(RegionId fromId, Dictionary<int, RegionId> previous = null) {
		
		Region fromRegion = fromId.toRegion();
		if(fromRegion == null) {
			return null;
		}
		
		// Set path start
		if(previous == null) {
			previous = new Dictionary<int, RegionId>();
		} 
		
		previous[previous.Count] = fromId;


		Dictionary<int, RegionId> best = null;
		// Paths longer than four entries are cut off, which bounds the depth of the search.
		if(previous.Count > 4) {
			return null;
		}
		// If it is a provision center, stop
		if(fromRegion.isProvisionCenter) {
			return previous;
		}
		
		
		// Get all the movements avaible in the last added region
		RegionId[] allMovements = fromRegion.moveToRegionsList (RegionType.Undefined);
		int size = allMovements.Length;
		Dictionary<int, RegionId> result = null;
		
		// Process them
		Region region = null;
		for(int i = 0; i < size; ++i) {
			
			region = allMovements[i].toRegion();
			if(region == null) {
				continue;
			}

			if(region.nationId != fromRegion.nationId) {
				continue;
			}
			// we already tested this part of the path...
			if(previous != null && previous.ContainsValue(allMovements[i])) {
				continue;
			}

			// Check
			int depth = previous.Count;
			result = closestProvisionCenter (allMovements[i], previous);
			
			// If there's no valid path, the branch's steps are dropped
			if (result == null) { 
				while (previous.Count > depth) { previous.Remove(previous.Count - 1); }
				continue; 
			}


			// If it's not a provision center on the end, go back a step
			region = result[result.Count - 1].toRegion();
			if(region == null || !region.isProvisionCenter) {
				result.Remove(result.Count - 1);
				previous = result;
				continue;
			}
			
			// If it's a better path than the last one, save it
			if(best == null || best.Count > result.Count) {
				best = new Dictionary<int, RegionId>(result);
			}
			previous = result;
			// We need to go back
			for(int j = previous.Count - 1; j > 0; --j) {
				
				if(previous[j] == allMovements[i]) {
					previous.Remove(j);
					j = 0;
				} else {
					previous.Remove(j);
				}
			}
		}

       
		// Send the shortest-path ...
		return best;
	}



    public Dictionary<int, RegionId> closestProvisionCenter2(RegionId fromId, Dictionary<int, RegionId> previous = null)    {

        // Set path start
        if (previous == null)        {
            previous = new Dictionary<int, RegionId>();
        }

        // The start region is recorded before the null check, so the path keeps it even when the
        // method then returns null.
        previous[previous.Count] = fromId;

        Region fromRegion = fromId.toRegion();
        if (fromRegion == null)        {
            return null;
        }

        // Get all the movements avaible in the last added region
        RegionId[] allMovements = fromRegion.moveToRegionsList(RegionType.Undefined);
        int size = allMovements.Length;

        // Process them
        Region region = null;
        BetterList<RegionId> nextMoves = null;
        for (int i = 0; i < size; ++i)
        {

            region = allMovements[i].toRegion();
            if (region == null)
            {
                continue;
            }

            if (region.nationId != fromRegion.nationId)
            {
                continue;
            }
            // we already tested this part of the path...
            if (previous != null && previous.ContainsValue(allMovements[i]))
            {
                continue;
            }

            // The first adjacent provision centre owned by the same nation ends the search.
            // Neighbours are checked before any recursion, so a centre one step away is preferred
            // over deeper ones.
            if (region.isProvisionCenter)
            {
                previous[previous.Count] = region.id;
                return previous;
            }

            if (nextMoves == null) nextMoves = new BetterList<RegionId>();
            nextMoves.Add(region.id);
        }
        // Recursion stops once the path holds more than two entries; together with the search one
        // step ahead, this bounds paths to a few regions.
        if (previous.Count > 2)
        {
            return null;
        }
        if (nextMoves == null)
        {
            return null;
        }


        size = nextMoves.size;
        Dictionary<int, RegionId> found = null;
        for (int i = 0; i < size; i++)
        {
            // The first neighbour that produces a path wins, and setting i = size ends the loop. A
            // failed call returns null and its steps are dropped, so the next neighbour continues
            // from this region.
            int depth = previous.Count;
            found = closestProvisionCenter2(nextMoves[i], previous);
            if (found != null)
            {
                i = size;
            }
            else
            {
                while (previous.Count > depth) { previous.Remove(previous.Count - 1); }
            }
        }

        // Send the shortest-path ...
        return found;
    }



	public Dictionary<int, RegionId> closestPortToNation(RegionId fromId, NationId nationId, Dictionary<int, RegionId> previous = null) {
		
		Region fromRegion = fromId.toRegion();
		if(fromRegion == null) {
			return null;
		}
		
		// Set path start
		if(previous == null) {
			previous = new Dictionary<int, RegionId>();
		} 
		
		previous[previous.Count] = fromId;
		
		// If it is a port, stop
		if(fromRegion.port && fromRegion.nationId == nationId) {
			return previous;
		}
		
		
		// Get all the movements avaible in the last added region
		RegionId[] allMovements = fromRegion.moveToRegionsList (RegionType.Undefined);
		int size = allMovements.Length;
		Dictionary<int, RegionId> result = null;
		
		// Process them
		Region region = null;
		for(int i = 0; i < size; ++i) {
			
			region = allMovements[i].toRegion();
			if(region == null) {
				continue;
			}

			// Only the first step has to be owned by nationId; closestPort, called below, does not
			// check owners on the steps after it.
			if(region.nationId != nationId) {
				continue;
			}

			// we already tested this part of the path...
			if(previous != null && previous.ContainsValue(allMovements[i])) {
				continue;
			}

			// Check
			int depth = previous.Count;
			Dictionary<int, RegionId> found = closestPort (allMovements[i], previous);
			
			// If there's no valid path, the branch's steps are dropped
			if (found == null) {
				while (previous.Count > depth) { previous.Remove(previous.Count - 1); }
				continue;
			}
			previous = found;
			
			// If it's not a port on the end, go back a step
			region = previous[previous.Count - 1].toRegion();
			if(region == null || !region.port) {
				previous.Remove(previous.Count - 1);
				continue;
			}
			
			// If it's a better path than the last one, save it
			if(result == null || result.Count > previous.Count) {
				result = new Dictionary<int, RegionId>(previous);
			} 
			
			// We need to go back
			for(int j = previous.Count - 1; j > 0; --j) {
				
				if(previous[j] == allMovements[i]) {
					previous.Remove(j);
					j = 0;
				} else {
					previous.Remove(j);
				}
			}
		}
		
		// Send the shortest-path ...
		return result;
	}

	/// <summary>
	/// Shortests path between two regions of the same nation.
	/// </summary>
	/// <param name="fromId">From identifier.</param>
	/// <param name="toId">To identifier.</param>
	/// <param name="previous">Previous regions.</param>
	public Dictionary<int, RegionId> shortestPathToRegionSameNation(RegionId fromId, RegionId toId, Dictionary<int, RegionId> previous = null) {
		Region fromRegion = fromId.toRegion();
		if(fromRegion == null) {
			return null;
		}

		// Get the closest port
		Dictionary<int, RegionId> ports = closestPortToNation (toId, fromRegion.nationId);

		if(ports == null || ports.Count == 0) {
			return null;
		}

		// Find shortest path to the port
		Dictionary<int, RegionId> path = shortestPathToPortRegionSameNation (fromId, ports[ports.Count - 1], null);
		
		// path may be null here when no same-nation route to the port exists.
		if(ports.Count > 1 && path != null) {
			
			// Appends the port path in reverse, from the region before the port down to toId at
			// index 0, so the result reads from fromId to toId. Example: ports {0:T, 1:A, 2:P}
			// adds A and then T after P.
			for(int i = ports.Count - 2; i != -1; --i) {
				path[path.Count] = ports[i];	
			}			
		}

		// Finish
		return path;
	}

	public Dictionary<string, object> toDictionary()
	{
		Dictionary<string, object> result = new Dictionary<string, object>();
		List<object> regionDicts          = new List<object>();
		// Throws if the list was never filled.
		int length                        = this.pRegions.Length;
		for(int i = 0; i < length; ++i) {
			regionDicts.Add(this.pRegions[i].toDictionary());
		}
		result["regions"] = regionDicts;
		regionDicts       = null;
		return result;
	}
	
	public Dictionary<string, object> stringsToDictionary()
	{
		Dictionary<string, object> result = new Dictionary<string, object>();		
		// Keyed by region id, the form that stringsFromDictionary and the locale files use.
		Dictionary<string, object> regionDicts = new Dictionary<string, object>();
		int length                        = this.pRegions.Length;
		for(int i = 0; i < length; ++i) {
			foreach(KeyValuePair<string, object> entry in this.pRegions[i].stringsToDictionary())
				regionDicts[entry.Key] = entry.Value;
		}
		result["regions"] = regionDicts;
		regionDicts       = null;
		
		return result;
	}
	
	/// <summary>
	/// Fill up the Object with the contents of the Dictionary parameter.
	/// </summary>
	/// <param name="parser">Content Dictionary.</param>
	public bool fromDictionary(Dictionary<string, object> parser)
	{
		// Check parameter
        if(parser == null)
		{
			return false;
		}
		// Check node
		List<object> regions = null;
		if(parser.ContainsKey("regions")) {
			regions = parser["regions"] as List<object>;
		} else {
			return false;
		}
		// Start processing
		this.reset();
		Region region      = null;
		// An entry that is not a Dictionary<string, object> causes an invalid cast exception; if
		// "regions" is not a List<object>, regions is null and the loop throws.
		foreach(Dictionary<string, object> subparser in regions) {
			RegionType type = LocalTypes.int2RegionType(ParserUtil.getInt32FromDict(subparser, "type", LocalTypes.regionType2Int(RegionType.Ground)));
			RegionId rId    = ParserUtil.getRegionIdFromDict(subparser, "id", (RegionId)RegionId.noID);
			// A missing type key defaults to ground.
			if(type == RegionType.Sea) {
				region = new SeaRegion(rId);
			} else {
				region = new GroundRegion(rId);
			}
			// The region is added before it is filled, so its id comes from the "id" key read
			// above.
			this.addRegion(region);
			region.fromDictionary(subparser);
		}
		regions = null;
		region  = null;
		return true;
	}
	
	/// <summary>
	/// Fill up the Object with the contents of the Dictionary parameter.
	/// </summary>
	/// <param name="parser">Content Dictionary.</param>
	public bool stringsFromDictionary(Dictionary<string, object> parser)
	{
		// Check parameter
		if(parser == null || this.pRegions == null)
		{
			return false;
		}
		// Check node
		if(parser.ContainsKey("regions")) {
			// Here "regions" must be a dictionary; every region reads its strings from the same
			// one, and a cast that fails passes null down.
			parser = parser["regions"] as Dictionary<string, object>;
		} else {
			return false;
		}
		// Start processing
		int length = this.pRegions.Length;
		for(int i = 0; i < length; ++i) {
			this.regionAtIndex(i).stringsFromDictionary(parser);
		}
		// Finish
		return true;
	}

	public String log(String info = null) {
		StringBuilder b = new StringBuilder ();

		foreach (KeyValuePair<RegionId, RegionView[]> pair in pRegionViews) {
			for (int i = 0; i < pair.Value.Length; i ++) {
				b.Append ("\nRegionId "+pair.Key+" <-> View "+pair.Value[i].name);
			}
		}

		return b.ToString ();
	}

	int pSearchCallCount;

}
