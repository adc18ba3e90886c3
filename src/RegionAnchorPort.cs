/*
 * Represents a port anchor with an attacked flag. Its constructors leave the base's enabled value
 * of true in place, so new ports start enabled. attacked is written only when true, and it is read
 * back with its current value as the fallback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class RegionAnchorPort : RegionAnchor {

    public RegionAnchorPort(int id) 
        : base(id) {

        type = RegionAnchorType.Port;
        // enabled is not reset here, so it stays true from the base constructor.
        attacked = false;
    }
    public RegionAnchorPort(int anchorID, Vector3 anchorPosition)
        : base(anchorID, anchorPosition, string.Empty) {

        type = RegionAnchorType.Port;
        attacked = false;
    }

    /// <summary>
    /// Copies the source's type and enabled; attacked starts false.
    /// </summary>
    public RegionAnchorPort(RegionAnchor anchor) : base(anchor) {
    }

    public bool attacked {
        get; set;
    }

    public override Dictionary<string, object> toDictionary() {
        Dictionary<string, object> dict = base.toDictionary();

        if (attacked)
            dict["attacked"] = attacked;
        return dict;
    }

    public override bool fromDictionary(Dictionary<string, object> parser) {
        base.fromDictionary(parser);

        // A dictionary written for an unattacked port has no attacked key, so reading it into an
        // object already marked attacked keeps attacked true.
        attacked = parser.getBooleanFromDict("attacked", attacked);

        return true;
    }

    public override string log(string infos = "") {
        StringBuilder sb = new StringBuilder();
        sb.Append(infos + "[RegionAnchor] ID : " + id + " Position : " + position + " Type : " + type + " Enabled : " + enabled + " Attacked : " + (attacked ? "YES" : "NO"));
        return sb.ToString();
    }
}
