/// <summary>
/// The number of a nation.
/// </summary>
public class NationId : TallenorId
{
	public NationId(uint? value) : base(value)
	{
	}

	public static implicit operator NationId(uint? value)
	{
		return new NationId(value);
	}

	public static bool operator ==(NationId a, NationId b)
	{
		return object.Equals(a, b);
	}

	public static bool operator !=(NationId a, NationId b)
	{
		return !object.Equals(a, b);
	}

	public static NationId parse(string str)
	{
		return new NationId(parseValue(str));
	}

	/// <summary>
	/// The nation of the running game with this id, or null.
	/// </summary>
	public Nation toNation()
	{
		NationList nations = GameController.Instance.nations;
		return nations == null ? null : nations.nationWithId(this);
	}
}
