/*
 * Models a link from one region to a target region, carrying its type, distance, enabled flag and
 * a property object that may hold an order id. toDictionary writes only the values that differ
 * from the constructor defaults, and fromDictionary reads them back. On reading, missing distance,
 * enabled and type keys keep the current values, while missing id, region and order keys fall back
 * to noID. log builds a readable text dump of a connection and its properties.
 */
using System;
using System.Collections.Generic;
using System.Text;  
using Point=UnityEngine.Vector2;

/* 
 * RegionConnection class defines a connection going from an actual Region to the next Region.
 */
public class RegionConnection
{
    public int id{get;set;}

    public RegionId idRegion { get;set;}

    public RegionConnectionType connectionType {get;set;}

    public int distance {get; protected set;}

    public RegionConnectionProperty properties {get; protected set;}

    /* To hide Connection temporary. Default is true because connections are enabled by default. */
    public bool enabled {get;set;}

    /// <summary>
    /// Creates a connection with no target region yet, Undefined type, distance 1 and enabled set,
    /// which are exactly the defaults that toDictionary leaves out.
    /// </summary>
    public RegionConnection(int id)
    {
        this.id = id;
        idRegion = TallenorId.noID;
        connectionType = RegionConnectionType.Undefined;
        distance = 1;
        properties = new RegionConnectionProperty();

        enabled = true;
    }

    /// <summary>
    /// Each call builds its own RegionConnectionProperty, so connections never share an order id.
    /// </summary>
    public RegionConnection(int id, RegionId regionID, RegionConnectionType connectionType, int distance = 1)
    {
        this.id = id;
        this.idRegion = regionID;
        this.connectionType = connectionType;
        this.distance = distance;
        this.properties = new RegionConnectionProperty();

        enabled = true;
    }

    public RegionConnection(int id, RegionId regionID)
    {
        this.id = id;
        this.idRegion = regionID;
        this.connectionType = RegionConnectionType.Undefined;
        this.distance = 1;
        this.enabled = true;

        properties = new RegionConnectionProperty();
    }   

    /// <summary>
    /// Builds a sparse dictionary: only id is always written. For example, an enabled Undefined
    /// connection of distance 1 with no region gives just {"id": id}.
    /// </summary>
    public Dictionary<string,object> toDictionary()
    {
        Dictionary<string,object> dictionary = new Dictionary<string, object>();
        dictionary["id"] = id;

        // Properties are written only when an order id is set, so an empty properties dictionary
        // is never emitted.
        if(properties.orderId!=null && properties.orderId!=TallenorId.noID)
            dictionary["properties"] = properties.toDictionary();
        if(idRegion!=TallenorId.noID)
            dictionary["idRegion"] = idRegion;
        if(!enabled)
            dictionary["enabled"] = enabled;
        if(distance != 1)
            dictionary["distance"] = distance;
        if(connectionType != RegionConnectionType.Undefined)
            dictionary["type"] = LocalTypes.regionConnectionType2Int(connectionType);

        return dictionary;
    }   

    public bool fromDictionary(Dictionary<string,object> parser)
    {
        id = ParserUtil.getInt32FromDict(parser, "id", LocalTypes.noID);
        // The current distance is the fallback, so a dictionary without "distance" leaves the
        // constructor value of 1 in place.
        distance = ParserUtil.getInt32FromDict(parser, "distance", distance);
        idRegion = ParserUtil.getRegionIdFromDict(parser, "idRegion", TallenorId.noID);
        enabled = ParserUtil.getBooleanFromDict(parser, "enabled", enabled);
        // Type is stored as an int through LocalTypes, and the current type converted to int
        // serves as the fallback when the key is absent.
        connectionType = LocalTypes.int2RegionConnectionType(ParserUtil.getInt32FromDict(parser, "type", LocalTypes.regionConnectionType2Int(connectionType)));

        //properties
        if(parser.ContainsKey("properties"))
            properties.fromDictionary(parser["properties"] as Dictionary<string,object>);

        return true;
    }

    public virtual string log(string infos="" )
    {

        StringBuilder builder = new StringBuilder();
        // The infos prefix is put before the header, and the property text starts on a new line
        // carrying the same prefix.
        builder.Append(infos+"[RegionConnection] ID : "+idRegion);
        builder.Append(properties.log("\n"+infos));
        builder.AppendFormat("Type : {0}\n", connectionType.ToString());
        builder.AppendFormat("Enabled : {0}\n", enabled.ToString());

        return builder.ToString();
    }
}

/*
 * RegionConnectionProperty stocks additionnal informations about the connections.
 * E.g. : Stocks an OrderId for this RegionConnection.
 */
public class RegionConnectionProperty
{
    public OrderId orderId{get;set;}

    public RegionConnectionProperty()
    {
    }

    public Dictionary<string,object> toDictionary()
    {
        Dictionary<string,object> dictionary = new Dictionary<string, object>();
        if(orderId!=null && orderId!=TallenorId.noID)
            dictionary["orderId"] = orderId;

        return dictionary;
    }

    public bool fromDictionary(Dictionary<string,object> parser)
    {
        // Reading without an "orderId" key resets the order to noID rather than keeping the
        // previous value.
        orderId = ParserUtil.getOrderIdFromDict(parser, "orderId", TallenorId.noID);

        return true;
    }

    public virtual string log(string infos="" )
    {
        StringBuilder builder = new StringBuilder();
        builder.Append(infos+"[RegionConnection] orderId : "+orderId);

        return builder.ToString();
    }
}
