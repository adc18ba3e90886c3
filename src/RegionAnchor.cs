/*
 * Stores a numbered anchor point with a position, a color, a kind and an on/off flag, and converts
 * it to and from a string-keyed dictionary. toDictionary writes the keys enabled, type and
 * position, and fromDictionary reads the same three back, so the two must stay in step. Neither
 * method writes id or graphics. Subclasses set the kind in their constructors.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class RegionAnchor {

    public RegionAnchor(int id) {
        this.id = id;

        this.position = Vector3.zero;
        this.graphics = Color.cyan;
        this.type = RegionAnchorType.Undefined;
        this.enabled = true;
    }

    public RegionAnchor(int id, Vector3 anchorPosition, string anchorAlias = "") {
        this.id = id;
        
        this.position = anchorPosition;
        this.graphics = Color.cyan;
        this.type = RegionAnchorType.Undefined;
        this.enabled = true;
    }

    /// <summary>
    /// Copies every property, including id and type, which have protected setters and so cannot be
    /// assigned from outside the class hierarchy.
    /// </summary>
    public RegionAnchor(RegionAnchor anchor) {
        this.position = anchor.position;
        this.graphics = anchor.graphics;
        this.type = anchor.type;
        this.id = anchor.id;

        this.enabled = anchor.enabled;
    }

    public int id {
        get; protected set;
    }

    public Vector3 position {
        get; set;
    }

    public Color graphics {
        get; set;
    }

    public RegionAnchorType type {
        get; protected set;
    }

    public bool enabled {
        get; set;
    }

    public virtual Dictionary<string, object> toDictionary() {
        Dictionary<string, object> dict = new Dictionary<string, object>();

        dict["enabled"] = enabled;
        // The enum is stored as an int through LocalTypes, and fromDictionary converts it back the
        // same way.
        dict["type"] = LocalTypes.regionAnchorType2Int(type);
        dict["position"] = ParserUtil.vector3ToDict(position);

        return dict;
    }

    public virtual bool fromDictionary(Dictionary<string, object> parser) {
        // The current type is passed as the fallback argument.
        type = LocalTypes.int2RegionAnchorType(parser.getInt32FromDict("type", LocalTypes.regionAnchorType2Int(type)));
        // Unlike type and enabled, position falls back to Vector3.zero rather than to its current
        // value.
        position = parser.getVector3FromDict("position",Vector3.zero);
        // A negative z is cleared because the two-argument Vector3 constructor sets z to 0, so (1,
        // 2, -5) becomes (1, 2, 0).
        if (position.z < 0) {
            position = new Vector3(position.x, position.y);
        }
        enabled = parser.getBooleanFromDict("enabled", enabled);
        // This method always returns true.
        return true;
    }

    public virtual string log(string infos = "") {
        StringBuilder sb = new StringBuilder();

        sb.Append(infos + "[RegionAnchor] ID : " + id + " Position : " + position + " Enabled : " + enabled + " Type : " + type);
        return sb.ToString();
    }
}
