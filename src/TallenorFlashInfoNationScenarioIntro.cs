using System.Collections.Generic;

/// <summary>
/// The first flash info of a human player in a new scenario: its nation's name, intro text and
/// intro image. It opens straight in the details window (autoExecute).
/// </summary>
public class TallenorFlashInfoNationScenarioIntro : TallenorFlashInfo
{
	protected NationId pNationId;

	public TallenorFlashInfoNationScenarioIntro(int turnExecution) : base(turnExecution)
	{
		type = FlashInfoType.NationScenarioIntro;
		autoExecute = true;
		pNationId = (NationId)TallenorId.noID;
	}

	public NationId nationId
	{
		get { return pNationId; }
	}

	/// <summary>
	/// Takes the title, description and background from the nation; an unknown nation leaves them
	/// unchanged.
	/// </summary>
	public void setNation(NationId nationId)
	{
		pNationId = nationId;
		Nation nation = (nationId != null && nationId.valid()) ? nationId.toNation() : null;
		if (nation == null)
		{
			return;
		}
		title = nation.nameM;
		description = nation.introDescription;
		background = nation.introMainImage;
	}

	/// <summary>
	/// The nation's intro image is a file name of its own, not a random-event image name.
	/// </summary>
	public override string backgroundFilename()
	{
		return background;
	}

	public override Dictionary<string, object> toDictionary()
	{
		Dictionary<string, object> flashInfoDico = base.toDictionary();
		flashInfoDico["nationId"] = pNationId;
		return flashInfoDico;
	}

	public override void fromDictionary(Dictionary<string, object> parser)
	{
		base.fromDictionary(parser);
		setNation(ParserUtil.getNationIdFromDict(parser, "nationId", pNationId));
	}
}
