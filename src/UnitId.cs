/// <summary>
/// The number of a unit.
/// </summary>
public class UnitId : TallenorId
{
	public UnitId(uint? value) : base(value)
	{
	}

	public static implicit operator UnitId(uint? value)
	{
		return new UnitId(value);
	}

	public static bool operator ==(UnitId a, UnitId b)
	{
		return object.Equals(a, b);
	}

	public static bool operator !=(UnitId a, UnitId b)
	{
		return !object.Equals(a, b);
	}

	public static UnitId parse(string str)
	{
		return new UnitId(parseValue(str));
	}

	/// <summary>
	/// The unit of the running game with this id, or null.
	/// </summary>
	public Unit toUnit()
	{
		UnitList units = GameController.Instance.units;
		return units == null ? null : units.unitWithId(this);
	}
}
