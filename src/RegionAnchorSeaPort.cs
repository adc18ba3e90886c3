/*
 * Represents the SeaPort kind of anchor, with no fields beyond the base. Both dictionary methods
 * only call RegionAnchor, and the log line puts type before enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class RegionAnchorSeaPort : RegionAnchor {

    public RegionAnchorSeaPort(int id) 
        : base(id) {

        type = RegionAnchorType.SeaPort;
        // Resets the enabled flag that the base constructor set to true, so new sea ports start
        // disabled.
        enabled = false;
    }
    public RegionAnchorSeaPort(int anchorID, Vector3 anchorPosition)
        : base(anchorID, anchorPosition, string.Empty) {

        type = RegionAnchorType.SeaPort;
        enabled = false;
    }

    /// <summary>
    /// The source's type is kept by the base copy, so this does not force SeaPort.
    /// </summary>
    public RegionAnchorSeaPort(RegionAnchor anchor) : base(anchor) {
    }

    public override Dictionary<string, object> toDictionary() {
        Dictionary<string, object> dict = base.toDictionary();
        return dict;
    }

    public override bool fromDictionary(Dictionary<string, object> parser) {
        base.fromDictionary(parser);
        return true;
    }

    public override string log(string infos = "") {
        StringBuilder sb = new StringBuilder();
        sb.Append(infos + "[RegionAnchor] ID : " + id + " Position : " + position + " Type : " + type + " Enabled : " + enabled);
        return sb.ToString();
    }
}
