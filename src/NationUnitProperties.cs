/// <summary>
/// A nation's factors for one unit type: attack and defence dice factors, starting morale, cost of
/// one life point and the life points it starts a scenario with.
/// </summary>
public struct NationUnitProperties
{
	public NationUnitProperties(int offensiveFactor, int defensiveFactor, int moral, double cost, uint initialCount)
	{
		this.offensiveFactor = offensiveFactor;
		this.defensiveFactor = defensiveFactor;
		this.moral = moral;
		this.cost = cost;
		this.initialCount = initialCount;
	}
	public int offensiveFactor{ get; private set; }
	public int defensiveFactor{ get; private set; }
	public int moral{ get; private set; }
	public double cost{ get; private set; }
	public uint initialCount{ get; private set; }
}
