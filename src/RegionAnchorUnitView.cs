using UnityEngine;

/// <summary>
/// A unit counter: the flag of the nation and the number of units. On a region it stands for the
/// army or the navy of its RegionAnchorUnit, seen while that unit has life points; the count is the
/// true one for the current player's own regions, the spy estimate where he spied, hidden elsewhere.
/// MoveOrderUnitView also uses it, without an anchor, to count the units of move orders.
/// </summary>
public class RegionAnchorUnitView : RegionAnchorView
{
	public UILabel unitCount;
	public UISprite nationFlag;

	protected override void Awake()
	{
		base.Awake();
		// a counter built without its prefab gets plain widgets on child objects
		if (unitCount == null)
		{
			GameObject go = new GameObject("UnitCount");
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			unitCount = go.AddComponent<UILabel>();
		}
		if (nationFlag == null)
		{
			GameObject go = new GameObject("NationFlag");
			go.transform.parent = transform;
			go.transform.localPosition = Vector3.zero;
			nationFlag = go.AddComponent<UISprite>();
		}
	}

	/// <summary>
	/// The unit of the anchor, or null.
	/// </summary>
	public Unit unit
	{
		get
		{
			RegionAnchorUnit anchor = pAnchor as RegionAnchorUnit;
			if (anchor == null || anchor.unitId == null || !anchor.unitId.valid())
			{
				return null;
			}
			return anchor.unitId.toUnit();
		}
	}

	public override void update()
	{
		base.update();

		Unit unit = this.unit;
		if (unit == null)
		{
			return;
		}

		RegionView regionView = transform.parent == null ? null : transform.parent.GetComponent<RegionView>();
		Region region = regionView == null ? null : regionView.region;
		if (region == null)
		{
			return;
		}

		Nation nation = region.nationId.valid() ? region.nationId.toNation() : null;
		if (nationFlag != null)
		{
			nationFlag.spriteName = ResourceManager.flagNameForNation(nation);
			nationFlag.enabled = nation != null;
		}

		if (unitCount != null)
		{
			unitCount.text = countText(unit, region);
		}
	}

	protected override bool isActive()
	{
		Unit unit = this.unit;
		return unit != null && unit.lifePoints > 0;
	}

	protected override string spriteName()
	{
		Unit unit = this.unit;
		return unit == null ? base.spriteName() : "Anchor_" + unit.type;
	}

	/// <summary>
	/// What the current player knows of the unit's count, as HUDRegionInfos shows it.
	/// </summary>
	protected string countText(Unit unit, Region region)
	{
		Player player = MonoSingleton<GameController>.Instance.players == null ? null : MonoSingleton<GameController>.Instance.players.current;
		if (player == null || player.nationId == region.nationId)
		{
			return LocalizeManager.formatLocalNumber(unit.unitCount());
		}

		SpyData spyData = player.spyDataForRegionId(region.id);
		if (spyData == null)
		{
			return PreferencesManager.stringHiddenRegionInformation;
		}
		if (unit.type == UnitType.Navy)
		{
			return LocalizeManager.formatLocalNumber(Navy.unitCountForLifePoints(spyData.navyCount));
		}
		return LocalizeManager.formatLocalNumber(Army.unitCountForLifePoints(spyData.armyCount));
	}
}
