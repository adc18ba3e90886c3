using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Classe qui répertorie les statistiques d'une partie a chaque fin de tours
/// </summary>
public class StatisticsManager : MonoSingleton<StatisticsManager>
{

    /// <summary>
    /// Holds per-turn statistics keyed by turn number. Entries exist only for turns that were
    /// recorded or loaded, and the field is null until the first reset, add or load.
    /// </summary>
    protected Dictionary<int , StatisticTurn> pStats;

    public StatisticsManager()
    {}
    
    /// <summary>
    /// A utiliser explicitement avant la constitutionn de toute statistique de fin de tour
    /// </summary>
    /// <param name="scenario"></param>
    public bool setCurrentScenario( ScenarioModel scenario)
    {
        // Only a null scenario is rejected. A non-null scenario returns true and is not stored.
        if( scenario == null)
        {
            return false;
        }

        return true;
    }

    public void reset()
    {
        // Discards every turn held. A new empty map is created rather than the old one being
        // cleared, so callers holding the old map keep its contents.
        pStats = new Dictionary<int, StatisticTurn>();
    }

    public void addOrderResult(int turn, PlayerId playerId, OrderResult result)
    {
        // Negative turns are dropped silently, so no stats are ever kept under a negative key.
        if (turn < 0)
        {
            return;
        }

        // The map is created lazily, so adding works even when reset() was never called.
        if (pStats == null)
        {
            pStats = new Dictionary<int, StatisticTurn>();
        }

        // The first stat recorded for a turn creates its StatisticTurn. Later calls for the same
        // turn add to that same StatisticTurn.
        if (!pStats.ContainsKey(turn))
        {
            pStats[turn] = new StatisticTurn();
        }

        pStats[turn].addOrderResult(playerId, result);
    }

    public void addBattleStats(int turn, PlayerId playerId, RegionId regionId, BattleStats stats)
    {
        if (turn < 0)
        {
            return;
        }

        if (pStats == null)
        {
            pStats = new Dictionary<int, StatisticTurn>();
        }

        if (!pStats.ContainsKey(turn))
        {
            pStats[turn] = new StatisticTurn();
        }

        pStats[turn].addBattleStats(playerId, stats, regionId);
    }

    public void addBattlefieldRoundStats(int turn, PlayerId playerId, RegionId regionId, BattlefieldRoundStats stats, int round)
    {
        if (turn < 0)
        {
            return;
        }

        if (pStats == null)
        {
            pStats = new Dictionary<int, StatisticTurn>();
        }

        if (!pStats.ContainsKey(turn))
        {
            pStats[turn] = new StatisticTurn();
        }

        pStats[turn].addBattlefieldRoundStats(playerId, stats, regionId, round);
    }

    public void updatePlayer( Player player, int turn)
    {

        // Unlike the add methods, this does not create pStats when it is null. reset() or an
        // earlier add must have run first, or this line throws.
        if (!pStats.ContainsKey(turn))
        {
            pStats[turn] = new StatisticTurn();
        }

        pStats[turn].updatePlayer(player);
    }

    public OrderResult orderResultAtIndex(int turn, PlayerId playerId, int index)
    {
        // An unknown turn, or stats never initialised, both give null instead of throwing. Callers
        // must check for null.
        if ( pStats == null ||
             !pStats.ContainsKey(turn))
        {
            return null;
        }

        return pStats[turn].orderResultAtIndex(playerId, index);
    }

    public BattlefieldRoundStats statsForAttackedRegion(int turn, PlayerId playerId, RegionId attackedRegion, int round)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return null;
        }

        return pStats[turn].statsForAttackedRegion(playerId, attackedRegion, round);
    }


    public BattleStats statsForAttackedRegion(int turn, PlayerId playerId, RegionId attackedRegion)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return null;
        }

        return pStats[turn].statsForAttackedRegion(playerId, attackedRegion);
    }

    #region Economics
    /// <summary>
    /// Region ou on a apporté de l'aide economique
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public RegionId[] ecoHelpedRegionId(int turn, PlayerId playerId)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return null;
        }
        return pStats[turn].ecoHelpedRegionId(playerId);
    }

    public bool ecoHelped(int turn, PlayerId playerId, RegionId regionId)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return false;
        }

        return pStats[turn].ecoHelped(playerId, regionId);
    }

    /// <summary>
    /// Region ou on a apporté de l'aide economique
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public RegionId[] ecoHelpedRegionId(PlayerId playerId)
    {
        if (pStats == null)
        {
            return null;
        }

        // Merges the regions from every loaded turn without duplicates, keeping the order in which
        // each region first appears. The result is an empty array, not null, when no turn has
        // data.
        List<RegionId> list = new List<RegionId>();
        RegionId[] tmp = null;
        foreach (var kvp in pStats)
        {
            tmp = kvp.Value.ecoHelpedRegionId(playerId);
            // A turn may report null for the player, which counts as no regions.
            int count = tmp == null ? 0 : tmp.Length;
            for (int i = 0; i < count; i++)
            {
                // List.Contains makes the merge quadratic in the number of regions, which is
                // acceptable for per-player region counts.
                if (!list.Contains(tmp[i]))
                {
                    list.Add(tmp[i]);
                }
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Ordres de type Aide economique
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <param name="region"></param>
    /// <returns></returns>
    public uint totalRegionEconomicHelpCashAmount(int turn, PlayerId playerId, Region region)
    {
        uint cash = 0;

        // Only the player's EconomicHelp orders of the turn that targeted this region are summed.
        OrderResult[] ordersForHelp = ordersForType(turn, playerId, OrderType.EconomicHelp);

        if (ordersForHelp != null && ordersForHelp.Length > 0)
        {
            foreach (var ordre in ordersForHelp)
            {
                if (ordre.destinationRegion == region.id)
                    cash += ordre.treasuryCost;
            }
        }

        return cash;
    }

    /// <summary>
    /// Ordres de type Aide economique , conversion en regiment
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <param name="region"></param>
    /// <returns></returns>
    public uint totalRegionEconomicHelpUnitAmount(int turn, PlayerId playerId, Region region)
    {
        // region must be non-null and its nation must resolve, because the cost lookup below
        // dereferences both with no check.
        Nation nation = region.nationId.toNation();
        uint cash = totalRegionEconomicHelpCashAmount(turn, playerId, region);
        // A nation whose army unit cost is 0 falls back to a divisor of 1, so the division below
        // never divides by zero. In that case the unit count equals the cash.
        uint cost = nation.costForUnitType(UnitType.Army, 1) != 0 ? nation.costForUnitType(UnitType.Army, 1) : 1;
        // Integer division of cash by the cost happens in decimal, so the ceiling rounds up a
        // partial unit. Example: cash 250 and cost 100 give 2.5, and the ceiling gives 3 units.
        uint unitCount = (uint)Mathf.CeilToInt((float)(cash / (decimal)cost));
        return unitCount;
    }
    #endregion

    #region Subversions
    /// <summary>
    /// Regions qui subies une action nEspions (RRC)
    /// ou si c'est le cas, la region a son tour apporté une action de subversion
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public RegionId[] subvertedRegionId(int turn, PlayerId playerId, bool onlySucceeded = false)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return null;
        }

        return pStats[turn].subvertedRegionId(playerId, onlySucceeded);
    }

    /// <summary>
    /// Regions qui subies une action nEspions (RRC)
    /// ou si c'est le cas, la region a son tour apporté une action de subversion
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public RegionId[] subvertedRegionId(PlayerId playerId)
    {
        if (pStats == null)
        {
            return null;
        }

        List<RegionId> list = new List<RegionId>();
        RegionId[] tmp = null;
        foreach (var kvp in pStats)
        {
            // Calls subvertedRegionId with its default onlySucceeded, so the cross-turn total
            // follows the same success filter as the per-turn overload called without a flag.
            tmp = kvp.Value.subvertedRegionId(playerId);
            int count = tmp == null ? 0 : tmp.Length;
            for (int i = 0; i < count; i++)
            {
                if (!list.Contains(tmp[i]))
                {
                    list.Add(tmp[i]);
                }
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Nb fois ou on a apporté de la subversion
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public int subversionAttempt( int turn, PlayerId playerId)
    {
        if( pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].subversionAttempt(playerId);
    }

    /// <summary>
    /// Nb fois ou on a apporté de la subversion
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public int subversionAttempt(PlayerId playerId)
    {
        if (pStats == null)
        {
            return 0;
        }

        int result = 0;
        // Sums attempts across all loaded turns, so the same region attempted in two turns counts
        // twice.
        foreach (var kvp in pStats)
        {
            result += kvp.Value.subversionAttempt(playerId);
        }

        return result;
    }
    #endregion

    #region Transferts
    /// <summary>
    /// Renvoie le nb de vie des unites transferees
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public uint movedUnitsLifePoints(int turn, PlayerId playerId, UnitType type)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].movedUnitsLifePoints(playerId, type);
    }
    
    /// <summary>
    /// Renvoie le nb de vie des unites transferees , total
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public uint movedUnitsLifePoints(PlayerId playerId, UnitType type)
    {
        if (pStats == null)
        {
            return 0;
        }

        uint result = 0;

        // uint sum with no overflow check. A very large total would wrap around in unchecked
        // arithmetic.
        foreach (var kvp in pStats)
        {
            result += kvp.Value.movedUnitsLifePoints(playerId,type);
        }

        return result;
    }
    #endregion

    /// <summary>
    /// Regions qui sont fortifiees mais n'etant pas sous ordre de bombardement 
    /// (destructions de batiments ou unites)
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public RegionId[] fortifiedRegionId(int turn, PlayerId playerId)
    {
        if ( pStats == null ||
             !pStats.ContainsKey(turn))
        {
            return null;
        }

        return pStats[turn].fortifiedRegionId(playerId);
    }

    /// <summary>
    /// Regions qui sont fortifiees mais n'etant pas sous ordre de bombardement 
    /// (destructions de batiments ou unites)
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public RegionId[] fortifiedRegionId(PlayerId playerId)
    {
        if (pStats == null)
        {
            return null;
        }

        List<RegionId> list = new List<RegionId>();
        RegionId[] tmp = null;
        foreach (var kvp in pStats)
        {
            tmp = kvp.Value.fortifiedRegionId(playerId);
            int count = tmp == null ? 0 : tmp.Length;
            for (int i = 0; i < count; i++)
            {
                if (!list.Contains(tmp[i]))
                {
                    list.Add(tmp[i]);
                }
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Pv des unites construites sur le tour
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public uint builtUnitsLifePoints( int turn, PlayerId playerId, UnitType type)
    {
        if ( pStats == null ||
             !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].builtUnitsLifePoints(playerId, type);  
    }

    /// <summary>
    /// Pv des unites construites sur le tour
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public uint builtUnitsLifePoints(PlayerId playerId, UnitType type)
    {
        if (pStats == null)
        {
            return 0;
        }

        uint result = 0;

        foreach (var kvp in pStats)
        {
            result += kvp.Value.builtUnitsLifePoints(playerId, type);
        }

        return result;
    }

    /// <summary>
    /// Regions sur lesquelles on a envoyé des Espions avec RC
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public RegionId[] spiedRegionId(int turn, PlayerId playerId)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return null;
        }

        return pStats[turn].spiedRegionId(playerId);
    }

    /// <summary>
    /// Regions sur lesquelles on a envoyé des Espions avec RC
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public RegionId[] spiedRegionId(PlayerId playerId)
    {
        if (pStats == null)
        {
            return null;
        }

        List<RegionId> list = new List<RegionId>();
        RegionId[] tmp = null;
        foreach (var kvp in pStats)
        {
            tmp = kvp.Value.spiedRegionId(playerId);
            int count = tmp == null ? 0 : tmp.Length;
            for (int i = 0; i < count; i++)
            {
                if (!list.Contains(tmp[i]))
                {
                    list.Add(tmp[i]);
                }
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Stat Attaque / Conquete
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public RegionId[] attackedNotTakenRegionId(int turn, PlayerId playerId)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return null;
        }

        return pStats[turn].regionAttackedNotTaken(playerId);
    }

    /// <summary>
    /// Stat Attaque / Conquete
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public RegionId[] attackedNotTakenRegionId(PlayerId playerId)
    {
        if (pStats == null)
        {
            return null;
        }

        List<RegionId> list = new List<RegionId>();
        RegionId[] tmp = null;
        foreach (var kvp in pStats)
        {
            tmp = kvp.Value.regionAttackedNotTaken(playerId);
            int count = tmp == null ? 0 : tmp.Length;
            for (int i = 0; i < count; i++)
            {
                if (!list.Contains(tmp[i]))
                {
                    list.Add(tmp[i]);
                }
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Stat Attaque / Conquete
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public RegionId[] attackedRegionId(int turn, PlayerId playerId)
    {
        if ( pStats == null ||
             !pStats.ContainsKey(turn))
        {
            return null;
        }

        return pStats[turn].regionAttacked(playerId);
    }

    /// <summary>
    /// Stat Attaque / Conquete
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public RegionId[] attackedRegionId(PlayerId playerId)
    {
        if (pStats == null)
        {
            return null;
        }

        // Uses BetterList rather than List, unlike the other merges. The deduplication and
        // ordering behave the same way.
        BetterList<RegionId> list = new BetterList<RegionId>();
        RegionId[] tmp = null;
        foreach (var kvp in pStats)
        {
            tmp = kvp.Value.regionAttacked(playerId);
            int count = tmp == null ? 0 : tmp.Length;
            for (int i = 0; i < count; i++)
            {
                if (!list.Contains(tmp[i]))
                {
                    list.Add(tmp[i]);
                }
            }
        }

        return list.ToArray();
    }

    /// <summary>
    /// Stat Defense
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public Dictionary<PlayerId, RegionId[]> defendedRegionId(int turn, PlayerId playerId)
    {
        if ( pStats == null ||
             !pStats.ContainsKey(turn))
        {
            return null;
        }

        // Per-turn only. Results are grouped by the opposing PlayerId, and there is no cross-turn
        // overload.
        return pStats[turn].regionDefended(playerId);
    }

    /// <summary>
    /// Regions conquises
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public RegionId[] gainedRegion(int turn, PlayerId playerId)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return null;
        }

        return pStats[turn].regionGained(playerId);
    }

    /// <summary>
    /// Regions conquises
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public RegionId[] gainedRegion(PlayerId playerId)
    {
        if (pStats == null)
        {
            return null;
        }

        List<RegionId> list = new List<RegionId>();
        RegionId[] tmp = null;
        foreach (var kvp in pStats)
        {
            tmp = kvp.Value.regionGained(playerId);
            int count = tmp == null ? 0 : tmp.Length;
            for (int i =0; i < count; i++)
            {
                if (!list.Contains(tmp[i]))
                {
                    list.Add(tmp[i]);
                }
            }
        }

        return list.ToArray();
    }

    #region Stats de Combat
    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <param name="defenderRegionId"></param>
    /// <returns></returns>
    public uint defenderMoralLost( int turn , PlayerId playerId, UnitType type, RegionId defenderRegionId, int round)
    {
        if ( pStats == null ||
             !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].defenderMoralLost(playerId, type, defenderRegionId, round);
    }

    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <param name="defenderRegionId"></param>
    /// <returns></returns>
    public uint defenderMoralLost(int turn, PlayerId playerId, UnitType type, RegionId defenderRegionId)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].defenderMoralLost(playerId, type, defenderRegionId);
    }

    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public uint defenderMoralLost(int turn, PlayerId playerId, UnitType type)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].defenderMoralLost(playerId, type);
    }

    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public uint defenderMoralLost(PlayerId playerId, UnitType type)
    {
        if (pStats == null)
        {
            return 0;
        }

        uint result = 0;

        // Sums this player's defender morale loss over every loaded turn, across all regions and
        // rounds.
        foreach (var kvp in pStats)
        {
            result += kvp.Value.defenderMoralLost(playerId, type);
        }

        return result;
    }


    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <param name="defenderRegionId"></param>
    /// <returns></returns>
    public uint attackerMoralLost(int turn, PlayerId playerId, UnitType type, RegionId defenderRegionId, int round)
    {
        if ( pStats == null ||
             !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].attackerMoralLost(playerId, type, defenderRegionId , round);
    }

    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <param name="defenderRegionId"></param>
    /// <returns></returns>
    public uint attackerMoralLost(int turn, PlayerId playerId, UnitType type, RegionId defenderRegionId)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].attackerMoralLost(playerId, type, defenderRegionId);
    }

    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public uint attackerMoralLost(int turn, PlayerId playerId, UnitType type)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].attackerMoralLost(playerId, type);
    }

    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public uint attackerMoralLost(PlayerId playerId, UnitType type)
    {
        if (pStats == null)
        {
            return 0;
        }

        uint result = 0;

        foreach (var kvp in pStats)
        {
            result += kvp.Value.attackerMoralLost(playerId, type);
        }

        return result;
    }
    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <param name="defenderRegionId"></param>
    /// <returns></returns>
    public uint defenderLifePointsLost(int turn, PlayerId playerId, UnitType type, RegionId defenderRegionId, int round)
    {
        if ( pStats == null ||
             !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].defenderLifePointsLost(playerId, type , defenderRegionId , round);
    }

    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <param name="defenderRegionId"></param>
    /// <returns></returns>
    public uint defenderLifePointsLost(int turn, PlayerId playerId, UnitType type, RegionId defenderRegionId)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].defenderLifePointsLost(playerId, type, defenderRegionId);
    }

    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public uint defenderLifePointsLost(int turn, PlayerId playerId, UnitType type)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].defenderLifePointsLost(playerId, type);
    }

    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public uint defenderLifePointsLost(PlayerId playerId, UnitType type)
    {
        if (pStats == null)
        {
            return 0;
        }

        uint result = 0;

        foreach (var kvp in pStats)
        {
            result += kvp.Value.defenderLifePointsLost(playerId, type);
        }

        return result;
    }


    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <param name="defenderRegionId"></param>
    /// <returns></returns>
    public uint attackerLifePointsLost(int turn, PlayerId playerId, UnitType type, RegionId defenderRegionId, int round)
    {
        if ( pStats == null ||
             !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].attackerLifePointsLost(playerId, type, defenderRegionId , round);
    }

    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <param name="defenderRegionId"></param>
    /// <returns></returns>
    public uint attackerLifePointsLost(int turn, PlayerId playerId, UnitType type, RegionId defenderRegionId)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].attackerLifePointsLost(playerId, type, defenderRegionId);
    }

    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public uint attackerLifePointsLost(int turn, PlayerId playerId, UnitType type)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].attackerLifePointsLost(playerId, type);
    }

    /// <summary>
    /// Les fonctions suivantes servent a calculer les stats d'une Region ciblee 
    /// lors de l'attaque ecrasante 
    /// D'ou le RegionId de la ciblee
    /// </summary>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public uint attackerLifePointsLost(PlayerId playerId, UnitType type)
    {
        if (pStats == null)
        {
            return 0;
        }

        uint result = 0;

        foreach (var kvp in pStats)
        {
            result += kvp.Value.attackerLifePointsLost(playerId, type);
        }

        return result;
    }
    #endregion

    /// <summary>
    /// Renvoie la somme d'argent dépensée par le joueur playerId pour le tour
    /// </summary>
    public uint treasurySpent(int turn, PlayerId playerId, OrderType type)
    {
        // Spending is filtered by order type as recorded by StatisticTurn. orderTreasurySpent
        // recomputes a similar figure from each order's treasuryCost.
        if ( pStats == null ||
             !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].treasurySpent(playerId , type);
    }

    /// <summary>
    /// Renvoie la somme d'argent dépensée par le joueur playerId pour le tour , somme par type d'ordre
    /// </summary>
    public uint treasurySpent(int turn, PlayerId playerId)
    {
        if ( pStats == null ||
             !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].treasurySpent( playerId);
    }

    /// <summary>
    /// Renvoie la somme d'argent dépensée par le joueur playerId
    /// </summary>
    public uint treasurySpent(PlayerId playerId)
    {
        if (pStats == null)
        {
            return 0;
        }

        uint result = 0;

        foreach (var kvp in pStats)
        {
            result += kvp.Value.treasurySpent(playerId);
        }

        return result;
    }

    /// <summary>
    /// Nb orders given for a player for turn
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <returns></returns>
    public int orderResultCount(int turn, PlayerId playerId)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].orderResultCount(playerId);
    }

    public int orderResultCount( PlayerId playerId)
    {
        if (pStats == null)
        {
            return 0;
        }

        int result = 0;

        foreach( var kvp in pStats)
        {
            result += kvp.Value.orderResultCount(playerId);
        }

        return result;
    }

    /// <summary>
    /// Nb orders for a type for turn
    /// </summary>
    /// <param name="turn"></param>
    /// <param name="playerId"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public int nbOrdersForType( int turn, PlayerId playerId, OrderType type)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].nbOrdersForType(playerId , type);
    }

    /// <summary>
    /// Nb orders for a type for a player
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public int nbOrdersForType(PlayerId playerId, OrderType type)
    {
        if (pStats == null)
        {
            return 0;
        }

        int result = 0;

        foreach (var kvp in pStats)
        {
            result += kvp.Value.nbOrdersForType(playerId, type);
        }

        return result;
    }

    public StatisticsPlayer statForPlayerId(int turn, PlayerId playerId)
    {
        if (pStats == null)
        {
            return null;
        }

        if (pStats.ContainsKey(turn))
        {
            // Null means either the turn is absent or that turn has no entry for the player.
            return pStats[turn].statForPlayerId(playerId);
        }

        return null;
    }

    public int nbBattle(int turn)
    {
        if (pStats == null)
        {
            return 0;
        }

        if (pStats.ContainsKey(turn))
        {
            // Counts battles for all players in the turn. The overloads that take a player count
            // only that player's battles.
            return pStats[turn].nbBattle();
        }

        return 0;
    }

    public int nbBattle(int turn, PlayerId playerId)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return 0;
        }

        return pStats[turn].nbBattle(playerId);
    }

    public int nbBattle(PlayerId playerId)
    {
        if (pStats == null)
        {
            return 0;
        }

        int result = 0;

        foreach (var kvp in pStats)
        {
            result += kvp.Value.nbBattle(playerId);
        }

        return result;
    }

    public OrderResult[] ordersForType(int turn, PlayerId playerId, OrderType type)
    {
        if (pStats == null)
        {
            return null;
        }

        if (pStats.ContainsKey( turn))
        {
            return pStats[turn].ordersForType( playerId , type);
        }

        return null;
    }

    public uint orderTreasurySpent( int turn, PlayerId playerId, OrderType type)
    {
        if (pStats == null)
        {
            return 0;
        }

        // Treasury cost is summed from each order of this type. A null result, when the turn is
        // missing, gives 0.
        OrderResult[] results = ordersForType(turn, playerId, type);
        uint result = 0;
        int count = results == null ? 0 : results.Length;

        for (int i = 0; i < count; i++)
        {
            result += results[i].treasuryCost;
        }

        return result;
    }

    #region Manage stat  loading for turn
    /// <summary>
    /// stat des tours
    /// </summary>
    /// <returns></returns>
    public Dictionary<string , object> toDictionary()
    {
        if (pStats == null)
        {
            return null;
        }

        Dictionary<string, object> result = new Dictionary<string, object>();
        Dictionary<string, object> listStat = new Dictionary<string, object>(pStats.Count);

        foreach (var kvp in pStats)
        {
            Debugger.Log("FOR TURN " + kvp.Key , Debugger.ColorLogType.lime);
            // Turn keys are stored as strings so the map fits a string-keyed dictionary.
            // fromDictionary converts them back with Convert.ToInt32.
            listStat[kvp.Key.ToString()] = kvp.Value.toDictionary();
        }

        // The per-turn map is wrapped under the "StatisticsManager" key, which fromDictionary
        // requires before it reads anything.
        result["StatisticsManager"] = listStat;

        return result;
    }

    /// <summary>
    /// stat des tours
    /// </summary>
    /// <param name="parser"></param>
    /// <returns></returns>
    public bool fromDictionary(Dictionary<string, object> parser)
    {
        if ( parser == null ||
             !parser.ContainsKey( "StatisticsManager"))
        {
            return false;
        }

        // When the "StatisticsManager" entry is not a dictionary, the cast yields null and the
        // foreach below throws. reset() has not run yet at that point, so the stats held before
        // the call are kept.
        parser = parser["StatisticsManager"] as Dictionary<string,object>;

        // Existing turns are discarded before parsing, so a load replaces the stats and never
        // merges with them. After this point a failure leaves only the turns parsed so far.
        reset();

        int turn = 0;
        StatisticTurn stat = null;

        foreach (var kvp in parser)
        {
            try
            {
                // Keys are the turn numbers written as strings by toDictionary. A key that does
                // not parse as an int is skipped instead of aborting the whole load.
                turn = Convert.ToInt32( kvp.Key);
            }
            catch
            {
                continue;
            }

            stat = new StatisticTurn();
            // A value that is not a dictionary reaches fromDictionary as null. The turn is still
            // stored with whatever StatisticTurn keeps in that case.
            stat.fromDictionary(kvp.Value as Dictionary<string, object>);
            pStats[turn] = stat;
        }

        return true;
    }

    public void loadTurn( string scenarioBasePath , int turn)
    {
        // The file name comes from the turn through
        // PreferencesManager.statisticsDataFileNameForTurn. highestTurnAvailableToLoad relies on
        // the matching reverse mapping, statisticsTurnForDataFileName.
        string file = SystemUtil.combinePath(scenarioBasePath, PreferencesManager.gameStatDir, PreferencesManager.statisticsDataFileNameForTurn(turn), string.Empty);

        if (!SystemUtil.fileExists(file))
        {
            return;
        }

        Dictionary<string, object> stats = ParserUtil.load(file);

        if( stats == null )
        {
            return;
        }

        StatisticTurn stat = new StatisticTurn();
        stat.fromDictionary(stats);
        if( pStats == null)
        {
            pStats = new Dictionary<int, StatisticTurn>();
        }
        // Loading a single turn overwrites only that turn's entry and leaves the other loaded
        // turns untouched. A missing or unparsable file leaves the map unchanged.
        pStats[turn] = stat;
    }

    public int highestTurnAvailableToLoad( string scenarioBasePath)
    {
        System.IO.FileInfo[] list = SystemUtil.getAllFilesNameFromPath(SystemUtil.combinePath(scenarioBasePath, PreferencesManager.gameStatDir, string.Empty, string.Empty), "*"+PreferencesManager.dataFileExt, false);

        // -1 means no stat file was found. loadHighestAvailableTurn treats any negative result as
        // nothing to load.
        int maxTurn = -1;

        if (list != null)
        {
            int count = list.Length;
            int turn = 0;
            for( int i = 0; i < count; i++)
            {
                // A file name that does not map to a turn must return a value no higher than -1,
                // or it would be taken as a real turn.
                turn = PreferencesManager.statisticsTurnForDataFileName( list[i].Name);
                if( turn > maxTurn)
                {
                    maxTurn = turn;
                }
            }
        }

        return maxTurn;
    }

    public void loadHighestAvailableTurn( string scenarioBasePath)
    {
        // Only the latest turn is loaded. Earlier turns must be requested through loadTurn or
        // loadTurns.
        int highestTurn = highestTurnAvailableToLoad(scenarioBasePath);

        if( highestTurn < 0)
        {
            return;
        }

        loadTurn(scenarioBasePath, highestTurn);
    }

    public void loadTurns(string scenarioBasePath, int[] turns)
    {
        if( turns == null || turns.Length == 0)
        {
            return;
        }

        int count = turns.Length;
        for (int i = 0; i < count; i++)
        {
            loadTurn(scenarioBasePath, turns[i]);
        }
    }

    public void unloadTurn(int turn)
    {
        if (pStats == null ||
            !pStats.ContainsKey(turn))
        {
            return;
        }

        // Frees a turn's stats from memory. Cross-turn totals then leave it out.
        pStats.Remove(turn);
    }

    public void unloadTurns( int[] turns)
    {
        if (turns == null || turns.Length == 0)
        {
            return;
        }

        int count = turns.Length;
        for (int i = 0; i < count; i++)
        {
            unloadTurn(turns[i]);
        }
    }
    #endregion

    public string log( string infos = "")
    {
        StringBuilder strBuilder = new StringBuilder();

        strBuilder.Append(infos+" [StatisticsManager] --- ");

        // pStats is enumerated without a null check, so reset() or a load must have run before
        // calling log.
        foreach ( var kvp in pStats)
        {
            strBuilder.Append(" ---> StatisticTurn TURN "+kvp.Key.ToString()+" <--- ");

            strBuilder.Append(kvp.Value.log("\t"));
         
            strBuilder.Append("\n++++++++++");
        }

        return strBuilder.ToString();
    }

    public string logStr( int turn, PlayerId id)
    {
        // A negative turn short-circuits the whole summary, matching the add methods, which never
        // store negative turns.
        if( turn < 0)
        {
            return "Statistics Empty";
        }

        StringBuilder strBuilder = new StringBuilder();

        // Each section below shows the value for the given turn, then a slash, then the total
        // across all loaded turns. "Total" therefore covers only the turns currently in memory.
        string str = string.Format("Stats For Turn {0}, Nb registered Turn {1}", turn, pStats == null ? 0 : pStats.Count);
        strBuilder.Append(str);

        StatisticsPlayer stat = statForPlayerId(turn, id);
        if (stat != null)
        {
            str = string.Format("\n  - Treasury {0} / PV {1}", stat.treasuryEarned, stat.pvScore);
        }
        else
        {
            str = string.Format("\nNo StatisticsPlayer.");
        }

        strBuilder.Append(str);

        RegionId[] array = ecoHelpedRegionId(turn, id);
        RegionId[] arrayGlobal = ecoHelpedRegionId(id);

        str = string.Format("\n  - Eco Help {0} / {1}" , array == null ? 0 : array.Length,arrayGlobal == null ? 0 : arrayGlobal.Length);

        strBuilder.Append(str);

        int tryArray = subversionAttempt(turn, id);
        int tryArrayGlobal = subversionAttempt(id);

        array = subvertedRegionId(turn, id);
        arrayGlobal = subvertedRegionId(id);

        // The "Succeded" count is the number of regions from subvertedRegionId with onlySucceeded
        // left false. The total side counts distinct regions across turns, while the attempt total
        // sums raw attempts.
        str = string.Format("\n  -  Subverted Attempt {0} - Succeded {1} / Total attempt {2} - Total succeded {3}" , tryArray , array == null ? 0 : array.Length,tryArrayGlobal ,  arrayGlobal == null ? 0 : arrayGlobal.Length);

        strBuilder.Append(str);

        array = fortifiedRegionId(turn, id);
        arrayGlobal = fortifiedRegionId(id);

        str = string.Format("\n  -  Fortified {0} / {1}", array == null ? 0 : array.Length, arrayGlobal == null ? 0 : arrayGlobal.Length);

        strBuilder.Append(str);

        array = spiedRegionId(turn, id);
        arrayGlobal = spiedRegionId(id);

        str = string.Format("\n  -  Spied {0} / {1}", array == null ? 0 : array.Length, arrayGlobal == null ? 0 : arrayGlobal.Length);

        strBuilder.Append(str);

        uint uintValue = movedUnitsLifePoints(turn, id ,UnitType.Army);
        uint uintValueNavy = movedUnitsLifePoints(turn, id ,UnitType.Navy);
        uint uintValueGlobal = movedUnitsLifePoints(id ,UnitType.Army);
        uint uintValueNavyGlobal = movedUnitsLifePoints(id ,UnitType.Navy);

        // Life points are converted to unit counts separately for Army and Navy, since each type
        // has its own conversion.
        str = string.Format("\n\nMoved ARMY {0} / {1}  -  NAVY {2} / {3}" 
            , LocalizeManager.formatLocalNumber(Army.unitCountForLifePoints(uintValue)), LocalizeManager.formatLocalNumber(Army.unitCountForLifePoints(uintValueGlobal)), LocalizeManager.formatLocalNumber(Navy.unitCountForLifePoints(uintValueNavy)), LocalizeManager.formatLocalNumber(Navy.unitCountForLifePoints(uintValueNavyGlobal)));

        strBuilder.Append(str);

        uintValue = builtUnitsLifePoints(turn, id, UnitType.Army);
        uintValueNavy = builtUnitsLifePoints(turn, id, UnitType.Navy);
        uintValueGlobal = builtUnitsLifePoints( id, UnitType.Army);
        uintValueNavyGlobal = builtUnitsLifePoints( id, UnitType.Navy);

        str = string.Format("  -  Built ARMY {0} / {1}  -  NAVY {2} / {3}"
            , LocalizeManager.formatLocalNumber(Army.unitCountForLifePoints(uintValue)), LocalizeManager.formatLocalNumber(Army.unitCountForLifePoints(uintValueGlobal)), LocalizeManager.formatLocalNumber(Navy.unitCountForLifePoints(uintValueNavy)), LocalizeManager.formatLocalNumber(Navy.unitCountForLifePoints(uintValueNavyGlobal)));

        strBuilder.Append(str);

        array = attackedRegionId(turn , id);
        arrayGlobal = attackedRegionId( id);

        str = string.Format("\n\nAttacked Regions (Nb) {0} / {1}", array == null ? 0 : array.Length, arrayGlobal == null ? 0 : arrayGlobal.Length);

        strBuilder.Append(str);

        array = attackedNotTakenRegionId(turn, id);
        arrayGlobal = attackedNotTakenRegionId( id);

        str = string.Format("  -  Attacked NOT taken Regions (Nb) {0} / {1}", array == null ? 0 : array.Length, arrayGlobal == null ? 0 : arrayGlobal.Length);

        strBuilder.Append(str);

        array = gainedRegion(turn, id);
        arrayGlobal = gainedRegion( id);

        str = string.Format("  -  Gained Regions (Nb) {0} / {1}", array == null ? 0 : array.Length, arrayGlobal == null ? 0 : arrayGlobal.Length);

        strBuilder.Append(str);

        uintValue = defenderMoralLost(turn, id , UnitType.Army);
        uintValueGlobal = defenderMoralLost(id, UnitType.Army);

        str = string.Format("\n\nDefender Army Moral Lost {0} / {1}", uintValue, uintValueGlobal);

        strBuilder.Append(str);

        uintValue = defenderMoralLost(turn, id, UnitType.Navy);
        uintValueGlobal = defenderMoralLost(id, UnitType.Navy);

        str = string.Format("\n\nDefender Navy Moral Lost {0} / {1}", uintValue, uintValueGlobal);

        strBuilder.Append(str);

        uintValue = attackerMoralLost(turn, id , UnitType.Army);
        uintValueGlobal = attackerMoralLost( id, UnitType.Army);

        str = string.Format("  -  Attacker Army Moral Lost {0} / {1}", uintValue, uintValueGlobal);

        strBuilder.Append(str);

        uintValue = attackerMoralLost(turn, id , UnitType.Navy);
        uintValueGlobal = attackerMoralLost( id, UnitType.Navy);

        str = string.Format("  -  Attacker Navy Moral Lost {0} / {1}", uintValue, uintValueGlobal);

        strBuilder.Append(str);

        uintValue = defenderLifePointsLost(turn, id , UnitType.Army);
        uintValueNavy = defenderLifePointsLost(turn, id , UnitType.Navy);
        uintValueGlobal = defenderLifePointsLost( id , UnitType.Army);
        uintValueNavyGlobal = defenderLifePointsLost( id , UnitType.Navy);

        str = string.Format("\n\nLost life points Defender ARMY {0} / {1}  -  NAVY {2} / {3}", LocalizeManager.formatLocalNumber(Army.unitCountForLifePoints(uintValue)), LocalizeManager.formatLocalNumber(Army.unitCountForLifePoints(uintValueGlobal)), LocalizeManager.formatLocalNumber(Navy.unitCountForLifePoints(uintValueNavy)), LocalizeManager.formatLocalNumber(Navy.unitCountForLifePoints(uintValueNavyGlobal)));

        strBuilder.Append(str);

        uintValue = attackerLifePointsLost(turn, id , UnitType.Army);
        uintValueNavy = attackerLifePointsLost(turn, id , UnitType.Navy);
        uintValueGlobal = attackerLifePointsLost( id , UnitType.Army);
        uintValueNavyGlobal = attackerLifePointsLost( id , UnitType.Navy);

        str = string.Format("  -  Attacker ARMY {0} / {1}  -  NAVY {2} / {3}" , Army.unitCountForLifePoints(uintValue), Army.unitCountForLifePoints(uintValueGlobal), Navy.unitCountForLifePoints(uintValueNavy), Navy.unitCountForLifePoints(uintValueNavyGlobal));

        strBuilder.Append(str);

        uintValue = treasurySpent(turn, id);
        uintValueGlobal = treasurySpent( id);

        str = string.Format("\n\nTreasury Spent {0} (dernier tour) - {1} (total)" , LocalizeManager.formatLocalDevise(uintValue) , LocalizeManager.formatLocalDevise(uintValueGlobal) );

        strBuilder.Append(str);

        tryArray = orderResultCount(turn, id);
        tryArrayGlobal = orderResultCount( id);

        str = string.Format("\n\nOrders Given {0} (dernier tour) - {1} (total)", tryArray, tryArrayGlobal);

        strBuilder.Append(str);

        tryArray = nbBattle(turn, id);
        tryArrayGlobal = nbBattle(id);

        str = string.Format("\n\nBattles {0} (dernier tour) - {1} (total)" , tryArray , tryArrayGlobal);

        strBuilder.Append(str);

        return strBuilder.ToString();
    }
}
