/*
 * Displays one map region as a MonoBehaviour and links the visuals to a Region model in
 * GameController's region registry. The region is looked up again on every access rather than
 * held. Awake creates a child connections view from a prefab, and every connection method does
 * nothing if that step failed. Anchor views are created as direct children of this transform, and
 * later calls find them by scanning those children. Many virtual methods have empty bodies here
 * and are meant to be overridden by subclasses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

[RequireComponent(typeof(MeshRenderer))] 
public class RegionView: MonoBehaviour
{
    public int viewId;  //that is the same Id than the Region controller
    public Vector3[] zone;
    // for editor debug
    public string regionId;
    public string nationId;

    /// <summary>
    /// Only the center is written here, by setRegionPosition; the extent is left as declared.
    /// </summary>
    public Bounds bounds;

    // the ribbons view (would not be a direct child -> reparent since GO as paren are useless for regions)
    public RegionAnchorView fortified;
    public RegionAnchorView supplyCenter;
    public RegionAnchorView port;
    public RegionAnchorUnitView navy;
    public RegionAnchorUnitView army;

    /// <summary>
    /// Stays null unless a subclass assigns it, and updateFrontierColor returns early while it is
    /// null.
    /// </summary>
    protected RegionFrontierView pRegionFrontierView;
    /// <summary>
    /// Set in Awake only when the prefab loads and carries a RegionConnectionsView. Every
    /// connection method checks it for null before use.
    /// </summary>
    protected RegionConnectionsView pConnectionsViewRoot;

    // LOD
    protected bool    pLODHidden = true;   // for LOD

    #region methods

    /// <summary>
    /// Assigning transform.parent keeps the instance's world position, and it then moves with this
    /// region. If the prefab is missing, the error is logged and pConnectionsViewRoot stays null.
    /// </summary>
    public void Awake()
    {

        string path = PreferencesManager.prefabsRegionConnectionsPath;
        UnityEngine.Object prefab = Resources.Load(path);
        if (prefab == null)
        {
            Debugger.LogError(string.Format("Prefab for RegionConnectionsView invalid : {0}", path));
            return;
        }
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        if (go != null)
        {
            go.transform.parent = transform;
            pConnectionsViewRoot = go.GetComponent<RegionConnectionsView>();
        }
        prefab = null;
    }

    /// <summary>
    /// Copies the ids into strings so they show in the inspector, and uses the noID text when no
    /// Region is found for this view.
    /// </summary>
    public void Start()
    {
        // for editor debug
        regionId = region == null ? TallenorId.noID.ToString() : region.id.ToString();
        nationId = region == null ? TallenorId.noID.ToString() : region.nationId.ToString();
    }

    /// <summary>
    /// Set the position of the RegionView GameObject. (all geo RegionView MUST have a parent)
    /// </summary>
    public virtual void setRegionPosition(Vector3 pos)
    {
        // The position is relative to the parent, and the scale is reset to one so child anchors
        // are not scaled.
        transform.localPosition = pos;
        transform.localScale = Vector3.one;
        // for debug (this is where all the anchors will be placed)
        bounds.center = pos;
    }

    /// <summary>
    /// Gets the color of the region
    /// </summary>
    /// <returns>
    /// The color.
    /// </returns>
    public virtual Color getColor()
    {
        // Returns an all-zero Color when there is no renderer or material. Reading
        // Renderer.material gives this renderer its own material instance, so colour reads and
        // writes affect only this region.
        if (GetComponent<Renderer>() == null || GetComponent<Renderer>().material == null)
        {
            return new Color();
        }


        return GetComponent<Renderer>().material.GetColor("_Color");
    }

    /// <summary>
    /// Sets the color the the Region
    /// </summary>
    /// <param name='col'>
    /// Color.
    /// </param>
    public virtual void setColor(Color col)
    {
        if (GetComponent<Renderer>() == null || GetComponent<Renderer>().material == null)
        {
            return;
        }

        // The colour is passed through clampedColor before it is written to the shader's _Color
        // property.
        GetComponent<Renderer>().material.SetColor("_Color", col.clampedColor());
    }

    /// <summary>
    /// sets if the class is Hovered. The update of the frontier is handled here
    /// </summary>
    /// <param name="hovered"></param>
    public virtual void setHovered(bool hovered = true)
    {
        // the update frontier color is called into updateFrontierColor
    }

    /// <summary>
    /// Gets the position from GameObject.
    /// </summary>
    /// <returns>
    /// region the GameObject local position.
    /// </returns>
    public virtual Vector3 getRegionPosition()
    {
        return transform.localPosition;
    }

    /// <summary>
    /// Sets if the Region is selected. Usages :
    ///     - Display specific UI for the Region selected
    /// </summary>
    /// <param name='selected'>
    /// Selected.
    /// </param>
    public virtual void setSelected(bool selected = true)
    {
        // the update frontier color is called into updateFrontierColor
    }

    /// <summary>
    /// Sets if the Region is highlighted. Usages :
    ///     - Special VFX for that Region
    /// </summary>
    /// <param name='highlighted'>
    /// Highlighted.
    /// </param>
    public virtual void setHighlighted(bool highlighted = true)
    {
        // the update frontier color is called into updateFrontierColor
    }

    public virtual void setShadowed(bool shadowed = true)
    {
    }

    /// <summary>
    /// Adds extra colours on top of the default frontier colour, one for each state that applies.
    /// For example, a hovered and selected region gets default plus the hovered extra plus the
    /// selected extra. Hovered comes from the argument, while selected and highlighted are read
    /// from the Region model.
    /// </summary>
    public virtual void updateFrontierColor(bool hovered = false)
    {
        if (pRegionFrontierView == null)
        {
            return;
        }

        Color colorToApply = 
            PreferencesManager.groundRegionFrontierDefaultColor +
                (hovered ? PreferencesManager.groundRegionFrontierAdditionnalHoveredColor : Color.black) +
                (region.selected ? PreferencesManager.selectRegionFrontierAdditionnalColor : Color.black) +
                (region.highlighted ? PreferencesManager.highlightRegionFrontierAdditionalColor : Color.black);

        pRegionFrontierView.setColor(colorToApply);
    }

    /// <summary>
    /// This is a registry lookup on every access, so methods copy it into a local to avoid repeated
    /// lookups. It can be null, which nation and Start check for.
    /// </summary>
    public Region region
    {
        get
        {
            return MonoSingleton<GameController>.Instance.regions.regionForView(this);
        }
    }

    /// <summary>
    /// Returns null when there is no Region or its nationId is not valid.
    /// </summary>
    public Nation nation
    {
        get
        {
            Region region = this.region;
            if (region == null)
                return null;


            return region.nationId.valid() ? region.nationId.toNation() : null;
        }
    }

    /// <summary>
    /// Creates the mesh for the region, and displays properly the Region.
    /// YOU MUST use setColor and setRegionPosition BEFORE.
    /// </summary>
    public virtual void createMesh()
    {
        // overrided in children classes
    }

    public virtual void updateView()
    {
        
    }

    public virtual bool isTouchable()
    {
        return true;
    }

    /// <summary>
    /// Creates one connection view for each entry in region.connections, with this region's id as
    /// the origin. Each view is updated right away, and a null result from addConnection is
    /// skipped. There is no null check on region here.
    /// </summary>
    public virtual void createExistingConnectionsView()
    {
        Region region = this.region;
        if (region.connections == null || pConnectionsViewRoot == null)
        {
            return;
        }

        RegionConnectionView conView = null;
        int length = region.connections.Length;
        for (int i = 0; i < length; ++i)
        {
            conView = pConnectionsViewRoot.addConnection(region.id, region.connections[i]);
            if (conView != null)
            {
                conView.update();
            }
        }
    }

    /// <summary>
    /// Only forwards the call to the connections root, without updating the new view.
    /// </summary>
    public virtual void addConnectionView(RegionId origin, RegionConnection connection)
    {
        if (pConnectionsViewRoot == null)
        {
            return;
        }

        pConnectionsViewRoot.addConnection(origin, connection);
    }

    public virtual void removeConnectionView(RegionConnection connection)
    {
        if (pConnectionsViewRoot == null)
        {
            return;
        }

        pConnectionsViewRoot.removeConnection(connection);
    }

    public virtual void updateConnectionsView()
    {
        if (pConnectionsViewRoot == null)
        {
            return;
        }

        pConnectionsViewRoot.updateConnectionsForRegion(region);
    }

    public virtual void showConnectionViews(bool show)
    {
        if (pConnectionsViewRoot == null)
        {
            return;
        }

        pConnectionsViewRoot.showConnections(show);
    }

    /// <summary>
    /// Returns the connections root, or null when Awake could not create it.
    /// </summary>
    public virtual RegionConnectionsView getConnectionsView()
    {
        if (pConnectionsViewRoot == null)
        {
            return null;
        }

        return pConnectionsViewRoot;
    }

    public virtual void showAnchorsUnits(bool state)
    {

    }

    /// <summary>
    /// Calls the virtual addAnchorView for each anchor, so a subclass override also applies to the
    /// initial anchors.
    /// </summary>
    public virtual void createExistingAnchorsView()
    {
        Region region = this.region;
        if (region.anchors == null)
        {
            return;
        }

        int length = region.anchors.Length;
        
        for (int i = 0; i < length; ++i)
        {
            addAnchorView(region.anchors[i]);
        }
    }

    /// <summary>
    /// Loads the anchor prefab on every call and shows an error alert if it is missing. The
    /// GameObject is returned even if it has no RegionAnchorView.
    /// </summary>
    public virtual GameObject addAnchorView(RegionAnchor anchor)
    {
        string path = PreferencesManager.prefabsRegionAnchorPath;
        UnityEngine.Object prefab = Resources.Load(path);
        if (prefab == null)
        {
            MonoSingleton<GameController>.Instance.showAlert("ERREUR", string.Format("Prefab for RegionAnchorView invalid : {0}", path), MsBoxType.ERROR);
            return null;
        }
        GameObject go = UnityEngine.Object.Instantiate(prefab) as GameObject;
        if (go == null)
        {
            return null;
        }

        RegionAnchorView anchorView = go.GetComponent<RegionAnchorView>();
        if (anchorView != null)
        {
            anchorView.setAnchor(anchor);
        }

        // Parenting under this transform is what lets removeAnchorView, updateAnchorsView and the
        // show methods find the anchor view.
        go.transform.parent = transform;
        return go;
    }

    /// <summary>
    /// Destroys every direct child whose anchor id matches, not just the first one. Destroy takes
    /// effect at the end of the frame, so the children are still present while the loop runs.
    /// </summary>
    public virtual void removeAnchorView(RegionAnchor anchor)
    {
        if (anchor == null)
        {
            return;
        }

        RegionAnchorView anchorView = null;
        foreach (Transform t in transform)
        {
            anchorView = t.gameObject.GetComponent<RegionAnchorView>();
            if (anchorView == null)
            {
                continue;
            }

            if (anchorView.getAnchor().id == anchor.id)
            {
                Destroy(t.gameObject);
            }
        }
    }

    /// <summary>
    /// Refreshes every direct child that has a RegionAnchorView, and ignores other children.
    /// </summary>
    public virtual void updateAnchorsView()
    {
        RegionAnchorView anchorView = null;
        foreach (Transform t in transform)
        {
            anchorView = t.gameObject.GetComponent<RegionAnchorView>();
            if (anchorView == null)
            {
                continue;
            }

            anchorView.update();
        }
    }

    /// <summary>
    /// Skips children with no anchor or with an anchor of a different type, so only matching
    /// anchors are shown or hidden.
    /// </summary>
    public virtual void showAnchorsView(RegionAnchorType type, bool show)
    {
        RegionAnchorView anchorView = null;
        RegionAnchor anchor = null;
        foreach (Transform t in transform)
        {
            anchorView = t.gameObject.GetComponent<RegionAnchorView>();
            if (anchorView == null)
            {
                continue;
            }

            anchor = anchorView.getAnchor();
            if (anchor == null || anchor.type != type)
            {
                continue;
            }

            anchorView.show(show);
        }
    }

    /// <summary>
    /// Does the same as showAnchorsView but without the type filter, and still skips views that
    /// have no anchor.
    /// </summary>
    public virtual void showAllAnchorsView(bool show)
    {
        RegionAnchorView anchorView = null;
        RegionAnchor anchor = null;
        foreach (Transform t in transform)
        {
            anchorView = t.gameObject.GetComponent<RegionAnchorView>();
            if (anchorView == null)
            {
                continue;
            }

            anchor = anchorView.getAnchor();
            if (anchor == null)
            {
                continue;
            }

            anchorView.show(show);
        }
    }

    /// <summary>
    /// Filters on the view's own type field, not on getAnchor().type. Returns an empty array when
    /// nothing matches.
    /// </summary>
    public virtual RegionAnchorView[] regionAnchorViewForType(RegionAnchorType regionAnchorType)
    {
        List<RegionAnchorView> res = new List<RegionAnchorView>();

        RegionAnchorView regionAnchorView = null;
        foreach (Transform t in transform)
        {
            regionAnchorView = t.gameObject.GetComponent<RegionAnchorView>();
            if (regionAnchorView == null)
            {
                continue;
            }

            if (regionAnchorView.type == regionAnchorType)
            {
                res.Add(regionAnchorView);
            }
        }

        return res.ToArray();
    }

    public RegionId nearestAdjacentRegionWithSeaPort()
    {
        return RegionView.nearestAdjacentRegionWithSeaPort(region.id);
    }

    /// <summary>
    /// Picks the adjacent region with a SeaPort anchor whose first view is closest to this region's
    /// port anchor. Returns null if there are no such neighbours or no view for this region, and
    /// noID if no neighbour has a view. For example, distances of 5 and 3 give the second id.
    /// </summary>
    public static RegionId nearestAdjacentRegionWithSeaPort(RegionId region)
    {
        RegionId[] neighboors = MonoSingleton<GameController>.Instance.regions.adjacentRegionsWithAnchor(region, RegionAnchorType.SeaPort);
        if (neighboors == null || neighboors.Length == 0)
        {
            return null;
        }

        RegionView[] views = MonoSingleton<GameController>.Instance.regions.viewForRegion(region.toRegion());
        if (views == null || views.Length == 0)
        {
            return null;
        }
        RegionView center = views[0];

        RegionId res = TallenorId.noID;
        float min = float.MaxValue;

        foreach (RegionId id in neighboors)
        {
            RegionView[] neighboorViews = MonoSingleton<GameController>.Instance.regions.viewForRegion(id.toRegion());
            if (neighboorViews == null || neighboorViews.Length == 0)
            {
                continue;
            }
            RegionView neighboor = neighboorViews[0];

            // Measures from this region's port field to the neighbour view's transform, both in
            // world space.
            float dist = Vector3.Distance(center.port.transform.position, neighboor.transform.position);

            if (dist < min)
            {
                min = dist;
                res = id;
            }
        }
        return res;
    }

    /// <summary>
    /// The point is converted to local space because the zone polygon is in this transform's local
    /// coordinates.
    /// </summary>
    public virtual bool containsPoint(Vector3 worldCoord)
    {
        return(MeshUtil.containsPoint(transform.InverseTransformPoint(worldCoord), zone));
    }

    /// <summary>
    /// Starts with the region name. An unplayable region adds only the localized unplayable line
    /// and returns; otherwise, when there is a nation, a new line adds its flag symbol and name.
    /// </summary>
    public virtual string tooltipDescription()
    {
        StringBuilder res = new StringBuilder();

        res.Append(region.name);
        if (!region.playable)
        {
            res.Append("\n");
            res.Append(LocalizeManager.Instance.strFor(LocalizedStrCode.GeneralStrings_UnplayableZone));
            return res.ToString();
        }

        if (nation != null)
        {
            res.Append("\n");
            res.Append(ResourceManager.fontsymbolFlagNameForNation(nation.id));
            res.Append(" " + nation.nameM);
        }
        return res.ToString();
    }

    /// <summary>
    /// The base class has no advanced text and returns an empty string.
    /// </summary>
    public virtual string tooltipAdvancedDescription()
    {
        return string.Empty;
    }

    /// <summary>
    /// To hide(or not) if zoom is set on low LOD value. Usefull to clean the map
    /// </summary>
    /// <param name="hidden"></param>
	public void setLODHidden(bool hidden = true, bool update = true)
    {
		// Passing update as false lets a caller change several regions and refresh their anchors
		// later. Otherwise the anchors are refreshed here so they reflect the new LOD state.
		pLODHidden = hidden;
        if (update)
        {
            updateAnchorsView();
        }
	}
    #endregion methods
}
