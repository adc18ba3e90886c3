/*
 * Resolves attacks on one defended region by any number of attacking players. Each player has its
 * own list of offense groups, a current fighting group, per-round statistics and a first round.
 * Groups are registered with addBattlefieldGroupUnit, and executeBattle is then called with a
 * round number. It picks the fighting group through nextValidOffenseGroup, fills a fresh
 * BattlefieldRoundStats, and runs battle for the naval engagement and then the ground engagement.
 * battle rolls the defender's and attackers' shots and applies victory points, morale and conquest
 * flags, and it may call defenseRetreat. cleanBattlefieldForPlayer and cleanBattlefield then send
 * surviving attacker units into the region, back home, to a neighbour, or into the missing count,
 * while debug mode writes every step to a per-battle text log.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class RegionBattlefield
{
	/// <summary>
	/// Writer for the debug combat log. createLogFile assigns it and logToFile writes through it;
	/// while it is null, logToFile writes nothing.
	/// </summary>
	public StreamWriter logFile
	{ set; get; }

	/// <summary>
	/// Marker value for BattlefieldProps.beginRound meaning the player has not fought a round yet.
	/// executeBattle compares against it to choose between creating and appending the log file and
	/// to record the first round.
	/// </summary>
	const int beginRoundIndex = -1;

	/// <summary>
	/// Combat state kept per attacking player: its offense groups in arrival order, the group
	/// currently fighting, statistics keyed by round number, and the round in which it first
	/// fought.
	/// </summary>
	protected class BattlefieldProps
	{
		/// <summary>
		/// Replaced with a new array by each add or remove rather than edited in place. Array order
		/// is the order in which nextValidOffenseGroup brings groups into combat.
		/// </summary>
		public UnitOffenseGroup[] unitOffenseGroups;
		/// <summary>
		/// Group that fights in the next engagement. executeBattle keeps it between rounds while it
		/// can still fight and clears it after a conquest or a defender win.
		/// </summary>
		public UnitOffenseGroup currentUOG;
		/// <summary>
		/// Created lazily by executeBattle. Each executeBattle call replaces the entry for its
		/// round with a fresh BattlefieldRoundStats.
		/// </summary>
		public Dictionary<int, BattlefieldRoundStats> stats;
		/// <summary>
		/// Round of this player's first executeBattle call. battle applies the fortification shot
		/// multiplier only while currentRound equals it.
		/// </summary>
		public int beginRound;
		public BattlefieldProps() {
			beginRound = beginRoundIndex;
		}
	}
	/// <summary>
	/// Keyed by attacking player; an entry exists only after addBattlefieldGroupUnit for that
	/// player. executeBattle, battleStats, battle and most protected helpers index it directly, so
	/// calling them for an unknown player throws KeyNotFoundException.
	/// </summary>
	protected Dictionary<PlayerId, BattlefieldProps> pBattlefieldProps;

	/// <summary>
	/// Id of the defended region. Methods resolve it with toRegion on each use, and several of them
	/// return early when it resolves to null.
	/// </summary>
	protected RegionId homeRegionId;

	/// <summary>
	/// Round passed to the latest executeBattle call; battle uses it to index this round's
	/// statistics.
	/// </summary>
	protected int currentRound;

	/// <summary>
	/// Starts with no players; a player's state is created when its first group is added.
	/// </summary>
	public RegionBattlefield(RegionId homeRegionId)
	{
		this.homeRegionId = homeRegionId;
		this.pBattlefieldProps = new Dictionary<PlayerId, BattlefieldProps>();
	}

    /// <summary>
    /// Appends the group to the end of the player's array, creating the player's state on first
    /// use. There is no duplicate check, so adding the same group twice makes it appear twice in
    /// the combat order.
    /// </summary>
    public void addBattlefieldGroupUnit(PlayerId playerId, UnitOffenseGroup unitGroup)
    {
		if(!this.pBattlefieldProps.ContainsKey(playerId)) {
			this.pBattlefieldProps[playerId] = new BattlefieldProps();
		}

		// Arrays cannot grow, so the groups are copied into a list; a null array (no group yet)
		// starts an empty list.
		List<UnitOffenseGroup> lList = this.pBattlefieldProps[playerId].unitOffenseGroups != null ? new List<UnitOffenseGroup>(this.pBattlefieldProps[playerId].unitOffenseGroups) : new List<UnitOffenseGroup>();
		lList.Add(unitGroup);
		this.pBattlefieldProps[playerId].unitOffenseGroups = lList.ToArray();
		lList = null;
	}

	/// <summary>
	/// Removes only the first matching entry and returns whether one was found. Returns false when
	/// the player is unknown or has no groups. The array is rebuilt even when nothing matched.
	/// </summary>
	public bool removeBattlefieldGroupUnit(PlayerId playerId, UnitOffenseGroup unitGroup)
    {
		if(!this.pBattlefieldProps.ContainsKey(playerId) || this.pBattlefieldProps[playerId].unitOffenseGroups == null) {
			return false;
		}

		List<UnitOffenseGroup> lList = new List<UnitOffenseGroup>(this.pBattlefieldProps[playerId].unitOffenseGroups);
		bool lRet = lList.Remove(unitGroup);
		this.pBattlefieldProps[playerId].unitOffenseGroups = lList.ToArray();
		return lRet;
	}

    /// <summary>
    /// Returns the stored array itself, so changes to its elements change combat state. Returns
    /// null for an unknown player or for one whose group array was never set.
    /// </summary>
    public UnitOffenseGroup[] battlefieldGroupUnitForPlayer(PlayerId playerId)
    {
		if(!this.pBattlefieldProps.ContainsKey(playerId)) {
			return null;
		}

		return this.pBattlefieldProps[playerId].unitOffenseGroups;
	}

    /// <summary>
    /// Compares id with each group's roundEnterBattlefield value and stops at the first match.
    /// lIndex reaching lCount means no group matched.
    /// </summary>
    public bool battlefieldGroupUnitExists(PlayerId playerId, int id)
    {
		if(!this.pBattlefieldProps.ContainsKey(playerId)) {
			return false;
		}

		UnitOffenseGroup[] lGroups = this.pBattlefieldProps[playerId].unitOffenseGroups;
		if(lGroups == null) {
			return false;
		}
		int lCount = lGroups.Length;
		int lIndex = 0;
		while(lIndex < lCount && lGroups[lIndex].roundEnterBattlefield != id) {
			lIndex ++;
		}

		return !(lIndex == lCount);
	}

    /// <summary>
    /// Empties the battlefield of one player's groups by moving their units' life points elsewhere.
    /// With win set, each surviving unit type merges into the defended region's unit of the same
    /// type. Otherwise each group retreats depending on whether its navy survives, whether its
    /// origin region is still held by the nation it came from, and for armies whether the origin
    /// lies in the same theater. Units with nowhere to go are recorded as missing. Outside the win
    /// case, each moved or missing unit's life points are set to zero, and the groups stay in the
    /// array.
    /// </summary>
    public void cleanBattlefieldForPlayer(PlayerId playerId, bool win)
    {
		if(!this.pBattlefieldProps.ContainsKey(playerId)) {
			return;
		}

		UnitOffenseGroup[] lGroups = this.pBattlefieldProps[playerId].unitOffenseGroups;
		// A null array counts as zero groups, so the loop below is skipped.
		int lCount = lGroups == null ? 0 : lGroups.Length;
		Region lOriginalRegion = null;

		// Without the defended region nothing can be resolved, so no group is touched.
		Region lCurrentRegion = this.homeRegionId.toRegion();
		if(lCurrentRegion == null) {
			return;
		}

		Unit lUnit = null;

		for(int i = 0; i < lCount; i++) {
			lOriginalRegion = lGroups[i].infos.fromRegionId.toRegion();
			// A group whose origin region cannot be resolved keeps its units untouched.
			if(lOriginalRegion == null) {
				continue;
			}

			// Win path: executeBattle changes the region's nationality before calling this, so
			// surviving units reinforce the attacker's new region. Example: a group with 3 army
			// and 1 navy life points adds 3 to the region's army unit and 1 to its navy unit.
			if(win) {
				UnitType[] lT = lGroups[i].types;
				foreach(UnitType u in lT) {
					if(lGroups[i].lifepoints(u) > 0) {
						lUnit = lCurrentRegion.unitIdForType(u).toUnit();
						if(lUnit == null) {
							continue;
						}

						lUnit.nationChanged();
						lUnit.addLifePoints(lGroups[i].lifepoints(u));
						// The merge is recorded on the group through unitLifepointsInColony. The
						// group's own life points are not zeroed on this path.
						lGroups[i].unitLifepointsInColony(u, lGroups[i].lifepoints(u));
					}
				}
				continue;
			}

			// Encore vivant ?
			if(lGroups[i].lifepoints(UnitType.Navy) > 0) {
				// La région des origines du groupe appartient encore au joueur ? Retraite terrestre d'abord
				if(lOriginalRegion.nationId == lGroups[i].infos.fromNationId) {
					// Army carried by a fleet that can go home: in another theater it is recorded
					// as missing, in the same theater it rejoins the origin region's army.
					if(lGroups[i].lifepoints(UnitType.Army) > 0) {
						// Dans un theatre d'opération différent ? Dispersée sans ordre et jamais récupérée
						if(!lOriginalRegion.theater.Equals(lCurrentRegion.theater)) {
							// Missing rather than retreated: the life points are recorded as MIA
							// and then zeroed on the unit.
							lGroups[i].unitMIA(UnitType.Army, lGroups[i].lifepoints(UnitType.Army));
							lGroups[i].unit(UnitType.Army).setLifePoints(0);
						}
						// Retraite vers la région des origines
						else {
							lUnit = lOriginalRegion.unitIdForType(UnitType.Army).toUnit();
							if(lUnit == null) {
								Debugger.LogError("[cleanBattlefieldForPlayer] Player " + playerId + " retraite son armée dans la region " + lOriginalRegion.name + ", mais unit == null");
								// This continue skips the rest of the group, including the navy
								// retreat below.
								continue;
							}
							lUnit.addLifePoints(lGroups[i].lifepoints(UnitType.Army));
							lGroups[i].unitRetreated(UnitType.Army, lGroups[i].lifepoints(UnitType.Army));
							lGroups[i].unit(UnitType.Army).setLifePoints(0);
						}
					}

					// Retraite maritime
					lUnit = lOriginalRegion.unitIdForType(UnitType.Navy).toUnit();
					if(lUnit == null) {
						Debugger.LogError("[cleanBattlefieldForPlayer] Player " + playerId + " retraite sa flotte dans la region " + lOriginalRegion.name + ", mais unit == null");
						continue;
					}
					// Reached whether the army above retreated, was lost or had no life points.
					// The continue then keeps the army-only path further down from running for
					// this group.
					lUnit.addLifePoints(lGroups[i].lifepoints(UnitType.Navy));
					lGroups[i].unitRetreated(UnitType.Navy, lGroups[i].lifepoints(UnitType.Navy));
					lGroups[i].unit(UnitType.Navy).setLifePoints(0);
					continue;
				}

				// Unité terrestre AVEC suite et flotte SANS suite (troupes de débarquement) sont dispersées sans ordre et jamais récupérées
				lGroups[i].unitMIA(UnitType.Navy, lGroups[i].lifepoints(UnitType.Navy));
				lGroups[i].unit(UnitType.Navy).setLifePoints(0);

				if(lGroups[i].lifepoints(UnitType.Army) > 0) {
					lGroups[i].unitMIA(UnitType.Army, lGroups[i].lifepoints(UnitType.Army));
					lGroups[i].unit(UnitType.Army).setLifePoints(0);
				}
				continue;
			}

			// La région des origines du groupe appartient encore au joueur
			if(lGroups[i].lifepoints(UnitType.Army) > 0) {
				// Navy gone: the army walks home if the origin is still held, otherwise to a
				// random neighbouring ground region.
				if(lOriginalRegion.nationId == lGroups[i].infos.fromNationId) {
					lUnit = lOriginalRegion.unitIdForType(UnitType.Army).toUnit();
					if(lUnit == null) {
						Debugger.LogError("[cleanBattlefieldForPlayer] Player " + playerId + " retraite son armee dans la region " + lOriginalRegion.name + ", mais unit == null");
						continue;
					}
					lUnit.addLifePoints(lGroups[i].lifepoints(UnitType.Army));
					lGroups[i].unitRetreated(UnitType.Army, lGroups[i].lifepoints(UnitType.Army));
					lGroups[i].unit(UnitType.Army).setLifePoints(0);
				}
				else {
					// Candidates are the defended region's ground neighbours returned for the
					// group's original nation. A null or empty list means the army is recorded as
					// missing.
					RegionId[] lList = lCurrentRegion.moveToRegionsList(lGroups[i].infos.fromNationId, RegionType.Ground);
					if(lList != null && lList.Length > 0) {
						// The upper bound passed is Length - 1, the last valid index.
						int lIndex = SystemUtil.randomRange(0, lList.Length -1);
						Region lR = lList[lIndex].toRegion();
						if(lR == null) {
							Debugger.LogError("[cleanBattlefieldForPlayer] Player " + playerId + " retraite son armee dans une region alliée == null");
							continue;
						}

						lUnit = lR.unitIdForType(UnitType.Army).toUnit();
						if(lUnit == null) {
							Debugger.LogError("[cleanBattlefieldForPlayer] Player " + playerId + " retraite son armee dans la region " + lR.name + ", mais unit == null");
							continue;
						}
						lUnit.addLifePoints(lGroups[i].lifepoints(UnitType.Army));
						lGroups[i].unitRetreated(UnitType.Army, lGroups[i].lifepoints(UnitType.Army));
						lGroups[i].unit(UnitType.Army).setLifePoints(0);
					}
					else {
						lGroups[i].unitMIA(UnitType.Army, lGroups[i].lifepoints(UnitType.Army));
						lGroups[i].unit(UnitType.Army).setLifePoints(0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Treats every player as defeated, so all their groups retreat or go missing. It iterates a
	/// copied key list rather than the live key collection.
	/// </summary>
	public void cleanBattlefield()
    {
		if (this.pBattlefieldProps == null) {
			return;
		}

		List<PlayerId> lKeys = new List<PlayerId>(this.pBattlefieldProps.Keys);
		foreach(PlayerId key in lKeys) {
			this.cleanBattlefieldForPlayer(key, false);
		}
	}

	/// <summary>
	/// Moves the defended region's army and navy out; battle calls it after the defender's morale
	/// breaks. The army goes to a random ground neighbour of the region's own nation, and the navy
	/// only to a sea neighbour in the same theater. Life points are added to the receiving unit and
	/// the local unit is zeroed. With no destination the local unit is zeroed anyway, so those
	/// forces are lost. A missing local army unit returns before the navy is handled.
	/// </summary>
	public void defenseRetreat()
    {
		Region lCurrentRegion = this.homeRegionId.toRegion();
		if(lCurrentRegion == null) {
			return;
		}

		Unit lUnit = lCurrentRegion.unitIdForType(UnitType.Army).toUnit();
		if(lUnit == null) {
			Debugger.LogError("[defenseRetreat] Retraite de l'armée de la défense mais unit == null");
			return;
		}

		if(lUnit.lifePoints > 0) {
			// Neighbours are looked up for the region's current owner, so this must run before the
			// nationality changes; executeBattle changes it only after battle returns.
			RegionId[] lList = lCurrentRegion.moveToRegionsList(lCurrentRegion.nationId, RegionType.Ground);
			if(lList != null && lList.Length > 0) {
				int lIndex = SystemUtil.randomRange(0, lList.Length -1);
				Region lR = lList[lIndex].toRegion();
				if(lR == null) {
					Debugger.LogError("[defenseRetreat] Retraite de l'armée de la défense dans une region alliée == null");
					// On a lookup failure the army is still removed rather than left in the
					// region.
					lUnit.setLifePoints(0);
					return;
				}

				Unit lUnit2 = lR.unitIdForType(UnitType.Army).toUnit();
				if(lUnit2 == null) {
					Debugger.LogError("[defenseRetreat] Retraite de l'armée de la défense dans une région alliée mais unit == null");
					lUnit.setLifePoints(0);
					return;
				}
				lUnit2.addLifePoints(lUnit.lifePoints);
			}
			// Reached with or without a destination; with none, the army is simply disbanded.
			lUnit.setLifePoints(0);
		}

		lUnit = lCurrentRegion.unitIdForType(UnitType.Navy).toUnit();
		if(lUnit == null) {
			Debugger.LogError("[defenseRetreat] Retraite de la flotte de la défense mais unit == null");
			return;
		}

		if(lUnit.lifePoints > 0) {
			RegionId[] lList = lCurrentRegion.moveToRegionsList(lCurrentRegion.nationId, RegionType.Sea);
			if(lList != null && lList.Length > 0) {
				int lCount = lList.Length;
				BetterList<Region> lRs = new BetterList<Region>();
				Region lR = null;
				// Unresolved sea neighbours and those in another theater are filtered out before
				// the random pick.
				for(int i = 0; i < lCount; i++) {
					lR = lList[i].toRegion();
					if(lR == null || !lR.theater.Equals(lCurrentRegion.theater)) {
						continue;
					}

					lRs.Add(lR);
				}

				if(lRs.size > 0) {
					// Random pick among the same-theater candidates only, using Size - 1 as the
					// upper bound.
					int lIndex = SystemUtil.randomRange(0, lRs.size -1);
					Region lR2 = lRs[lIndex];
					Unit lUnit2 = lR2.unitIdForType(UnitType.Navy).toUnit();
					if(lUnit2 == null) {
						Debugger.LogError("[defenseRetreat] Retraite de la flotte de la défense dans une région alliée mais unit == null");
						lUnit.setLifePoints(0);
						return;
					}

					lUnit2.addLifePoints(lUnit.lifePoints);
				}
				lRs = null;
			}
			// Zeroed even when no same-theater sea neighbour existed, which loses the fleet.
			lUnit.setLifePoints(0);
		}
		lUnit = null;
	}

	/// <summary>
	/// Chooses the group that fights after current. It scans the array in order from the entry
	/// after current, or from the start when current is null, does not wrap around, and returns
	/// null when no group qualifies. Before choosing, it relabels every group's state for logging
	/// and for offenseGroupsWithState. Groups become Current, HasFought if they entered in an
	/// earlier round than current, or Waiting, and these labels can then be overridden by
	/// Eliminated, Settler or Demoralised. The chosen group is set to Current.
	/// </summary>
	protected UnitOffenseGroup nextValidOffenseGroup(PlayerId playerId, UnitOffenseGroup current, bool? naval = null)
    {
		Region lCurrentRegion = this.homeRegionId.toRegion();
		if(lCurrentRegion == null) {
			return null;
		}

		UnitOffenseGroup[] lGroups = this.pBattlefieldProps[playerId].unitOffenseGroups;
		if(lGroups == null) {
			return null;
		}

		int lCount = lGroups.Length;
		int i = 0;

		// Log
		this.logToFile("\nSelection d'un groupe offensif pour le prochain combat.");
		this.logToFile("Groupes presents sur le champ de bataille :");
		Unit lU = null;
		UnitType[] lTypes = null;
		// Log fragments are written with cr false so each group ends up on one line, closed by the
		// final write of this iteration.
		for(int j = 0; j < lCount; j++) {
			lTypes = lGroups[j].types;
			for(int k = 0; k < lTypes.Length; k++) {
				lU = lGroups[j].unit(lTypes[k]);
				if(lU == null) {
					continue;
				}
				if(k == 0) {
					this.logToFile("\t" + lGroups[j].id + " (Round d'entree " + lGroups[j].roundEnterBattlefield + ")", false);
				}
				this.logToFile(" - " + lU.type.ToString() + " " + lU.lifePoints + " / Moral " + lU.moral, false);
			}
			// State comes from comparing ids and entry rounds with current; with current null
			// every group starts as Waiting before the checks below.
			if(current != null && lGroups[j].id == current.id) {
				lGroups[j].state = UnitOffenseGroupState.Current;
				this.logToFile(" - ACTUEL", false);
			}
			else if(current != null && lGroups[j].roundEnterBattlefield < current.roundEnterBattlefield) {
				lGroups[j].state = UnitOffenseGroupState.HasFought;
				this.logToFile(" - A COMBATTU", false);
			}
			else {
				lGroups[j].state = UnitOffenseGroupState.Waiting;
				this.logToFile(" - EN ATTENTE", false);
			}
			
			// These checks override the state set above. An invading group counts as eliminated as
			// soon as its army is gone, even with ships left.
			if(lGroups[j].eradicated() || (lGroups[j].invasion && lGroups[j].eliminated(UnitType.Army))) {
				lGroups[j].state = UnitOffenseGroupState.Eliminated;
				this.logToFile(" - ELIMINE", true);
				continue;
			}
			if(lGroups[j].colonised()) {
				lGroups[j].state = UnitOffenseGroupState.Settler;
				this.logToFile(" - COLONISATEUR", true);
				continue;
			}

			UnitType[] lDemoralisedUnits = lGroups[j].demoralised();
			if(lDemoralisedUnits != null && lDemoralisedUnits.Length > 0) {
				lGroups[j].state = UnitOffenseGroupState.Demoralised;
				this.logToFile(" - DEMORALISEE", true);
			}
			else {
				this.logToFile(string.Empty, true);
			}
		}

		// Advance to the entry after current; groups before it are not reconsidered in this
		// search.
		if(current != null) {
			while(i < lCount && lGroups[i].id != current.id) {
				i++;
			}
			i ++;
		}

		// Invading groups need an available army, while other groups qualify with either an
		// available navy or an available army. Eligibility comes from available(), not from the
		// labels set above.
		while(i < lCount) {
			if(lGroups[i].invasion && lGroups[i].available(UnitType.Army)) {
				break;
			}
			if(!lGroups[i].invasion && lGroups[i].available(UnitType.Navy))
				break;
			if(!lGroups[i].invasion && lGroups[i].available(UnitType.Army))
				break;
			i ++;
		}

		// End of array reached with no candidate; callers treat null as the attacker having no
		// group left.
		if(i == lCount) {
			return null;
		}

		this.logToFile(" ===> Groupe selectionne : " + lGroups[i].id + " - Armees " + lGroups[i].lifepoints(UnitType.Army) + " / Moral " + lGroups[i].moral(UnitType.Army) + " - Flottes " + lGroups[i].lifepoints(UnitType.Navy) + " / Moral " + lGroups[i].moral(UnitType.Navy) + " - Embarquees " + lGroups[i].invasion + "\n");
		lGroups[i].state = UnitOffenseGroupState.Current;
		return lGroups[i];
	}

	/// <summary>
	/// Collects the groups whose state equals state, in array order. Returns null rather than an
	/// empty list when none match and when the player has no groups. battle uses it to gather
	/// Waiting groups that join the current group's fire.
	/// </summary>
	protected List<UnitOffenseGroup> offenseGroupsWithState(PlayerId playerId, UnitOffenseGroupState state, bool? naval = null)
    {
		UnitOffenseGroup[] lGroups = this.pBattlefieldProps[playerId].unitOffenseGroups;
		if(lGroups == null) {
			return null;
		}
		List<UnitOffenseGroup> lNewGroups = null;
		int lCount = lGroups.Length;

		for(int i = 0; i < lCount; i++) {
			if(lGroups[i].state != state) {
				continue;
			}

			if(lNewGroups == null) {
				lNewGroups = new List<UnitOffenseGroup>();
			}
			lNewGroups.Add(lGroups[i]);
		}

		return lNewGroups;
	}

	/// <summary>
	/// Writes one debug line per group. A group lacking an army or a navy unit shows 0 life points
	/// and 0 morale for it.
	/// </summary>
	protected void listOffenseGroup(PlayerId playerId)
    {
		UnitOffenseGroup[] lGroups = this.pBattlefieldProps[playerId].unitOffenseGroups;
		if(lGroups == null) {
			return;
		}

		Unit lArmy = null;
		Unit lNavy = null;
		int lCount = lGroups.Length;
		this.logToFile("\nList of present groups : ");
		for(int i = 0; i < lCount; i++) {
			lArmy = lGroups[i].unit(UnitType.Army);
			lNavy = lGroups[i].unit(UnitType.Navy);
			this.logToFile(" - Group N°" + lGroups[i].id + ", " + (lGroups[i].invasion ? "Invasion, " : string.Empty) + "Army " + (lArmy != null ? lArmy.lifePoints : 0) + " Moral " + (lArmy != null ? lArmy.moral : 0) + " / Navy " + (lNavy != null ? lNavy.lifePoints : 0) + " Moral " + (lNavy != null ? lNavy.moral : 0) + ", State " + lGroups[i].state.ToString());
		}
	}

	/// <summary>
	/// Runs one round for one attacking player. It keeps or replaces the current group and starts a
	/// fresh stats entry with both sides' strength and morale. It then loops through a naval
	/// engagement if the group has ships, a ground engagement once the ships are gone or troops
	/// have landed, conquest handling, and replacement of a spent group. The loop ends when no
	/// group is left or a side has won the round. The player must have state and the defended
	/// region must resolve.
	/// </summary>
	public void executeBattle(PlayerId playerId, int round, int year, SeasonType season)
    {
		this.currentRound = round;

		// A new group is picked when there is none, or when the current one is demoralised in
		// either arm, cannot fight, or was told to pass after clearing the sea. Otherwise the same
		// group fights on.
		if(this.pBattlefieldProps[playerId].currentUOG == null || this.pBattlefieldProps[playerId].currentUOG.demoralised(UnitType.Army) || this.pBattlefieldProps[playerId].currentUOG.demoralised(UnitType.Navy) || !this.pBattlefieldProps[playerId].currentUOG.canStillFight() || this.pBattlefieldProps[playerId].currentUOG.shouldPass) {
			this.pBattlefieldProps[playerId].currentUOG = this.nextValidOffenseGroup(playerId, this.pBattlefieldProps[playerId].currentUOG);
			if(this.pBattlefieldProps[playerId].currentUOG == null) {
				// Returns before any stats or log file are created for this round.
				Debugger.Log("Aucun groupe d'unites actif sur le champ de bataille pour le round " + round + ". Fin du combat.", Debugger.ColorLogType.silver);
				return;
			}

			if(this.pBattlefieldProps[playerId].stats == null) {
				this.pBattlefieldProps[playerId].stats = new Dictionary<int, BattlefieldRoundStats>();
			}
			// Overwrites any stats already stored under this round number.
			this.pBattlefieldProps[playerId].stats[this.currentRound] = new BattlefieldRoundStats();
			this.pBattlefieldProps[playerId].stats[this.currentRound].newUnitOffenseGroupInBattle(this.pBattlefieldProps[playerId].currentUOG.id);
		}
		else {
			if(this.pBattlefieldProps[playerId].stats == null) {
				this.pBattlefieldProps[playerId].stats = new Dictionary<int, BattlefieldRoundStats>();
			}
			this.pBattlefieldProps[playerId].stats[this.currentRound] = new BattlefieldRoundStats();
			this.pBattlefieldProps[playerId].stats[this.currentRound].newUnitOffenseGroupInBattle(this.pBattlefieldProps[playerId].currentUOG.id);
		}
		this.pBattlefieldProps[playerId].currentUOG.state = UnitOffenseGroupState.Current;

		// Creates a new log file only on the player's first round and appends afterwards. The
		// first round is then remembered for the fortification bonus.
		this.createLogFile(playerId, year, season, this.pBattlefieldProps[playerId].beginRound == beginRoundIndex);
		if(this.pBattlefieldProps[playerId].beginRound == beginRoundIndex) {
			this.pBattlefieldProps[playerId].beginRound = round;
		}

		Region lDefenseRegion = this.homeRegionId.toRegion();
		Region lAttackRegion = this.pBattlefieldProps[playerId].currentUOG.infos.fromRegionId.toRegion();
		// A region without a port gets a newly constructed Navy, so the naval stats and any naval
		// engagement have a unit to read.
		Unit lDefenderNavalUnit = lDefenseRegion.port ? lDefenseRegion.unitIdForType(UnitType.Navy).toUnit() : new Navy();
		Unit lDefenderGroundUnit = lDefenseRegion.unitIdForType(UnitType.Army).toUnit();
		if(lDefenderNavalUnit == null || lDefenderGroundUnit == null) {
			this.logToFile("Erreur lors de la recuperation des infos d'unites dans la region en defense, abandon.");
			Debugger.LogError("Erreur lors de la recuperation des infos d'unites dans la region en defense, abandon.");
			return;
		}
		// Opening strengths and morale are stored for the round; battle divides this round's
		// losses by these totals when judging an exchange.
		this.pBattlefieldProps[playerId].stats[this.currentRound].defenderNation = lDefenseRegion.nationId;
		this.pBattlefieldProps[playerId].stats[this.currentRound].addTotalInDefense(UnitType.Army, lDefenderGroundUnit.lifePoints);
		this.pBattlefieldProps[playerId].stats[this.currentRound].addTotalInDefense(UnitType.Navy, lDefenderNavalUnit.lifePoints);
		this.pBattlefieldProps[playerId].stats[this.currentRound].setDefenderMoral(UnitType.Army, lDefenderGroundUnit.moral);
		this.pBattlefieldProps[playerId].stats[this.currentRound].setDefenderMoral(UnitType.Navy, lDefenderNavalUnit.moral);

		this.pBattlefieldProps[playerId].stats[this.currentRound].addTotalInAttack(UnitType.Army, this.pBattlefieldProps[playerId].currentUOG.lifepoints(UnitType.Army));
		this.pBattlefieldProps[playerId].stats[this.currentRound].addTotalInAttack(UnitType.Navy, this.pBattlefieldProps[playerId].currentUOG.lifepoints(UnitType.Navy));
		this.pBattlefieldProps[playerId].stats[this.currentRound].setAttackerMoral(UnitType.Army, this.pBattlefieldProps[playerId].currentUOG.moral(UnitType.Army));
		this.pBattlefieldProps[playerId].stats[this.currentRound].setAttackerMoral(UnitType.Navy, this.pBattlefieldProps[playerId].currentUOG.moral(UnitType.Navy));

		this.logToFile("\n\n*****");
		this.logToFile("***** ROUND " + (round + 1));
		this.logToFile("*****");

		// ---

		this.logToFile("\n\n----- MOUVEMENT D'ATTAQUE -----\n");
		this.logToFile("Nation : " + lAttackRegion.nationId.toNation().nameM + "(" + lAttackRegion.nationId.value + ") attaque " + lDefenseRegion.nationId.toNation().nameM + "(" + lDefenseRegion.nationId.value + ")");
		this.logToFile("Region : " + lAttackRegion.name + "(" + lAttackRegion.id + ") attaque " + lDefenseRegion.name + "(" + lDefenseRegion.id + ")");

		// Checked only after the stats are filled, so a null array still leaves this round's stats
		// in place.
		UnitOffenseGroup[] lGroups = this.pBattlefieldProps[playerId].unitOffenseGroups;
		if(lGroups == null) {
			this.logToFile("Aucun groupe d'unites present, abandon.");
			return;
		}

		this.listOffenseGroup(playerId);

		do {
			this.logToFile("\nGroupe d'unites actif sur le champ de bataille : Groupe N° " + this.pBattlefieldProps[playerId].currentUOG.id + "\n");
			this.logToFile("Effectif groupe ATTAQUANT, unites actuel : Armee " + this.pBattlefieldProps[playerId].currentUOG.lifepoints(UnitType.Army) + " Moral " + this.pBattlefieldProps[playerId].currentUOG.moral(UnitType.Army) + " ( Att " + this.pBattlefieldProps[playerId].currentUOG.attackFactor(UnitType.Army) + " / Def " + this.pBattlefieldProps[playerId].currentUOG.defenseFactor(UnitType.Army) + " )" + "  / Flotte " + this.pBattlefieldProps[playerId].currentUOG.lifepoints(UnitType.Navy) + " Moral " + this.pBattlefieldProps[playerId].currentUOG.moral(UnitType.Navy) + " ( Att " + this.pBattlefieldProps[playerId].currentUOG.attackFactor(UnitType.Navy) + " / Def " + this.pBattlefieldProps[playerId].currentUOG.defenseFactor(UnitType.Navy) + " ) ");
			this.logToFile("Effectif groupe DEFENSEUR, unites actuel : Armee " + lDefenderGroundUnit.lifePoints + " Moral " + lDefenderGroundUnit.moral + " ( Att " + lDefenderGroundUnit.attack + " / Def " + lDefenderGroundUnit.defense + " )" + "  / Flotte " + lDefenderNavalUnit.lifePoints + " Moral " + lDefenderNavalUnit.moral + " ( Att " + lDefenderNavalUnit.attack + " / Def " + lDefenderNavalUnit.defense + " ) ");

			// Only if the offense unit group has a navy military
			if (this.pBattlefieldProps[playerId].currentUOG.lifepoints(UnitType.Navy) > 0) {
				// The naval engagement comes first. battle may replace or clear currentUOG, hence
				// the null check that follows.
				this.battle(playerId, lDefenderNavalUnit, round);
			}

			if(this.pBattlefieldProps[playerId].currentUOG != null) {
				// Ground fighting needs the sea cleared: the group has no ships left or its
				// invasion has landed.
				if(this.pBattlefieldProps[playerId].currentUOG.lifepoints(UnitType.Navy) == 0 || this.pBattlefieldProps[playerId].currentUOG.landed) {
					if (this.pBattlefieldProps[playerId].currentUOG.lifepoints(UnitType.Army) > 0) {
						this.battle(playerId, lDefenderGroundUnit, round);
						
						// stats[round] is the same entry as stats[currentRound]. Nationality
						// changes only after battle has scored, because battle credits the
						// defender through the region's current nation. cleanBattlefieldForPlayer
						// then merges the survivors into the region.
						if(this.pBattlefieldProps[playerId].stats[round].attackerWinGround) {
							lDefenseRegion.changeNationality(this.pBattlefieldProps[playerId].currentUOG.infos.fromNationId, year);
							this.cleanBattlefieldForPlayer(playerId, true);
							this.pBattlefieldProps[playerId].currentUOG = null;
						}
					}
				}
			}

			// A spent group is replaced within the same round, and the replacement is recorded in
			// the round's stats.
			if(this.pBattlefieldProps[playerId].currentUOG != null && !this.pBattlefieldProps[playerId].currentUOG.canStillFight()) {
				this.logToFile("Recherche d'un groupe d'unites attaquante en attente sur le champ de bataille.");
				this.pBattlefieldProps[playerId].currentUOG = this.nextValidOffenseGroup(playerId, this.pBattlefieldProps[playerId].currentUOG);
				if(this.pBattlefieldProps[playerId].currentUOG != null) {
					this.pBattlefieldProps[playerId].stats[this.currentRound].newUnitOffenseGroupInBattle(this.pBattlefieldProps[playerId].currentUOG.id);
				}
			}
		} while(this.pBattlefieldProps[playerId].currentUOG != null && !this.pBattlefieldProps[playerId].stats[round].attackerWin && !this.pBattlefieldProps[playerId].stats[round].defenderWin);

		// Clearing the group makes the next executeBattle call pick a new one.
		if(this.pBattlefieldProps[playerId].stats[round].defenderWin) {
			this.pBattlefieldProps[playerId].currentUOG = null;
		}

		if(this.pBattlefieldProps[playerId].stats[this.currentRound].battleEnded) {
			this.logToFile("\n********** Bataille TERMINEE.");
		}
		else {
			this.logToFile("\n********** Combat termine, round suivant.");
		}
		this.closeLogFile();

		int[] foughtGroupIds = this.pBattlefieldProps[playerId].stats[this.currentRound].unitOffenseGroupFoughtList();
		Debugger.Log("Fought : " + (foughtGroupIds != null ? foughtGroupIds.Length : 0), Debugger.ColorLogType.cyan);
	}

	/// <summary>
	/// Resolves one engagement between the current group and defenderUnit; it is naval when
	/// defenderUnit is a Navy. With no attacker the defender wins, and with an empty defender the
	/// attacker wins or an invasion lands. Otherwise defender shots are rolled first against the
	/// attackers, then the current group and every Waiting group fire back, and the proportion of
	/// losses decides who loses morale. Results go into this round's stats and victory points into
	/// nation scores, and the region's fortified, newlyAcquired and burning flags may change.
	/// </summary>
	protected void battle(PlayerId atkPlayerId, Unit defenderUnit, int round)
    {
		Region lRegion = this.homeRegionId.toRegion();

		Nation lAtkNation = atkPlayerId.valid() ? atkPlayerId.toPlayer().nationId.toNation() : null;

		// True when the battle is naval.
		bool navalBattle = defenderUnit is Navy;

		if(this.pBattlefieldProps[atkPlayerId].currentUOG == null) {
			this.logToFile("Unite d'attaque inexistante. Annulation du combat. La defense gagne ! ");
			this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].defenderWinGround = !navalBattle;
			this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].defenderWinNaval = navalBattle;
			return;
		}
		// Empty defender: a plain attack wins outright (conquest on land, return to port at sea),
		// while an invasion lands at sea or conquers on land.
		if(defenderUnit == null || defenderUnit.lifePoints == 0) {
			if(!this.pBattlefieldProps[atkPlayerId].currentUOG.invasion) {
				this.logToFile("Unite de defense inexistante. " + (navalBattle ? "Retour au port." : "Region conquise !"));
				this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerWinGround = !navalBattle;
				this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerWinNaval = navalBattle;
				if(!navalBattle) {
					int lOffensiveGroupUnitId = this.pBattlefieldProps[atkPlayerId].currentUOG.id;
					// Scoring pattern used for every conquest. The attacking group earns the win
					// amount plus the region's value, and the defender loses the lose amount plus
					// the region's value. The round totals are then added to the attacker's nation
					// and, if it is not minor, to the defender's.
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].addAttackerVP(lOffensiveGroupUnitId, PreferencesManager.pvAmountWinBattle);
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].addAttackerVP(lOffensiveGroupUnitId, (int)lRegion.pvValue);
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].removeDefenderVP(lOffensiveGroupUnitId, PreferencesManager.pvAmountLoseBattle);
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].removeDefenderVP(lOffensiveGroupUnitId, (int)lRegion.pvValue);
					
					this.logToFile("********** PV COMPUTING **********");
					this.logToFile("Attacker Win Battle VP = +" + PreferencesManager.pvAmountWinBattle + " / Region " + lRegion.name + " VP = +" + lRegion.pvValue + " / TOTAL VP = +" + this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerVP);
					this.logToFile("Defender Lose Battle VP = -" + PreferencesManager.pvAmountLoseBattle + " / Region " + lRegion.name + " VP = -" + lRegion.pvValue + " / TOTAL VP = " + this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].defenderVP);
					this.logToFile("**********************************\n");

					Nation lN = lRegion.nationId.toNation();
					lAtkNation.pvScore += this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerVP;
					if(lN != null && !lN.isMinor) {
						lN.pvScore += this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].defenderVP;
					}

					this.logToFile("Changement de nationalite pour la region de defense.");
					if(lRegion.fortified) {
						this.logToFile("Destruction des fortifications.");
						lRegion.fortified = false;
					}
					if(!lRegion.newlyAcquired) {
						lRegion.newlyAcquired = true;
					}
				}
				else {
					// Inside the non-invasion branch this sets shouldPass to true, which makes
					// executeBattle pick another group at the start of its next call.
					this.pBattlefieldProps[atkPlayerId].currentUOG.shouldPass = !this.pBattlefieldProps[atkPlayerId].currentUOG.invasion;
				}
				return;
			}
			else {
				if(navalBattle) {
					this.logToFile("Unite de defense NAVALE inexistante. Debarquement.");
					// Marking the group as landed lets executeBattle go on to the ground
					// engagement in the same loop pass.
					this.pBattlefieldProps[atkPlayerId].currentUOG.landed = true;
					return;
				}
				else {
					this.logToFile("Unite de defense TERRESTRE inexistante. Region conquise.");
					int lOffensiveGroupUnitId = this.pBattlefieldProps[atkPlayerId].currentUOG.id;
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].addAttackerVP(lOffensiveGroupUnitId, PreferencesManager.pvAmountWinBattle);
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].addAttackerVP(lOffensiveGroupUnitId, (int)lRegion.pvValue);
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].removeDefenderVP(lOffensiveGroupUnitId, PreferencesManager.pvAmountLoseBattle);
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].removeDefenderVP(lOffensiveGroupUnitId, (int)lRegion.pvValue);

					Nation lN = lRegion.nationId.toNation();
					lAtkNation.pvScore += this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerVP;
					if(lN != null && !lN.isMinor) {
						lN.pvScore += this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].defenderVP;
					}

					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerWinGround = true;
					this.logToFile("Changement de nationalite pour la region de defense.");
					if(lRegion.fortified) {
						this.logToFile("Destruction des fortifications.");
						lRegion.fortified = false;
					}
					if(!lRegion.newlyAcquired) {
						lRegion.newlyAcquired = true;
					}
					return;
				}
			}
		}

		this.logToFile("\nExecution de la bataille " + (navalBattle ? " NAVALE" : " TERRESTRE"));

		// Each defender life point fires one shot. On land a supply center multiplies the shots,
		// or, in the player's first round only, fortifications do; the two bonuses do not stack.
		// Example: 4 life points with a multiplier of 2 give 8 shots.
		uint defenderShots = defenderUnit.lifePoints;
		uint attackerShots = 0;

		int attackerModifier = 0;
		int defenderModifier = 0;

		if(!navalBattle) {
			if(lRegion.supplyCenter) {
				defenderShots *= PreferencesManager.supplyCenterShotsMultiplier;
				this.logToFile("Region en defense de type Supply Center, " + PreferencesManager.supplyCenterShotsMultiplier + " Tirs / pt de vie (" + defenderShots + ")");
			}
			else if(lRegion.fortified && this.pBattlefieldProps[atkPlayerId].beginRound == this.currentRound) {
				defenderShots *= PreferencesManager.fortifiedShotsMultiplier;
				this.logToFile("Region en defense fortifiee, " + PreferencesManager.fortifiedShotsMultiplier + " Tirs / pt de vie (" + defenderShots + ") pour ce round");
			}

			// Terrain modifiers apply only to ground engagements; at sea both stay 0.
			defenderModifier = this.terrainModifier(lRegion.landType, false);
			attackerModifier = this.terrainModifier(lRegion.landType, true);
		}

		int lDiceValue = 0;
		// pull attack from local region to try to kill defense unit
		uint defenseFactor = (uint)(defenderUnit.defense + defenderModifier);
		this.logToFile("\nExecution des Tirs de defense : " + defenderShots);
		for (uint atkShot = 0; atkShot < defenderShots; atkShot ++) {
			lDiceValue = LocalTypes.diceRandomValue(PreferencesManager.diceTypeForCombat);
			this.logToFile(string.Format(
				"{0, 2}. Resultat Tirs {1, 2} - Defense {2, 2} ( Attaque de Base {3, 2} / Modificateur de terrain {4, 2} )",
				atkShot + 1,
				lDiceValue,
				defenseFactor,
				defenderUnit.defense,
				defenderModifier),
				false
			);

			// A shot hits on the value diceType2Int returns for the combat die, or on any roll
			// above the defense factor. Example: with a factor of 4, a roll of 5 hits and a roll
			// of 4 misses unless 4 is that value.
			if(lDiceValue == LocalTypes.diceType2Int(PreferencesManager.diceTypeForCombat) || lDiceValue > defenseFactor) {
				// Succes
				bool lDecimated = false;
				if(navalBattle) {
					// At sea a hit also kills one carried army point while the group has no more
					// ships than armies. Example: 2 ships and 3 armies lose one of each; 3 ships
					// and 2 armies lose only a ship.
					if(this.pBattlefieldProps[atkPlayerId].currentUOG.lifepoints(UnitType.Army) > 0 && this.pBattlefieldProps[atkPlayerId].currentUOG.lifepoints(UnitType.Navy) <= this.pBattlefieldProps[atkPlayerId].currentUOG.lifepoints(UnitType.Army)) {
						this.pBattlefieldProps[atkPlayerId].currentUOG.unitLostInAttack(UnitType.Army, 1);
						this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].addTotalAttackerKilled(UnitType.Army, 1);
					}
					this.pBattlefieldProps[atkPlayerId].currentUOG.unitLostInAttack(UnitType.Navy, 1);
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].addTotalAttackerKilled(UnitType.Navy, 1);

					this.logToFile(string.Format(" ---> Succes - Attaquant Flotte(s) restante(s) : {0, 4} - Perte(s) attaquant : Armee {1, 4} / Flotte {2, 4}", this.pBattlefieldProps[atkPlayerId].currentUOG.lifepoints(UnitType.Navy), this.pBattlefieldProps[atkPlayerId].currentUOG.lifepointsLost(UnitType.Army), this.pBattlefieldProps[atkPlayerId].currentUOG.lifepointsLost(UnitType.Navy)));
					lDecimated = this.pBattlefieldProps[atkPlayerId].currentUOG.lifepoints(UnitType.Navy) == 0;
				}
				else {
					this.pBattlefieldProps[atkPlayerId].currentUOG.unitLostInAttack(UnitType.Army, 1);
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].addTotalAttackerKilled(UnitType.Army, 1);
					this.logToFile(string.Format(" ---> Succes - Attaquant Armee(s) restante(s) : {0, 4} - Perte(s) attaquant : Armee {1, 4}", this.pBattlefieldProps[atkPlayerId].currentUOG.lifepoints(UnitType.Army), this.pBattlefieldProps[atkPlayerId].currentUOG.lifepointsLost(UnitType.Army)));
					lDecimated = this.pBattlefieldProps[atkPlayerId].currentUOG.lifepoints(UnitType.Army) == 0;
				}

				// The group is spent, so the remaining defender shots fall on the group
				// nextValidOffenseGroup returns.
				if(lDecimated) {
					// En a t-il plein d'autres ?
					this.logToFile("\nGroupe attaquant N°" + this.pBattlefieldProps[atkPlayerId].currentUOG.id + " decime, recherche du groupe suivant");
					int lOffensiveGroupUnitId = this.pBattlefieldProps[atkPlayerId].currentUOG.id;
					this.pBattlefieldProps[atkPlayerId].currentUOG = this.nextValidOffenseGroup(atkPlayerId, this.pBattlefieldProps[atkPlayerId].currentUOG, navalBattle);
					if(this.pBattlefieldProps[atkPlayerId].currentUOG == null) {
						// Forces the for loop to stop; the continue below still runs its
						// increment, leaving atkShot above defenderShots.
						atkShot = defenderShots; // loop end
						// The defender's win is scored without adding any region value.
						this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].removeAttackerVP(lOffensiveGroupUnitId, PreferencesManager.pvAmountWinBattle);
						this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].addDefenderVP(lOffensiveGroupUnitId, PreferencesManager.pvAmountLoseBattle);

						this.logToFile("********** PV COMPUTING **********");
						this.logToFile("Defender Win Battle VP = +" + PreferencesManager.pvAmountWinBattle + " / Region " + lRegion.name + " VP = +" + 0 + " / TOTAL VP = +" + this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].defenderVP);
						this.logToFile("Attacker Lose Battle VP = -" + PreferencesManager.pvAmountLoseBattle + " / Region " + lRegion.name + " VP = -" + 0 + " / TOTAL VP = " + this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerVP);
						this.logToFile("**********************************\n");

						Nation lN = lRegion.nationId.toNation();
						lAtkNation.pvScore += this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerVP;
						if(lN != null && !lN.isMinor) {
							lN.pvScore += this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].defenderVP;
						}
						this.logToFile("\n++++++++++ Plus aucun groupe attaquant en etat. La defense gagne. ++++++++++\n");

						this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].defenderWinGround = !navalBattle;
						this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].defenderWinNaval = navalBattle;

						// A repelled attack leaves the region marked as burning.
						if(!lRegion.burning) {
							lRegion.burning = true;
						}
						continue;
					}
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].newUnitOffenseGroupInBattle(this.pBattlefieldProps[atkPlayerId].currentUOG.id);
					this.logToFile("Entree en combat du groupe attaquant N° " + this.pBattlefieldProps[atkPlayerId].currentUOG.id + "\n");
				}
				continue;
			}
			this.logToFile(string.Format(" ---> Echec"));
		}

		// pull defense from local region to try to kill offense unit
		if(this.pBattlefieldProps[atkPlayerId].currentUOG != null) {
			// Return fire comes first from the current group and then from each Waiting group,
			// each firing one shot per life point of the fighting arm.
			List<UnitOffenseGroup> lGroupsToAttack = this.offenseGroupsWithState(atkPlayerId, UnitOffenseGroupState.Waiting, navalBattle);
			if(lGroupsToAttack == null) {
				lGroupsToAttack = new List<UnitOffenseGroup>(1);
			}
			lGroupsToAttack.Insert(0, this.pBattlefieldProps[atkPlayerId].currentUOG);
			int lCount = lGroupsToAttack.Count;
			for(int i = 0; i < lCount; i++) {
				this.logToFile("\n*** Attaque du groupe attaquant N° " + lGroupsToAttack[i].id + ", Statut " + lGroupsToAttack[i].state);
				attackerShots = navalBattle ? lGroupsToAttack[i].lifepoints(UnitType.Navy) : lGroupsToAttack[i].lifepoints(UnitType.Army);
				uint lOffenseFactor = navalBattle ? lGroupsToAttack[i].attackFactor(UnitType.Navy) : lGroupsToAttack[i].attackFactor(UnitType.Army);
				this.logToFile("\nExecution des Tirs d'attaque : " + attackerShots);
				uint lAttackFactor = (uint)(lOffenseFactor + attackerModifier);
				for(int k = 0; k < attackerShots; k ++) {
					lDiceValue = LocalTypes.diceRandomValue(PreferencesManager.diceTypeForCombat);
					this.logToFile(string.Format(
						"{0, 2}. Resultat Tirs {1, 2} - Attaque {2, 2} ( Attaque de Base {3, 2} / Modificateur de terrain {4, 2} )",
						k + 1,
						lDiceValue,
						lAttackFactor,
						lOffenseFactor,
						attackerModifier),
						false
					);

					// Same hit rule as the defender's, with the attack factor plus the terrain
					// modifier as the threshold.
					if(lDiceValue == LocalTypes.diceType2Int(PreferencesManager.diceTypeForCombat) || lDiceValue > lAttackFactor) {
						// Succes
						defenderUnit.removeLifePoints(1);
						if(navalBattle) {
							lGroupsToAttack[i].unitKilledInAttack(UnitType.Navy, 1);
							this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].addTotalDefenderKilled(UnitType.Navy, 1);
							this.logToFile(string.Format(" ---> Succes - Defense Flotte(s) restante(s) : {0, 4}", defenderUnit.lifePoints));
						}
						else {
							lGroupsToAttack[i].unitKilledInAttack(UnitType.Army, 1);
							this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].addTotalDefenderKilled(UnitType.Army, 1);
							this.logToFile(string.Format(" ---> Succes - Defense Armee(s) restante(s) : {0, 4}", defenderUnit.lifePoints));
						}
				
						// Defender wiped out. On land the region is conquered and any fleet in it
						// destroyed; at sea an invading group lands, while a plain attack wins the
						// naval fight.
						if(defenderUnit.lifePoints <= 0) {
							if(!navalBattle) {
								int lOffensiveGroupUnitId = lGroupsToAttack[i].id;
								this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].addAttackerVP(lOffensiveGroupUnitId, PreferencesManager.pvAmountWinBattle);
								this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].addAttackerVP(lOffensiveGroupUnitId, (int)lRegion.pvValue);
								this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].removeDefenderVP(lOffensiveGroupUnitId, PreferencesManager.pvAmountLoseBattle);
								this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].removeDefenderVP(lOffensiveGroupUnitId, (int)lRegion.pvValue);

								this.logToFile("********** PV COMPUTING **********");
								this.logToFile("Attacker Win Battle VP = +" + PreferencesManager.pvAmountWinBattle + " / Region " + lRegion.name + " VP = +" + lRegion.pvValue + " / TOTAL VP = +" + this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerVP);
								this.logToFile("Defender Lose Battle VP = -" + PreferencesManager.pvAmountLoseBattle + " / Region " + lRegion.name + " VP = -" + lRegion.pvValue + " / TOTAL VP = " + this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].defenderVP);
								this.logToFile("**********************************\n");

								Nation lN = lRegion.nationId.toNation();
								lAtkNation.pvScore += this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerVP;
								if(lN != null && !lN.isMinor) {
									lN.pvScore += this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].defenderVP;
								}

								this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerWinGround = true;
								this.logToFile("\n+++++ Region en defense conquise ! +++++\n");
								if(lRegion.fortified) {
									this.logToFile("Destruction des fortifications.");
									lRegion.fortified = false;
								}
								if(!lRegion.newlyAcquired) {
									lRegion.newlyAcquired = true;
								}

								// Ships based in the conquered region lose all their life points.
								Unit lRegionNavalUnit = lRegion.unitIdForType(UnitType.Navy).toUnit();

								this.logToFile("Unite(s) navale(s) presente(s) sur le territoire et detruite(s) lors de la conquete  : " + ((lRegionNavalUnit != null) ? lRegionNavalUnit.lifePoints.ToString() : "Aucune"));
								if(lRegionNavalUnit != null) {
									lRegionNavalUnit.removeLifePoints(lRegionNavalUnit.lifePoints);
								}

								this.logToFile("Intégra\ttion des unites du champ de bataille dans la region conquise.");
							}
							else {
								if(lGroupsToAttack[i].invasion) {
									lGroupsToAttack[i].landed = true;
								}
								else {
									this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerWinNaval = true;
								}
							}
							// Setting i to lCount and breaking stops both the shot loop and the
							// loop over groups, so no further group fires.
							i = lCount;
							break;
						}
					}
					else {
						this.logToFile(" ---> Echec");
					}
				}
				this.logToFile("\n======> Pertes :");
				this.logToFile("\tATTAQUE Armee " + this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].totalAttackerUnitLost(UnitType.Army) + " - Flotte " + this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].totalAttackerUnitLost(UnitType.Navy) + "\n" +
					"\tDEFENSE Armee " + this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].totalDefenderUnitLost(UnitType.Army) + " - Flotte " + this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].totalDefenderUnitLost(UnitType.Navy));
			}
		}

		bool lAttackWin;
		this.logToFile("Fin du combat " + (navalBattle ? " NAVALE" : " TERRESTRE"));
		this.logToFile("\n======> Pertes TOTALES :");
		this.logToFile("\tATTAQUE Armee " + this.totalAttackerUnitLost(atkPlayerId, UnitType.Army) + " - Flotte " + this.totalAttackerUnitLost(atkPlayerId, UnitType.Navy) + "\n" +
						"\tDEFENSE Armee " + this.totalDefenderUnitLost(atkPlayerId, UnitType.Army) + " - Flotte " + this.totalDefenderUnitLost(atkPlayerId, UnitType.Navy));

		UnitType lT = navalBattle ? UnitType.Navy : UnitType.Army;
		// Loss ratio per side for the fighting arm, in percent of the strength recorded at the
		// round's start; a zero total divides by 1. Example: the defender lost 3 of 10 (30%) and
		// the attacker lost 5 of 20 (25%), so the attacker wins the exchange.
		double lAllDef = this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].totalInDefense(lT);
		double lDefProp = this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].totalDefenderUnitLost(lT) / (lAllDef > 0 ? lAllDef : 1) * 100;
		double lACBase = this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].totalInAttack(lT);
		double lAtkProp = this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].totalAttackerUnitLost(lT) / (lACBase > 0 ? lACBase : 1) * 100;

		// Equal ratios go to the defender unless the defender unit has no life points left.
		lAttackWin = defenderUnit.lifePoints == 0 || lDefProp > lAtkProp;

		this.logToFile("\n Comparaisons des pertes " + (navalBattle ? "NAVALES" : "TERRESTRES") + ": DEFENSE " + lDefProp + " % | ATTAQUE " + lAtkProp + " %");

		lAttackWin = lAttackWin ? lAttackWin : defenderUnit.lifePoints == 0;

		this.logToFile("\n****** Victoire Bataille -> " + (lAttackWin ? "ATTAQUANT" : "DEFENSEUR") + " ******");

		// here, as there has been no mortal hit on weak side, we remove some no effective fighting force
		if(this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].hasWinner) {
			return;
		}

		// hit on defense
		if(lAttackWin) {
			// A ground win that leaves the defender alive costs the defending army morale. At zero
			// morale the attacker wins by morale, scores as for a conquest, and defenseRetreat
			// evacuates the defender's army and fleet.
			if(!navalBattle && defenderUnit.lifePoints > 0) {
				this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].setDefenderMoralLost(defenderUnit.type, PreferencesManager.moralRemovedPerRoundLost);
				defenderUnit.removeMoral(PreferencesManager.moralRemovedPerRoundLost);
				this.logToFile("Defense Armee Moral reduit de " + PreferencesManager.moralRemovedPerRoundLost + " - Moral Restant " + defenderUnit.moral + " Total Perdu " + this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].totalDefenderMoralLost(defenderUnit.type));
				if(defenderUnit.moral == 0) {
					this.logToFile("\n***** Victoire " + (navalBattle ? " NAVALE" : " TERRESTRE") + " au moral, la defense retraite *****");

					int lOffensiveGroupUnitId = this.pBattlefieldProps[atkPlayerId].currentUOG.id;
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].addAttackerVP(lOffensiveGroupUnitId, PreferencesManager.pvAmountWinBattle);
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].addAttackerVP(lOffensiveGroupUnitId, (int)lRegion.pvValue);
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].removeDefenderVP(lOffensiveGroupUnitId, PreferencesManager.pvAmountLoseBattle);
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].removeDefenderVP(lOffensiveGroupUnitId, (int)lRegion.pvValue);

					this.logToFile("\n********** PV COMPUTING **********\n");
					this.logToFile("Attacker Win Battle VP = +" + PreferencesManager.pvAmountWinBattle + " / Region " + lRegion.name + " VP = +" + lRegion.pvValue + " / TOTAL VP = +" + this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerVP);
					this.logToFile("Defender Lose Battle VP = -" + PreferencesManager.pvAmountLoseBattle + " / Region " + lRegion.name + " VP = -" + lRegion.pvValue + " / TOTAL VP = " + this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].defenderVP);
					this.logToFile("**********************************\n");

					Nation lN = lRegion.nationId.toNation();
					lAtkNation.pvScore += this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerVP;
					if(lN != null && !lN.isMinor) {
						lN.pvScore += this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].defenderVP;
					}

					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerWinGround = true;
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].moralVictory = true;
					if(lRegion.fortified) {
						this.logToFile("Destruction des fortifications.");
						lRegion.fortified = false;
					}
					if(!lRegion.newlyAcquired) {
						lRegion.newlyAcquired = true;
					}

					this.defenseRetreat();
				}
			}
			else if(navalBattle) {
					// Applies whenever the attacker wins a naval exchange and no winner was
					// recorded yet. At zero fleet morale the naval fight is won by morale.
					this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].setDefenderMoralLost(defenderUnit.type, PreferencesManager.moralRemovedPerRoundLost);
					defenderUnit.removeMoral(PreferencesManager.moralRemovedPerRoundLost);
					this.logToFile("Defense Flotte Moral reduit de " + PreferencesManager.moralRemovedPerRoundLost + " - Moral Restant " + defenderUnit.moral + " Total Perdu " + this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].totalDefenderMoralLost(defenderUnit.type));

					if(defenderUnit.moral == 0) {
						this.logToFile("\n***** Victoire NAVALE au moral *****");
						this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].attackerWinNaval = true;
						this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].moralVictory = true;
					}
			}
		}
		else {
			// hit on attack
			lT = navalBattle ? UnitType.Navy : UnitType.Army;
			// Losing an exchange costs the attacking arm morale and marks the round as a defender
			// win by morale, although the defender unit keeps its life points.
			this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].setAttackerMoralLost(lT, PreferencesManager.moralRemovedPerRoundLost);
			this.pBattlefieldProps[atkPlayerId].currentUOG.demoralise(lT, PreferencesManager.moralRemovedPerRoundLost);
			this.logToFile("Attaquant " + (navalBattle ? "Flotte" : "Armee") + " Moral reduit de " + PreferencesManager.moralRemovedPerRoundLost + " - Moral Restant " + this.pBattlefieldProps[atkPlayerId].currentUOG.moral(lT) + " Total perdu " + this.pBattlefieldProps[atkPlayerId].currentUOG.moralLost(lT));
			this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].defenderWinGround = !navalBattle;
			this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].defenderWinNaval = navalBattle;
			this.pBattlefieldProps[atkPlayerId].stats[this.currentRound].moralVictory = true;
		}
	}

	/// <summary>
	/// Looks up the attack or defense modifier for the land type from the preferences and logs it.
	/// Land types outside the five listed give 0 and no log line. battle calls it twice, so the log
	/// shows the defender's value and then the attacker's, with 0 logged as a malus.
	/// </summary>
	protected int terrainModifier(RegionLandType landType, bool attacker = true)
    {
		int lVal = 0;
		if(landType == RegionLandType.Plain) {
			lVal = attacker ? PreferencesManager.attackModifierPlain : PreferencesManager.defenseModifierPlain;
		}
		else if(landType == RegionLandType.Forest) {
			lVal = attacker ? PreferencesManager.attackModifierForest : PreferencesManager.defenseModifierForest;
		}
		else if(landType == RegionLandType.Mountain) {
			lVal = attacker ? PreferencesManager.attackModifierMountain : PreferencesManager.defenseModifierMountain;
		}
		else if(landType == RegionLandType.Desert) {
			lVal = attacker ? PreferencesManager.attackModifierDesert : PreferencesManager.defenseModifierDesert;
		}
		else if(landType == RegionLandType.Jungle) {
			lVal = attacker ? PreferencesManager.attackModifierJungle : PreferencesManager.defenseModifierJungle;
		}

		if(landType == RegionLandType.Plain) {
			this.logToFile("Region en defense de type " + RegionLandType.Plain.ToString() + ", " + ((lVal > 0) ? "Bonus +" : "Malus ") + lVal + " aux Tirs");
		}
		else if(landType == RegionLandType.Forest) {
			this.logToFile("Region en defense de type " + RegionLandType.Forest.ToString() + ", " + ((lVal > 0) ? "Bonus +" : "Malus ") + lVal + " aux Tirs");
		}
		else if(landType == RegionLandType.Mountain) {
			this.logToFile("Region en defense de type " + RegionLandType.Mountain.ToString() + ", " + ((lVal > 0) ? "Bonus +" : "Malus ") + lVal + " aux Tirs");
		}
		else if(landType == RegionLandType.Desert) {
			this.logToFile("Region en defense de type " + RegionLandType.Desert.ToString() + ", " + ((lVal > 0) ? "Bonus +" : "Malus ") + lVal + " aux Tirs");
		}
		else if(landType == RegionLandType.Jungle) {
			this.logToFile("Region en defense de type " + RegionLandType.Jungle.ToString() + ", " + ((lVal > 0) ? "Bonus +" : "Malus ") + lVal + " aux Tirs");
		}

		return lVal;
	}

    /// <summary>
    /// Wraps the player's per-round stats and its group array, either of which may be null. Throws
    /// for a player without state.
    /// </summary>
    public BattleStats battleStats(PlayerId playerId)
    {
		return new BattleStats(this.pBattlefieldProps[playerId].stats, this.pBattlefieldProps[playerId].unitOffenseGroups);
	}	

	#region Private methods

	/// <summary>
	/// Sums losses across every round stored for the player, unlike the per-round figures battle
	/// uses for its loss ratio. Returns 0 when there is no data.
	/// </summary>
	protected uint totalAttackerUnitLost(PlayerId playerId, UnitType t)
    {
		if(this.pBattlefieldProps == null || !this.pBattlefieldProps.ContainsKey(playerId) || this.pBattlefieldProps[playerId].stats == null) {
			return 0;
		}

		uint lRet = 0;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in this.pBattlefieldProps[playerId].stats) {
			lRet += pair.Value.totalAttackerUnitLost(t);
		}
		return lRet;
	}

	/// <summary>
	/// Same summing as totalAttackerUnitLost, for the defender's losses.
	/// </summary>
	protected uint totalDefenderUnitLost(PlayerId playerId, UnitType t)
    {
		if(this.pBattlefieldProps == null || !this.pBattlefieldProps.ContainsKey(playerId) || this.pBattlefieldProps[playerId].stats == null) {
			return 0;
		}

		uint lRet = 0;
		foreach(KeyValuePair<int, BattlefieldRoundStats> pair in this.pBattlefieldProps[playerId].stats) {
			lRet += pair.Value.totalDefenderUnitLost(t);
		}
		return lRet;
	}

#endregion

    /// <summary>
    /// Does nothing outside debug mode or without a writer. With cr false the text is written
    /// without a line break, so callers can build one line from several calls. Write errors are
    /// caught and dropped, so logging does not interrupt combat resolution.
    /// </summary>
    public void logToFile(string info, bool cr = true)
    {
		if(!PreferencesManager.debugMode) {
			return;
		}
		if(this.logFile != null) {
			try {
			if(cr) {
				this.logFile.WriteLine(info);
			}
			else {
				this.logFile.Write(info);
			}
			}
			catch {}
		}
	}

    /// <summary>
    /// Opens the log for this attacker and region under Combats, then a year_season folder, then a
    /// folder for the attacker's nation, creating directories as needed. With create true a new
    /// file is started; with false the file from earlier rounds is appended to. If opening fails,
    /// logFile becomes null and logToFile writes nothing. A player that is not valid gets a folder
    /// named Player().
    /// </summary>
    public void createLogFile(PlayerId playerId, int year, SeasonType season, bool create = true)
    {
		if(!PreferencesManager.debugMode) {
			return;
		}
		string lPath = string.Empty;

		Region lRegion = this.homeRegionId.toRegion();
		if(lRegion == null) {
			return;
		}

		lPath = SystemUtil.combinePath(PreferencesManager.pathToGameLogDir, "Combats", year + "_" + season.ToString(), (playerId.valid() ? playerId.toPlayer().nationId.toNation().nameAdjM : "Player") + "(" + (playerId.valid() ? playerId.toPlayer().nationId.ToString() : string.Empty) + ")");
		if(!SystemUtil.dirExists(lPath)) {
			SystemUtil.createDir(lPath);
		}
		lPath = SystemUtil.combinePath(lPath, lRegion.nationId.toNation().nameAdjF + "(" + lRegion.nationId.ToString() + ")_-_" + lRegion.name + "(" + lRegion.id + ")" + ".txt");
		try {
		this.logFile = create ? File.CreateText(lPath) : File.AppendText(lPath);
		}
		catch {
			this.logFile = null;
		}
	}

    /// <summary>
    /// Closes the writer but keeps the reference, so later logToFile calls throw inside its try and
    /// write nothing until createLogFile opens a new writer.
    /// </summary>
    public void closeLogFile()
    {
		if(!PreferencesManager.debugMode) {
			return;
		}
		if(this.logFile != null) {
			this.logFile.Close();
		}
	}
}
