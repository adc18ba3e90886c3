using System.Collections.Generic;

/// <summary>
/// Tells a human player that two nations have made peace. The title and the message are the
/// peace-treaty alert strings, the message taking the names of nationA and nationB.
/// </summary>
public class TallenorFlashInfoPeaceTreaty : TallenorFlashInfo
{
	protected NationId pNationA;
	protected NationId pNationB;

	public TallenorFlashInfoPeaceTreaty(int turnExecution) : base(turnExecution)
	{
		type = FlashInfoType.PeaceTreaty;
		pNationA = (NationId)TallenorId.noID;
		pNationB = (NationId)TallenorId.noID;
	}

	public NationId nationA
	{
		get { return pNationA; }
		set { pNationA = value; updateTexts(); }
	}

	public NationId nationB
	{
		get { return pNationB; }
		set { pNationB = value; updateTexts(); }
	}

	protected void updateTexts()
	{
		title = MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.Alert_PeaceTreatySigned_Title);
		description = string.Format(MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.Alert_PeaceTreatySigned_Msg),
			TallenorFlashInfoManager.nationName(pNationA), TallenorFlashInfoManager.nationName(pNationB));
	}

	public override Dictionary<string, object> toDictionary()
	{
		Dictionary<string, object> flashInfoDico = base.toDictionary();
		flashInfoDico["nationA"] = pNationA;
		flashInfoDico["nationB"] = pNationB;
		return flashInfoDico;
	}

	public override void fromDictionary(Dictionary<string, object> parser)
	{
		base.fromDictionary(parser);
		pNationA = ParserUtil.getNationIdFromDict(parser, "nationA", pNationA);
		nationB = ParserUtil.getNationIdFromDict(parser, "nationB", pNationB);
	}
}
