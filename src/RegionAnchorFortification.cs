/*
 * Represents a fortification anchor with an attacked flag. The flag is written to the dictionary
 * only when it is true. On reading, a missing key gives false, so a fortification saved as
 * unattacked reloads as unattacked even into an object that was marked attacked.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class RegionAnchorFortification : RegionAnchor {

    public RegionAnchorFortification(int id) 
        : base(id) {

        type = RegionAnchorType.Fortification;
        attacked = false;
        // Replaces the base constructor's true, so new fortifications start disabled.
        enabled = false;
    }
    public RegionAnchorFortification(int anchorID, Vector3 anchorPosition)
        : base(anchorID, anchorPosition, string.Empty) {

        type = RegionAnchorType.Fortification;
        attacked = false;
        enabled = false;
    }

    /// <summary>
    /// Copies base data, including the source's type; attacked stays false because the source's
    /// flag, if any, is not copied.
    /// </summary>
    public RegionAnchorFortification(RegionAnchor anchor) : base(anchor) {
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

        // A missing key means not attacked.
        attacked = parser.getBooleanFromDict("attacked", false);

        return true;
    }

    public override string log(string infos = "") {
        StringBuilder sb = new StringBuilder();
        sb.Append(infos + "[RegionAnchor] ID : " + id + " Position : " + position + " Type : " + type + " Enabled : " + enabled + " Attacked : " + (attacked ? "YES" : "NO"));
        return sb.ToString();
    }
}
