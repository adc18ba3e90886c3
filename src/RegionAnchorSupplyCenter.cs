/*
 * Represents a supply-center anchor with an attacked flag. It starts enabled because neither
 * constructor clears the base's true. attacked appears in the dictionary only when set, and it is
 * read back with its current value as the fallback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class RegionAnchorSupplyCenter : RegionAnchor {

    public RegionAnchorSupplyCenter(int id) 
        : base(id) {

        type = RegionAnchorType.SupplyCenter;
        // Unlike most anchor kinds, enabled is left true here.
        attacked = false;
    }
    public RegionAnchorSupplyCenter(int anchorID, Vector3 anchorPosition)
        : base(anchorID, anchorPosition, string.Empty) {

        type = RegionAnchorType.SupplyCenter;
        attacked = false;
    }

    /// <summary>
    /// Copies all base properties, including type; attacked is not part of the base, so it starts
    /// false.
    /// </summary>
    public RegionAnchorSupplyCenter(RegionAnchor anchor) : base(anchor) {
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

        // If the key is absent, for example from a dictionary saved while unattacked, an existing
        // true value is kept.
        attacked = parser.getBooleanFromDict("attacked", attacked);

        return true;
    }

    public override string log(string infos = "") {
        StringBuilder sb = new StringBuilder();
        sb.Append(infos + "[RegionAnchor] ID : " + id + " Position : " + position + " Type : " + type + " Enabled : " + enabled + " Attacked : " + (attacked ? "YES" : "NO"));
        return sb.ToString();
    }
}
