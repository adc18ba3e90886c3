/*
 * Drives the row of six nation buttons plus the large current-nation flag. setNation highlights
 * the current player's nation and greys out the nations in the given list, while
 * setUserInteractions forwards one flag to every assigned button. Unassigned buttons are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class HUDNations : MonoBehaviour {
	// For each player (nation), on selected and one for unselected
	public HUDNation nationEn;
	public HUDNation nationDe;
	public HUDNation nationFr;
	public HUDNation nationUs;
	public HUDNation nationJp;
	public HUDNation nationRu;

	public HUDCurrentNation currentNation;

	public void setNation(NationFlagType currentNationFlag, NationFlagType[] eliminatedNationFlag){
		if(this.currentNation != null){
			// The big flag shows the current nation even when that nation is also in the disabled
			// list.
			this.currentNation.setSelected(currentNationFlag);
		}
		// Copied into a list so Contains can be used; a null array becomes an empty list, so
		// nothing is greyed out.
		List<NationFlagType> eliminatedNationFlags = eliminatedNationFlag == null? new List<NationFlagType>() : new List<NationFlagType>(eliminatedNationFlag);
		if (this.nationEn != null) {
			// Disabled is set before selected because the selected test reads it back. With
			// current Flag_Fr and Flag_Fr in the list, France is greyed out and shows its
			// unselected sprite instead of being highlighted.
			this.nationEn.setDisabled(eliminatedNationFlags.Contains(NationFlagType.Flag_En));
			this.nationEn.setSelected( currentNationFlag == NationFlagType.Flag_En && !this.nationEn.disabled );
		}
		if (this.nationDe != null) {
			this.nationDe.setDisabled(eliminatedNationFlags.Contains(NationFlagType.Flag_De));
			this.nationDe.setSelected( currentNationFlag == NationFlagType.Flag_De && !this.nationDe.disabled );
		}
		if (this.nationFr != null) {
			this.nationFr.setDisabled(eliminatedNationFlags.Contains(NationFlagType.Flag_Fr));
			this.nationFr.setSelected( currentNationFlag == NationFlagType.Flag_Fr && !this.nationFr.disabled );
		}
		if (this.nationUs != null) {
			this.nationUs.setDisabled(eliminatedNationFlags.Contains(NationFlagType.Flag_Us));
			this.nationUs.setSelected( currentNationFlag == NationFlagType.Flag_Us && !this.nationUs.disabled );
		}
		if (this.nationJp != null) {
			this.nationJp.setDisabled(eliminatedNationFlags.Contains(NationFlagType.Flag_Jp));
			this.nationJp.setSelected( currentNationFlag == NationFlagType.Flag_Jp && !this.nationJp.disabled );
		}
		if (this.nationRu != null) {
			this.nationRu.setDisabled(eliminatedNationFlags.Contains(NationFlagType.Flag_Ru));
			this.nationRu.setSelected( currentNationFlag == NationFlagType.Flag_Ru && !this.nationRu.disabled );
		}
	}

	public void setUserInteractions(bool allowed){
		if (this.nationEn != null) { this.nationEn.setUserInteraction(allowed); }
		if (this.nationDe != null) { this.nationDe.setUserInteraction(allowed); }
		if (this.nationFr != null) { this.nationFr.setUserInteraction(allowed); }
		if (this.nationUs != null) { this.nationUs.setUserInteraction(allowed); }
		if (this.nationJp != null) { this.nationJp.setUserInteraction(allowed); }
		if (this.nationRu != null) { this.nationRu.setUserInteraction(allowed); }
	}
}
