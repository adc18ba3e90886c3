/*
 * Represents a city anchor that adds an attacked flag to the base data. The flag is written to the
 * dictionary only when true, and fromDictionary reads a missing key as false. A round trip through
 * toDictionary and fromDictionary therefore restores the flag either way.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class RegionAnchorCity : RegionAnchor {

    public RegionAnchorCity(int id) 
        : base(id) {

        type = RegionAnchorType.City;
        attacked = false;
        // Overrides the true set by the base constructor, so new cities start disabled.
        enabled = false;
    }
    public RegionAnchorCity(int anchorID, Vector3 anchorPosition)
        : base(anchorID, anchorPosition, string.Empty) {

        type = RegionAnchorType.City;
        attacked = false;
        enabled = false;
    }

    /// <summary>
    /// The source's type is copied as it stands, and attacked starts false because RegionAnchor has
    /// no such field to copy.
    /// </summary>
    public RegionAnchorCity(RegionAnchor anchor) : base(anchor) {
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

        // A missing key means the city was not under attack, so the flag is set to false.
        attacked = parser.getBooleanFromDict("attacked", false);

        return true;
    }

    public override string log(string infos = "") {
        StringBuilder sb = new StringBuilder();
        sb.Append(infos + "[RegionAnchor] ID : " + id + " Position : " + position + " Type : " + type + " Enabled : " + enabled + " Attacked : " + (attacked ? "YES" : "NO"));
        return sb.ToString();
    }
}
