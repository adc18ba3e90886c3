using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the flash infos of each player: the random events drawn from the definitions file and the
/// infos the game adds (scenario intro, nation eliminated, peace treaty). They are saved and loaded
/// with the game.
/// </summary>
public class TallenorFlashInfoManager : MonoSingleton<TallenorFlashInfoManager>
{
	/// <summary>
	/// The random-event definitions in the game's config folder, and the players' flash infos in a
	/// saved game's folder.
	/// </summary>
	public const string flashInfosDataFileName = "flashInfos" + PreferencesManager.dataFileExt;

	/// <summary>
	/// Root key of the definitions file: a list of random events, each read by
	/// TallenorFlashInfo.fromDictionary plus background, prevIconBg and the season flags spring,
	/// summer, autumn and winter.
	/// </summary>
	public const string definitionsKey = "flashInfos";

	/// <summary>
	/// The random-event definitions as read from pDefinitionsPath; read again when the path changes.
	/// </summary>
	protected static List<Dictionary<string, object>> pDefinitions;
	protected static string pDefinitionsPath;

	protected Dictionary<PlayerId, List<TallenorFlashInfo>> pInfos = new Dictionary<PlayerId, List<TallenorFlashInfo>>();

	public static string definitionsFilePath
	{
		get { return SystemUtil.combinePath(PreferencesManager.pathToGameDefaultConfigDir, flashInfosDataFileName); }
	}

	/// <summary>
	/// Flash infos are the news the game writes itself (from NationEliminated on); the lower types
	/// are random events. Their images are kept in different directories.
	/// </summary>
	public static bool isFlashInfo(FlashInfoType type)
	{
		return type >= FlashInfoType.NationEliminated;
	}

	public static string nationName(NationId nationId)
	{
		Nation nation = (nationId != null && nationId.valid()) ? nationId.toNation() : null;
		return nation == null ? string.Empty : nation.nameM;
	}

	#region definitions
	protected static List<Dictionary<string, object>> definitions()
	{
		string path = definitionsFilePath;
		if (pDefinitions != null && path == pDefinitionsPath)
		{
			return pDefinitions;
		}
		pDefinitions = new List<Dictionary<string, object>>();
		pDefinitionsPath = path;
		Dictionary<string, object> dict = ParserUtil.load(path);
		if (dict == null)
		{
			Debugger.LogWarning("Can't load flash infos file : " + path);
		}
		List<object> list = (dict != null && dict.ContainsKey(definitionsKey)) ? dict[definitionsKey] as List<object> : null;
		if (list == null)
		{
			return pDefinitions;
		}
		for (int i = 0; i < list.Count; ++i)
		{
			Dictionary<string, object> def = list[i] as Dictionary<string, object>;
			if (def != null)
			{
				pDefinitions.Add(def);
			}
		}
		return pDefinitions;
	}

	protected static Dictionary<string, object> definitionForType(FlashInfoType type)
	{
		List<Dictionary<string, object>> defs = definitions();
		for (int i = 0; i < defs.Count; ++i)
		{
			if (typeOf(defs[i]) == type)
			{
				return defs[i];
			}
		}
		return null;
	}

	protected static FlashInfoType typeOf(Dictionary<string, object> dict)
	{
		return LocalTypes.str2EnumType<FlashInfoType>(ParserUtil.getStringFromDict(dict, "type", FlashInfoType.None.ToString()), FlashInfoType.None);
	}

	/// <summary>
	/// A random event made from its definition, beginning at turn and lasting its duration. Title and
	/// description are the localized FlashInfo_REvent_[type]_Title and _Description strings.
	/// </summary>
	protected static TallenorFlashInfo fromDefinition(Dictionary<string, object> def, int turn)
	{
		TallenorFlashInfo info = new TallenorFlashInfo(turn);
		if (def == null)
		{
			return info;
		}
		info.fromDictionary(def);
		info.background = ParserUtil.getStringFromDict(def, "background", info.background);
		info.prevIconBg = ParserUtil.getStringFromDict(def, "prevIconBg", info.prevIconBg);
		info.setSeasons(ParserUtil.getBooleanFromDict(def, "spring", true), ParserUtil.getBooleanFromDict(def, "summer", true),
			ParserUtil.getBooleanFromDict(def, "autumn", true), ParserUtil.getBooleanFromDict(def, "winter", true));
		info.setTurnBegin(turn);

		LocalizedStrCode code;
		string typeName = "FlashInfo_REvent_" + info.type.ToString();
		info.title = Enum.TryParse<LocalizedStrCode>(typeName + "_Title", out code) ? MonoSingleton<LocalizeManager>.Instance.strFor(code) : info.type.ToString();
		info.description = Enum.TryParse<LocalizedStrCode>(typeName + "_Description", out code) ? MonoSingleton<LocalizeManager>.Instance.strFor(code) : string.Empty;
		return info;
	}

	/// <summary>
	/// Every random event of the definitions file; null when there is none.
	/// </summary>
	public static TallenorFlashInfo[] listEvents()
	{
		List<Dictionary<string, object>> defs = definitions();
		if (defs.Count == 0)
		{
			return null;
		}
		TallenorFlashInfo[] events = new TallenorFlashInfo[defs.Count];
		for (int i = 0; i < defs.Count; ++i)
		{
			events[i] = fromDefinition(defs[i], 0);
		}
		return events;
	}
	#endregion

	#region flash infos of the players
	public void addFlashInfo(PlayerId playerId, TallenorFlashInfo info)
	{
		if (playerId == null || info == null)
		{
			return;
		}
		List<TallenorFlashInfo> infos;
		if (!pInfos.TryGetValue(playerId, out infos))
		{
			infos = new List<TallenorFlashInfo>();
			pInfos[playerId] = infos;
		}
		infos.Add(info);
	}

	public void clear(PlayerId playerId)
	{
		if (playerId != null)
		{
			pInfos.Remove(playerId);
		}
	}

	/// <summary>
	/// Forgets the infos of every player, as a new game starts.
	/// </summary>
	public void reset()
	{
		pInfos.Clear();
	}

	/// <summary>
	/// The player's infos in the order they came; null when there is none.
	/// </summary>
	public TallenorFlashInfo[] infosEventsForPlayer(PlayerId playerId)
	{
		List<TallenorFlashInfo> infos;
		if (playerId == null || !pInfos.TryGetValue(playerId, out infos) || infos.Count == 0)
		{
			return null;
		}
		return infos.ToArray();
	}

	/// <summary>
	/// The player's infos not shown yet, marked as shown when markShown is true; null when there is
	/// none.
	/// </summary>
	public TallenorFlashInfo[] infosEventsNotShownForPlayer(PlayerId playerId, bool markShown)
	{
		List<TallenorFlashInfo> infos;
		if (playerId == null || !pInfos.TryGetValue(playerId, out infos))
		{
			return null;
		}
		List<TallenorFlashInfo> notShown = new List<TallenorFlashInfo>();
		for (int i = 0; i < infos.Count; ++i)
		{
			if (!infos[i].shown)
			{
				notShown.Add(infos[i]);
				if (markShown)
				{
					infos[i].shown = true;
				}
			}
		}
		return notShown.Count == 0 ? null : notShown.ToArray();
	}

	/// <summary>
	/// A random event picked evenly among the definitions, beginning at the current turn and given
	/// to no player; null without definitions.
	/// </summary>
	public TallenorFlashInfo pickRandomFlashInfo()
	{
		List<Dictionary<string, object>> defs = definitions();
		if (defs.Count == 0)
		{
			return null;
		}
		ScenarioController scenario = MonoSingleton<GameController>.Instance.scenario;
		return fromDefinition(defs[UnityEngine.Random.Range(0, defs.Count)], scenario == null ? 0 : scenario.turnCount);
	}

	/// <summary>
	/// Runs at the start of the current player's turn. At most one random event is drawn for that
	/// player: each definition in season has its chanceOfOccuring (0 to 100) out of 100. Then the
	/// player's infos that have begun are executed, and those that have ended are closed.
	/// </summary>
	public void updateFlashInfos(ScenarioController sController)
	{
		if (sController == null || sController.players == null || sController.players.current == null)
		{
			return;
		}
		int turn = sController.turnCount;
		PlayerId playerId = sController.players.current.id;

		SeasonType season = sController.turn2Season(turn);
		List<Dictionary<string, object>> defs = definitions();
		float roll = UnityEngine.Random.Range(0f, 100f);
		float chance = 0f;
		for (int i = 0; i < defs.Count; ++i)
		{
			TallenorFlashInfo candidate = fromDefinition(defs[i], turn);
			if (candidate.seasonDependant && !candidate.hasSeason(season))
			{
				continue;
			}
			chance += candidate.chanceOfOccuring;
			if (roll < chance)
			{
				addFlashInfo(playerId, candidate);
				break;
			}
		}

		List<TallenorFlashInfo> infos;
		if (!pInfos.TryGetValue(playerId, out infos))
		{
			return;
		}
		for (int i = 0; i < infos.Count; ++i)
		{
			TallenorFlashInfo info = infos[i];
			if (!info.executed && info.turnBegin <= turn)
			{
				info.execute(sController);
			}
			if (info.executed && !info.done && !info.isPermanent && info.turnEnd <= turn)
			{
				info.endExecute(sController);
			}
		}
	}
	#endregion

	#region save / load
	/// <summary>
	/// One list of infos per player id; each info carries its type, which tells its class on load.
	/// </summary>
	public Dictionary<string, object> toDictionary()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		foreach (KeyValuePair<PlayerId, List<TallenorFlashInfo>> pair in pInfos)
		{
			List<object> infos = new List<object>();
			for (int i = 0; i < pair.Value.Count; ++i)
			{
				infos.Add(pair.Value[i].toDictionary());
			}
			dict[pair.Key.ToString()] = infos;
		}
		return dict;
	}

	public void fromDictionary(Dictionary<string, object> dict)
	{
		pInfos.Clear();
		if (dict == null)
		{
			return;
		}
		foreach (KeyValuePair<string, object> pair in dict)
		{
			List<object> infos = pair.Value as List<object>;
			if (infos == null)
			{
				continue;
			}
			PlayerId playerId = PlayerId.parse(pair.Key);
			for (int i = 0; i < infos.Count; ++i)
			{
				Dictionary<string, object> infoDict = infos[i] as Dictionary<string, object>;
				if (infoDict != null)
				{
					addFlashInfo(playerId, infoFromDictionary(infoDict));
				}
			}
		}
	}

	/// <summary>
	/// The info's class follows its type. A random event gets back from its definition what is not
	/// saved (title, description, background, seasons).
	/// </summary>
	protected static TallenorFlashInfo infoFromDictionary(Dictionary<string, object> dict)
	{
		TallenorFlashInfo info;
		FlashInfoType type = typeOf(dict);
		switch (type)
		{
			case FlashInfoType.NationScenarioIntro:
				info = new TallenorFlashInfoNationScenarioIntro(0);
				break;
			case FlashInfoType.NationEliminated:
				info = new TallenorFlashInfoNationEliminated(0);
				break;
			case FlashInfoType.PeaceTreaty:
				info = new TallenorFlashInfoPeaceTreaty(0);
				break;
			default:
				info = fromDefinition(definitionForType(type), 0);
				break;
		}
		info.fromDictionary(dict);
		return info;
	}

	public void save(string dirPath, bool force)
	{
		string filePath = SystemUtil.combinePath(dirPath, flashInfosDataFileName);
		try
		{
			ParserUtil.save(toDictionary(), filePath, force);
		}
		catch (FileExistsException)
		{
			Debugger.LogWarning("Error while saving " + filePath);
		}
	}

	/// <summary>
	/// Replaces every player's infos by those saved in dirPath; false (and no info) when the file
	/// can't be read.
	/// </summary>
	public bool load(string dirPath)
	{
		string filePath = SystemUtil.combinePath(dirPath, flashInfosDataFileName);
		Dictionary<string, object> dict = ParserUtil.load(filePath);
		if (dict == null)
		{
			Debugger.LogWarning("Can't load file : " + filePath);
		}
		fromDictionary(dict);
		return dict != null;
	}
	#endregion
}
