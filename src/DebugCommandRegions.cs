/*
 * Implements console debug commands that inspect and edit the game's regions, theaters and
 * nations. Each command method takes the split command line, where parameters[0] is the command
 * word and later entries are arguments, and returns a DebugCommandDefs.CommandResult made of a
 * message, a Unity LogType and a detail text. The commands reach the region manager through
 * MonoSingleton<GameController>.Instance.regions. Editing commands look a region up by raw name,
 * parse an optional value, write it back and then echo the current state. Commands that change
 * ownership call updateRegionView afterwards so the region's map view is redrawn from the new
 * state.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Holds no state that the commands read. Every command is a static method with the same shape: it
/// takes the split command line and returns a CommandResult, so any command can be called the same
/// way.
/// </summary>
public static class DebugCommandRegions
{
    private static Comparison<Region> dx            = null;
    private static Comparison<Region> dy            = null;
    private static Comparison<Region> dz            = null;

    /// <summary>
    /// Lists every region sorted by raw name, one line per region with display name, theater, id
    /// and raw name. A missing list gives "No regions available". A missing manager gives the plain
    /// header with an empty detail.
    /// </summary>
    public static DebugCommandDefs.CommandResult listRegions(string[] parameters)
    {
        if (parameters == null)
        {
            // Every command returns this same "No command" result at Log level for a null array,
            // and does so before it reads parameters[0].
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        StringBuilder sb = new StringBuilder();

        // When the manager is null the whole block is skipped, so the header is returned with an
        // empty detail instead of an error.
        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            Region[] cp = MonoSingleton<GameController>.Instance.regions.list;
            if (cp == null)
            {
                return new DebugCommandDefs.CommandResult("No regions available", LogType.Log, string.Empty);
            }

            // Sorting a copy leaves the manager's own list array in its original order. Array.Sort
            // would otherwise reorder that array in place for every other reader of it.
            Region[] regions = new Region[cp.Length];
            cp.CopyTo(regions, 0);

            // string.CompareTo compares using the current culture. For example, "Canada" sorts
            // before "South_Africa" by their first letters.
            Array.Sort<Region>(regions, (Region r1, Region r2) => {
                return r1.nameRaw.CompareTo(r2.nameRaw);
            });

            int len             = regions.Length;
            for (int i = 0; i < len; ++i)
            {
                // Each entry starts with a newline, so the detail begins with an empty line and
                // then has one line per region.
                sb.Append(string.Format("\n{0} - Theater : {1} - ID : {2} - RawName : {3}", regions[i].name, regions[i].theater, regions[i].id, regions[i].nameRaw));
            }
        }

        return new DebugCommandDefs.CommandResult("List regions : ", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Lists every region, sorted by raw name, with its Army and Navy life points. Regions that
    /// cannot hold units get a one-line reason instead of figures.
    /// </summary>
    public static DebugCommandDefs.CommandResult listRegionsUnits(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);

        StringBuilder sb = new StringBuilder();

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            Region[] cp = MonoSingleton<GameController>.Instance.regions.list;
            if (cp == null)
            {
                return new DebugCommandDefs.CommandResult("No regions available", LogType.Log, string.Empty);
            }

            Region[] regions = new Region[cp.Length];
            cp.CopyTo(regions, 0);

            Array.Sort<Region>(regions, (Region r1, Region r2) => {
                return r1.nameRaw.CompareTo(r2.nameRaw);
            });

            int len = regions.Length;
            for (int i = 0; i < len; ++i)
            {
                // The three branches are tested in order and only one of them runs. A non-Ground
                // region always reports the type reason, even if it is also unplayable, so the
                // "not PLAYABLE" line only appears for Ground regions.
                if (regions[i].type != RegionType.Ground)
                    sb.Append(string.Format("\n{0} - No units, region is not GROUND.", regions[i].name));
                else if (!regions[i].playable)
                    sb.Append(string.Format("\n{0} - No units, region is not PLAYABLE.", regions[i].name));
                else
                    sb.Append(string.Format("\n{0} - Army : {1} - Navy : {2}", regions[i].name, regions[i].unitLifePointsForType(UnitType.Army), regions[i].unitLifePointsForType(UnitType.Navy)));
            }
        }

        return new DebugCommandDefs.CommandResult("List regions units : ", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Lists, sorted by raw name, each Ground region next to the region named as its provision
    /// center.
    /// </summary>
    public static DebugCommandDefs.CommandResult listRegionsProvisionCenter(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        StringBuilder sb = new StringBuilder();


        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            Region[] cp = MonoSingleton<GameController>.Instance.regions.list;
            if (cp == null)
            {
                return new DebugCommandDefs.CommandResult("No regions available", LogType.Log, string.Empty);
            }

            Region[] regions = new Region[cp.Length];
            cp.CopyTo(regions, 0);
            Array.Sort<Region>(regions, (Region r1, Region r2) => {
                return r1.nameRaw.CompareTo(r2.nameRaw);
            });

            // region is reused on each pass to hold the resolved provision center of the current
            // entry.
            Region region = null;
            int len = regions.Length;
            for (int i = 0; i < len; ++i)
            {
                // Only Ground regions have their provision center resolved. Other types produce no
                // line at all, unlike listRegionsUnits, which prints a reason for them.
                if (regions[i].type != RegionType.Ground)
                    continue;
                // The provision center is an id resolved with toRegion. When it resolves to null,
                // the region is left out without a message, so the detail can hold fewer lines
                // than there are Ground regions.
                region = regions[i].provisionCenter.toRegion();
                if(region == null)
                    continue;
                sb.Append(string.Format("\n{0} - Provision Center : {1}", regions[i].name, region.name));
            }
        }

        return new DebugCommandDefs.CommandResult("List regions provision center : ", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Returns the manager's conquerable theater names joined by newlines. A null array becomes an
    /// empty detail. The header already ends in a newline, so the names start on their own line.
    /// </summary>
    public static DebugCommandDefs.CommandResult listTheaters(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }
        string[] theaters =  MonoSingleton<GameController>.Instance.regions.listConquerableTheaters();
        return new DebugCommandDefs.CommandResult("List Conquerable theaters : \n", LogType.Warning, theaters == null ? string.Empty : string.Join("\n", theaters));
    }

    /// <summary>
    /// Differs from listTheaters only in calling listTheaters instead of listConquerableTheaters
    /// and in its header text.
    /// </summary>
    public static DebugCommandDefs.CommandResult listAllTheaters(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }
        string[] theaters = MonoSingleton<GameController>.Instance.regions.listTheaters();
        return new DebugCommandDefs.CommandResult("List All theaters : \n", LogType.Warning, theaters == null ? string.Empty : string.Join("\n", theaters));
    }

    /// <summary>
    /// Lists the regions of one named theater, one line each with display name, raw name and id.
    /// </summary>
    public static DebugCommandDefs.CommandResult listTheatersRegions(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        // parameters[0] is the command word as typed, so the usage line repeats the user's own
        // spelling after the shared DebugCommandDefs.helpMessage prefix.
        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <theaterName>";

        // Help is shown for the bare command or for "<cmd> ?". Arguments after the theater are
        // ignored, so "<cmd> SomeTheater extra" still lists SomeTheater.
        if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);

        StringBuilder sb = new StringBuilder();

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            // The theater name is passed exactly as typed. A null reply covers both an unknown
            // theater and one without regions, which is why the message names both cases.
            RegionId[] regions = MonoSingleton<GameController>.Instance.regions.regionsForTheater(parameters[1]);
            if (regions == null)
                return new DebugCommandDefs.CommandResult("No regions or theater " + parameters[1] + " doesn't exist", LogType.Log, string.Empty);

            int len             = regions.Length;
            Region r            = null;
            for (int i = 0; i < len; ++i)
            {
                // Ids that do not resolve to a Region are skipped without a line.
                r = regions[i].toRegion();
                if (r != null)
                    sb.AppendFormat(" - {0} - Raw : {1} - ID : {2}\n", r.name, r.nameRaw, r.id);
            }
        }

        // When the manager is null, the header still names the requested theater but the detail is
        // empty.
        return new DebugCommandDefs.CommandResult("Regions for theaters " + parameters[1] + ": \n", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Dumps each region's bonus log in the manager's list order, with no sorting or filtering.
    /// Each block is a header, a blank line, then the bonus text.
    /// </summary>
    public static DebugCommandDefs.CommandResult listRegionBonus(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        StringBuilder sb = new StringBuilder();

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            Region[] regions = MonoSingleton<GameController>.Instance.regions.list;
            if (regions == null)
            {
                return new DebugCommandDefs.CommandResult("No regions available", LogType.Log, string.Empty);
            }

            int len             = regions.Length;
            for (int i = 0; i < len; ++i)
            {
                // bonuses.log() supplies the body. The header has no leading newline, so the
                // separation between regions depends on whether that text ends with one.
                sb.AppendFormat("Region {0} ({1})\n\n{2}", regions[i].name, regions[i].id, regions[i].bonuses.log());
            }
        }

        return new DebugCommandDefs.CommandResult("List Regions bonus : ", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Shows or sets a region's supplyCenter flag. With only a region name it reports the flag.
    /// With a third argument it parses a short, stores supply &gt; 0, and then reports.
    /// </summary>
    public static DebugCommandDefs.CommandResult regionSupply(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        // Raw names use underscores where display names have spaces, as the help's South_Africa
        // example shows. regionWithName receives the argument unchanged.
        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> (<0|1>) - For \"South Africa\" type \"South_Africa\"";
        if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?")))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            // The lookup uses the typed raw name. A miss returns "Region name is not valid" at Log
            // level, before any value is parsed.
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
            if (region == null)
            {
                return new DebugCommandDefs.CommandResult("Region name is not valid", LogType.Log, string.Empty);
            }
        }

        if(parameters.Length > 2)
        {
            short supply;
            try
            {
                // short.Parse throws for non-numeric text and for values outside -32768 to 32767.
                // Both cases land in the catch and return wrongFormatError without touching the
                // region.
                supply = short.Parse(parameters[2]);
            }
            catch
            {
                return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
            }
            // Any positive number sets the flag and zero or a negative number clears it. So "1" or
            // "5" give true, and "0" or "-1" give false.
            region.supplyCenter = supply > 0;
        }

        // The reply reads the flag back from the region, so with no value argument it just reports
        // the current state.
        return new DebugCommandDefs.CommandResult("Region " + region.name + " Supply Center " + (region.supplyCenter ? "YES" : "NO"), LogType.Warning, string.Empty);
    }
    /// <summary>
    /// Follows the same argument rules as regionSupply: an optional third argument parsed as a
    /// short, where positive means true, and the result is written to region.seaPort.
    /// </summary>
    public static DebugCommandDefs.CommandResult regionSeaport(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> (<0|1>) - For \"South Africa\" type \"South_Africa\"";
        if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?")))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
            if (region == null)
            {
                return new DebugCommandDefs.CommandResult("Region name is not valid", LogType.Log, string.Empty);
            }
        }

        if(parameters.Length > 2)
        {
            short seaport;
            try
            {
                seaport = short.Parse(parameters[2]);
            }
            catch
            {
                return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
            }
            // seaPort and port are separate members. This command assigns only seaPort, while
            // regionPort assigns port.
            region.seaPort = seaport > 0;
        }

        return new DebugCommandDefs.CommandResult("Region " + region.name + " Seaport " + (region.seaPort ? "YES" : "NO"), LogType.Warning, string.Empty);
    }
    /// <summary>
    /// Shows or sets the fortified flag of a single region. Unlike fortifiedAnchorsEnable, it makes
    /// no view call after the write.
    /// </summary>
    public static DebugCommandDefs.CommandResult regionFortified(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> (<0|1>) - For \"South Africa\" type \"South_Africa\"";
        if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?")))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
            if (region == null)
            {
                return new DebugCommandDefs.CommandResult("Region name is not valid", LogType.Log, string.Empty);
            }
        }

        if(parameters.Length > 2)
        {
            short fortified;
            try
            {
                fortified = short.Parse(parameters[2]);
            }
            catch
            {
                return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
            }
            // Only the flag is written. No updateRegionView call follows, so the anchors already
            // drawn for the region are not redrawn by this command.
            region.fortified = fortified > 0;
        }

        return new DebugCommandDefs.CommandResult("Region " + region.name + " Fortified " + (region.fortified ? "YES" : "NO"), LogType.Warning, string.Empty);
    }
    /// <summary>
    /// Sets or clears the fortified flag on every region at once and redraws each region's anchors.
    /// The first argument is the on/off number. An optional "Maj" limits fortification to regions
    /// owned by a major nation.
    /// </summary>
    public static DebugCommandDefs.CommandResult fortifiedAnchorsEnable(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <0|1> (<Maj>) - Maj : Activate on major nation only.";
        if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?")))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region[] regions = null;

        // Unlike the single-region commands, a missing manager or a missing list returns an
        // explicit error message here rather than falling through.
        if (MonoSingleton<GameController>.Instance.regions == null)
        {
            return new DebugCommandDefs.CommandResult("Error no regions available.", LogType.Log, string.Empty);
        }
        regions = MonoSingleton<GameController>.Instance.regions.list;
        if (regions == null)
        {
            return new DebugCommandDefs.CommandResult("Error no regions available.", LogType.Log, string.Empty);
        }

        short fortified;
        try
        {
            // The flag is read from parameters[1] here, not parameters[2], because no region name
            // comes before it.
            fortified = short.Parse(parameters[1]);
        }
        catch
        {
            return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
        }


        bool major = false;

        if (parameters.Length > 2)
        {
            // The comparison is exact and case-sensitive. Only "Maj" selects major mode; "maj" or
            // "MAJ" apply the flag to all regions.
            major = parameters[2].Equals("Maj");
        }

        int len             = regions.Length;
        RegionView[] view   = null;
        for (int i = 0; i < len ; ++i)
        {
            if (major)
            {
                // In major mode, regions whose nationId is not valid are skipped and keep their
                // flag. Other regions become fortified only when the flag is positive and the
                // owner is major. Example with "1 Maj": a major-owned region becomes true, a
                // region owned by a non-major nation becomes false, and one with an invalid nation
                // id is unchanged.
                if(regions[i].nationId.valid())
                    regions[i].fortified = fortified > 0  && regions[i].nationId.toNation().isMajor;
            }
            else
            {
                regions[i].fortified = fortified > 0;
            }
                
            // The view is fetched and its anchors redrawn for every region in the loop, including
            // those major mode left unchanged. Only the first RegionView of the returned array is
            // updated.
            view = MonoSingleton<GameController>.Instance.regions.viewForRegion(regions[i]);
            if (view != null)
                view[0].updateAnchorsView();
        }

        // The reply reflects the requested mode and flag. It does not count how many regions
        // changed.
        return new DebugCommandDefs.CommandResult("Region " + (major ? "Major " : string.Empty) + (fortified > 0 ? "Fortified" : "Unfortified") + " OK.", LogType.Warning, string.Empty);
    }
    /// <summary>
    /// Shows or sets newlyAcquired with the same optional 0/1 argument. A name that does not
    /// resolve returns the help text at Error level, not the "not valid" message regionSupply uses.
    /// </summary>
    public static DebugCommandDefs.CommandResult regionNewlyAcquired(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> (<0|1>) - For \"South Africa\" type \"South_Africa\"";
        if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?")))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
            if (region == null)
            {
                return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
            }
        }

        if(parameters.Length > 2)
        {
            short newlyAcquired;
            try
            {
                newlyAcquired = short.Parse(parameters[2]);
            }
            catch
            {
                return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
            }
            region.newlyAcquired = newlyAcquired > 0;
        }

        return new DebugCommandDefs.CommandResult("Region " + region.name + " Newly Acquired " + (region.newlyAcquired ? "YES" : "NO"), LogType.Warning, string.Empty);
    }
    /// <summary>
    /// Shows or sets the burning flag. An unknown name is handled the same way as in
    /// regionNewlyAcquired, by replying with the help text.
    /// </summary>
    public static DebugCommandDefs.CommandResult regionBurning(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> (<0|1>) - For \"South Africa\" type \"South_Africa\"";
        if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?")))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
            if (region == null)
            {
                return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
            }
        }

        if(parameters.Length > 2)
        {
            short burning;
            try
            {
                burning = short.Parse(parameters[2]);
            }
            catch
            {
                return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
            }
            region.burning = burning > 0;
        }

        return new DebugCommandDefs.CommandResult("Region " + region.name + " Burning " + (region.burning ? "YES" : "NO"), LogType.Warning, string.Empty);
    }
    /// <summary>
    /// Shows or sets the port flag. pathToRegionPort checks this flag on its destination, so
    /// setting it to 0 makes that region rejected there.
    /// </summary>
    public static DebugCommandDefs.CommandResult regionPort(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> (<0|1>) - For \"South Africa\" type \"South_Africa\"";
        if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?")))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
            if (region == null)
            {
                return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
            }
        }

        if(parameters.Length > 2)
        {
            short port;
            try
            {
                port = short.Parse(parameters[2]);
            }
            catch
            {
                return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
            }
            region.port = port > 0;
        }

        return new DebugCommandDefs.CommandResult("Region " + region.name + " Port " + (region.port ? "YES" : "NO"), LogType.Warning, string.Empty);
    }

    /// <summary>
    /// Read-only summary of one region: victory points, income, theater and owning nation id. Help
    /// is shown when the name is missing or is "?", and extra arguments are ignored.
    /// </summary>
    public static DebugCommandDefs.CommandResult region(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> - For \"South Africa\" type \"South_Africa\"";
        // This test differs from the flag commands: a "?" in second place gives help even when
        // more arguments follow it.
        if (parameters.Length < 2 || parameters[1].Equals("?"))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
        }

        // Here the null test sits outside the manager check, so a missing manager also yields
        // "Region name is not valid".
        if (region == null)
            return new DebugCommandDefs.CommandResult("Region name is not valid", LogType.Error, string.Empty);

        // Income is read from region.income. The nation id is printed through its own ToString,
        // not resolved to a nation name.
        return new DebugCommandDefs.CommandResult("Region " + (region==null ? "?" : region.name) + " has Victory Points : " + region.pvValue + " - Income : " + region.income + " - Theater : " + region.theater + " - NationID : " + region.nationId, LogType.Warning, string.Empty);
    }

    /// <summary>
    /// Reports or sets pvValue, shown as victory points. The value is parsed as a uint, so negative
    /// numbers and values above 4294967295 fail parsing and return wrongFormatError.
    /// </summary>
    public static DebugCommandDefs.CommandResult regionVP(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> (<VP>) - For \"South Africa\" type \"South_Africa\"";

        if (parameters.Length < 2 || parameters[1].Equals("?"))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
        }

        if (region == null)
            return new DebugCommandDefs.CommandResult("Region name is not valid", LogType.Error, string.Empty);

        // vps starts as the current value, so the same reply line works whether or not a new value
        // was given.
        uint vps = region.pvValue;
        if (parameters.Length > 2)
        {
            try
            {
                vps = uint.Parse(parameters[2]);
            }
            catch
            {
                return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
            }
            // The parsed number replaces pvValue outright. Apart from the uint parse, no range is
            // enforced.
            region.pvValue = vps;
        }

        return new DebugCommandDefs.CommandResult("Region's victory points is " + vps, LogType.Warning, string.Empty);
    }

    /// <summary>
    /// Reports region.income, or writes a parsed uint to baseIncome when a third argument is given.
    /// </summary>
    public static DebugCommandDefs.CommandResult regionIncome(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> (<income>) - For \"South Africa\" type \"South_Africa\"";

        if (parameters.Length < 2 || parameters[1].Equals("?"))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
        }

        if (region == null)
            return new DebugCommandDefs.CommandResult("Region name is not valid", LogType.Error, string.Empty);

        // Without a value argument the reply shows income. With one, it echoes the parsed number
        // just written to baseIncome rather than reading income back.
        uint income = region.income;
        if (parameters.Length > 2)
        {
            try
            {
                income = uint.Parse(parameters[2]);
            }
            catch
            {
                return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
            }
            region.baseIncome = income;
        }

        return new DebugCommandDefs.CommandResult("Region's income is " + income, LogType.Warning, string.Empty);
    }

    /// <summary>
    /// Reports or overwrites a region's theater string. A new theater name is stored exactly as
    /// typed.
    /// </summary>
    public static DebugCommandDefs.CommandResult regionTheater(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> (<theater>) - For \"South Africa\" type \"South_Africa\"";

        if (parameters.Length < 2 || parameters[1].Equals("?"))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
        }

        if (region == null)
            return new DebugCommandDefs.CommandResult("Region name is not valid", LogType.Error, string.Empty);

        string th = region.theater;
        if (parameters.Length > 2)
        {
            // The chained assignment writes to the region and updates th in one step, so the reply
            // shows the new theater.
            region.theater = th = parameters[2];
        }

        return new DebugCommandDefs.CommandResult("Region's theater is " + th, LogType.Warning, string.Empty);
    }

    /// <summary>
    /// Reports or changes a region's owner. A new id is parsed with NationId.parse and checked with
    /// valid(). It is then applied through changeNationality with the scenario year, and the map is
    /// redrawn with updateRegionView.
    /// </summary>
    public static DebugCommandDefs.CommandResult regionNation(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> (<nationID>) - For \"South Africa\" type \"South_Africa\"";

        if (parameters.Length < 2 || parameters[1].Equals("?"))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
        }

        if (region == null)
            return new DebugCommandDefs.CommandResult("Region name is not valid", LogType.Error, string.Empty);

        NationId nid = region.nationId;
        if (parameters.Length > 2)
        {
            try
            {
                // A parse failure is reported as wrongFormatError, while an id that parses but is
                // not valid gets its own message. Both return before anything is changed.
                nid = NationId.parse(parameters[2]);
            }
            catch
            {
                return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
            }

            if (!nid.valid())
            {
                return new DebugCommandDefs.CommandResult("Nation ID is not valid", LogType.Log, string.Empty);
            }

            // The scenario year is handed to changeNationality. When no scenario is loaded, it
            // falls back to 0.
            int year = MonoSingleton<GameController>.Instance.scenario == null ? 0 : MonoSingleton<GameController>.Instance.scenario.year;
            region.changeNationality(nid, year);
            // Called after changeNationality so that the redrawn views are built once the new
            // owner is already set.
            updateRegionView(region);
        }

        // When no argument was given, nid is the current owner, so this one line serves both the
        // query and the change. nameAdjF and the id come from the resolved Nation.
        return new DebugCommandDefs.CommandResult("Nation for region " + region.name + " is " + nid.toNation().nameAdjF + "(" + nid.toNation().id.ToString() + ")", LogType.Warning, string.Empty);
    }

    /// <summary>
    /// Reports or edits region.unitTypeAllowed, a UnitType bit mask, for one unit type. The type
    /// comes from parameters[2] via LocalTypes.str2UnitType. An optional parameters[3] number
    /// chooses whether that type is added or removed, and the reply lists the flags left in the
    /// mask.
    /// </summary>
    public static DebugCommandDefs.CommandResult allowUnit(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> <Army|Navy> (<0|1>) - For \"South Africa\" type \"South_Africa\"";
        if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?")))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
            if (region == null)
            {
                return new DebugCommandDefs.CommandResult("Region name is not valid", LogType.Error, string.Empty);
            }
        }

        UnitType unitType = UnitType.None;
        try
        {
            // Any exception thrown by str2UnitType is caught and reported as wrongFormatError.
            unitType = LocalTypes.str2UnitType(parameters[2]);
        }
        catch
        {
            return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
        }

        // allowUnit starts as the mask's bits for that type and is only overwritten by the fourth
        // argument. The reply below is built from the mask, not from this value.
        short allowUnit = (short)(region.unitTypeAllowed & unitType);
        if (parameters.Length > 3)
        {
            try
            {
                allowUnit = short.Parse(parameters[3]);
            }
            catch
            {
                return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
            }

            // A positive number ORs the type into the mask. For example, adding Navy to a mask
            // holding Army gives Army|Navy.
            if (allowUnit > 0)
            {
                region.unitTypeAllowed = region.unitTypeAllowed | unitType;
            }
            else
            {
                region.unitTypeAllowed = region.unitTypeAllowed ^ unitType;
            }
        }

        StringBuilder sb    = new StringBuilder();

        // Each flag is tested with (mask & flag) == flag and its name is appended with a trailing
        // space, so the names appear in Army, Navy, None order.
        if ((region.unitTypeAllowed & UnitType.Army) == UnitType.Army)
            sb.Append(UnitType.Army.ToString() + " ");
        
        if ((region.unitTypeAllowed & UnitType.Navy) == UnitType.Navy)
            sb.Append(UnitType.Navy.ToString() + " ");
        
        if ((region.unitTypeAllowed & UnitType.None) == UnitType.None)
            sb.Append(UnitType.None.ToString() + " ");

        return new DebugCommandDefs.CommandResult("Allowed unit type(s) for region " + (region == null ? "?" : region.name) + " : " + sb, LogType.Warning, string.Empty);
    }

    /// <summary>
    /// Sets a region's raw name to parameters[2]. Both the old and the new raw name are required,
    /// and the region is found by the old one.
    /// </summary>
    public static DebugCommandDefs.CommandResult regionName(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> <newRegionNameRaw> - For \"South Africa\" type \"South_Africa\"";
        if (parameters.Length < 3 || (parameters.Length == 2 && parameters[1].Equals("?")))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
            if (region == null)
            {
                return new DebugCommandDefs.CommandResult("Region name is not valid", LogType.Error, string.Empty);
            }

            // The new raw name is stored as typed, so the underscore-for-space convention from the
            // help text applies to it too.
            region.nameRaw = parameters[2];
        }

        // The reply echoes both typed names rather than reading the region back. It is returned
        // even when the manager was null and nothing was renamed.
        return new DebugCommandDefs.CommandResult("Region " + parameters[1] + " new name is " + parameters[2], LogType.Warning, string.Empty);
    }

    /// <summary>
    /// Lists what the manager's adjacentMinorRegion returns for one region, one line per entry with
    /// name, owner id and RegionType.
    /// </summary>
    public static DebugCommandDefs.CommandResult adjacentMinorRegions(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> - For \"South Africa\" type \"South_Africa\"";

        if (parameters.Length < 2 || parameters[1].Equals("?"))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
        }

        if (region == null)
            return new DebugCommandDefs.CommandResult("Region name is not valid", LogType.Error, string.Empty);

        // The manager works on region ids. A null array leaves the detail empty rather than
        // reporting an error.
        RegionId[] ar           = MonoSingleton<GameController>.Instance.regions.adjacentMinorRegion(region.id);
        StringBuilder   sb      = new StringBuilder();
        if (ar != null)
        {
            int len             = ar.Length;
            Region r            = null;
            for (int i = 0; i < len; ++i)
            {
                // Each adjacent id is resolved with toRegion before its name, nationId and type
                // are formatted.
                r = ar[i].toRegion();
                sb.Append(string.Format("\n - Region {0} . Nation {1} . Type {2}", r.name, r.nationId, r.type));
            }
        }

        return new DebugCommandDefs.CommandResult("Minor regions adjacent to region " + region.name + " : ", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Produces the same listing as adjacentMinorRegions, but from the manager's adjacentRegion
    /// call.
    /// </summary>
    public static DebugCommandDefs.CommandResult adjacentRegions(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> - For \"South Africa\" type \"South_Africa\"";

        if (parameters.Length < 2 || parameters[1].Equals("?"))
        {
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);
        }

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
        }

        if (region == null)
            return new DebugCommandDefs.CommandResult("Region name is not valid", LogType.Error, string.Empty);

        RegionId[] ar           = MonoSingleton<GameController>.Instance.regions.adjacentRegion(region.id);
        StringBuilder   sb      = new StringBuilder();
        if (ar != null)
        {
            int len             = ar.Length;
            Region r            = null;
            for (int i = 0; i < len; ++i)
            {
                r = ar[i].toRegion();
                sb.Append(string.Format("\n - Region {0} . Nation {1} . Type {2}", r.name, r.nationId, r.type));
            }
        }

        return new DebugCommandDefs.CommandResult("Regions adjacent to region " + region.name + " : ", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Asks the source region whether it can move to the destination id, passing
    /// RegionType.Undefined as the type argument, and prints the boolean as True or False.
    /// </summary>
    public static DebugCommandDefs.CommandResult canMoveTo(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRawFrom> <regionNameRawTo> - For \"South Africa\" type \"South_Africa\"";

        if (parameters.Length < 3 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);

        Region fromRegion = null;
        Region toRegion = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            // Both names are looked up before either is checked. The source is tested first, so
            // when both are wrong only the source is named in the error.
            fromRegion = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
            toRegion = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[2], true);
        }

        if (fromRegion == null)
            return new DebugCommandDefs.CommandResult("Region name " + parameters[1] + " is not valid", LogType.Error, string.Empty);

        if (toRegion == null)
            return new DebugCommandDefs.CommandResult("Region name " + parameters[2] + " is not valid", LogType.Error, string.Empty);

        return new DebugCommandDefs.CommandResult("Can move from region " + fromRegion.name + " to " + toRegion.name + " : " + fromRegion.canMoveTo(toRegion.id, RegionType.Undefined).ToString(), LogType.Warning, string.Empty);
    }

    /// <summary>
    /// Prints the route from shortestPathToRegionSameNation as "A -&gt; B -&gt; C". A null or empty
    /// path is reported as "Cannot find a path".
    /// </summary>
    public static DebugCommandDefs.CommandResult pathToRegionSameNation(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRawFrom> <regionNameRawTo> - For \"South Africa\" type \"South_Africa\"";

        if (parameters.Length < 3 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);

        Region fromRegion = null;
        Region toRegion = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            fromRegion = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
            toRegion = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[2], true);
        }

        if (fromRegion == null)
            return new DebugCommandDefs.CommandResult("Region name " + parameters[1] + " is not valid", LogType.Log, string.Empty);

        if (toRegion == null)
            return new DebugCommandDefs.CommandResult("Region name " + parameters[2] + " is not valid", LogType.Log, string.Empty);

        // The path is a Dictionary keyed by int. The loop below reads keys 0 to Count-1 in order,
        // so it expects the steps to be indexed from zero with no gaps.
        Dictionary<int, RegionId> path       = MonoSingleton<GameController>.Instance.regions.shortestPathToRegionSameNation(fromRegion.id, toRegion.id, null);
        if (path == null || path.Count == 0)
            return new DebugCommandDefs.CommandResult("Cannot find a path from " + parameters[1] + " to " + parameters[2], LogType.Log, string.Empty);

        StringBuilder sb    = new StringBuilder();
        int len             = path == null ? 0 : path.Count;
        // The arrow is appended after every step except the last. For a three-step path, i = 0 and
        // 1 add " -> " and i = 2 adds nothing.
        for (int i = 0; i < len; ++i)
            sb.Append(string.Format("{0}{1}", path[i].toRegion().name, i + 1 == len ? string.Empty : " -> "));

        return new DebugCommandDefs.CommandResult("Path from " + fromRegion.name + " to " + toRegion.name + " is ", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Produces the same output as pathToRegionSameNation, but the route comes from
    /// shortestPathToRegionSameContinent.
    /// </summary>
    public static DebugCommandDefs.CommandResult pathToRegionSameContinent(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRawFrom> <regionNameRawTo> - For \"South Africa\" type \"South_Africa\"";

        if (parameters.Length < 3 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);

        Region fromRegion = null;
        Region toRegion = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            fromRegion = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
            toRegion = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[2], true);
        }

        if (fromRegion == null)
            return new DebugCommandDefs.CommandResult("Region name " + parameters[1] + " is not valid", LogType.Log, string.Empty);

        if (toRegion == null)
            return new DebugCommandDefs.CommandResult("Region name " + parameters[2] + " is not valid", LogType.Log, string.Empty);

        Dictionary<int, RegionId> path = MonoSingleton<GameController>.Instance.regions.shortestPathToRegionSameContinent(fromRegion.id, toRegion.id, null);
        if (path == null || path.Count == 0)
            return new DebugCommandDefs.CommandResult("Cannot find a path from " + parameters[1] + " to " + parameters[2], LogType.Log, string.Empty);

        StringBuilder sb = new StringBuilder();
        int len = path == null ? 0 : path.Count;
        for (int i = 0; i < len; ++i)
            sb.Append(string.Format("{0}{1}", path[i].toRegion().name, i + 1 == len ? string.Empty : " -> "));

        return new DebugCommandDefs.CommandResult("Path from " + fromRegion.name + " to " + toRegion.name + " is ", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Prints a route to a port destination from shortestPathToPortRegionSameNation. The
    /// destination must have its port flag set, otherwise the command stops before any path search.
    /// </summary>
    public static DebugCommandDefs.CommandResult pathToRegionPort(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRawFrom> <regionNameRawPortTo> - For \"South Africa\" type \"South_Africa\"";

        if (parameters.Length < 3 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);

        Region fromRegion = null;
        Region toRegion = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            fromRegion = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
            toRegion = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[2], true);
        }

        if (fromRegion == null)
            return new DebugCommandDefs.CommandResult("Region name " + parameters[1] + " is not valid", LogType.Log, string.Empty);

        if (toRegion == null)
            return new DebugCommandDefs.CommandResult("Region name " + parameters[2] + " is not valid", LogType.Log, string.Empty);

        // The test reads port, not seaPort, so regionPort is the command that makes a region
        // acceptable as a destination here.
        if(!toRegion.port)
            return new DebugCommandDefs.CommandResult("Destination region have to be a port", LogType.Log, string.Empty);

        Dictionary<int, RegionId> path = MonoSingleton<GameController>.Instance.regions.shortestPathToPortRegionSameNation(fromRegion.id, toRegion.id, null);

        StringBuilder sb = new StringBuilder();
        // There is no "cannot find" branch here. A null or empty path gives len 0, and the header
        // is returned with an empty detail.
        int len = path == null ? 0 : path.Count;
        for (int i = 0; i < len; ++i)
            sb.Append(string.Format("{0}{1}", path[i].toRegion().name, i + 1 == len ? string.Empty : " -> "));

        return new DebugCommandDefs.CommandResult("Path from " + fromRegion.name + " to " + toRegion.name + " : ", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Prints the route closestPort returns from one region. Only the source is given, and the port
    /// at the end is whichever one the manager picks.
    /// </summary>
    public static DebugCommandDefs.CommandResult pathToClosestPort(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRawFrom> - For \"South Africa\" type \"South_Africa\"";

        // Help is shown with fewer than two entries or for a lone "?".
        if (parameters.Length < 2 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);

        Region fromRegion = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            fromRegion = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
        }

        if (fromRegion == null)
            return new DebugCommandDefs.CommandResult("Region name " + parameters[1] + " is not valid", LogType.Log, string.Empty);

        Dictionary<int, RegionId> path   = MonoSingleton<GameController>.Instance.regions.closestPort(fromRegion.id, null);

        StringBuilder sb                = new StringBuilder();
        // As in pathToRegionPort, a missing path simply yields an empty detail.
        int len                         = path == null ? 0 : path.Count;
        for (int i = 0; i < len; ++i)
            sb.Append(string.Format("{0}{1}", path[i].toRegion().name, i + 1 == len ? string.Empty : " -> "));

        return new DebugCommandDefs.CommandResult("Path closest port from " + fromRegion.name + " : ", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Works like pathToClosestPort, but also passes a parsed nation id to closestPortToNation.
    /// </summary>
    public static DebugCommandDefs.CommandResult pathToClosestPortToNation(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRawFrom> <nationId> - For \"South Africa\" type \"South_Africa\"";

        if (parameters.Length < 3 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);

        Region fromRegion = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            fromRegion = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
        }

        if (fromRegion == null)
            return new DebugCommandDefs.CommandResult("Region name " + parameters[1] + " is not valid", LogType.Log, string.Empty);

        // nid is seeded with the source region's owner, but since three entries are required,
        // parameters[2] is always parsed: it either replaces the seed or the command returns.
        NationId nid = fromRegion.nationId;
        try
        {
            nid = NationId.parse(parameters[2]);
        }
        catch
        {
            return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
        }

        if (!nid.valid())
        {
            return new DebugCommandDefs.CommandResult("Nation ID is not valid", LogType.Log, string.Empty);
        }

        Dictionary<int, RegionId> path   = MonoSingleton<GameController>.Instance.regions.closestPortToNation(fromRegion.id, nid, null);

        StringBuilder sb                = new StringBuilder();
        int len                         = path == null ? 0 : path.Count;
        for (int i = 0; i < len; ++i)
            sb.Append(string.Format("{0}{1}", path[i].toRegion().name, i + 1 == len ? string.Empty : " -> "));

        return new DebugCommandDefs.CommandResult("Path closest port from " + fromRegion.name + " : ", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Lists the region names the manager returns for a nation id and a theater, one per line. The
    /// nation comes first and the theater second, the reverse of theaterNations.
    /// </summary>
    public static DebugCommandDefs.CommandResult regionsForNationAndTheater(string[] parameters)
    {
        if (parameters == null)
        {
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);
        }

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <nationId> <theater>";

        if (parameters.Length < 3 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);

        // TallenorId.noID is only a starting value. Parsing either replaces it or the catch
        // returns.
        NationId nid = TallenorId.noID;
        try
        {
            nid = NationId.parse(parameters[1]);
        }
        catch
        {
            return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
        }

        if (!nid.valid())
        {
            return new DebugCommandDefs.CommandResult("Nation ID is not valid", LogType.Log, string.Empty);
        }

        string theater = parameters[2];
        // The theater string is passed as typed. A null result gives an empty list, and the header
        // still names the theater and nation.
        RegionId[] regions = MonoSingleton<GameController>.Instance.regions.regionsForNationAndTheater(nid, theater);

        StringBuilder   sb      = new StringBuilder();
        int len = regions == null ? 0 : regions.Length;
        for (int i = 0; i < len; ++i)
            sb.Append(string.Format("\n{0}", regions[i].toRegion().name));

        return new DebugCommandDefs.CommandResult("Region for theater " + theater + " and nation " + nid.toNation().nameAdjF + "(" + nid.toNation().id.ToString() + ") is ", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Lists the adjacent regions the manager returns for a region and a nation id. The header
    /// includes len, so it shows 0 when nothing matched or the result was null.
    /// </summary>
    public static DebugCommandDefs.CommandResult adjacentRegionsForNation(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> <nationId>";

        if (parameters.Length < 3 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
        }

        if (region == null)
            return new DebugCommandDefs.CommandResult("Region name " + parameters[1] + " is not valid", LogType.Log, string.Empty);

        NationId nid = TallenorId.noID;
        try
        {
            nid = NationId.parse(parameters[2]);
        }
        catch
        {
            return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
        }

        if (!nid.valid())
        {
            return new DebugCommandDefs.CommandResult("Nation ID is not valid", LogType.Log, string.Empty);
        }

        RegionId[] regions  = MonoSingleton<GameController>.Instance.regions.adjacentRegionsForNation(region.id, nid);
        StringBuilder sb    = new StringBuilder();
        int len             = regions == null ? 0 : regions.Length;
        for (int i = 0; i < len; ++i)
            sb.Append(string.Format("\n{0}", regions[i].toRegion().name));

        return new DebugCommandDefs.CommandResult("Adjacent regions (" + len + ") with nation " + nid.toNation().nameAdjF + "(" + nid.toNation().id.ToString() + ") for region " + region.name + " : ", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Asks adjacentMajorRegionWithHighestUnitType for the neighbour with the highest Navy figure
    /// around one region, passing true as the last argument, and reports that neighbour's navy life
    /// points and owner.
    /// </summary>
    public static DebugCommandDefs.CommandResult adjacentHighestNavyRegion(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <regionNameRaw> - For \"South Africa\" type \"South_Africa\"";

        if (parameters.Length < 2 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);

        Region region = null;

        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            region = MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[1], true);
        }

        if (region == null)
            return new DebugCommandDefs.CommandResult("Region name " + parameters[1] + " is not valid", LogType.Log, string.Empty);

        Region adjacentRegion       = MonoSingleton<GameController>.Instance.regions.adjacentMajorRegionWithHighestUnitType(region.id, UnitType.Navy, true);

        // A null result and a region whose id equals TallenorId.noID are both treated as no match.
        if(adjacentRegion == null || adjacentRegion.id == TallenorId.noID)
            return new DebugCommandDefs.CommandResult("No adjacent region with Navy found", LogType.Error, string.Empty);

        // The number printed as fleets is the Navy life-point figure from unitLifePointsForType,
        // the same figure listRegionsUnits shows.
        uint navy                   = adjacentRegion.unitLifePointsForType(UnitType.Navy);

        return new DebugCommandDefs.CommandResult("Region " + parameters[1] + " is dominated by " + navy + " navy fleets from : " + adjacentRegion.name + "(" + adjacentRegion.nationId.toNation().nameAdjF + ")", LogType.Warning, string.Empty);
    }

    /// <summary>
    /// Lists the nations present in a theater. With an optional nation id, every region of the
    /// theater is first handed to that nation, and the listing is built afterwards.
    /// </summary>
    public static DebugCommandDefs.CommandResult theaterNations(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " <theater> (<nation>) - For \"South Africa\" type \"South_Africa\"";

        if (parameters.Length < 2 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);

        string theater       = parameters[1];

        // The reassignment block runs only when a nation argument is given. A bad id returns
        // before any region changes.
        if (parameters.Length > 2)
        {
            NationId nid = TallenorId.noID;
            try
            {
                nid = NationId.parse(parameters[2]);
            }
            catch
            {
                return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
            }

            if (!nid.valid())
            {
                return new DebugCommandDefs.CommandResult("Nation ID is not valid", LogType.Log, string.Empty);
            }

            if (MonoSingleton<GameController>.Instance.regions != null)
            {
                RegionId[] regions = MonoSingleton<GameController>.Instance.regions.regionsForTheater(theater);
                // An empty array is treated the same as null here, whereas listTheatersRegions
                // only tests for null.
                if (regions == null || regions.Length == 0)
                {
                    return new DebugCommandDefs.CommandResult("No theater " + theater + " exist", LogType.Log, string.Empty);
                }

                int len = regions.Length;
                // The year is read once before the loop and shared by every changeNationality call
                // in it.
                int year = MonoSingleton<GameController>.Instance.scenario == null ? 0 : MonoSingleton<GameController>.Instance.scenario.year;
                Region r = null;
                for (int i = 0; i < len; ++i)
                {
                    r = regions[i].toRegion();
                    if (r != null)
                    {
                        // Each region is changed and then redrawn on its own. Ids that do not
                        // resolve are skipped.
                        r.changeNationality(nid, year);
                        updateRegionView(r);
                    }
                }
            }
        }
        
        NationId[] nations = null;
        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            // nationsForTheater is queried after any reassignment, so the list is taken from the
            // state just written.
            nations = MonoSingleton<GameController>.Instance.regions.nationsForTheater(theater);
        }

        StringBuilder sb = new StringBuilder();
        int count = nations == null ? 0 : nations.Length;
        for (int i = 0; i < count; ++i)
            sb.Append(string.Format("\n({0}){1}", nations[i].toNation().id.ToString(), nations[i].toNation().nameF));

        return new DebugCommandDefs.CommandResult("Theater " + theater + "'s nations in presence are : ", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// With a nation id, hands every playable region in the world to that nation and redraws each
    /// one. With no argument, it returns the header with an empty detail.
    /// </summary>
    public static DebugCommandDefs.CommandResult worldNations(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", LogType.Log, string.Empty);

        string helpText = DebugCommandDefs.helpMessage + parameters[0] + " (<nation>)";


        // Only "<cmd> ?" yields help. The bare command is accepted and takes the empty branch
        // below.
        if ((parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpText, LogType.Error, string.Empty);

        StringBuilder sb = new StringBuilder();
        if (parameters.Length > 1)
        {
            NationId nid = TallenorId.noID;
            try
            {
                nid = NationId.parse(parameters[1]);
            }
            catch
            {
                return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, LogType.Log, string.Empty);
            }

            if (!nid.valid())
            {
                return new DebugCommandDefs.CommandResult("Nation ID is not valid", LogType.Log, string.Empty);
            }

            if (MonoSingleton<GameController>.Instance.regions != null)
            {
                RegionId[] regions = MonoSingleton<GameController>.Instance.regions.listId;
                if (regions == null || regions.Length == 0)
                {
                    return new DebugCommandDefs.CommandResult("No regions in the world ...", LogType.Log, string.Empty);
                }

                int len = regions.Length;
                int year = MonoSingleton<GameController>.Instance.scenario == null ? 0 : MonoSingleton<GameController>.Instance.scenario.year;
                Region r = null;
                for (int i = 0; i < len; ++i)
                {
                    r = regions[i].toRegion();
                    // Regions whose playable flag is false keep their current owner.
                    if (r != null && r.playable)
                    {
                        r.changeNationality(nid, year);
                        updateRegionView(r);
                    }
                }

                // The detail holds a single line naming the nation just applied.
                sb.Append(string.Format("\n({0}){1}", nid.toNation().id.ToString(), nid.toNation().nameF));
            }
        }
        else if (parameters.Length == 1)
        {
        }

        return new DebugCommandDefs.CommandResult("Nation in presence in the world are : ", LogType.Warning, sb.ToString());
    }

    /// <summary>
    /// Redraws the map views of one region after its data changed. Null regions are ignored.
    /// Otherwise the first RegionView from viewForRegion has its view, anchors and connections
    /// updated, in that order.
    /// </summary>
    public static void updateRegionView(Region region)
    {
        if (region == null)
            return;

        // viewForRegion returns an array. A null result means there is nothing to redraw, and the
        // method returns without doing anything.
        RegionView[] view = MonoSingleton<GameController>.Instance.regions.viewForRegion(region);
        if (view != null)
        {
            view[0].updateView();
            view[0].updateAnchorsView();
            view[0].updateConnectionsView();
            view[0].updateConnectionsView();
        }
    }
}
