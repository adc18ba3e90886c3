using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// A sea zone has no connection views and cannot be touched directly. It is represented by its port
/// icon and by the flag of the nearby major navy.
/// </summary>
[RequireComponent(typeof(MeshRenderer))] 
public class SeaRegionView : RegionView 
{
    /// <summary>
    /// The nation whose fleet was last found adjacent. It remains noID until updateAnchorsView
    /// finds one, and until then the tooltip is empty.
    /// </summary>
    private NationId pLinkedNationId = TallenorId.noID;

    #region methods
    public override void createMesh()
    {
        Region region = this.region;

        if (region == null)
        {
            return;
        }
        name = region.name;

        if (PreferencesManager.seaFrontierEnabled)
        {
            zone = region.zone;
            if (zone == null)
            {
                return;
            }
            // The frontier is drawn flat, with z forced to 0 no matter what depth the zone data
            // has.
            Vector3[] verticesFrontier = new Vector3[zone.Length];
            for (int i = 0; i < verticesFrontier.Length; i++)
                verticesFrontier[i] = new Vector3(zone[i].x, zone[i].y, 0f);
            pRegionFrontierView = new RegionFrontierView(gameObject, verticesFrontier, name+"_SeaFrontier");
            pRegionFrontierView.setColor(PreferencesManager.seaRegionFrontierColor);
        }
    }


    public override void showConnectionViews(bool show)
    {
        // not connection view for sea zone
    }

    public override void removeConnectionView(RegionConnection connection)
    {
    }

    public override void addConnectionView(RegionId origin, RegionConnection connection)
    {
        // no connection views for sea zones
    }

    public override void updateConnectionsView()
    {
        // no connection views for sea zones
    }

    public override bool isTouchable()
    {
        return false;
    }

    public override void createExistingConnectionsView()
    {
        // no connection views for sea zones
    }

    public override GameObject addAnchorView(RegionAnchor anchor)
    {
        // go is null when the base could not load the anchor prefab.
        GameObject go = base.addAnchorView(anchor);
        // we need to convert RegionAnchorView into RegionAnchorSeaPortView --> such as it can display at right place (and handle linked fleets icons)
        if (go != null && anchor.type == RegionAnchorType.SeaPort)
        {
            RegionAnchorView regionAnchorView = go.GetComponent<RegionAnchorView>();
            if (regionAnchorView != null)
            {
                // The generic component is replaced with the sea-port one, which positions itself
                // and shows the linked fleet icons. The anchor must be set again on the new
                // component.
                Destroy(regionAnchorView);
                regionAnchorView = go.AddComponent<RegionAnchorSeaPortView>();
                if (regionAnchorView != null)
                {
                    regionAnchorView.setAnchor(anchor);
                }

                // Touch bounds and the zone are a square of seaRegionDefaultBoundsSize centred on
                // the port icon. With a size of 2 at (5,3), the corners run from (4,2) to (6,4).
                bounds = new Bounds(regionAnchorView.transform.localPosition, new Vector3(PreferencesManager.seaRegionDefaultBoundsSize, PreferencesManager.seaRegionDefaultBoundsSize, 0f));

                // we also need to set up the zone to enable touch
                List<Vector3> zone = new List<Vector3>(4);
                zone.Add(new Vector3(regionAnchorView.transform.localPosition.x - PreferencesManager.seaRegionDefaultBoundsSize * 0.5f, regionAnchorView.transform.localPosition.y - PreferencesManager.seaRegionDefaultBoundsSize * 0.5f, 1f));
                zone.Add(new Vector3(regionAnchorView.transform.localPosition.x - PreferencesManager.seaRegionDefaultBoundsSize * 0.5f, regionAnchorView.transform.localPosition.y + PreferencesManager.seaRegionDefaultBoundsSize * 0.5f, 1f));
                zone.Add(new Vector3(regionAnchorView.transform.localPosition.x + PreferencesManager.seaRegionDefaultBoundsSize * 0.5f, regionAnchorView.transform.localPosition.y + PreferencesManager.seaRegionDefaultBoundsSize * 0.5f, 1f));
                zone.Add(new Vector3(regionAnchorView.transform.localPosition.x + PreferencesManager.seaRegionDefaultBoundsSize * 0.5f, regionAnchorView.transform.localPosition.y - PreferencesManager.seaRegionDefaultBoundsSize * 0.5f, 1f));

                // This replaces whatever zone createMesh set from the region data, so
                // containsPoint tests only this square.
                this.zone = zone.ToArray();

            }
        }
        return go;
    }

    /// <summary>
    /// Set the position of the RegionView GameObject. (all geo RegionView MUST have a parent)
    /// </summary>
    public override void setRegionPosition(Vector3 pos)
    {
        transform.localPosition = pos;
        transform.localScale = Vector3.one;
        // for special seazones we need to take into account the port child :)
        RegionAnchor[] seaPorts = region.getAnchorsForType(RegionAnchorType.SeaPort);
        if (seaPorts != null && seaPorts.Length > 0)
        {
            // The bounds are centred on the first sea port instead of the zone origin, to match
            // the port-centred touch square.
            bounds.center = pos + seaPorts[0].position;
        }
    }

    public override void updateAnchorsView()
    {
        // Refreshing is skipped while animations play, so icon visibility does not change in the
        // middle of an animation. Callers need to refresh again once the animation has finished.
        if (AnimationManager.Instance.isPlaying)
            return;
        RegionAnchorView anchorView = null;
        Region navyRegion = null;
        Region region = this.region;
        foreach (Transform t in transform)
        {
            anchorView = t.gameObject.GetComponent<RegionAnchorView>();
            if (anchorView == null || anchorView.getAnchor() == null)
            {
                continue;
            }

            // sea port -> display port only if linked to a major nation navy
            if (anchorView.getAnchor().type == RegionAnchorType.SeaPort)
            {
                // check if the adjacent region with ground port is major
                if (!anchorView.getAnchor().enabled && region.type == RegionType.Sea)
                {
                    RegionConnection[] connections = region.connectionsForType(RegionConnectionType.AdjacentSeaGround);
                    if (connections == null)
                    {
                        continue;
                    }

                    int length = connections.Length;
                    Region neighboorRegion = null;
                    for (int i = 0; i < length; ++i)
                    {
                        if (!connections[i].idRegion.valid())
                        {
                            continue;
                        }

                        neighboorRegion = connections[i].idRegion.toRegion();
                        if (neighboorRegion.nationId.valid() && neighboorRegion.nationId.toNation().isMajor)
                        {
                            // stop here, since at least one neighboor region is major
                            length = i;
                        }
                    }

                    // Only disabled ports in plain sea regions get their seaPort flag recomputed
                    // here.
                    region.seaPort = length != connections.Length;
                }

                // get the Region that has the biggest fleet stacks -> nation flag to display --> this is to display a un-enabled port nation flag on the first visit of a sea zone : displays nationality of navy movement
                navyRegion = MonoSingleton<GameController>.Instance.regions.adjacentMajorRegionWithHighestUnitType(region.id, UnitType.Navy, true);
                if (navyRegion != null)
                {
                    if (navyRegion.nationId.valid())
                    {
                        pLinkedNationId = navyRegion.nationId;
                        anchorView.show(true);
                    }
                    else // if idNation is unvalid -> sea port disabled
                    {
                        anchorView.show(false);
                    }
                }
                else // annonymous navy -> sea port disabled
                {
                    anchorView.show(false);
                }
            }           

            anchorView.update();
        }
    }

    public RegionAnchorView seaPortAnchorView()
    {
        RegionAnchorView anchorView = null;
        foreach (Transform t in transform)
        {
            anchorView = t.gameObject.GetComponent<RegionAnchorView>();
            if (anchorView == null)
            {
                continue;
            }

            // getAnchor is not null-checked here, unlike in updateAnchorsView.
            if (anchorView.getAnchor().type == RegionAnchorType.SeaPort)
            {
                return anchorView;
            }
        }
        return null;
    }

    public override string tooltipDescription()
    {
        StringBuilder res = new StringBuilder();

        Nation nation = null;
        if (pLinkedNationId == TallenorId.noID)
        {
            return string.Empty;
        }

        nation = pLinkedNationId.toNation();
        if (nation == null || !nation.isMajor)
        {
            return string.Empty;
        }

        res.Append((region == null ? string.Empty : region.name));
        res.Append("\n");
        res.Append(string.Format(LocalizeManager.Instance.strFor(LocalizedStrCode.Map_TT_FleetIconAtSea_Name), ResourceManager.fontsymbolFlagNameForNation(nation.id) + " " + nation.nameM));

        return res.ToString();
    }

    public override string tooltipAdvancedDescription()
    {
        string res = tooltipDescription();
        // If there is no linked major nation, both tooltips are empty, so the caller can skip
        // showing them.
        if (res == string.Empty)
        {
            return string.Empty;
        }

        res = res + "\n" + LocalizeManager.Instance.strFor(LocalizedStrCode.Map_TT_FleetIconAtSea_Desc);

        return res;
    }
    #endregion methods
}
