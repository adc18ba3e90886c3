/*
 * Represents the Subverted kind of anchor and adds nothing to the base fields. Serialization
 * defers to RegionAnchor, and log lists type before enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class RegionAnchorSubverted : RegionAnchor {

    public RegionAnchorSubverted(int id)
        : base(id) {

        type = RegionAnchorType.Subverted;
        // Cancels the base constructor's enabled value of true, so new Subverted anchors start
        // disabled.
        enabled = false;
    }
    public RegionAnchorSubverted(int anchorID, Vector3 anchorPosition)
        : base(anchorID, anchorPosition, string.Empty) {

        type = RegionAnchorType.Subverted;
        enabled = false;
    }

    /// <summary>
    /// The base copy carries over the source's type, so the result is Subverted only if the source
    /// was.
    /// </summary>
    public RegionAnchorSubverted(RegionAnchor anchor) : base(anchor) {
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
