using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game scene's map: one RegionView (SeaRegionView for a sea zone) for each region of the
/// running game, built as children of this object and registered with the RegionList. Clicks on
/// the map go to onSelectRegion, double clicks to onZoomRegion; getRegionViewTouched tells which
/// region lies under the event's position.
/// </summary>
public class Map : MonoBehaviour
{
	public delegate void RegionEventDelegate(GameObject obj);

	public RegionEventDelegate onSelectRegion;
	public RegionEventDelegate onZoomRegion;

	// The camera that sees the map; without one, UICamera's main camera converts the event positions.
	public Camera mapCamera;
	// Given to each region view's renderer, so that setColor has a material to colour.
	public Material regionMaterial;
	// Shown while the map is highlighted (the regions a move can reach).
	public GameObject highlightFilter;

	protected List<RegionView> pRegionViews = new List<RegionView>();
	protected bool pUserInteractions = true;

	public bool highlighted { get; protected set; }

	/// <summary>
	/// Builds the views of the running game's regions, with their anchors and the connections that
	/// carry orders. The connection views start hidden: a player's are shown at his turn.
	/// </summary>
	public void contruct()
	{
		clear();

		RegionList regions = MonoSingleton<GameController>.Instance.regions;
		if (regions == null || regions.list == null)
		{
			return;
		}
		regions.clearRegionViewList();

		Region[] list = regions.list;
		for (int i = 0; i < list.Length; ++i)
		{
			Region region = list[i];
			if (region == null)
			{
				continue;
			}

			GameObject go = new GameObject(region.nameRaw);
			go.transform.parent = transform;
			RegionView view = region.type == RegionType.Sea ? go.AddComponent<SeaRegionView>() : go.AddComponent<RegionView>();
			view.viewId = i;
			// registered first: a view reaches its region through the RegionList
			regions.registerView(view, region);

			Renderer renderer = view.GetComponent<Renderer>();
			if (renderer != null && regionMaterial != null)
			{
				renderer.sharedMaterial = regionMaterial;
			}
			view.zone = region.zone;
			view.setRegionPosition(region.position);
			view.setColor(colorForRegion(region));
			view.createMesh();
			view.createExistingAnchorsView();
			view.createExistingConnectionsView();
			bindAnchorViews(view);
			view.showConnectionViews(false);

			pRegionViews.Add(view);
		}
	}

	/// <summary>
	/// The touchable region view whose outline holds the position (a screen position, as
	/// UICamera.lastEventPosition, taken as a world position when there is no camera), or null.
	/// </summary>
	public RegionView getRegionViewTouched(Vector2 position)
	{
		Vector3 worldPosition = screenToWorld(position);
		foreach (RegionView view in pRegionViews)
		{
			if (view == null || !view.isTouchable() || view.zone == null || view.zone.Length == 0)
			{
				continue;
			}
			if (view.containsPoint(worldPosition))
			{
				return view;
			}
		}
		return null;
	}

	/// <summary>
	/// Centres the map's camera on the region.
	/// </summary>
	public void focusOnRegionView(RegionView regionView)
	{
		if (regionView == null || mapCamera == null)
		{
			return;
		}

		Vector3 center = regionView.transform.position;
		if (regionView.zone != null && regionView.zone.Length > 0)
		{
			Vector3 sum = Vector3.zero;
			foreach (Vector3 point in regionView.zone)
			{
				sum += point;
			}
			center = regionView.transform.TransformPoint(sum / regionView.zone.Length);
		}

		Vector3 cameraPosition = mapCamera.transform.position;
		mapCamera.transform.position = new Vector3(center.x, center.y, cameraPosition.z);
	}

	public void setHighlighted(bool highlighted)
	{
		this.highlighted = highlighted;
		if (highlightFilter != null)
		{
			highlightFilter.SetActive(highlighted);
		}
	}

	/// <summary>
	/// While not allowed, clicks on the map are ignored (and its collider, if any, is off).
	/// </summary>
	public void setUserInteractions(bool allowed)
	{
		pUserInteractions = allowed;
		Collider mapCollider = GetComponent<Collider>();
		if (mapCollider != null)
		{
			mapCollider.enabled = allowed;
		}
	}

	public void showRegionsAnchors(RegionAnchorType type, bool show = true)
	{
		foreach (RegionView view in pRegionViews)
		{
			if (view != null)
			{
				view.showAnchorsView(type, show);
			}
		}
	}

	/// <summary>
	/// Shows the anchors again (the end of a player's turn hid some) and makes each follow its state.
	/// </summary>
	public void updateRegionsAnchors()
	{
		foreach (RegionView view in pRegionViews)
		{
			if (view == null)
			{
				continue;
			}
			view.showAllAnchorsView(true);
			view.updateAnchorsView();
		}
	}

	/// <summary>
	/// Colours each region after its nation and brings its view and its connection views up to date.
	/// </summary>
	public void updateRegionsView()
	{
		foreach (RegionView view in pRegionViews)
		{
			if (view == null || view.region == null)
			{
				continue;
			}
			view.setColor(colorForRegion(view.region));
			view.updateView();
			view.updateConnectionsView();
		}
	}

	/// <summary>
	/// Shows or hides the order lines leaving the nation's regions. The connection views hold only
	/// the connections that carry move orders, so connectionType names those.
	/// </summary>
	public void updateConnectionViews(NationId nationId, RegionConnectionType connectionType, bool show)
	{
		foreach (RegionView view in pRegionViews)
		{
			if (view == null)
			{
				continue;
			}
			Region region = view.region;
			if (region == null || region.nationId != nationId)
			{
				continue;
			}
			view.updateConnectionsView();
			view.showConnectionViews(show);
		}
	}

	// NGUI's events on the map's collider
	void OnClick()
	{
		if (pUserInteractions && onSelectRegion != null)
		{
			onSelectRegion(gameObject);
		}
	}

	void OnDoubleClick()
	{
		if (pUserInteractions && onZoomRegion != null)
		{
			onZoomRegion(gameObject);
		}
	}

	/// <summary>
	/// The nation's colour, or the region's own for a region without a nation.
	/// </summary>
	protected Color colorForRegion(Region region)
	{
		Nation nation = region.nationId.valid() ? region.nationId.toNation() : null;
		return nation != null ? nation.graphic : region.graphic;
	}

	protected Vector3 screenToWorld(Vector2 position)
	{
		Camera eventCamera = mapCamera != null ? mapCamera : UICamera.mainCamera;
		if (eventCamera == null)
		{
			return new Vector3(position.x, position.y, 0f);
		}
		Vector3 world = eventCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
		return new Vector3(world.x, world.y, transform.position.z);
	}

	/// <summary>
	/// Gives the region view its fortification, supply centre and port icons (the move arrows start
	/// at the fortification), and turns the unit anchors' icons into unit counters: the army's and
	/// the navy's.
	/// </summary>
	protected void bindAnchorViews(RegionView view)
	{
		view.fortified = firstAnchorView(view, RegionAnchorType.Fortification);
		view.supplyCenter = firstAnchorView(view, RegionAnchorType.SupplyCenter);
		view.port = firstAnchorView(view, RegionAnchorType.Port);

		foreach (RegionAnchorView anchorView in view.regionAnchorViewForType(RegionAnchorType.Unit))
		{
			RegionAnchorUnitView unitView = anchorView as RegionAnchorUnitView;
			if (unitView == null)
			{
				GameObject go = anchorView.gameObject;
				RegionAnchor anchor = anchorView.getAnchor();
				// at once, so that the anchor lookups of this frame find the counter alone
				DestroyImmediate(anchorView);
				unitView = go.AddComponent<RegionAnchorUnitView>();
				unitView.setAnchor(anchor);
			}

			Unit unit = unitView.unit;
			if (unit == null)
			{
				continue;
			}
			if (unit.type == UnitType.Army)
			{
				view.army = unitView;
			}
			else if (unit.type == UnitType.Navy)
			{
				view.navy = unitView;
			}
		}
	}

	protected static RegionAnchorView firstAnchorView(RegionView view, RegionAnchorType type)
	{
		RegionAnchorView[] anchorViews = view.regionAnchorViewForType(type);
		return anchorViews.Length > 0 ? anchorViews[0] : null;
	}

	/// <summary>
	/// Destroys the views built before.
	/// </summary>
	protected void clear()
	{
		foreach (RegionView view in pRegionViews)
		{
			if (view != null)
			{
				view.transform.parent = null;
				Destroy(view.gameObject);
			}
		}
		pRegionViews.Clear();
	}
}
