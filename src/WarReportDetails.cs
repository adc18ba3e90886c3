/*
 * Fills a war report detail panel for one region: the owning nation's rounded flag, the region
 * name and its theater with underscores turned into spaces. If the atlas lacks the nation's flag,
 * a random rounded flag is shown instead. show hides or reveals the panel through alpha alone, so
 * the object stays active.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class WarReportDetails : MonoBehaviour {
	public UISprite nationFlag;
	public UILabel destRegionName;
	public UILabel destRegionTheater;

	private void Start () {
		
	}

	public void update(RegionId regionId){
		Region r = regionId.toRegion();
		// A region id that does not resolve leaves the panel unchanged.
		if(r == null){
			return;
		}

		if(nationFlag != null){
			string spriteName = ResourceManager.flagRoundedNameForNation(r.nationId.toNation());
			BetterList<string> spritesList = nationFlag.atlas.GetListOfSprites();
			// The name is checked against the atlas before use, so the sprite always names an
			// entry that exists.
			if(spritesList.Contains(spriteName)){
				nationFlag.spriteName = spriteName;
			}else{
				nationFlag.spriteName = "Flag_Random_Rounded";
			}
		}

		if(destRegionName != null){
			destRegionName.text = r.name;
		}
		
		if(destRegionTheater != null){
			destRegionTheater.text = MonoSingleton<LocalizeManager>.Instance.underscoresToSpaces(r.theater);
		}
	}

	public void show(bool show){
		GetComponent<UIPanel>().alpha = show ? 1.0f : 0.0f;
	}
}
