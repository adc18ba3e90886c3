/*
 * Holds the player's preferences and persists them through ParserUtil as a nested string-keyed
 * dictionary. The preferences are the volumes, language, help-alert flags, last scenario and save,
 * animation toggles, launch counters and per-player types. load reads the user config file first
 * and falls back to the "defaultProfile" section of the default config file only when that read
 * fails. save writes the toDictionary result, wrapped under "userProfile", to the user file.
 * Setting soundVolume, musicVolume or language forwards the value at once to the SoundManager or
 * LocalizeManager singleton, so construction and loading already reconfigure them. Difficulty
 * level, main theme and the debug console flag live in static PreferencesManager fields, which
 * this class reads and writes.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip;


/// <summary>
/// Classe représentant les préférences utilisateurs.
/// </summary>
public class UserProfile
{
	protected int pSoundVolume;
	protected int pMusicVolume;
	protected SystemLanguage pLanguage;
	/// <summary>
	/// This stays null until a type is first stored; typeForPlayer then reports Computer for every
	/// player.
	/// </summary>
	protected Dictionary<PlayerId, PlayerType> pPlayersType; // Enregistre la dernière composition des joueurs
	/// <summary>
	/// The launch counters are only copied to and from the files here; nothing in this class
	/// increments them.
	/// </summary>
	public    uint newGameLaunchedCount;
	public    uint newMultiplayerGameLaunchedCount;

	public UserProfile()
	{
		// Defaut Profile :
		lastSave = string.Empty;
		lastScenario = string.Empty;
		lastWinningScore = PreferencesManager.defaultWinningScore;
		// These assignments go through the property setters, so building a profile already calls
		// SoundManager with the default volumes.
		soundVolume = PreferencesManager.soundVolume;
		musicVolume = PreferencesManager.musicVolume;
		showTutorial = true;
		autoSave = true;
		multiplayerPlayingTurnDuration = PreferencesManager.playingTurnDuration;
		enableAnimations = true;
		enableAIAnimations = true;
		showMoveWithoutArmyAlertHints = true;
		// The reset turns on the ten help alerts; showMoveWithoutArmyAlertHints is not among them,
		// which is why it is set on its own just above.
		resetHelpAlerts();
		
		newGameLaunchedCount = 0;
		newMultiplayerGameLaunchedCount = 0;
	}

	public string lastScenario { get; set; }
	
	public string lastSave { get; set; }
	
	public bool autoSave { get; set; }
	
	public bool showTutorial { get; set; }
	
	public int lastWinningScore { get; set; }

	public int multiplayerPlayingTurnDuration { get; set; }

	public bool showMoveWithoutArmyAlertHints { get; set; }
	
	public bool showMoveForcesHelpAlert { get; set; }
	
	public bool showBuildForcesHelpAlert { get; set; }
	
	public bool showCancelMoveForcesHelpAlert { get; set; }
	
	public bool showEconomicHelpHelpAlert { get; set; }
	
	public bool showFortifyHelpAlert { get; set; }
	
	public bool showRegionInfosHelpAlert { get; set; }
	
	public bool showSpyHelpAlert { get; set; }
	
	public bool showSubversionHelpAlert { get; set; }
	
	public bool showWarReportHelpAlert { get; set; }
	
	public bool showWarTableHelpAlert { get; set; }

	/// Niveau de volume utilisateur des sons
	public int soundVolume
	{
		get { return pSoundVolume; }
		set {
			// Negative values clamp to 0, but values above the maximum wrap through the modulo
			// instead of clamping: with a maximum of 10, 11 becomes 0 and 15 becomes 4.
			if (value < 0)
				pSoundVolume = 0;
			else
				pSoundVolume = value % (PreferencesManager.maxSoundVolume+1);
			// The singleton receives a fraction of the maximum, e.g. 5 out of 10 is sent as 0.5.
			MonoSingleton<SoundManager>.Instance.changeSoundVolume((float)pSoundVolume / PreferencesManager.maxSoundVolume);

		}
	}

	/// Niveaux de volume utilisateur des musiques
	public int musicVolume
	{
		get { return pMusicVolume; }
		set {
			// Music follows the same clamp-and-wrap rule as sound and shares the sound maximum as
			// its ceiling.
			if (value < 0)
				pMusicVolume = 0;
			else
				pMusicVolume = value % (PreferencesManager.maxSoundVolume+1);
			MonoSingleton<SoundManager>.Instance.changeMusicVolume((float)pMusicVolume / PreferencesManager.maxSoundVolume);
		}
	}

	/// Langage
	public SystemLanguage language
	{
		get { return pLanguage; }
		// Every assignment calls setLocale, even when the language is unchanged, and
		// onChangeLocalization below also comes through here.
		set { pLanguage = value;
			MonoSingleton<LocalizeManager>.Instance.setLocale(pLanguage); }
		}

	/// Animations d'actions possible
	public bool enableAnimations { get; set; }

	/// Animations phase IA possible
	public bool enableAIAnimations { get; set; }

	/// Prépare un dictionnaire pour être sauvegarder dans un fichier utilisateur
	public Dictionary<string, object> toDictionary()
	{
		// The keys written here must match the ones read by loadUserData; a renamed key is
		// silently replaced by the current value on the next load.
		Dictionary<string, object> userProfile = new Dictionary<string, object>();
		userProfile["soundVolume"] = soundVolume;
		userProfile["musicVolume"] = musicVolume;
		userProfile["language"] = language;
		userProfile["tutorial"] = showTutorial;
		userProfile["showMoveWithoutArmyAlertHints"] = showMoveWithoutArmyAlertHints;
		userProfile["showMoveForcesHelpAlert"] = showMoveForcesHelpAlert;
		userProfile["showBuildForcesHelpAlert"] = showBuildForcesHelpAlert;
		userProfile["showCancelMoveForcesHelpAlert"] = showCancelMoveForcesHelpAlert;
		userProfile["showEconomicHelpHelpAlert"] = showEconomicHelpHelpAlert;
		userProfile["showFortifyHelpAlert"] = showFortifyHelpAlert;
		userProfile["showRegionInfosHelpAlert"] = showRegionInfosHelpAlert;
		userProfile["showSpyHelpAlert"] = showSpyHelpAlert;
		userProfile["showSubversionHelpAlert"] = showSubversionHelpAlert;
		userProfile["showWarReportHelpAlert"] = showWarReportHelpAlert;
		userProfile["showWarTableHelpAlert"] = showWarTableHelpAlert;
		userProfile["autoSave"] = autoSave;
		userProfile["lastScenario"] = lastScenario;
		userProfile["lastSave"] = lastSave;
		// The key is spelled lastWiningScore, and loadUserData reads the same spelling, so both
		// sides must change together.
		userProfile["lastWiningScore"] = lastWinningScore;
		userProfile["multiplayerPlayingTurnDuration"] = multiplayerPlayingTurnDuration;
		userProfile["MainTheme"] = PreferencesManager.musicMainThemeSoundFile;
		// The difficulty is stored as an int, and loadUserData converts it back with int2EnumType.
		userProfile["difficultyLevel"] = LocalTypes.enumType2Int<DifficultyLevel>(PreferencesManager.gameDifficultyLevel);
		userProfile["animations"] = enableAnimations;
		userProfile["aiAnimations"] = enableAIAnimations;
		userProfile["newGameLaunchedCount"] = newGameLaunchedCount;
		userProfile["newMultiplayerGameLaunchedCount"] = newMultiplayerGameLaunchedCount;
		// The flag is written only when true, so a false value leaves no key, and a later load
		// keeps whatever PreferencesManager already holds.
		if (PreferencesManager.debugConsoleAllowed == true) 
			userProfile["debugConsoleAllowed"] = PreferencesManager.debugConsoleAllowed;
		// Player ids and types are written as strings; the loaders read them back with
		// PlayerId.parse and str2PlayerType. No key is written until some player type has been
		// set.
		if (pPlayersType != null) {
			Dictionary<string, object> parser = new Dictionary<string, object> (pPlayersType.Count);
			foreach (KeyValuePair<PlayerId, PlayerType> aPair in pPlayersType) {
				parser [aPair.Key.ToString ()] = aPair.Value.ToString ();
			}
			userProfile ["playersType"] = parser;
			parser = null;
		}

		// The outer wrapper under "userProfile" is the key loadUserData checks before reading
		// anything.
		Dictionary<string, object> parserSave = new Dictionary<string, object>();
		parserSave["userProfile"] = userProfile;

		return parserSave;
	}

	/// Charge le fichier des préférences utilisateur par defaut
	protected bool loadDefaultData()
	{
		/// Reading configuration from default file
		Dictionary<string, object> parser = null;
		// Any exception while loading returns false without a log, whereas a null result logs a
		// warning first.
		try {
			parser =  ParserUtil.load(PreferencesManager.gameDefaultConfigFile); 
		}catch {
			return false;
		}
		if(parser == null)
		{
			Debugger.LogWarning("[UserProfile] Fichier de preference par défaut non trouvé : " + PreferencesManager.gameDefaultConfigFile);
			return false;
		}

		if(parser.ContainsKey("defaultProfile"))
		{
			// From here on, each getter passes the current value as its fallback, so keys missing
			// from the file keep the constructor defaults.
			parser = parser["defaultProfile"] as Dictionary<string, object>;
		}
		else
		{
			Debugger.LogWarning("[UserProfile] Fichier de preference par défaut non trouvé.");
			return false;
		}

		/// Informations de configuration
		// Valeurs par defaut
		soundVolume = ParserUtil.getInt32FromDict(parser, "soundVolume", soundVolume);
		musicVolume = ParserUtil.getInt32FromDict(parser, "musicVolume", musicVolume);
		// The language falls back to the locale the LocalizeManager already uses, so a missing key
		// re-applies the current locale.
		language = LocalizeManager.strToSystemLanguage(ParserUtil.getStringFromDict(parser, "language", MonoSingleton<LocalizeManager>.Instance.currentLocale.ToString()));
		showTutorial = ParserUtil.getBooleanFromDict(parser, "tutorial", showTutorial);
		autoSave = ParserUtil.getBooleanFromDict(parser, "autoSave", autoSave);
		
		// Showing alerts defaults options 
		showMoveWithoutArmyAlertHints = ParserUtil.getBooleanFromDict(parser, "showMoveWithoutArmyAlertHints", showMoveWithoutArmyAlertHints);
		showMoveForcesHelpAlert = ParserUtil.getBooleanFromDict(parser, "showMoveForcesHelpAlert", showMoveForcesHelpAlert);
		showBuildForcesHelpAlert = ParserUtil.getBooleanFromDict(parser, "showBuildForcesHelpAlert", showBuildForcesHelpAlert);
		showCancelMoveForcesHelpAlert = ParserUtil.getBooleanFromDict(parser, "showCancelMoveForcesHelpAlert", showCancelMoveForcesHelpAlert);
		showEconomicHelpHelpAlert = ParserUtil.getBooleanFromDict(parser, "showEconomicHelpHelpAlert", showEconomicHelpHelpAlert);
		showFortifyHelpAlert = ParserUtil.getBooleanFromDict(parser, "showFortifyHelpAlert", showFortifyHelpAlert);
		showRegionInfosHelpAlert = ParserUtil.getBooleanFromDict(parser, "showRegionInfosHelpAlert", showRegionInfosHelpAlert);
		showSpyHelpAlert = ParserUtil.getBooleanFromDict(parser, "showSpyHelpAlert", showSpyHelpAlert);
		showSubversionHelpAlert = ParserUtil.getBooleanFromDict(parser, "showSubversionHelpAlert", showSubversionHelpAlert);
		showWarReportHelpAlert = ParserUtil.getBooleanFromDict(parser, "showWarReportHelpAlert", showWarReportHelpAlert);
		showWarTableHelpAlert = ParserUtil.getBooleanFromDict(parser, "showWarTableHelpAlert", showWarTableHelpAlert);
		
		// The default file can also set static PreferencesManager values. It does not set
		// difficulty, turn duration, winning score, last scenario or last save.
		PreferencesManager.debugConsoleAllowed = ParserUtil.getBooleanFromDict(parser, "debugConsoleAllowed", PreferencesManager.debugConsoleAllowed);
		PreferencesManager.musicMainThemeSoundFile = ParserUtil.getStringFromDict(parser, "MainTheme", PreferencesManager.musicMainThemeSoundFile); // musique de jeu.
		enableAnimations = ParserUtil.getBooleanFromDict(parser, "animations", enableAnimations);
		enableAIAnimations = ParserUtil.getBooleanFromDict(parser, "aiAnimations", enableAIAnimations);
		newGameLaunchedCount = ParserUtil.getUInt32FromDict(parser, "newGameLaunchedCount", newGameLaunchedCount);
		newMultiplayerGameLaunchedCount = ParserUtil.getUInt32FromDict(parser, "newMultiplayerGameLaunchedCount", newMultiplayerGameLaunchedCount);

		// reading player type
		if(parser.ContainsKey("playersType"))
		{
			Dictionary<string, object> playersType = parser["playersType"] as Dictionary<string, object>;
			if(playersType != null)
			{
				foreach(KeyValuePair<string, object> apair in playersType)
				{
					// Entries are merged into any stored player types, so a player absent from the
					// file keeps its earlier type.
					setTypeForPlayer(PlayerId.parse(apair.Key), LocalTypes.str2PlayerType(apair.Value.ToString())); 
				}
			}
		}
		
		return true;
	}

	/// Charge le fichier des préférences utilisateur
	protected bool loadUserData()
	{
		/// Reading configuration from user file
		Dictionary<string, object> parser = null;
		try {
			parser = ParserUtil.load(PreferencesManager.gameUserConfigFile); 
		}catch {
			return false;
		}
		if(parser == null){
			Debugger.LogWarning("[UserProfile] Fichier de preference utilisateur non trouve : " + PreferencesManager.gameUserConfigFile);
			return false;
		}
		if(parser.ContainsKey("userProfile"))
		{
			parser = parser["userProfile"] as Dictionary<string, object>;
		}
		else
		{
			Debugger.LogWarning("[UserProfile] Fichier de preference utilisateur non valide.");
			return false;
		}

		/// Informations de configuration
		soundVolume = ParserUtil.getInt32FromDict(parser, "soundVolume", soundVolume);
		musicVolume = ParserUtil.getInt32FromDict(parser, "musicVolume", musicVolume);
		lastWinningScore = ParserUtil.getInt32FromDict(parser, "lastWiningScore", lastWinningScore);
		multiplayerPlayingTurnDuration = ParserUtil.getInt32FromDict(parser, "multiplayerPlayingTurnDuration", multiplayerPlayingTurnDuration);
		// The difficulty falls back to its current value, converted to an int and back, so a
		// missing key leaves it unchanged.
		PreferencesManager.gameDifficultyLevel = LocalTypes.int2EnumType<DifficultyLevel>(ParserUtil.getInt32FromDict(parser, "difficultyLevel", LocalTypes.enumType2Int<DifficultyLevel>(PreferencesManager.gameDifficultyLevel)));
		language = LocalizeManager.strToSystemLanguage(ParserUtil.getStringFromDict(parser, "language", MonoSingleton<LocalizeManager>.Instance.currentLocale.ToString()));
		lastScenario = ParserUtil.getStringFromDict(parser, "lastScenario", lastScenario);
		// Unlike lastScenario, a missing lastSave key resets the value to an empty string instead
		// of keeping the current one.
		lastSave = ParserUtil.getStringFromDict(parser, "lastSave", string.Empty);
		showTutorial = ParserUtil.getBooleanFromDict(parser, "tutorial", showTutorial);
		autoSave = ParserUtil.getBooleanFromDict(parser, "autoSave", autoSave);
		PreferencesManager.musicMainThemeSoundFile = ParserUtil.getStringFromDict(parser, "MainTheme", PreferencesManager.musicMainThemeSoundFile);
		PreferencesManager.debugConsoleAllowed = ParserUtil.getBooleanFromDict(parser, "debugConsoleAllowed", PreferencesManager.debugConsoleAllowed);
		enableAnimations = ParserUtil.getBooleanFromDict(parser, "animations", enableAnimations);
		enableAIAnimations = ParserUtil.getBooleanFromDict(parser, "aiAnimations", enableAIAnimations);
		newGameLaunchedCount = ParserUtil.getUInt32FromDict(parser, "newGameLaunchedCount", newGameLaunchedCount);
		newMultiplayerGameLaunchedCount = ParserUtil.getUInt32FromDict(parser, "newMultiplayerGameLaunchedCount", newMultiplayerGameLaunchedCount);

		// reading player type
		if(parser.ContainsKey("playersType"))
		{
			Dictionary<string, object> playersType = parser["playersType"] as Dictionary<string, object>;
			if(playersType != null)
			{
				foreach(KeyValuePair<string, object> apair in playersType)
				{
					setTypeForPlayer(PlayerId.parse(apair.Key), LocalTypes.str2PlayerType(apair.Value.ToString())); 
				}
			}
		}
		
		/// Showing help alerts options
		showMoveWithoutArmyAlertHints = ParserUtil.getBooleanFromDict(parser, "showMoveWithoutArmyAlertHints", showMoveWithoutArmyAlertHints);
		showMoveForcesHelpAlert = ParserUtil.getBooleanFromDict(parser, "showMoveForcesHelpAlert", showMoveForcesHelpAlert);
		showBuildForcesHelpAlert = ParserUtil.getBooleanFromDict(parser, "showBuildForcesHelpAlert", showBuildForcesHelpAlert);
		showCancelMoveForcesHelpAlert = ParserUtil.getBooleanFromDict(parser, "showCancelMoveForcesHelpAlert", showCancelMoveForcesHelpAlert);
		showEconomicHelpHelpAlert = ParserUtil.getBooleanFromDict(parser, "showEconomicHelpHelpAlert", showEconomicHelpHelpAlert);
		showFortifyHelpAlert = ParserUtil.getBooleanFromDict(parser, "showFortifyHelpAlert", showFortifyHelpAlert);
		showRegionInfosHelpAlert = ParserUtil.getBooleanFromDict(parser, "showRegionInfosHelpAlert", showRegionInfosHelpAlert);
		showSpyHelpAlert = ParserUtil.getBooleanFromDict(parser, "showSpyHelpAlert", showSpyHelpAlert);
		showSubversionHelpAlert = ParserUtil.getBooleanFromDict(parser, "showSubversionHelpAlert", showSubversionHelpAlert);
		showWarReportHelpAlert = ParserUtil.getBooleanFromDict(parser, "showWarReportHelpAlert", showWarReportHelpAlert);
		showWarTableHelpAlert = ParserUtil.getBooleanFromDict(parser, "showWarTableHelpAlert", showWarTableHelpAlert);

		return true;
	}

	/// Charge les préférences utilisateur
	public bool load()
	{
		bool ret = true;
		// The default file is read only when the user file cannot be loaded, and then the result
		// of the default load is returned. Both loaders return false before assigning anything, so
		// a failed user load leaves no partial values behind.
		if(! loadUserData())
		{
			// Sauvegarde des options par défault dans le save
			ret = loadDefaultData();
		}

		log("LOAD - ");

		return ret;
	}
	
	/// Sauvegarde les préférences utilisateur
	public bool save(bool force = true)
	{
		log("SAVE - ");
		// The whole profile is rebuilt from the current properties on each call, including the
		// PreferencesManager statics.
		return ParserUtil.save(toDictionary(), PreferencesManager.gameUserConfigFile, force);
	}

	/// Renvoie le type interne pour le joueur
	public PlayerType typeForPlayer(PlayerId playerId)
	{
		// A player with no stored type reports Computer.
		if(pPlayersType == null || ! pPlayersType.ContainsKey(playerId))
		{
			return PlayerType.Computer;
		}
		return pPlayersType[playerId];
	}
	
	/// Sauvegarde le type de joueurs
	public void setTypeForPlayer (PlayerId playerId, PlayerType type) { if (pPlayersType == null) pPlayersType = new Dictionary<PlayerId, PlayerType>(); pPlayersType [playerId] = type; }
	/// <summary>
	/// A null argument is ignored. With no stored types yet, the argument is copied into a new
	/// dictionary; otherwise the entries are merged, and players absent from the argument keep
	/// their types.
	/// </summary>
	public void setTypeForPlayers (Dictionary<PlayerId, PlayerType> playersType)
	{
		if(playersType == null)
		{
			return;
		}
		if(pPlayersType == null)
		{
			pPlayersType = new Dictionary<PlayerId, PlayerType>(playersType);
		}
		else
		{
			foreach(KeyValuePair<PlayerId, PlayerType> p in playersType)
			{
				pPlayersType[p.Key] = p.Value;
			}
		}
	}
	
	/// Reset alert infos display
	public void resetHelpAlerts()
	{
		// Setting every alert back to true makes each help alert show again on its next trigger.
		showMoveForcesHelpAlert = true;
		showBuildForcesHelpAlert = true;
		showCancelMoveForcesHelpAlert = true;
		showEconomicHelpHelpAlert = true;
		showFortifyHelpAlert = true;
		showRegionInfosHelpAlert = true;
		showSpyHelpAlert = true;
		showSubversionHelpAlert = true;
		showWarReportHelpAlert = true;
		showWarTableHelpAlert = true;
	}

	/// Permet un update de la langue en live
	public void onChangeLocalization(SystemLanguage locale) { language = locale ; }

	/// Affiche les informations de la classe dans la console de debug
	public virtual string log(string infos = "" )
	{
		StringBuilder sb = new StringBuilder();
		// The turn duration printed here is PreferencesManager.playingTurnDuration divided by 60,
		// not the profile's multiplayerPlayingTurnDuration property.
		sb.Append (infos + "[UserProfile] soundVolume : " + soundVolume + 								" musicVolume : " + musicVolume + 
				   " language : " + language + 															" tutorial : " + showTutorial + 
				   " autoSave : " + autoSave + 															" lastSaveName : " + lastSave +
		           " difficultyLevel : " + PreferencesManager.gameDifficultyLevel.ToString() + 				" multiplayerPlayingTurnDuration : " + PreferencesManager.playingTurnDuration/60 +
		           " animations : " + enableAnimations.ToString() + " aiAnimations : " + enableAIAnimations.ToString());
		return sb.ToString();
	}
}
