/*
 * Fills one row of attack details from a UnitOffenseGroupInfos record: army and navy life points
 * before and after, the losses, and the origin region's name and theater. The background is tinted
 * for loss when the group was annihilated and for gain otherwise. Each unassigned widget is
 * skipped.
 */
using UnityEngine;

public class WarReportEntryAttackDetails : MonoBehaviour {
	public UISprite background;
	public UILabel armyLost;
	public UILabel navyLost;
	public UILabel armyInitial;
	public UILabel navyInitial;
	public UILabel originRegionName;
	public UILabel originRegionTheater;

	private void Start () {
		
	}

	public void updateReport(UnitOffenseGroupInfos infos){
		if(infos == null){
			return;
		}

		// The origin region may not resolve. In that case the name and theater keep their old
		// text, while the counts are still written.
		Region fromRegion = infos.fromRegionId.toRegion();

		if(armyInitial != null){
			// Shows initial life points and what remains; for example, 40 with 15 lost reads "40
			// -> 25".
			armyInitial.text = string.Format("{0} -> {1}",
			                                 infos.lifepointsInitial(UnitType.Army).ToString(),
				         					 (infos.lifepointsInitial(UnitType.Army)-infos.lifepointsLost(UnitType.Army)).ToString()
				        					 );
		}
		if(navyInitial != null){
			navyInitial.text = string.Format("{0} -> {1}",
			                                 infos.lifepointsInitial(UnitType.Navy).ToString(),
							         		 (infos.lifepointsInitial(UnitType.Navy)-infos.lifepointsLost(UnitType.Navy)).ToString()
				        					 );
		}
		
		if(armyLost != null){
			// "{Dead}" is a format argument, so it is printed as is, giving output like "({Dead}
			// 15)".
			armyLost.text = string.Format("({0} {1})",
			                              "{Dead}",
				                          infos.lifepointsLost(UnitType.Army).ToString()
				        				  );
		}
		if(navyLost != null){
			navyLost.text = string.Format("({0} {1})",
			                              "{Dead}",
				                          infos.lifepointsLost(UnitType.Navy).ToString()
					        			  );
		}

		if(originRegionName != null && fromRegion != null){
			originRegionName.text = fromRegion.name;
		}
		
		if(originRegionTheater != null && fromRegion != null){
			originRegionTheater.text = MonoSingleton<LocalizeManager>.Instance.underscoresToSpaces(fromRegion.theater);
		}

		if(background != null){
			background.color = infos.annihilated ? PreferencesManager.backgroundLossColor : PreferencesManager.backgoundGainColor;
		}
	}

}
