/*
 * Fills the region panel's economy and military headings once in Start with localized strings,
 * each only if assigned; the title label is not written here.
 */
using UnityEngine;

public class GUIRegionInfosStrings : MonoBehaviour {

    public UILabel title;
    public UILabel EconomyLabel;
    public UILabel MilitaryLabel;
    //--------------------------------------------------//
	// MONOBEHAVIOUR METHODS                            //
	//--------------------------------------------------// 
	
	private void Start()
	{
        if(EconomyLabel != null) {
            EconomyLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIRegionInfos_EconomicInfo);
        }

        if(MilitaryLabel != null) {
            MilitaryLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIRegionInfos_MilitaryInfo);
        }
	}
}
