/*
 * Renders one attack entry of a war report from a BattleStats record and reports clicks on its
 * details button. updateReport stores the attacked region's id, writes initial and remaining
 * counts and the losses for army and navy, and marks the win or loss with a sprite and colours. It
 * also shows the victory points and the flag of the nation that defended in the last round.
 * onDetails hands the stored region id to onDetailsCallback.
 */
using UnityEngine;

public class WarReportEntryAttack : MonoBehaviour {
	public delegate void DetailsCallback(RegionId regionId);
	/// <summary>
	/// Holds the no-id value until updateReport runs, so a details click before that passes
	/// TallenorId.noID.
	/// </summary>
	protected RegionId regionId = (RegionId)TallenorId.noID;

	public UISprite winLose;
	public UISprite pvBackground;
	public UISprite attackedNationFlag;
	public UILabel attackArmyLost;
	public UILabel attackNavyLost;
	public UILabel attackArmyInitial;
	public UILabel attackNavyInitial;
	public UILabel attackPV;
	public UILabel attackedRegionName;
	public UILabel attackedRegionTheaterName;

	public UIButton detailsButton;
	public DetailsCallback onDetailsCallback;

	private void Start () {
		
	}

	public void updateReport(Region attackedRegion, BattleStats battleStats){
		// A missing region or missing stats leave the entry untouched, including the stored id.
		if(attackedRegion == null || battleStats == null){
			return;
		}
		regionId = attackedRegion.id;

		if(attackedRegionTheaterName != null){
			attackedRegionTheaterName.text = MonoSingleton<LocalizeManager>.Instance.underscoresToSpaces(attackedRegion.theater);
		}

		if(attackedRegionName != null){
			attackedRegionName.text = attackedRegion.name;
		}
		
		if(attackArmyInitial != null){
			// Shows starting units and what remains; for example, 12 units with 5 lost reads "12
			// -> 7".
			attackArmyInitial.text = string.Format("{0} -> {1}",
			                                       battleStats.totalAttackerUnit(UnitType.Army).ToString(),
			                                       (battleStats.totalAttackerUnit(UnitType.Army)-battleStats.totalAttackerUnitLost(UnitType.Army)).ToString()
			                                       );
		}
		if(attackNavyInitial != null){
			attackNavyInitial.text = string.Format("{0} -> {1}",
			                                       battleStats.totalAttackerUnit(UnitType.Navy).ToString(),
			                                       (battleStats.totalAttackerUnit(UnitType.Navy)-battleStats.totalAttackerUnitLost(UnitType.Navy)).ToString()
			                                       );
		}
		
		if(attackArmyLost != null){
			// "{Dead}" is passed as an argument rather than being part of the format, so its
			// braces stay literal and the output reads like "({Dead} 5)".
			attackArmyLost.text = string.Format("({0} {1})",
			                                    "{Dead}",
			                                    battleStats.totalAttackerUnitLost(UnitType.Army).ToString()
			                                    );
		}
		if(attackNavyLost != null){
			attackNavyLost.text = string.Format("({0} {1})",
			                                    "{Dead}",
			                                    battleStats.totalAttackerUnitLost(UnitType.Navy).ToString()
			                                    );
		}

		if(winLose != null){
			// The sprite follows the last battle's outcome, and MakePixelPerfect resizes the
			// widget to the chosen sprite.
			winLose.spriteName = battleStats.attackerWonLastBattle() ? "Acquired": "Battle";
			winLose.MakePixelPerfect();
		}

		// The defending nation is looked up for the last round, and the victory points and flag
		// below both use that nation.
		Nation defenderNationAtLastRound = battleStats.defenderRegionNationForRound(battleStats.lastBattleRound()).toNation();
		// If that nation does not resolve, the victory points and the flag keep their previous
		// values.
		if(defenderNationAtLastRound != null){
			if(attackPV != null){
				attackPV.text = battleStats.attackerVP(attackedRegion.id,defenderNationAtLastRound.id).ToString();
				attackPV.color = battleStats.attackerWonLastBattle() ? PreferencesManager.textGainColor : PreferencesManager.textLossColor;
			}

			// attackedNationFlag must be assigned whenever a defending nation resolves, since it
			// is used here without a check.
			BetterList<string> spritesList = attackedNationFlag.atlas.GetListOfSprites();
			string spriteName = ResourceManager.flagRoundedNameForNation(defenderNationAtLastRound);
			if(spritesList.Contains(spriteName)){
				attackedNationFlag.spriteName = spriteName;
			}else{
				attackedNationFlag.spriteName = "Flag_Random_Rounded";
			}
			attackedNationFlag.MakePixelPerfect();
		}

		Color defaultColor = battleStats.attackerWonLastBattle() ? PreferencesManager.backgoundGainColor : PreferencesManager.backgroundLossColor;
		detailsButton.defaultColor = defaultColor;
		// Hover is the outcome colour plus the highlight colour, added component by component.
		detailsButton.hover = defaultColor + PreferencesManager.backgroundHighlightAdditonalColor;
	}

	// OnCallback Show details
	public void onDetails(){
		// Without a callback, the click does nothing.
		if(onDetailsCallback != null){
			onDetailsCallback(regionId);
		}
	}
}
