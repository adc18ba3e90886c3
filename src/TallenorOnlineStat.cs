/// <summary>
/// A statistic kept by the online service, known there by its apiName.
/// </summary>
public class TallenorOnlineStat
{
	public string apiName;

	public TallenorOnlineStat()
	{
		apiName = string.Empty;
	}
}
