/// <summary>
/// The "threshold" block of an AI profile for one era and conflict state: the smallest count of
/// each kind of order that the yearly budget buys (life points for army and navy, orders for the
/// others). A budget line that cannot pay for its threshold buys nothing. default() is all zero.
/// </summary>
public struct AIThresholdProperties
{
	public uint army;
	public uint navy;
	public uint fortification;
	public uint ecoHelp;
	public uint spy;
	public uint subversion;

	public AIThresholdProperties(uint army, uint navy, uint fortification, uint ecoHelp, uint spy, uint subversion)
	{
		this.army = army;
		this.navy = navy;
		this.fortification = fortification;
		this.ecoHelp = ecoHelp;
		this.spy = spy;
		this.subversion = subversion;
	}
}
