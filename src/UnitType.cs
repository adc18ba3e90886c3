/// <summary>
/// Army 1, Navy 2 and Vehicle 4 are separate bits that can combine.
/// </summary>
public enum UnitType
{
	None,
	Army,
	Navy,
	Vehicle = 0x4
}
