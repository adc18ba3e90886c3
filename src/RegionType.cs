/// <summary>
/// Whether a region is ground or sea; Undefined is the zero default.
/// </summary>
public enum RegionType
{
	Undefined,
	Ground,
	Sea
}
