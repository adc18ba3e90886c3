/// <summary>
/// The "distKey" block of an AI profile for one era and conflict state: the share of the treasury
/// (0.25 is 25 %) the yearly budget gives to each kind of order. default() is all zero.
/// </summary>
public struct AIDistKeyPercentProperties
{
	public float army;
	public float navy;
	public float fortification;
	public float ecoHelp;
	public float spy;
	public float subversion;

	public AIDistKeyPercentProperties(float army, float navy, float fortification, float ecoHelp, float spy, float subversion)
	{
		this.army = army;
		this.navy = navy;
		this.fortification = fortification;
		this.ecoHelp = ecoHelp;
		this.spy = spy;
		this.subversion = subversion;
	}
}
