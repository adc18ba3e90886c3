using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Represents a unit anchor that carries a UnitId. It has no toDictionary override, so only the
/// base keys enabled, type and position are written, and unitId is not.
/// </summary>
public class RegionAnchorUnit : RegionAnchor {

    public RegionAnchorUnit(int id) 
        : base(id) {

        type = RegionAnchorType.Unit;
        // Turns off the enabled flag set to true by the base constructor, so new unit anchors
        // start disabled.
        enabled = false;
    }
    public RegionAnchorUnit(int anchorID, Vector3 anchorPosition)
        : base(anchorID, anchorPosition, string.Empty) {

        type = RegionAnchorType.Unit;
        enabled = false;
    }

    public RegionAnchorUnit(RegionAnchor anchor) : base(anchor) {
    }

    public UnitId unitId {
        get; set;
    }

    public override bool fromDictionary(Dictionary<string, object> parser) {
        return true;
    }

    public override string log(string infos = "") {
        StringBuilder sb = new StringBuilder();
        sb.Append(infos + "[RegionAnchor] ID : " + id + " Position : " + position + " Type : " + type + " Enabled : " + enabled);
        return sb.ToString();
    }
}
