/// <summary>
/// Nation flag choices; Undefined is zero, the default for unset fields.
/// </summary>
public enum NationFlagType
{
	Undefined,
	Flag_En,
	Flag_De,
	Flag_Fr,
	Flag_Us,
	Flag_Jp,
	Flag_Ru,
	Flag_Ra,
	Flag_M1
}
