using System.Collections.Generic;

/// <summary>
/// Tells a human player that a nation has lost its last region. The title and the message are the
/// nation-eliminated alert strings, the message taking the nation's name.
/// </summary>
public class TallenorFlashInfoNationEliminated : TallenorFlashInfo
{
	protected NationId pNationEliminated;

	public TallenorFlashInfoNationEliminated(int turnExecution) : base(turnExecution)
	{
		type = FlashInfoType.NationEliminated;
		pNationEliminated = (NationId)TallenorId.noID;
	}

	/// <summary>
	/// Setting the nation also writes the title and the description.
	/// </summary>
	public NationId nationEliminated
	{
		get { return pNationEliminated; }
		set
		{
			pNationEliminated = value;
			title = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.Alert_NationEliminated_Title);
			description = string.Format(MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.Alert_NationEliminated_Msg),
				TallenorFlashInfoManager.nationName(pNationEliminated));
		}
	}

	public override Dictionary<string, object> toDictionary()
	{
		Dictionary<string, object> flashInfoDico = base.toDictionary();
		flashInfoDico["nationEliminated"] = pNationEliminated;
		return flashInfoDico;
	}

	public override void fromDictionary(Dictionary<string, object> parser)
	{
		base.fromDictionary(parser);
		nationEliminated = ParserUtil.getNationIdFromDict(parser, "nationEliminated", pNationEliminated);
	}
}
