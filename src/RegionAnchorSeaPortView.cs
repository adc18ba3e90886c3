using UnityEngine;

/// <summary>
/// The port icon of a sea zone, which stands for the zone on the map. Its SeaRegionView shows it
/// when a major nation's fleet lies next to the zone (the anchor itself may stay off), and it bears
/// the flag of the nation whose neighbouring region holds the biggest fleet.
/// </summary>
public class RegionAnchorSeaPortView : RegionAnchorView
{
	public UISprite nationFlag;

	protected override void Awake()
	{
		base.Awake();
		if (nationFlag == null)
		{
			GameObject go = new GameObject("NationFlag");
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			nationFlag = go.AddComponent<UISprite>();
		}
	}

	public override void update()
	{
		base.update();
		if (pAnchor == null || nationFlag == null)
		{
			return;
		}

		RegionView regionView = transform.parent == null ? null : transform.parent.GetComponent<RegionView>();
		Region region = regionView == null ? null : regionView.region;
		Region fleetRegion = region == null ? null : MonoSingleton<GameController>.Instance.regions.adjacentMajorRegionWithHighestUnitType(region.id, UnitType.Navy, true);
		Nation nation = (fleetRegion != null && fleetRegion.nationId.valid()) ? fleetRegion.nationId.toNation() : null;

		nationFlag.spriteName = ResourceManager.flagNameForNation(nation);
		nationFlag.enabled = nation != null;
	}

	/// <summary>
	/// Seen whenever the sea zone's view shows it.
	/// </summary>
	protected override bool isActive()
	{
		return true;
	}
}
