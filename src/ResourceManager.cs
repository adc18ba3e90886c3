/// <summary>
/// Various fonction,used to call naming convention on prefavricated graphical parts that sometimes need to be handled with their names as parameters
/// </summary>
public static class ResourceManager
{
    /// <summary>
    /// Returns the flag name of the Nation given as param. Mostly used when working with textures
    /// <summary>
    public static string flagNameForNation(Nation nation)
    {
        if (nation == null)
        {
            return string.Empty;
        }

        // All minor nations share a single "M1" flag. Major nations use their alias, for example
        // "Flag_" followed by the alias.
        return string.Format("Flag_{0}", (nation.isMinor ? "M1" : nation.alias));
    }


    /// <summary>
    /// Returns the flag rounded name of the Nation given as param. Mostly used when working with textures
    /// <summary>
    public static string flagRoundedNameForNation(Nation nation)
    {
        if (nation == null)
        {
            return string.Empty;
        }

        return string.Format("Flag_{0}_Rounded", (nation.isMinor ? "M1" : nation.alias));
    }


    /// <summary>
    /// Returns the flag font symbol name of the NationId given as param. Mostly used when working with symbols
    /// <summary>
    public static string fontsymbolFlagNameForNation(NationId nationId, bool useMinorFlag = true)
    {
        Nation nation = nationId.toNation();
        if (useMinorFlag && (nation == null || nation.isMinor))
        {
            // With useMinorFlag, every minor or unknown nation is rendered with the same shared
            // symbol. Passing false always gives that nation's own id symbol.
            return "{n6}";
        }
        // The braces are passed as arguments because a literal brace in a format string would need
        // escaping. The result has the form "{n<id>}".
        return string.Format("{0}n{1}{2}", "{", nationId.ToString(), "}");
    }

    /// <summary>
    /// Returns the flag name of the Region given as param. Mostly used when working with textures
    /// <summary>
    public static string theaterNameForRegion(Region region)
    {
        if (region == null)
        {
            return string.Empty;
        }

        // The name is built from the region's theater value, for example "Theater_" followed by
        // that value.
        return string.Format("Theater_{0}", region.theater);
    }
}
