/*
 * Represents the Burning kind of anchor and adds no data of its own. Dictionary conversion goes
 * through RegionAnchor unchanged, and only the order of fields in the log line differs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class RegionAnchorBurning : RegionAnchor {

    public RegionAnchorBurning(int id) 
        : base(id) {

        // The base constructor sets enabled to true, so it is switched off here and new Burning
        // anchors start disabled.
        type = RegionAnchorType.Burning;
        enabled = false;
    }
    public RegionAnchorBurning(int anchorID, Vector3 anchorPosition)
        : base(anchorID, anchorPosition, string.Empty) {

        type = RegionAnchorType.Burning;
        enabled = false;
    }

    /// <summary>
    /// The base copy constructor copies the source's type, so the result is Burning only if the
    /// source already was.
    /// </summary>
    public RegionAnchorBurning(RegionAnchor anchor) : base(anchor) {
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
