/// <summary>
/// What TallenorIA.loadProfileProperties reads from an AI profile for one era and conflict state.
/// A struct, so default(AIProperties) (missing file or section) reads as zero thresholds, zero
/// keys, no garrison and a protection coefficient of 0.
/// </summary>
public struct AIProperties
{
	public AIDistKeyPercentProperties distKeyPercentProp;
	public AIThresholdProperties thresholdProp;
	/// <summary>
	/// Garrison target in army life points per region ("garrison" of the era section, 10 when
	/// absent).
	/// </summary>
	public uint garrisonLPPerRegions;
	/// <summary>
	/// In peace, the garrison is at most this times the other major nations' average army per
	/// region ("protectionCoeff", 1 when absent).
	/// </summary>
	public float protectionCoeff;

	public AIProperties(AIDistKeyPercentProperties distKeyPercentProp, AIThresholdProperties thresholdProp,
	                    uint garrisonLPPerRegions, float protectionCoeff)
	{
		this.distKeyPercentProp = distKeyPercentProp;
		this.thresholdProp = thresholdProp;
		this.garrisonLPPerRegions = garrisonLPPerRegions;
		this.protectionCoeff = protectionCoeff;
	}
}
