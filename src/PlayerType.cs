/// <summary>
/// Control kinds; Disabled is zero, so a default-initialized value is disabled.
/// </summary>
public enum PlayerType
{
	Disabled,
	Human,
	Computer
}
