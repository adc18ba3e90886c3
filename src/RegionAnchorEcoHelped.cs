/*
 * Represents the EcoHelped kind of anchor with no extra data. Both dictionary methods simply defer
 * to RegionAnchor, and log differs only in field order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class RegionAnchorEcoHelped : RegionAnchor {

    public RegionAnchorEcoHelped(int id)
        : base(id) {

        type = RegionAnchorType.EcoHelped;
        // Turns off the enabled flag that the base constructor set to true, so each new instance
        // starts disabled.
        enabled = false;
    }
    public RegionAnchorEcoHelped(int anchorID, Vector3 anchorPosition)
        : base(anchorID, anchorPosition, string.Empty) {

        type = RegionAnchorType.EcoHelped;
        enabled = false;
    }

    /// <summary>
    /// The base copy keeps the source's type, so the EcoHelped type is not forced here.
    /// </summary>
    public RegionAnchorEcoHelped(RegionAnchor anchor) : base(anchor) {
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
