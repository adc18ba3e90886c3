/*
 * Represents the NewlyAcquired kind of anchor, which carries only the base fields. Serialization
 * is inherited unchanged, and log lists type before enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class RegionAnchorNewlyAcquired : RegionAnchor {

    public RegionAnchorNewlyAcquired(int id) 
        : base(id) {

        type = RegionAnchorType.NewlyAcquired;
        // The base constructor leaves enabled true, so it is set false here and new instances
        // start disabled.
        enabled = false;
    }
    public RegionAnchorNewlyAcquired(int anchorID, Vector3 anchorPosition)
        : base(anchorID, anchorPosition, string.Empty) {

        type = RegionAnchorType.NewlyAcquired;
        enabled = false;
    }

    /// <summary>
    /// The type is copied from the source anchor, so the result is NewlyAcquired only if the source
    /// was.
    /// </summary>
    public RegionAnchorNewlyAcquired(RegionAnchor anchor) : base(anchor) {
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
