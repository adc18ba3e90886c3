/*
 * Runs an in-game text console. A typed line is split on spaces, and its first word is looked up
 * in a table of handler delegates that Start fills. The handler gets the whole word array, with
 * its own name at index 0. Update turns keys into history recall, tab completion and validation.
 * onValidateCommand cleans the line, hands it to parseCommand, and on success pushes it onto a
 * bounded history and clears the field. Words that begin with the alias key are swapped for a
 * stored command string and run again. Most handlers pass the words to static helper classes and
 * print the returned CommandResult through log, which replaces the output label's text. History
 * and aliases are read from files at Start and written on close or when an alias changes.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using UnityEngine;


//-------------------------------------------------------------------
// Command console like the source engine one (~)
//-------------------------------------------------------------------


//-------------------------------------------------------------------
public class DebugCommand : MonoBehaviour
{
	/// <summary>
	/// One registry entry: a command name, its handler and its help text. The same name is also the
	/// key under which the entry sits in pCommands.
	/// </summary>
	protected struct DebugCommandStruct
	{
		public string commandName;
		/// <summary>
		/// Help text shown by showHelp. It stays null for commands registered without it, and
		/// string.Format then prints an empty description line.
		/// </summary>
		public string commandMan;
		public DebugCommandDelegate commandFunc;

		public DebugCommandStruct(string commandName, DebugCommandDelegate commandFunc, string commandMan)
		{
			this.commandMan = commandMan;
			this.commandName = commandName;
			this.commandFunc = commandFunc;
		}
	};

	/// <summary>
	/// A handler gets the full split line, with parameters[0] being the word that was typed.
	/// Returning true makes parseCommand, and through it onValidateCommand, record the line in
	/// history and clear the input field. Returning false leaves the text in the field.
	/// </summary>
	protected delegate Boolean DebugCommandDelegate(String[] listParams);


	/// <summary>
	/// Input field. Recall, completion and alias expansion all write into its value. parseCommand
	/// also checks it for null to decide how an alias is run.
	/// </summary>
	public UIInput			inputCommand;
	/// <summary>
	/// Output label. log overwrites its whole text on every call, so the label only ever shows the
	/// latest result.
	/// </summary>
	public UILabel			outputCommand;

	public UIScrollView		scrollView;

	// Views ------------------------------------------------------
	protected int						pRecallIndex;
	/// <summary>
	/// Counts consecutive Tab presses. Update resets it to 0 on any other key, so the next Tab
	/// takes a fresh snapshot of the typed prefix. pRecallIndex, declared above, counts steps back
	/// from the newest history entry: 0 means nothing is recalled, 1 the newest, and pHistory.Count
	/// the oldest.
	/// </summary>
	protected int						pCompletionCall;
	/// <summary>
	/// Prefix captured on the first Tab of a series. Later Tabs match against this snapshot rather
	/// than against the field, because the field itself is overwritten while cycling through
	/// matches.
	/// </summary>
	protected string					pLastInputValue		= string.Empty;
	/// <summary>
	/// Validated lines, oldest first and newest last, capped at DebugCommandDefs.pHistoryStack by
	/// updateHistory. Stays null until a command succeeds or a history file is loaded.
	/// </summary>
	protected List<string>				pHistory;
	/// <summary>
	/// Cleaned text of the line being validated. It must be set before parseCommand runs, because
	/// updateHistory stores this field rather than the field contents.
	/// </summary>
	protected string					pLastCommand		= string.Empty;
	/// <summary>
	/// Command name to entry. Lookups use the dictionary's default comparer, so names are exact and
	/// case-sensitive: "Help" does not find "help".
	/// </summary>
	protected Dictionary<String, DebugCommandStruct>	pCommands;
	/// <summary>
	/// Alias name to command text. Values are typed object because the table may come straight from
	/// ParserUtil.load, so they are converted with ToString before they are run.
	/// </summary>
	protected Dictionary<String, object>				pAliases;


	//-------------------------------------------------------------------
	public void Update()
	{
		// At most one branch runs per frame, in the order arrows, Tab, Return, other keys. Tab is
		// tested before the anyKeyDown reset, so a Tab press never clears its own counter. Any
		// other key, typing included, ends the completion cycle.
		if (Input.GetKeyDown(KeyCode.UpArrow))
			recallPreviousCommand();
		else if (Input.GetKeyDown(KeyCode.DownArrow))
			recallNextCommand();
		else if (Input.GetKeyDown(KeyCode.Tab))
		{
			// Re-selects the field after completion so focus stays in the input while cycling.
			commandCompletion();
			inputCommand.isSelected = true;
		}
		else if (Input.GetKeyDown(KeyCode.Return))
		{
			// The first Return only gives focus to an unfocused field; a second Return runs the
			// line. With no field, onValidateCommand is still called and returns at once on its
			// own null check.
			if (inputCommand != null && !inputCommand.isSelected)
				inputCommand.isSelected = true;
			else
				onValidateCommand();
		}
		else if (Input.anyKeyDown)
		{
			pCompletionCall = 0;
		}
	}

	public void Start()
	{
		// History and aliases are loaded before the command table is built. Neither load reads
		// pCommands, so this order is not required.
		onLoadHistory();
		loadAliases();

		// addCommand overwrites an existing key, so registering a name twice keeps only the later
		// handler. Names that differ only in case become separate commands.
		addCommand("allowUnit",								allowUnit,				"Affiche / Modifie les types d'unites autorise dans une region donnee.");

		#region AI
		// Commands registered without a third argument below keep a null help text.
		addCommand("aiCC",									aiConflictState,		"Affiche / Modifie l'etat conflictuel (Peace / War) d'une IA.");
		addCommand("aiEra",									aiEra,					"Affiche / Modifie l'ere (Colonialism / EmpireExtension / Imperialism) d'une IA.");
		addCommand("aiProfil",								aiProfil,				"Affiche / Modifie le profil utilise par une IA.");
		addCommand("ailog",									aiLog,					"Affiche le log resumant les actions du dernier tour d'une IA.");
		#endregion

		// Registering "alias" and "unalias" makes alias editing itself a console command, so it is
		// recorded in history like any other.
		addCommand("alias",									addAlias,				"Permet de creer des alias de commande.");

		#region AI Predilection Values
		addCommand("aiProvisionCenterGarrisonMultiplier",	aiProvisionCenterGarrisonMultiplier,	"Taux appliqué aux centres de provisions pour calculer leur garnison.");
		// These preference commands are registered without help text, so their entries in the help
		// list show no description.
		addCommand("aiGarrisonSpyThreshold",				aiGarrisonSpyThreshold);
		addCommand("aiPresenceCountAboveAvgGarrison",		aiPresenceCountAboveAvgGarrison);
		addCommand("aiPresenceCountPredilectionTheater",	aiPresenceCountPredilectionTheater);
		addCommand("aiPresenceCountSameTheater",			aiPresenceCountSameTheater);
		addCommand("aiDefBasedAttackMultiplier",			aiDefBasedAttackMultiplier);
		addCommand("aiFortifiedDefBasedAttackMultiplier",	aiFortifiedDefBasedAttackMultiplier);
		#endregion

		addCommand("aiEnable",								enableAI,				"Active / Désactive l'intelligence artificielle.");

		#region Adjacent Regions
		addCommand("adjacentRegions",						adjacentRegions,				"Liste des regions adjacentes a la region donnee.");
		addCommand("adjacentMinorRegions",					adjacentMinorRegions,			"Liste des regions mineures adjacentes a la region donnee.");
		addCommand("adjacentRegionsForNation",				adjacentRegionsForNation,		"Liste des regions de nationalite donnee, adjacentes a la region donnee.");
		addCommand("adjacentHighestNavyRegion",				adjacentHighestNavyRegion,		"Affiche la région adjacente la plus dotée en Navy.");
		#endregion

		addCommand("close",									closeCmd,				"Ferme la fenetre de commandes.");
		// Commands that show or change a setting, such as this one, hand the word array to a
		// static helper and print whatever CommandResult it returns.
		addCommand("combatDice",							combatDice,				"Affiche / Modifie la valeur MAX du de utilise dans les combats.");
		addCommand("canMoveTo",								canMoveTo,				"Permet de verifier qu'un deplacement est possible entre les regions donnees.");
		addCommand("cmdHistory",							commandHistory,			"Affiche les dernieres commandes utilisees.");

		#region Defense Modifier
		addCommand("defenseModifierPlain",					defenseModifierPlain,	"Affiche / Modifie le modificateur de terrain 'Plain' durant les combats, pour la defense.");
		addCommand("defenseModifierForest",					defenseModifierForest,	"Affiche / Modifie le modificateur de terrain 'Forest' durant les combats, pour la defense.");
		addCommand("defenseModifierMountain",				defenseModifierMountain,"Affiche / Modifie le modificateur de terrain 'Mountain' durant les combats, pour la defense.");
		addCommand("defenseModifierDesert",					defenseModifierDesert,	"Affiche / Modifie le modificateur de terrain 'Desert' durant les combats, pour la defense.");
		#endregion

		addCommand("defendedRegions",						defendedRegions,		"Liste des regions defendues / conquises par l'ennemi, pour un joueur donne.");

		#region Economic Help
		addCommand("economicHelpMinorBuildCountLifePointPerStep",	economicHelpMinorBuildCountLifePointPerStep,	"Affiche / Modifie le nombre de point de vie ajoute a l'armee d'une nation mineur par tranche.");
		addCommand("economicHelpLoanStep",							economicHelpLoanStep,							"Affiche / Modifie le cout de chaque 'cran de la barre de reglage' de l'aide economique.");
		addCommand("economicHelpMajorLoanEndWar",					economicHelpMajorLoanEndWar,					"Affiche / Modifie le seuil a partir duquel un pays majeur, controle par une IA, va stopper les aggressions envers le pays donneur.");
		#endregion

		addCommand("endGame",								endGame,					"Termine la partie en cours et amene aux tableau des ranks.");
		addCommand("fortifiedShotsMultiplier",				fortifiedShotsMultiplier,	"Affiche / Modifie le multiplicateur de tirs pour une defense fortifiee.");
		addCommand("fortifyAmount",							fortifyAmount,				"Affiche / Modifie le cout de construction d'une fortification.");
		addCommand("fortifiedAnchorsEnable",				fortifiedAnchorsEnable,		"Montre / Cache toutes les ancres de type fortification.");
		addCommand("flashRandomEvents",						eventsForPlayer,			"Affiche la liste des evenements aleatoires / flash infos pour un joueur donne");
		addCommand("gameDifficulty",						gameDifficulty,				"Modifie la difficulte du jeu.");
		addCommand("help",									showHelp,					"Affiche la liste des commandes disponibles.");
		addCommand("killPlayer",							killPlayer,					"Detruit une nation de la partie.");

		#region Log
		// All six log commands share logObject, which branches on parameters[0]. Each registered
		// name must match the literal compared there, or the handler prints an empty log.
		addCommand("logRegions",							logObject,					"Affiche diverses informations sur les regions de la carte.");
		addCommand("logNations",							logObject,					"Affiche diverses informations sur les nations.");
		addCommand("logOrders",								logObject,					"Affiche diverses informations sur les ordres en cours.");
		addCommand("logPlayers",							logObject,					"Affiche diverses informations sur les joueurs.");
		addCommand("logScenario",							logObject,					"Affiche diverses informations sur les scenario.");
		addCommand("logUserProfile",						logObject,					"Affiche diverses informations sur le profile du joueur actuel.");
		#endregion

		#region ListRegions
		addCommand("listRegions",							listRegions,				"Affiche la liste des regions avec un minimum d'infos.");
		addCommand("listProvisionCtr",						listRegionsProvisionCenter,	"Affiche la liste des regions 'Centre de provisions' avec un minimum d'infos.");
		addCommand("listRegionsUnits",						listRegionsUnits,			"Affiche la liste des unites pour chaque region, avec un minimum d'infos.");
		#endregion

		addCommand("listNations",							listNations,				"Affiche la liste des nations avec un minimum d'infos.");
		addCommand("listPlayers",							listPlayers,				"Affiche la liste des joueurs avec un minimum d'infos.");
		addCommand("listMoveOrders",						listMoveOrders,				"Affiche la liste des ordres de mouvements avec un minimum d'infos.");
		addCommand("listNationsBonus",						listNationsBonus,			"Affiche la liste des bonus pour chaque nation.");
		addCommand("listRegionsBonus",						listRegionsBonus,			"Affiche la liste des bonus pour chaque region.");
		addCommand("listAliases",							listAliases,				"Affiche la liste des aliases.");
		addCommand("listPlayerRegions",						listPlayerRegions,			"Affiche la liste des regions pour un joueur donne, avec un minimum d'infos.");
		addCommand("listPlayerSpies",						listPlayerSpies,			"Affiche la liste des espionnages pour un joueur donne, avec un minimum d'infos.");
		addCommand("listTheaters",							listTheaters,				"Affiche la liste des theatres conquérables.");
		addCommand("listAllTheaters",						listAllTheaters,			"Affiche la liste de tous les theatres (conquérables ou non)");
		addCommand("listTheatersRegions",					listTheatersRegions,		"Affiche la liste des regions constituant un theatre donne.");
		addCommand("listStatsOrderResults",					showStatsListOrderResult,	"Affiche la liste des resultats d'ordre pour un joueur et une annee donnee.");
		addCommand("listScenarios",							listScenarios,				"Affiche la liste des scenarios.");
		addCommand("listFlashRandomEvents",					listEvents,					"Affiche la liste des evenements aleatoires / flash infos.");
		addCommand("listAiProfils",							listAIProfils,				"Affiche la liste des profils d'IA.");
		addCommand("listAiProfilValues",					listAIProfilValues,			"Affiche la liste propriétés pour un profil d'IA donne.");
		addCommand("major",									major,						"Affiche / Modifie l'etat mineur / majeur d'une nation donnee.");

		// move runs a real MoveOrder straight away and reads its text output back from a file; see
		// move below.
		addCommand("move",									move,						"Cree une ordre de mouvement.");

		addCommand("maxMouvementPerRounds",					maxMouvementPerRounds,		"Affiche / Modifie le nombre maximum de rounds de combats.");
		addCommand("nationUnitProps",						nationUnitProps);
		addCommand("nationsRegionsCount",					nationsRegionsCount,		"Nombre de régions pour chaque nation.");
		addCommand("playerType",							playerType,					"Affiche / Modifie le type d'un joueur (IA / Humain / Désactive).");
		addCommand("unalias",								removeAlias,				"Supprime un alias existant.");
		addCommand("paths",									paths,						"Affiche les chemins des fichiers utilises.");
		addCommand("predilectionTheaters",					predilectionTheaters,		"Ajoute / Supprime / Affecte un ou plusieurs theatre de predilection a une Nation.");
		addCommand("pathToRegionSameNation",				pathToRegionSameNation);
		addCommand("pathToRegionSameContinent",				pathToRegionSameContinent);
		addCommand("pathToRegionPort",						pathToRegionPort);
		addCommand("pathToClosestPort",						pathToClosestPort);
		addCommand("pathToclosestporttonation",				pathToClosestPortToNation);
		addCommand("pvWonPerBattle",						pvAmountWinBattle,			"Affiche / Modifie le nombre de points de victoire gagnes lors d'un combat.");
		addCommand("pvLostPerBattle",						pvAmountLoseBattle,			"Affiche / Modifie le nombre de points de victoire perdus lors d'un combat.");

		#region Region
		addCommand("region",								region,						"Affiche les informations d'une region.");
		addCommand("regionVP",								regionVP,					"Affiche / Modifie le nombre de points de victoire d'une region.");
		addCommand("regionIncome",							regionIncome,				"Affiche / Modifie le revenu d'une region.");
		addCommand("regionNation",							regionNation,				"Affiche / Modifie la Nation associée à une region.");
		addCommand("regionTheater",							regionTheater,				"Affiche / Modifie le theatre d'une region.");
		addCommand("regionSupply",							regionSupply,				"Active / Desactive la propriete 'Supply Center' sur une region.");
		addCommand("regionName",							regionName,					"Affiche / Modifie le nom d'une region.");
		addCommand("regionPort",							regionPort,					"Active / Desactive la propriete 'Port' sur une region.");
		addCommand("regionSeaport",							regionSeaport,				"Active / Desactive la propriete 'Sea Port' sur une region.");
		addCommand("regionFortified",						regionFortified,			"Active / Desactive la propriete 'Fortified' sur une region.");
		addCommand("regionNewlyAcquired",					regionNewlyAcquired,		"Active / Desactive la propriete 'Newly Acquired' sur une region.");
		addCommand("regionBurning",							regionBurning,				"Active / Desactive la propriete 'Burning' sur une region.");
		#endregion

		addCommand("roundsCombatMax",						roundsCombatMax,			"Affiche / Modifie le nombre MAX de round durant les combats.");
		addCommand("relationNations",						relationNations,			"Affiche / Modifie la relation entre les Nation A et B.");
		addCommand("regionsForNationAndTheater",			regionsForNationAndTheater);
		addCommand("season",								season,						"Affiche / Modifie la saison actuelle.");
		addCommand("score",									score,						"Affiche / Modifie le score d'un joueur.");
		// Three names map to one handler, which receives whichever name was typed in
		// parameters[0].
		addCommand("statsAddOrder",							showStats);
		addCommand("statsRemOrder",							showStats);
		addCommand("stats",									showStats,					"Affiche les statistiques pour un joueur donne a une annee donnee.");
		addCommand("statScoreHistory",						statScoreHistory,			"Affiche l'evolution du score pour un joueur donne.");
		addCommand("statTreasuryHistory",					statTreasuryHistory,		"Affiche l'evolution du capital pour un joueur donne.");

		#region Subversion
		addCommand("subversionArmyLpRemovedPerStep",		subversionArmyLifePointsRemovedPerStep,	"Affiche / Modifie le nombre de points de vie supprime a l'armee subissant une Subversion.");
		addCommand("subversionAmountStep",					subversionAmountStep,					"Affiche / Modifie la somme retiree a chaque tentative de Subversion.");
		#endregion

		addCommand("saveLog",								saveLogCmd,					"Sauvegarde la sortie texte de la console de debug dans un fichier.");
		addCommand("savegame",								saveGame,					"Force une sauvegarde de la partie en cours.");
		addCommand("showFps",								showFPS,					"Active / Desactive l'affichage du nombre d'image par seconde en temps reel sur la carte.");
		addCommand("supplyCenterShotsMultiplier",			supplyCenterShotsMultiplier,"Affiche / Modifie le multiplicateur de tirs pour la defense d'un 'Supply Center'.");
		addCommand("theaterNations",						theaterNations,				"Affiche / Modifie les nations presentes sur un théatre.");
		addCommand("worldNations",							worldNations,				"Affiche / Modifie les nations presentes dans toutes les regions du monde.");
		addCommand("treasury",								treasury,					"Affiche / Modifie la tresorerie d'une Nation.");
		addCommand("unit",									unit);
		// Both weaken commands run weakenUnitsByPlayerType, differing only in which player types
		// they select.
		addCommand("weakenAIUnits",							weakenAIUnits,				"Affaiblit tous les IA et mineurs (minimum Army and Navy on each region)");
		addCommand("weakenPlayerUnits",						weakenPlayerUnits,			"Affaiblit tous les joueurs (minimum Army and Navy on each region)");
		addCommand("warReportDetails",						warReportDetails,			"Affichage detaille des dernieres statistiques de conflit pour un Joueur.");
	}

	#region Public func
	//-------------------------------------------------------------------
	public void				show(Boolean show = true)
	{
		// Hiding deactivates the whole GameObject, which also stops Unity from calling Update. Key
		// handling therefore only works while the console is shown.
		this.gameObject.SetActive(show);
	}


	//-------------------------------------------------------------------
	public Boolean isVisible
	{
		// activeSelf is this object's own flag. It can be true while a deactivated parent keeps
		// the console off screen.
		get { return this.gameObject.activeSelf; }
	}


	//-------------------------------------------------------------------
	public void				onClose()
	{
		// History is written before hiding, so it is on disk even if the object is never shown
		// again.
		onSaveHistory();

		show(false);
	}
	#endregion


	#region Commands

	//-------------------------------------------------------------------
	protected Boolean	closeCmd(string[] parameters)
	{
		// Through onClose this saves history and hides the console. It returns true, so the
		// "close" line is added to pHistory afterwards, but only after the file has already been
		// written; it reaches disk on a later save.
		onClose();
		return true;
	}

	//-------------------------------------------------------------------
	protected Boolean	saveLogCmd(string[] parameters)
	{
		// Returns true even when onSaveLog quits early, for example when the file cannot be
		// created.
		onSaveLog();
		return true;
	}
	#endregion


	#region History / Completion system
	////-------------------------------------------------------------------
	protected Boolean		addCommand(string str, DebugCommandDelegate del, string commandMan = null, string errorMsg = null)
	{
		// Creates the table on the first call, since Start registers commands before anything else
		// touches pCommands.
		if (this.pCommands == null)
			this.pCommands = new Dictionary<String, DebugCommandStruct>();

		// Rejects an empty name. A null name passes this test, and the dictionary indexer would
		// then throw ArgumentNullException.
		if (str == string.Empty)
			return false;

		if (del == null)
			return false;

		// Indexer assignment replaces an entry with the same name instead of throwing, unlike
		// Dictionary.Add.
		this.pCommands[str] = new DebugCommandStruct(str, del, commandMan);
		return true;
	}


	//-------------------------------------------------------------------
	protected void			updateHistory()
	{
		// Creates the history list on the first successful command when no file was loaded.
		if (this.pHistory == null)
			this.pHistory = new List<string>();

		// When the list holds exactly pHistoryStack entries, the oldest one (index 0) is dropped
		// first, so the count stays at the cap.
		if (this.pHistory.Count == DebugCommandDefs.pHistoryStack)
			this.pHistory.RemoveAt(0);

		// Duplicates are kept, so running the same line twice adds two entries.
		this.pHistory.Add(this.pLastCommand);
		// Resets recall so the next Up press starts again from the newest entry.
		this.pRecallIndex = 0;
	}


	//-------------------------------------------------------------------
	protected void			recallPreviousCommand()
	{
		// With no history at all, Up does nothing.
		if (this.pHistory == null)
			return;

		// Walks back one step, clamped to the oldest entry. Example with history [a, b, c]: the
		// index goes 0→1 and shows pHistory[3-1] = c, then 2 shows b, then 3 shows a. Further
		// presses stay at 3 and keep showing a.
		this.pRecallIndex++;
		if (this.pRecallIndex > this.pHistory.Count)
			this.pRecallIndex = this.pHistory.Count;

		inputCommand.value = this.pHistory[this.pHistory.Count - this.pRecallIndex];
	}


	//-------------------------------------------------------------------
	protected void			recallNextCommand()
	{
		if (this.pHistory == null)
			return;

		// Walks forward. From index 3 (a): 2 shows b, 1 shows c. Reaching 0 returns without
		// writing, so the last recalled text stays in the field.
		this.pRecallIndex--;

		if (this.pRecallIndex <= 0)
		{
			this.pRecallIndex = 0;
			return;
		}

		inputCommand.value = this.pHistory[this.pHistory.Count - this.pRecallIndex];
	}


	//-------------------------------------------------------------------
	protected void			commandCompletion()
	{
		// Does nothing before Start has registered commands or when no input field is wired.
		if (this.pCommands == null || this.inputCommand == null)
			return;

		// Tab on an empty field lists every command through onShowHelp instead.
		if (string.IsNullOrEmpty(inputCommand.value))
		{
			onShowHelp();
			return;
		}

		// Snapshots the prefix only on the first Tab of a series; Update's reset to 0 on other
		// keys starts a new series.
		if (this.pCompletionCall == 0)
			pLastInputValue = inputCommand.value;

		pCompletionCall++;

		// The keys are copied and sorted so that cycling order is the same on every press.
		// Dictionary order is not defined.
		List<string> allCommands = new List<string>(this.pCommands.Keys);
		allCommands.Sort((string first, string second) => { return first.CompareTo(second); });

		int count = 0;
		string found = string.Empty;
		List<string> listResult = new List<string>();

		foreach (string key in allCommands)
		{
			// StartsWith(string) is case-sensitive here, so "ai" matches aiCC and aiEra but "AI"
			// matches nothing. found ends as the last match in sorted order.
			if (key.StartsWith(pLastInputValue))
			{
				listResult.Add(key);
				found = key;

				count++;
			}
		}

		// No match logs an error. The counter has already been incremented, so the next Tab reuses
		// the same snapshot.
		if (count == 0)
		{
			log("No command found starting with " + inputCommand.value, LogType.Error);
			return;
		}

		// A single match fills the field on the first Tab. With several matches, the first Tab
		// only lists them, and from the second Tab on the field cycles by (pCompletionCall-2)
		// modulo the count. Example with prefix "aiE": the sorted matches are aiEnable and aiEra.
		// Tab 2 shows aiEnable, Tab 3 aiEra, Tab 4 aiEnable again.
		if (count == 1)
		{
			inputCommand.value = found;
		}
		// Show all results on each tab key pressed.
		else if (pCompletionCall > 1)
			inputCommand.value = listResult[(pCompletionCall-2) % listResult.Count];

		// Scrolls the output back to the top so the new list is visible from its start.
		if (scrollView != null)
			scrollView.ResetPosition();

		// The match list is printed on every Tab, including a single match, and it replaces the
		// previous output.
		log("List " + listResult.Count + " commands starting with " + pLastInputValue + "\n", LogType.Log, string.Join("\n", listResult.ToArray()));
	}


	//-------------------------------------------------------------------
	protected Boolean		removeCommand(string command)
	{
		// Returns true whether or not the name was registered, because the result of
		// Dictionary.Remove is ignored.
		if (this.pCommands == null)
			return false;

		if (string.IsNullOrEmpty(command))
			return false;

		this.pCommands.Remove(command);
		return true;
	}
	#endregion


	protected string		removeInconsistentChars(string input)
	{
		// Returns null or empty input unchanged.
		if (string.IsNullOrEmpty(input))
			return input;

		int len		= input.Length;
		string result	= string.Empty;
		for (int i=0; i<len; i++) {

			// The characters with these four code points are skipped, and every other character is
			// copied in order.
			if (input[i] == 63232)	// 'move up'			arrow catch
				continue;
			else if (input[i] == 63233)	// 'move down'
				continue;
			else if (input[i] == 63234)	// 'move left'
				continue;
			else if (input[i] == 63235)	// 'move right'
				continue;

			// Appends one character by building a new string each time. The result has the same
			// order as the input, minus the skipped characters.
			result	= string.Format("{0}{1}", result, input[i]);	// Copy existing char.
		}
		return result;
	}

	//-------------------------------------------------------------------
	public void				onValidateCommand()
	{
		// Does nothing for an empty or missing field, so pressing Return on a blank line runs
		// nothing and records nothing.
		if (inputCommand != null && !string.IsNullOrEmpty(inputCommand.value))
		{
			// Outer whitespace is trimmed first, then NGUIText.StripSymbols removes NGUI markup
			// symbols from the text.
			string input		= NGUIText.StripSymbols(inputCommand.value.Trim());
			// Stored before parsing because updateHistory records pLastCommand, not the field
			// text.
			this.pLastCommand	= removeInconsistentChars(input);

			// On failure the line stays in the field for editing and is not added to history.
			if (parseCommand(this.pLastCommand))
			{
				updateHistory();
				inputCommand.value = string.Empty;
			}
		}
	}


	//-------------------------------------------------------------------
	public Boolean			parseCommand(string command)
	{
		// Returns false for null or empty input without printing anything.
		if (string.IsNullOrEmpty(command))
			return false;

		// Splits on single spaces, so repeated spaces give empty words. For example, "unit  Army
		// X" becomes ["unit", "", "Army", "X"], which shifts every later argument by one.
		String[] parameters	= command.Split(' ');
		if (parameters == null || parameters.Length == 0)
			return false;

		Boolean result = false;

		// Returns false when Start has not run yet.
		if (pCommands == null)
			return false;

		// Resets scrolling before the handler writes, so output is shown from its top.
		if (scrollView != null)
			scrollView.ResetPosition();

		// Exact command names are tried first, so a registered name that starts with the alias key
		// would run as a command, never as an alias.
		if (this.pCommands.ContainsKey(parameters[0]))
		{
			// Call command delegate
			result = pCommands[parameters[0]].commandFunc(parameters);
		}
		else if (parameters[0].StartsWith(DebugCommandDefs.pAliasKey))
		{
			// The alias name is the first word minus the prefix. Any words after it are ignored;
			// only the stored text is run.
			string alias = parameters[0].Substring(DebugCommandDefs.pAliasKey.Length);
			if (pAliases != null && pAliases.ContainsKey(alias))
			{
				// Without an input field, the stored text is parsed directly. With one, it goes
				// through the field and onValidateCommand, so the expanded line is cleaned,
				// recorded in history and cleared on success. result stays false here, so the
				// outer onValidateCommand records nothing and the alias line itself never enters
				// history.
				if (inputCommand == null)
					parseCommand(pAliases[alias].ToString());
				else
				{
					inputCommand.value = pAliases[alias].ToString();
					onValidateCommand();
				}
			}
			else
				log("Unknown alias : " + parameters[0], LogType.Error);
		}
		else
			log("Unknown command : " + parameters[0], LogType.Error);

		// False for unknown commands, unknown aliases and alias expansions; otherwise the
		// handler's own return value.
		return result;
	}


	//-------------------------------------------------------------------
	public void				log(String text, LogType type, string output = null)
	{
		// Without an output label, messages are dropped silently.
		if (outputCommand == null)
			return;

		// Each branch assigns the label's text, so only the latest message is visible, and
		// onSaveLog can only save that. The Error form ignores output. Log types other than these
		// three (for example Assert or Exception) write nothing.
		if (type == LogType.Log)
			outputCommand.text = string.Format("{0}> Command OK : {1}{2}\n{3}{4}{5}", DebugCommandDefs.commandOkColor,text,DebugCommandDefs.commandEndColor, DebugCommandDefs.commandOutputColor, output,DebugCommandDefs.commandEndColor);
		else if (type == LogType.Error)
			outputCommand.text = string.Format("{0}> Command Error : {1}{2}", DebugCommandDefs.commandErrorColor,text,DebugCommandDefs.commandEndColor);
		else if (type == LogType.Warning)
			outputCommand.text = string.Format("{0}> Command Warning : {1}{2}\n{3}{4}{5}", DebugCommandDefs.commandWarningColor,text,DebugCommandDefs.commandEndColor, DebugCommandDefs.commandOutputColor, output,DebugCommandDefs.commandEndColor);
	}

	//-------------------------------------------------------------------
	public void				onSaveLog()
	{
		if (outputCommand == null || outputCommand.text == null)
			return;

		// The file name is fixed, and File.CreateText replaces any existing file, so each save
		// overwrites the previous one.
		String filepath					= SystemUtil.combinePath(PreferencesManager.pathToGameLogDir, DebugCommandDefs.pSaveLogFileName);
		System.IO.StreamWriter stream	= null;

		// If the file cannot be created, the method returns without any message.
		try
		{
            stream							= System.IO.File.CreateText(filepath);
		}
		catch {
			stream							= null;
		}

		if (stream == null)
			return;

		// Writes the label text as it is, including the color codes that log inserted.
		stream.Write(outputCommand.text);
        stream.Close();

		if (scrollView != null)
			scrollView.ResetPosition();

		// This confirmation replaces the label text, so saving a second time in a row writes this
		// confirmation rather than the earlier output. The url and u tags are NGUI markup that
		// makes the path a clickable link.
		log("Log output saved in file [url=file://" + filepath + "][u]" + filepath + "[/u][/url] (clic to open)", LogType.Log);
	}


	//-------------------------------------------------------------------
	public void				onSaveHistory()
	{
        String filename		= SystemUtil.combinePath(PreferencesManager.pathToGameLogDir, DebugCommandDefs.pHistoryFileName);
		Dictionary<string, object> json	= new Dictionary<string, object>(1);
		// The list is stored under a single key. A null pHistory is saved as the value unchanged.
		json[DebugCommandDefs.pHistoryJSONKey]	= pHistory;
		ParserUtil.save(json, filename, true);
	}


	//-------------------------------------------------------------------
	public void				onLoadHistory()
	{
		// Missing file: nothing is loaded and pHistory stays null until the first successful
		// command.
		String filename		= SystemUtil.combinePath(PreferencesManager.pathToGameLogDir, DebugCommandDefs.pHistoryFileName);
        if (!SystemUtil.fileExists(filename))
			return;

		List<object> res		= null;
		Dictionary<string, object> json	= null;
		// A parse exception leaves the history as it was.
		try{
			json	= ParserUtil.load(filename);
		}
		catch{
			return;
		}

		if (json != null && json.ContainsKey(DebugCommandDefs.pHistoryJSONKey)){
			// The cast expects the parser to return the list as List<object>. Any other value type
			// under this key throws InvalidCastException, which is not caught here.
			res		= (List<object>) json[DebugCommandDefs.pHistoryJSONKey];
		}

		// An empty saved list is treated like a missing one.
		if (res == null || res.Count == 0)
			return;

		int count		= res.Count;
		pHistory		= new List<string>(count);

		// Each stored element is turned back into a string with ToString, so non-string values
		// come back as their text form.
		for (int index=0; index<count; index++)
			pHistory.Add( res[index].ToString() );
	}



	public void				onShowHelp()
	{
		if (scrollView != null)
			scrollView.ResetPosition();

		// showHelp does not read its parameters, so passing null here is allowed.
		showHelp(null);
	}


	//-------------------------------------------------------------------
	public void				onClearInput()
	{
		if (inputCommand != null)
			inputCommand.value = string.Empty;
	}



	#region Internal commands

	//-------------------------------------------------------------------
	protected Boolean	addAlias(string[] parameters)
	{
		// A null array is rejected before parameters[0] is read for the help text.
		if (parameters == null)
			return false;

		// The help text uses parameters[0], so it names whatever word was typed to reach this
		// handler.
		string helpMessage		= DebugCommandDefs.helpMessage + parameters[0] + " <aliasName> <command> - Recall an alias using \"" + DebugCommandDefs.pAliasKey + "\", e.g. : " + DebugCommandDefs.pAliasKey + "myAlias";

		// Needs an alias name and at least one command word, for example "alias h help"; "?" as
		// the name prints usage.
		if ( parameters.Length < 3
			|| parameters[1].Equals("?"))
		{
			log(helpMessage, LogType.Warning);
			return false;
		}

		// The alias name keeps any characters given, including a leading alias key, which would
		// then become part of the stored name.
		string		aliasName		= parameters[1];
		// The argument is only an initial capacity hint for the builder, not a length limit.
		StringBuilder builder		= new StringBuilder(parameters.Length - 2);
		for (int i=2, len=parameters.Length; i<len; i++)
		{
			// Each word is followed by a space, so "alias h listAliases x" stores "listAliases x
			// ". onValidateCommand's Trim removes that trailing space when the alias runs through
			// the field.
			builder.Append(string.Format("{0} ", parameters[i]));
		}

		if (pAliases == null)
			pAliases	= new Dictionary<string, object>();

		// Assigning by key replaces an existing alias with the same name without warning.
		pAliases[aliasName]		= builder.ToString();
		log("Alias added " + DebugCommandDefs.pAliasKey + aliasName + " for command " + builder.ToString(), LogType.Log);

		// The whole table is saved after every change; a failed save is not reported here.
		saveAliases();
		return true;
	}


	//-------------------------------------------------------------------
	protected Boolean	removeAlias(string[] parameters)
	{
		if (parameters == null)
			return false;

		// Usage text for unalias, shown for a missing name or "?".
		string helpMessage		= DebugCommandDefs.helpMessage + parameters[0] + " <aliasName>";

		if (parameters.Length == 1
			|| parameters[1].Equals("?"))
		{
			log(helpMessage, LogType.Warning);
			return false;
		}

		// The name is compared without the alias key, so "unalias h" removes the alias recalled
		// with the key plus "h".
		if (pAliases != null && pAliases.ContainsKey(parameters[1]))
		{
			pAliases.Remove(parameters[1]);
		}
		else
		{
			log("Alias not found " + DebugCommandDefs.pAliasKey + parameters[1], LogType.Error);
			return false;
		}

		log("Alias removed " + DebugCommandDefs.pAliasKey + parameters[1], LogType.Log);

		saveAliases();
		return true;
	}


	//-------------------------------------------------------------------
	protected Boolean	listAliases(string[] parameters)
	{
		if (parameters == null)
			return false;

		StringBuilder builder		= new StringBuilder();

		if (pAliases != null)
		foreach (var item in pAliases)
		{
			// Each alias is printed as its recall form (key plus name) followed by the stored
			// command text.
			builder.Append( string.Format("\n{0}{1}   ->   {2}", DebugCommandDefs.pAliasKey, item.Key, item.Value.ToString()) );
		}

		log("Alias list : ", LogType.Log, builder.ToString());
		return true;
	}


	//-------------------------------------------------------------------
	protected void		loadAliases()
	{
		// Reads from the game config directory. If the file is absent, pAliases stays null until
		// addAlias creates it.
		String filename		= SystemUtil.combinePath(PreferencesManager.gameConfigDir, PreferencesManager.debugCmdFilename);
        if (!SystemUtil.fileExists(filename))
			return;

		// Every top-level key of the parsed file becomes an alias, and its value becomes the
		// command text.
		this.pAliases		= ParserUtil.load(filename);
		// A failed parse is logged and replaced by an empty table, so later alias commands still
		// work.
		if (pAliases == null)
		{
			Debugger.LogWarning("Can't load file : " + filename, null);
			this.pAliases	= new Dictionary<string, object>();
		}
		Debugger.Dictionary<string, object>(pAliases);
	}


	//-------------------------------------------------------------------
	protected Boolean	saveAliases()
	{
        // Writes to the user config directory under the same file name.
        String filename          = SystemUtil.combinePath(PreferencesManager.pathToGameUserConfigDir, PreferencesManager.debugCmdFilename);
		try
		{
			// Only FileExistsException is caught; any other exception from ParserUtil.save goes up
			// to addAlias or removeAlias.
			ParserUtil.save(this.pAliases, filename);
		}
		catch(FileExistsException){
			return false;
		}

		return true;
	}


	//-------------------------------------------------------------------
	protected Boolean	showHelp(string[] parameters)
	{
		// Returns false when no commands are registered.
		if (pCommands == null)
			return false;

		// The keys are sorted the same way commandCompletion sorts them, so the help list and
		// completion cycling share one order.
		List<string> allCommands = new List<string>(this.pCommands.Keys);
		allCommands.Sort((string first, string second) => { return first.CompareTo(second); });

		StringBuilder commands = new StringBuilder();
		foreach (string key in allCommands)
		{
			// Each entry prints the name on one line, then the help text indented and wrapped in
			// the help color.
			commands.Append(string.Format("\n{0}\n   {1}{2}{3}\n", key, DebugCommandDefs.commandHelpColor, pCommands[key].commandMan, DebugCommandDefs.commandEndColor));
		}

		// The count covers every registered name, including several that share one handler.
		log("List all commands (" + allCommands.Count + "). Type a command followed by '?' for more info (ex : \"aics ?\").", LogType.Log, commands.ToString());
		return true;
	}


	//-------------------------------------------------------------------
	protected Boolean	commandHistory(string[] parameters)
	{
		// With no history this returns false and prints nothing, so "cmdHistory" then stays in the
		// field and is not recorded.
		if (pHistory == null)
			return false;

		StringBuilder builder	= new StringBuilder();

		// Printed oldest first, the same order that Up-arrow recall walks in reverse.
		foreach (String command in this.pHistory)
		{
			builder.Append( string.Format("\n{0}", command) );
		}

		log("Command history :", LogType.Log, builder.ToString());
		return true;
	}


	//-------------------------------------------------------------------
	protected Boolean	treasury(string[] parameters)
	{
		// Typical forwarding handler: the static helper returns a CommandResult with message,
		// logType, output text and isOk. The result is printed and isOk is returned, so it decides
		// whether the line enters history. The wrappers below repeat this shape with other
		// helpers.
		DebugCommandDefs.CommandResult result		= DebugCommandNations.treasury(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}


	//-------------------------------------------------------------------
	protected Boolean	unit(string[] parameters)
	{
		if (parameters == null)
			return false;

		// Usage: a unit type, a region name with underscores for spaces, and an optional
		// life-point count.
		string helpMessage		= DebugCommandDefs.helpMessage + parameters[0] + " <Army|Navy> <regionNameRaw> (<unitCount>) - For \"South Africa\" type \"South_Africa\"";

		// Fewer than three words prints usage, so "unit Army" alone is rejected.
		if ( parameters.Length < 3
			|| ( parameters.Length == 2 && parameters[1].Equals("?") ))
		{
			log(helpMessage, LogType.Warning);
			return false;
		}

		UnitType type;
		try{
			// str2UnitType throws on unknown text; the exception is turned into a format error
			// message.
			type	= LocalTypes.str2UnitType(parameters[1]);
		}
		catch{
			log(DebugCommandDefs.wrongFormatError, LogType.Error);
			return false;
		}

		Region region		= null;
		Unit unit			= null;

		if (MonoSingleton<GameController>.Instance.regions != null)
		{
			// The second argument true is passed as written. A missing region stops the command
			// with an error.
			region			= MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[2], true);
			if (region == null)
			{
				log("Region name is not valid", LogType.Error);
				return false;
			}

			// The region must already hold a valid unit id of that type, even when only reading
			// the count.
			UnitId unitId	= region.unitIdForType(type);
			if (!unitId.valid())
			{
				log("No valid unitId on this region", LogType.Warning);
				return false;
			}
			unit		= unitId.toUnit();
		}

		// Only when a fourth word is given is the unit count changed; otherwise the command just
		// reports.
		if (parameters.Length > 3)
		{
			uint lp				= 0;
			try{
				// Parsing as uint rejects negative or non-numeric counts, for example "-5" or
				// "ten".
				lp				= uint.Parse(parameters[3]);
			}
			catch{
				log(DebugCommandDefs.wrongFormatError, LogType.Error);
				return false;
			}

			unit.setLifePoints(lp);
			// If the region reports the type present, its unit is set again through a fresh
			// lookup. Otherwise a new Army or Navy is created with the given points for the
			// region's nation and added to the region.
			if (region.unitTypePresent(type))
			{
				if (region.unitIdForType(type).valid())
					region.unitIdForType(type).toUnit().setLifePoints(lp);
			}
			else{
				if (MonoSingleton<GameController>.Instance.units == null)
				{
					log("Unable to add new units", LogType.Warning);
					return false;
				}

				Unit newUnit;
				if (type == UnitType.Navy)
					newUnit	= MonoSingleton<GameController>.Instance.units.addUnit<Navy>(lp, region.nationId);
				else
					newUnit	= MonoSingleton<GameController>.Instance.units.addUnit<Army>(lp, region.nationId);

				region.addUnit(newUnit);
			}

			// Refreshes the region's on-map display after its units change.
			DebugCommandRegions.updateRegionView(region);
		}

		// Reports the life points of the unit fetched earlier, after any update.
		log("Unit count for type " + type.ToString() + " in region " + (region == null ? "?" : region.name) + " is " + unit.lifePoints, LogType.Log);
		return true;
	}
	#endregion

	#region Internal Commands DebugCommandRegions

	//-------------------------------------------------------------------
	protected Boolean	listRegions(string[] parameters)
	{
		DebugCommandDefs.CommandResult result		= DebugCommandRegions.listRegions(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	listRegionsUnits(string[] parameters)
	{
		DebugCommandDefs.CommandResult result		= DebugCommandRegions.listRegionsUnits(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	listRegionsProvisionCenter(string[] parameters)
	{
		DebugCommandDefs.CommandResult result		= DebugCommandRegions.listRegionsProvisionCenter(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion

	#region Internal Commands Scenario
	//-------------------------------------------------------------------
	protected Boolean		listScenarios(string[] parameters)
	{
		if (parameters == null)
			return false;

		// Usage takes one word choosing the directory to scan.
		string helpMessage		= DebugCommandDefs.helpMessage + parameters[0] + " <User|Game>";

		if ( parameters.Length < 2
			|| ( parameters.Length == 2 && parameters[1].Equals("?") ))
		{
			log(helpMessage, LogType.Warning);
			return false;
		}

		// Find all maps name.
		string path			= string.Empty;
		// The choice is case-sensitive: "User" or "Game" only; anything else prints usage.
		if (parameters[1].Equals("User"))
			path			= PreferencesManager.pathToUserSaveDir;
		else if (parameters[1].Equals("Game"))
			path			= PreferencesManager.pathToGameMapsDir;
		else
		{
			log(helpMessage, LogType.Warning);
			return false;
		}

		// Requires the running game's scenario controller to exist, even though the listing loads
		// into a separate controller.
		if (MonoSingleton<GameController>.Instance.scenario == null) {
			log("Error occured durgin initialisation.", LogType.Error);
			return false;
		}

		// A null result is treated as zero directories.
		DirectoryInfo[] namesFull	= SystemUtil.getAllDirNameFromPath(path);
		int len						= namesFull == null ? 0 : namesFull.Length;
		BetterList<string> names	= new BetterList<string>();
		// Each directory is loaded into a scenario of its own, so the running game's is left as it is.
		ScenarioController listed	= new ScenarioController();

		// One controller is reused: its base path is set to each directory in turn and its files
		// are reloaded. Directories whose files fail to load are skipped.
		for (int i=0; i<len; i++) {
			listed.scenarioBaseDirPath		= SystemUtil.combinePath(path, namesFull[i].Name);
			if (!listed.loadBaseScenarioFiles()) {
				continue;
			}

			names.Add( string.Format("\n - {0} . Year {1} . Season {2} . Desc {3} ", listed.current.name,
				listed.current.beginYear, 
				listed.current.season,
				listed.current.description) );
		}

		// The header count is the number of directories found. With 5 directories of which 2 fail
		// to load, it says 5 while listing 3 lines.
		log("List scenarios (" + len + ") from " + path + " :\n", LogType.Log, string.Join("\n", names.ToArray()));
		return true;
	}
	#endregion


	#region Internal Commands DebugCommandNations
	//-------------------------------------------------------------------
	protected Boolean	listNations(string[] parameters)
	{
		// From here on, most wrappers follow the treasury pattern with a different helper method.
		DebugCommandDefs.CommandResult	result	= DebugCommandNations.listNations(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	nationsRegionsCount(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandNations.nationsRegionsCount(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	listNationsBonus(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandNations.listNationBonus(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	relationNations(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandNations.relation(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	listRegionsBonus(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.listRegionBonus(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	pathToRegionSameNation(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.pathToRegionSameNation(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	pathToRegionSameContinent(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.pathToRegionSameContinent(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	pathToRegionPort(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.pathToRegionPort(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	pathToClosestPort(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.pathToClosestPort(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	pathToClosestPortToNation(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.pathToClosestPortToNation(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	canMoveTo(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.canMoveTo(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	listTheaters(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.listTheaters(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	listAllTheaters(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.listAllTheaters(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	listTheatersRegions(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.listTheatersRegions(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	listPlayers(string[] parameters)
	{
		// listPlayers is grouped here but forwards to the player helper.
		DebugCommandDefs.CommandResult	result	= DebugCommandPlayers.listPlayers(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands DebugCommandPlayers

	//-------------------------------------------------------------------
	protected Boolean	regionsForNationAndTheater(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.regionsForNationAndTheater(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	adjacentRegionsForNation(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.adjacentRegionsForNation(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	regionSupply(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.regionSupply(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	regionSeaport(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.regionSeaport(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	regionFortified(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.regionFortified(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	regionNewlyAcquired(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.regionNewlyAcquired(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	regionBurning(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.regionBurning(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	regionPort(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.regionPort(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	playerType(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPlayers.playerType(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	defendedRegions(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPlayers.defendedRegions(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands DebugCommandStats

	//-------------------------------------------------------------------
	protected Boolean	season(string[] parameters)
	{
		if (parameters == null)
			return false;

		// The season word is optional; without it the command reports the current season.
		string helpMessage		= DebugCommandDefs.helpMessage + parameters[0] + " (<Spring|Summer|Autumn|Winter>) ";

		// "?" is only recognised as the sole argument.
		if ( parameters.Length == 2 && parameters[1].Equals("?")) {
			log(helpMessage, LogType.Warning);
			return false;
		}

		// Spring is the fallback shown when no scenario is loaded.
		SeasonType season		= SeasonType.Spring;

		// Starts from the running scenario's season so that a bare "season" reports it.
		if (MonoSingleton<GameController>.Instance.scenario != null && MonoSingleton<GameController>.Instance.scenario.current != null)
			season	= MonoSingleton<GameController>.Instance.scenario.current.season;

		if (parameters.Length > 1)
		{
			try{
				// str2SeasonType throws on unknown names, and the exception becomes a format
				// error.
				season	= LocalTypes.str2SeasonType(parameters[1]);
			}
			catch {
				log(DebugCommandDefs.wrongFormatError, LogType.Error);
				return false;
			}

			// Setting only happens when a scenario is loaded; the success message is printed
			// either way.
			if (MonoSingleton<GameController>.Instance.scenario != null && MonoSingleton<GameController>.Instance.scenario.current != null)
				MonoSingleton<GameController>.Instance.scenario.current.setSeason(season);
		}

		// The message says "Setting" even when the command only reads the season.
		log("Setting current season to " + season.ToString(), LogType.Log);
		return true;
	}

	//-------------------------------------------------------------------
	protected Boolean	showStats(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandStats.showStats(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	statScoreHistory(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandStats.scoreHistory(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	statTreasuryHistory(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandStats.treasuryHistory(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	showStatsListOrderResult(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandStats.showStatsListOrderResult(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	warReportDetails(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandStats.warReportDetails(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands DebugCommandPreferences

	//-------------------------------------------------------------------
	protected Boolean	combatDice(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.combatDice(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	nationUnitProps(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandNations.nationUnitProps(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands DebugCommandPlayers

	//-------------------------------------------------------------------
	protected Boolean	killPlayer(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPlayers.killPlayer(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands DebugCommandRegions

	//-------------------------------------------------------------------
	protected Boolean	region(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.region(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	regionVP(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.regionVP(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	regionIncome(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.regionIncome(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	regionTheater(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.regionTheater(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	regionNation(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.regionNation(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands DebugCommandPlayers

	//-------------------------------------------------------------------
	protected Boolean	score(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandNations.score(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands DebugCommandRegions

	//-------------------------------------------------------------------
	protected Boolean	allowUnit(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.allowUnit(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands DebugCommandNations

	//-------------------------------------------------------------------
	protected Boolean	major(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandNations.major(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands DebugCommandRegions

	//-------------------------------------------------------------------
	protected Boolean	regionName(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.regionName(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion

	#region Internal Commands DebugCommandAI

	//-------------------------------------------------------------------
	protected Boolean	aiConflictState(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandAI.aiConflictState(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	aiEra(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandAI.aiEra(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	aiLog(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandAI.aiLog(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	aiProfil(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandAI.aiProfil(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	listAIProfils(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandAI.listAIProfils(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	listAIProfilValues(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandAI.listAIProfilValues(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands DebugCommandPreferences

	//-------------------------------------------------------------------
	protected Boolean	gameDifficulty(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.gameDifficulty(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands DebugCommand

	//-------------------------------------------------------------------
	protected Boolean	logObject(string[] parameters)
	{
		if (parameters == null)
			return false;

		string logText	= string.Empty;

		// Picks the game object whose log text matches the typed name. An unknown name, or a
		// missing object, leaves logText empty.
		if (parameters[0].Equals("logRegions"))
		{
			if (MonoSingleton<GameController>.Instance.regions != null)
				logText	= MonoSingleton<GameController>.Instance.regions.log();
		}
		else if (parameters[0].Equals("logNations"))
		{
			if (MonoSingleton<GameController>.Instance.nations != null)
				logText	= MonoSingleton<GameController>.Instance.nations.log();
		}
		else if (parameters[0].Equals("logOrders"))
		{
			if (MonoSingleton<GameController>.Instance.orders != null)
				logText	= MonoSingleton<GameController>.Instance.orders.log();
		}
		else if (parameters[0].Equals("logPlayers"))
		{
			if (MonoSingleton<GameController>.Instance.players != null)
				logText	= MonoSingleton<GameController>.Instance.players.log();
		}
		else if (parameters[0].Equals("logUserProfile"))
		{
			if (MonoSingleton<GameController>.Instance.userProfile != null)
				logText	= MonoSingleton<GameController>.Instance.userProfile.log();
		}
		else if (parameters[0].Equals("logScenario"))
		{
			if (MonoSingleton<GameController>.Instance.scenario != null && MonoSingleton<GameController>.Instance.scenario.current != null)
				logText	= MonoSingleton<GameController>.Instance.scenario.current.log();
		}


		// Always returns true, so an empty log is still recorded in history.
		log("Log : ", LogType.Log, logText);

		return true;
	}

	//-------------------------------------------------------------------
	protected Boolean	move(string[] parameters)
	{
		if (parameters == null)
			return false;

		// Usage: player id, source and destination regions, army life points, then optional navy
		// life points and rounds.
		string helpMessage		= DebugCommandDefs.helpMessage + parameters[0] + " <playerID> <regionNameRawFrom> <regionNameRawTo> <armyUnitLifePoints> (<navyUnitLifePoints>) (<rounds>) - For \"South Africa\" type \"South_Africa\"";

		// Fewer than five words prints usage, so the army count is required.
		if ( parameters.Length == 1 || (parameters.Length == 2 && parameters[1].Equals("?")) || parameters.Length < 5 )
		{
			log(helpMessage, LogType.Warning);
			return false;
		}

		PlayerId playerId;
		try{
			// PlayerId.parse throws on bad text, and the exception becomes a format error.
			playerId			= PlayerId.parse( parameters[1] );
		}
		catch{
			log(DebugCommandDefs.wrongFormatError, LogType.Error);
			return false;
		}

		// A well-formed id that matches no player is rejected.
		Player player			= playerId.toPlayer();
		if (player == null)
		{
			log("Player ID is not valid", LogType.Error);
			return false;
		}


		Region regionFrom		= null;
		Region regionTo			= null;
		// Both region names are checked, and the source is reported first when both are wrong.
		if (MonoSingleton<GameController>.Instance.regions != null)
		{
			regionFrom			= MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[2], true);
			regionTo			= MonoSingleton<GameController>.Instance.regions.regionWithName(parameters[3], true);
			if (regionFrom == null)
			{
				log("RegionFrom name is not valid", LogType.Warning);
				return false;
			}

			if (regionTo == null)
			{
				log("RegionTo name is not valid", LogType.Warning);
				return false;
			}
		}

		uint armyLp				= 0;
		try{
			// Army points parse as uint, so negative values are rejected.
			armyLp				= uint.Parse(parameters[4]);
		}
		catch{
			log(DebugCommandDefs.wrongFormatError, LogType.Error);
			return false;
		}

		uint navyLp				= 0;
		// Navy points default to 0 when not given.
		if (parameters.Length > 5)
		{
			try{
				navyLp			= uint.Parse(parameters[5]);
			}
			catch{
				log(DebugCommandDefs.wrongFormatError, LogType.Error);
				return false;
			}
		}

		// Rounds default to the maxMouvementPerRounds preference when not given.
		int rounds				= PreferencesManager.maxMouvementPerRounds;
		if (parameters.Length > 6)
		{
			try{
				rounds			= int.Parse(parameters[6]);
			}
			catch{
				log(DebugCommandDefs.wrongFormatError, LogType.Error);
				return false;
			}
		}

		// The file "debugMove" in the game logs directory is created fresh on each run before the
		// order executes. Its content is read back afterwards.
		String filepath			= SystemUtil.combinePath(PreferencesManager.gameLogsDir, "debugMove");
		// The order uses the regions' ids, not the typed names.
		MoveOrder order			= new MoveOrder(playerId, regionFrom.id, regionTo.id, armyLp, navyLp);
		System.IO.StreamWriter stream	= null;
		try
		{
			stream				= System.IO.File.CreateText(filepath);
		}
		catch {
			stream				= null;
		}

		// Executes the order up to rounds times. Setting i to rounds ends the loop as soon as the
		// result is done. Example: with rounds 3 and done after the second call, execute runs
		// twice.
		for (int i=0; i<rounds; i++)
		{
			order.execute(playerId);
			if (order.result.done)
				i				= rounds;
		}

		stream.Close();

		System.IO.StreamReader reader	= null;
		try
		{
			reader				= System.IO.File.OpenText(filepath);
		}
		catch {
			reader				= null;
		}

		// Reads the whole file back as the command output.
		string content			= reader.ReadToEnd();
		// Output of 25000 characters or more is replaced by a link to the file, built by combining
		// pathToGameData with the file path.
		if (content.Length >= 25000)
			content				= "Text is too long to be displayed.\nYou can check the log in [url=file://" + SystemUtil.combinePath(PreferencesManager.pathToGameData, filepath) + "][u]this file[/u][/url]";

		// The header echoes the typed region names and the parsed counts.
		log("Move from " + parameters[2] + " to " + parameters[3] + " Army : " + armyLp + " - Navy : " + navyLp + " - Rounds : " + rounds, LogType.Log, content);
		reader.Close();
		return true;
	}

	//-------------------------------------------------------------------
	protected Boolean	listPlayerRegions(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPlayers.listPlayerRegions(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	adjacentMinorRegions(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.adjacentMinorRegions(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	adjacentRegions(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.adjacentRegions(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	adjacentHighestNavyRegion(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.adjacentHighestNavyRegion(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	paths(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.paths(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	roundsCombatMax(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.roundsCombatMax(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	economicHelpMinorBuildCountLifePointPerStep(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.economicHelpMinorBuildCountLifePointPerStep(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	economicHelpLoanStep(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.economicHelpLoanStep(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	economicHelpMajorLoanEndWar(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.economicHelpMajorLoanEndWar(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	subversionArmyLifePointsRemovedPerStep(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.subversionArmyLifePointsRemovedPerStep(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	subversionAmountStep(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.subversionAmountStep(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	fortifiedAnchorsEnable(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.fortifiedAnchorsEnable(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	fortifyAmount(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.fortifyAmount(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	showFPS(string[] parameters)
	{
		if (parameters == null)
			return false;

		// The argument is an optional number; without it the current setting is printed.
		string helpMessage		= DebugCommandDefs.helpMessage + parameters[0] + " (<0|1>) ";

		if ( parameters.Length == 2 && parameters[1].Equals("?")) {
			log(helpMessage, LogType.Warning);
			return false;
		}

		// Starts from the current preference as 1 or 0, so a bare "showFps" keeps it and reports
		// it.
		Int32 showFPS			= (PreferencesManager.showFPS == true ? 1 : 0);
		if (parameters.Length > 1)
		{
			try{
				// Any integer is accepted.
				showFPS			= int.Parse(parameters[1]);
			}
			catch {
				log(DebugCommandDefs.wrongFormatError, LogType.Error);
				return false;
			}
		}

		// Values above 0 turn it on; 0 or negative turn it off. For example "showFps 5" gives ON
		// and "showFps -1" gives OFF.
		PreferencesManager.showFPS	= (showFPS > 0 ? true : false);

		log("Showing frame per second is " + (PreferencesManager.showFPS ? "ON" : "OFF"), LogType.Log);
		return true;
	}

	//-------------------------------------------------------------------
	protected Boolean	listPlayerSpies(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPlayers.listPlayerSpies(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	predilectionTheaters(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandNations.predilectionTheaters(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	saveGame(string[] parameters)
	{
		if (parameters == null)
			return false;

		// Saving requires a scenario controller; the message then shows its base directory as the
		// save location.
		if (MonoSingleton<GameController>.Instance.scenario == null) {
			log("Scenario data not available.", LogType.Error);
			return false;
		}

		MonoSingleton<GameController>.Instance.save();
		log("Game saved in " + MonoSingleton<GameController>.Instance.scenario.scenarioBaseDirPath, LogType.Log);

		return true;
	}

	//-------------------------------------------------------------------
	protected Boolean	aiProvisionCenterGarrisonMultiplier(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.aiProvisionCenterGarrisonMultiplier(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	aiPresenceCountSameTheater(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.aiPresenceCountSameTheater(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	aiPresenceCountPredilectionTheater(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.aiPresenceCountPredilectionTheater(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	aiPresenceCountAboveAvgGarrison(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.aiPresenceCountAboveAvgGarrison(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	aiGarrisonSpyThreshold(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.aiGarrisonSpyThreshold(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	aiDefBasedAttackMultiplier(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.aiDefBasedAttackMultiplier(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	aiFortifiedDefBasedAttackMultiplier(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.aiFortifiedDefBasedAttackMultiplier(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands infosFlashREvent

	//-------------------------------------------------------------------
	protected Boolean	listEvents(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandInfosFlashREvent.listEvents(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	eventsForPlayer(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandInfosFlashREvent.eventsForPlayer(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands DebugCommandPreferences

	//-------------------------------------------------------------------
	protected Boolean	maxMouvementPerRounds(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.maxMouvementPerRounds(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	pvAmountWinBattle(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.pvAmountWinBattle(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	pvAmountLoseBattle(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.pvAmountLoseBattle(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	defenseModifierPlain(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.defenseModifierPlain(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	defenseModifierForest(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.defenseModifierForest(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	defenseModifierMountain(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.defenseModifierMountain(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	defenseModifierDesert(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.defenseModifierDesert(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	defenseModifierJungle(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.defenseModifierJungle(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	fortifiedShotsMultiplier(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.fortifiedShotsMultiplier(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	supplyCenterShotsMultiplier(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.supplyCenterShotsMultiplier(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	enableAI(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.enableAI(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	armyMaxGenerated(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.armyMaxGenerated(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands DebugCommandPreferences

	//-------------------------------------------------------------------
	protected Boolean	navyMaxGenerated(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandPreferences.navyMaxGenerated(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands DebugCommandOrders

	//-------------------------------------------------------------------
	protected Boolean	listMoveOrders(string[] parameters)
	{
		if (parameters == null)
			return false;

		// Usage takes a single player id.
		string helpMessage		= DebugCommandDefs.helpMessage + parameters[0] + " <playerId>";

		if ( parameters.Length < 2 || ( parameters.Length == 2 && parameters[1].Equals("?") ))
		{
			log(helpMessage, LogType.Warning);
			return false;
		}

		PlayerId playerId;
		try{
			// PlayerId.parse throws on bad text, and the exception becomes a format error.
			playerId			= PlayerId.parse( parameters[1] );
		}
		catch{
			log(DebugCommandDefs.wrongFormatError, LogType.Error);
			return false;
		}

		Player player			= playerId.toPlayer();
		if (player == null)
		{
			log("Player ID is not valid", LogType.Error);
			return false;
		}


		// Attack and move orders are fetched separately and printed in two blocks.
		Order[] attackOrders	= MonoSingleton<GameController>.Instance.orders.ordersForTypeAndPlayer(OrderType.Attack, playerId);
		Order[] moveOrders		= MonoSingleton<GameController>.Instance.orders.ordersForTypeAndPlayer(OrderType.Move, playerId);

		StringBuilder builder	= new StringBuilder();

		MoveOrder order			= null;
		int i					= attackOrders == null ? 0 : attackOrders.Length;
		for (int j=0; j<i; j++)
		{
			// Orders that are not MoveOrder instances are skipped silently.
			order				= attackOrders[j] as MoveOrder;

			if (order == null)
				continue;

			// Attack lines also show the done, enabled and canceled flags; move lines only show
			// regions and points.
			builder.AppendFormat(" ATTACK - From region {0} to {1}, Army : {2}, Navy {3}, Done : {4}, Enabled : {5}, Canceled : {6}\n"
				,order.regionOriginId.toRegion().name
				,order.regionDestinationId.toRegion().name
				,order.movedArmyUnitLifePoints
				,order.movedNavyUnitLifePoints
				,order.done.ToString()
				,order.enabled.ToString()
				,order.canceled.ToString() );
		}

		// A blank line separates the attack block from the move block.
		builder.Append("\n");
		i						= moveOrders == null ? 0 : moveOrders.Length;
		for (int j=0; j<i; j++)
		{
			order				= moveOrders[j] as MoveOrder;

			if (order == null)
				continue;

			builder.AppendFormat(" MOVE - From region {0} to {1}, Army : {2}, Navy {3}\n"
				,order.regionOriginId.toRegion().name
				,order.regionDestinationId.toRegion().name
				,order.movedArmyUnitLifePoints
				,order.movedNavyUnitLifePoints);
		}

		log("Move orders for player ID " + playerId, LogType.Log, builder.ToString());
		return true;
	}
	#endregion


	#region Internal Commands DebugCommandRegions

	//-------------------------------------------------------------------
	protected Boolean	theaterNations(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.theaterNations(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}

	//-------------------------------------------------------------------
	protected Boolean	worldNations(string[] parameters)
	{
		DebugCommandDefs.CommandResult	result	= DebugCommandRegions.worldNations(parameters);
		log(result.message, result.logType, result.result);
		return result.isOk;
	}
	#endregion


	#region Internal Commands DebugCommandStats

	//-------------------------------------------------------------------
	protected Boolean	endGame(string[] parameters)
	{
		// Ignores its parameters and always returns true.
		MonoSingleton<GameController>.Instance.endGame();

		return true;
	}
	#endregion


	#region Weakening procedures

	//-------------------------------------------------------------------
	protected Boolean	weakenAIUnits(string[] parameters)
	{
		// The first pass weakens regions of Disabled players. The second weakens Computer players
		// and, through includeMinors, regions with no player at all.
		weakenUnitsByPlayerType(PlayerType.Disabled);
		weakenUnitsByPlayerType(PlayerType.Computer, true);
		log("AI Units & minors gone weak (minimum Army and Navy on each region)", LogType.Log);

		return true;
	}

	//-------------------------------------------------------------------
	protected Boolean	weakenPlayerUnits(string[] parameters)
	{
		// Only regions owned by Human players are weakened; regions without a player are left
		// alone.
		weakenUnitsByPlayerType(PlayerType.Human);
		log("Players Units gone weak (minimum Army and Navy on each region)", LogType.Log);

		return true;
	}


	//-------------------------------------------------------------------
	protected Boolean	weakenUnitsByPlayerType(PlayerType playerType, Boolean includeMinors = false)
	{
		// Returns false when the region table is not loaded.
		if (MonoSingleton<GameController>.Instance.regions == null)
			return false;

		Region currentRegion;
		for (int j = 0, l = MonoSingleton<GameController>.Instance.regions.count; j < l; j++)
		{
			currentRegion = MonoSingleton<GameController>.Instance.regions.regionAtIndex(j);
			// Only playable Ground regions are changed. The cast to GroundRegion below relies on
			// this filter.
			if (currentRegion == null || !currentRegion.playable || currentRegion.type != RegionType.Ground)
				continue;

			// The owning player is found through the region's nation; null means no player
			// controls that nation.
			Player player = MonoSingleton<GameController>.Instance.players.playerForNation(currentRegion.nationId);
			// Regions without a player are only handled when includeMinors is set.
			if (player == null && !includeMinors)
				continue;

			// A region with a player is kept only when that player's type matches the one
			// requested.
			if (player != null && player.playerType != playerType)
				continue;

			UnitId armyId = currentRegion.unitIdForType(UnitType.Army);
			// TallenorId.noID marks "no unit of this type here"; such a slot is left empty rather than
			// created.
			if (armyId != null && armyId != (UnitId) TallenorId.noID)
			{
				// The army is set to the region's minimum allowed for its type, so every weakened
				// region keeps that floor. For example, a minimum of 1 leaves one life point.
				armyId.toUnit().setLifePoints((currentRegion as GroundRegion).minUnitAllowed[UnitType.Army]);
			}
			UnitId navyId = currentRegion.unitIdForType(UnitType.Navy);
			if (navyId != null && navyId != (UnitId) TallenorId.noID)
			{
				// The navy is handled the same way with its own minimum.
				navyId.toUnit().setLifePoints((currentRegion as GroundRegion).minUnitAllowed[UnitType.Navy]);
			}

			// Each changed region's display is refreshed before the next region is processed.
			DebugCommandRegions.updateRegionView(currentRegion);
		}
		return true;
	}
	#endregion

}
