/*
 * Sets the localized "spent" caption on the build-forces panel at start, if its label is assigned.
 */
using UnityEngine;

public class GUIBuildForcesStrings : MonoBehaviour {
    public UILabel treasurySpent;
        
         
	void Start () {
        if (treasurySpent != null) {
            treasurySpent.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GeneralStrings_Spent);
        }
        
     
    }	
}
