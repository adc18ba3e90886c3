/// <summary>
/// The number of a region.
/// </summary>
public class RegionId : TallenorId
{
	public RegionId(uint? value) : base(value)
	{
	}

	public static implicit operator RegionId(uint? value)
	{
		return new RegionId(value);
	}

	public static bool operator ==(RegionId a, RegionId b)
	{
		return object.Equals(a, b);
	}

	public static bool operator !=(RegionId a, RegionId b)
	{
		return !object.Equals(a, b);
	}

	public static RegionId parse(string str)
	{
		return new RegionId(parseValue(str));
	}

	/// <summary>
	/// The region of the running game with this id, or null.
	/// </summary>
	public Region toRegion()
	{
		RegionList regions = GameController.Instance.regions;
		return regions == null ? null : regions.regionWithId(this);
	}
}
