/*
 * Implements the debug console commands that inspect or change players, each taking the raw token
 * array in which parameters[0] is the command name and returning a CommandResult with a message, a
 * Unity log severity and a detail text. Most commands follow the same path: a null array gives an
 * error, a lone command name or a "?" second token gives the help text as a warning, the second
 * token is parsed into a PlayerId, and that id is resolved to a Player. Game state is read through
 * the GameController and StatisticsManager singletons. playerType and killPlayer change state, and
 * the other commands only read it.
 */
using System.Collections.Generic;
using System.Text;




/// <summary>
/// 
/// Players debug commands.
/// 
/// </summary>
public static class DebugCommandPlayers 
{

    #region Methods

    /// <summary>
    /// Lists the regions a player spies on, with the estimated income, army and navy of each region
    /// and the error margin of each estimate.
    /// </summary>
    public static DebugCommandDefs.CommandResult listPlayerSpies(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", UnityEngine.LogType.Error, string.Empty);

        string helpMessage = DebugCommandDefs.helpMessage + parameters[0] + " <playerID>";

        // The help text is shown when the command name is the only token, or when "?" is the only
        // argument; any other second token is treated as a player id.
        if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpMessage, UnityEngine.LogType.Warning, string.Empty);

        // Parse the playerId parameter.
        PlayerId playerId;
        // The bare catch turns any exception from PlayerId.parse into the wrong-format error, not
        // just format failures.
        try
        {
            playerId = PlayerId.parse(parameters[1]);
        }
        catch
        {
            return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, UnityEngine.LogType.Error, string.Empty);
        }

        // Get the player.
        Player player = playerId.toPlayer();
        if (player == null)
            return new DebugCommandDefs.CommandResult("Player ID is not valid", UnityEngine.LogType.Error, string.Empty);

        RegionId[] spiedList = player.spiedRegionsList();
        // Only a null list is reported as "no region spied"; an empty array falls through and
        // returns the success header with an empty detail text.
        if (spiedList == null)
            return new DebugCommandDefs.CommandResult("No region spied for Player " + player.id, UnityEngine.LogType.Log, string.Empty);

        StringBuilder builder = new StringBuilder();
        int count = spiedList.Length;
        SpyData spyData;
        for (int i = 0; i < count; ++i)
        {
            spyData = player.spyDataForRegionId(spiedList[i]);
            // Placeholders {4} to {6} pair each margin with its value, so income 12 with a
            // coefficient of 10 prints as "income 12 (+/- 10 %)".
            builder.Append(string.Format("\n - Region {0} . income {1} (+/- {4} %) . Army {2} (+/- {5} %) . Navy {3} (+/- {6} %)",
                spiedList[i].toRegion().name, spyData.economicValue, spyData.armyCount, spyData.navyCount,
                spyData.economicApproxCoef, spyData.armyApproxCoef, spyData.navyApproxCoef));
        }

        // The header goes in the message and the per-region lines go in the detail text, each line
        // starting with a newline.
        return new DebugCommandDefs.CommandResult("List of regions spied for Player " + player.id, UnityEngine.LogType.Log, builder.ToString());
    }

    /// <summary>
    /// Lists the regions held by the player's nation, with an optional third token that adds the
    /// conquest year to each line.
    /// </summary>
    public static DebugCommandDefs.CommandResult listPlayerRegions(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", UnityEngine.LogType.Error, string.Empty);

        string helpMessage = DebugCommandDefs.helpMessage + parameters[0] + " <playerID> (<y>) - Add 'y' display year of conquest.";

        if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpMessage, UnityEngine.LogType.Warning, string.Empty);

        // Parse the playerId parameter.
        PlayerId playerId;
        try
        {
            playerId = PlayerId.parse(parameters[1]);
        }
        catch
        {
            return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, UnityEngine.LogType.Error, string.Empty);
        }

        // Get the player.
        Player player = playerId.toPlayer();
        if (player == null)
            return new DebugCommandDefs.CommandResult("Player ID is not valid", UnityEngine.LogType.Error, string.Empty);

        // Get the region array that the player controls.
        RegionId[] regionsReference = null;
        // When the regions container is null, the nation check is skipped and the command succeeds
        // with an empty list rather than failing.
        if (MonoSingleton<GameController>.Instance.regions != null)
        {
            if (!player.nationId.valid())
                return new DebugCommandDefs.CommandResult("Nation for Player is not valid", UnityEngine.LogType.Error, string.Empty);
            regionsReference = MonoSingleton<GameController>.Instance.regions.regionsForNation(player.nationId);
        }

        bool displayYear = false;
        // Only an exact, case-sensitive "y" turns the year on; any other third token is ignored
        // without an error.
        if (parameters.Length > 2)
            displayYear = parameters[2].Equals("y");

        // Build display string.
        StringBuilder builder = new StringBuilder();
        if (regionsReference != null)
        {
            int count = regionsReference.Length;
            Region region = null;
            for (int i = 0; i < count; ++i)
            {
                region = regionsReference[i].toRegion();
                // Region ids that do not resolve to a Region are skipped, so the list can be
                // shorter than the id array.
                if (region == null)
                    continue;

                builder.Append(string.Format("\n{0} - Income {1} - Theater {2} - VP {3}{4}", region.name, region.income, region.theater, region.pvValue, (displayYear) ? " - Conquest Year " + region.yearConquest : string.Empty));
            }
        }

        return new DebugCommandDefs.CommandResult("Regions for player " + player.name + " : ", UnityEngine.LogType.Log, builder.ToString());
    }

    /// <summary>
    /// Reports the regions the player defended on the previous turn, grouped by the attacking
    /// player.
    /// </summary>
    public static DebugCommandDefs.CommandResult defendedRegions(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", UnityEngine.LogType.Error, string.Empty);

        string helpMessage = DebugCommandDefs.helpMessage + parameters[0] + " <playerID>";

        if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpMessage, UnityEngine.LogType.Warning, string.Empty);

        // Parse the playerId parameter.
        PlayerId playerId;
        try
        {
            playerId = PlayerId.parse(parameters[1]);
        }
        catch
        {
            return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, UnityEngine.LogType.Error, string.Empty);
        }

        // Get the player.
        Player player = playerId.toPlayer();
        if (player == null)
            return new DebugCommandDefs.CommandResult("Player ID is not valid", UnityEngine.LogType.Error, string.Empty);

        // Get the regions the player defended during the previous turn.
        int turn = MonoSingleton<GameController>.Instance.scenario.current.turnCount - 1;
        // The dictionary is keyed by the attacking player, and each value holds the player's
        // regions that this attacker hit.
        Dictionary<PlayerId, RegionId[]> defendedRegions = MonoSingleton<StatisticsManager>.Instance.defendedRegionId(turn, playerId);
        if (defendedRegions == null)
            return new DebugCommandDefs.CommandResult("No defended regions for this player", UnityEngine.LogType.Error, string.Empty);

        Region region = null;
        int count = 0;

        Debugger.Log("defendedRegions count = " + count, Debugger.ColorLogType.yellow);

        StringBuilder regionsStr = new StringBuilder();
        // For each regions attacked by Player i ...
        foreach (KeyValuePair<PlayerId, RegionId[]> attackerRegions in defendedRegions)
        {
            // Attackers with a null or empty region array are skipped entirely, so no "Attacked
            // by" header is written for them.
            count = attackerRegions.Value == null ? 0 : attackerRegions.Value.Length;
            if (count == 0)
                continue;

            regionsStr.AppendFormat("\nAttacked by Player {0} :", attackerRegions.Key.toPlayer().name);

            for (int i = 0; i < count; ++i)
            {                
                region = attackerRegions.Value[i].toRegion();
                if (region == null)
                    continue;

                regionsStr.AppendFormat("\n - {0} (Income {1} - Theater {2} - VP {3})", region.name, region.income, region.theater, region.pvValue);
            }
        }

        // The title adds the feminine adjective form of the player's nation, resolved from its
        // nation id.
        return new DebugCommandDefs.CommandResult("Defended regions for player " + player.name + " (" +
            player.nationId.toNation().nameAdjF + ") : ", UnityEngine.LogType.Log, regionsStr.ToString());
    }

    /// <summary>
    /// Shows the player's type, or sets it when a third token names Disabled, Human or Computer.
    /// </summary>
    public static DebugCommandDefs.CommandResult playerType(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", UnityEngine.LogType.Error, string.Empty);

        string helpMessage = DebugCommandDefs.helpMessage + parameters[0] + " <playerID> (<Disabled|Human|Computer>) ";

        // Defines what message is going to be printed on how many parameter is called.
        if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpMessage, UnityEngine.LogType.Warning, string.Empty);

        // Parse the playerId parameter.
        PlayerId playerID;
        try
        {
            playerID = PlayerId.parse(parameters[1]);
        }
        catch
        {
            return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, UnityEngine.LogType.Error, string.Empty);
        }

        Player player = null;
        // Here, unlike the listing commands, the id is checked for validity before it is resolved,
        // so an invalid id and an unknown player give different errors.
        if (!playerID.valid())
            // ID not valid.
            return new DebugCommandDefs.CommandResult("ID " + parameters[1] + " is not valid", UnityEngine.LogType.Error, string.Empty);

        // Get player from the corresponding ID.
        player = playerID.toPlayer();
        if (player == null)
            return new DebugCommandDefs.CommandResult("Player ID " + parameters[1] + " doesn't exist", UnityEngine.LogType.Error, string.Empty);

        // Defines the player type.
        PlayerType newPlayerType = player.playerType;
        // With no third token, newPlayerType keeps the current type, so the command only reports
        // it.
        if (parameters.Length > 2)
        {
            // Parse the player type parameter.
            try
            {
                // A type name that fails to parse returns the help text as a warning instead of
                // the wrong-format error.
                newPlayerType = LocalTypes.str2PlayerType(parameters[2]);
            }
            catch
            {
                return new DebugCommandDefs.CommandResult(helpMessage, UnityEngine.LogType.Warning, string.Empty);
            }

            // The controller changes only when the type really changes: switching to Computer
            // attaches a fresh TallenorIA, and leaving Computer detaches it with null. Any other
            // change, such as Human to Disabled, keeps the current controller.
            if (player.playerType != newPlayerType)
            {
                if ((newPlayerType == PlayerType.Computer))
                {
                    // setIA only acts on a computer player, so the type is written first.
                    player.playerType = newPlayerType;
                    player.setIA(new TallenorIA());
                }
                else if (player.playerType == PlayerType.Computer)
                    player.setIA(null);
            }
            // Leaving Computer, the type is written after the controller swap, while setIA still
            // reads the old type.
            player.playerType = newPlayerType;
        }

        // The reported type is newPlayerType, which equals the unchanged current type when no type
        // was given.
        return new DebugCommandDefs.CommandResult("Player ID " + parameters[1] + " Type is " + newPlayerType.ToString(), UnityEngine.LogType.Log, string.Empty);
    }

    /// <summary>
    /// Lists every player with its nation id, type, id and elimination state; it takes no arguments
    /// and has no help branch.
    /// </summary>
    public static DebugCommandDefs.CommandResult listPlayers(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", UnityEngine.LogType.Error, string.Empty);

        StringBuilder resultStr = new StringBuilder();
        // A null players container yields an empty success list, while a null list inside it is
        // reported as an error.
        if (MonoSingleton<GameController>.Instance.players != null)
        {
            Player[] players = MonoSingleton<GameController>.Instance.players.list;
            if (players == null)
                return new DebugCommandDefs.CommandResult("No players available", UnityEngine.LogType.Error, string.Empty);

            int count = players.Length;
            // Each player's eliminated flag is printed as "YES" or "NO" in the Dead column.
            for (int i = 0; i < count; ++i)
                resultStr.Append(string.Format("\n{0} - Nation ID : {1} - Type : {2} - ID : {3} - Dead : {4}", players[i].name, players[i].nationId, players[i].playerType.ToString(), players[i].id, players[i].eliminated ? "YES" : "NO"));
        }

        return new DebugCommandDefs.CommandResult("List players : ", UnityEngine.LogType.Log, resultStr.ToString());
    }

    /// <summary>
    /// Eliminates a player by handing every region of its nation to another nation and refreshing
    /// how those regions are drawn.
    /// </summary>
    public static DebugCommandDefs.CommandResult killPlayer(string[] parameters)
    {
        if (parameters == null)
            return new DebugCommandDefs.CommandResult("No command", UnityEngine.LogType.Error, string.Empty);

        string helpMessage = DebugCommandDefs.helpMessage + parameters[0] + " <playerID>";

        if (parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?")))
            return new DebugCommandDefs.CommandResult(helpMessage, UnityEngine.LogType.Warning, string.Empty);

        // Parse the playerId parameter.
        PlayerId playerID;
        try
        {
            playerID = PlayerId.parse(parameters[1]);
        }
        catch
        {
            return new DebugCommandDefs.CommandResult(DebugCommandDefs.wrongFormatError, UnityEngine.LogType.Error, string.Empty);
        }

        Player player = null;
        if (!playerID.valid())
            // ID not valid.
            return new DebugCommandDefs.CommandResult("ID " + parameters[1] + " is not valid", UnityEngine.LogType.Error, string.Empty);

        // Get player from the corresponding ID.
        player = playerID.toPlayer();
        if (player == null)
            return new DebugCommandDefs.CommandResult("Player ID " + parameters[1] + " doesn't exist", UnityEngine.LogType.Error, string.Empty);

        // The regions are gathered before the loop, so the ownership changes made inside it do not
        // affect the set being walked.
        RegionId[] regionArray = MonoSingleton<GameController>.Instance.regions.regionsForNation(player.nationId);
        // With no regions for the nation, the loop does nothing, but the elimination message is
        // still returned.
        int count = regionArray == null ? 0 : regionArray.Length;
        Region region = null;
        RegionView[] regionView = null;
        for (int i = 0; i < count; ++i)
        {
            region = regionArray[i].toRegion();
            if (region == null)
                continue;

            // Each region is passed to nation id 6 and stamped with the current scenario year as
            // the year of the change.
            region.changeNationality((NationId)6u, MonoSingleton<GameController>.Instance.scenario.year);
            // The map view is fetched after the change so that the refresh shows the new owner;
            // regions without a view are left unrefreshed.
            regionView = MonoSingleton<GameController>.Instance.regions.viewForRegion(region);
            if (regionView == null)
                continue;

            // Only the first view of the array is refreshed, first its own display and then its
            // connections.
            regionView[0].updateView();
            regionView[0].updateConnectionsView();
        }

        // The message echoes the parsed PlayerId instead of the player's name.
        return new DebugCommandDefs.CommandResult("Player eliminated : " + playerID, UnityEngine.LogType.Log, string.Empty);
    }
    #endregion
}
