/*
 * Represents the Spied kind of anchor, holding only base data. Conversion to and from a dictionary
 * is the base behavior, and log just reorders fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class RegionAnchorSpied : RegionAnchor {

    public RegionAnchorSpied(int id)
        : base(id) {

        type = RegionAnchorType.Spied;
        // The base constructor sets enabled to true; this turns it off, so every new Spied anchor
        // starts disabled.
        enabled = false;
    }
    public RegionAnchorSpied(int anchorID, Vector3 anchorPosition)
        : base(anchorID, anchorPosition, string.Empty) {

        type = RegionAnchorType.Spied;
        enabled = false;
    }

    /// <summary>
    /// The type comes from the source anchor through the base copy, not from this class.
    /// </summary>
    public RegionAnchorSpied(RegionAnchor anchor) : base(anchor) {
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
