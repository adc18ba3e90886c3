/// <summary>
/// Kinds of orders, from building to attacking; zero, Undefined, means none.
/// </summary>
public enum OrderType
{
	Undefined,
	Build,
	Fortify,
	EconomicHelp,
	Spy,
	Subversion,
	Move,
	Attack
}
