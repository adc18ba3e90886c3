/*
 * Fills one row of the war report for a move or attack order from a MoveOrderResult. Names and
 * theaters are written only for the origin and destination regions that resolve, and the moved
 * amounts are shown as life points. The destination nation's rounded flag falls back to a generic
 * sprite when the atlas lacks it, and the order icon tells attacks from moves.
 */
using UnityEngine;

public class WarReportEntryMoveOrder : MonoBehaviour {
    public UISprite attackMoveSprite;
    public UISprite destNationFlag;
    public UISprite background;
    public UILabel armyMovedCount;
    public UILabel navyMovedCount;
    public UILabel originRegionName;
    public UILabel destRegionName;
    public UILabel originRegionTheaterName;
    public UILabel destRegionTheaterName;
	
	void Start () {
	}

    public void updateReport(MoveOrderResult result) {

        // A null result leaves the row unchanged.
        if (result == null) {
            return;
        }
        Region origin = result.originRegion.toRegion();
        Region destination = result.destinationRegion.toRegion();

        if(origin != null && originRegionName != null) {
            originRegionName.text = origin.name;
        }

        if (origin != null && originRegionTheaterName != null) {
            originRegionTheaterName.text = MonoSingleton<LocalizeManager>.Instance.underscoresToSpaces(origin.theater);
        }

        if (destination != null && destRegionName != null) {
            destRegionName.text = destination.name;
        }

        if (destination != null && destRegionTheaterName != null) {
            destRegionTheaterName.text = MonoSingleton<LocalizeManager>.Instance.underscoresToSpaces(destination.theater);
        }

        if(armyMovedCount != null) {         
            // Moved amounts are the units' life points printed as plain numbers, not converted to
            // unit counts.
            armyMovedCount.text = result.movedArmyUnitLifePoints.ToString();
        }

        if (navyMovedCount != null) {           
            navyMovedCount.text = result.movedNavyUnitLifePoints.ToString();
        }

        if(destNationFlag != null) {
            var flagName = ResourceManager.flagRoundedNameForNation(result.destinationNation.toNation());
            var sprites = destNationFlag.atlas.GetListOfSprites();

            // The rounded flag name is only used if the atlas contains it, otherwise the generic
            // rounded flag is shown.
            if (sprites.Contains(flagName))  {
                destNationFlag.spriteName = flagName;
            } else {
                destNationFlag.spriteName = "Flag_Random_Rounded";
            }
            
            // The sprite is resized to its pixel size after either choice.
            destNationFlag.MakePixelPerfect();
        }

        if(attackMoveSprite != null) {           
            // Any order type other than Attack gets the move icon.
            attackMoveSprite.spriteName = result.orderType == OrderType.Attack ? "WarReport_AttackOrder" : "WarReport_MoveOrder";
        }
    }
}
