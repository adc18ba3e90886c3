/// <summary>
/// Water is 1 and each other value is a higher single bit.
/// </summary>
public enum RegionLandType
{
	Undefined,
	Water,
	Mountain = 0x2,
	Plain = 0x4,
	Desert = 0x8,
	Jungle = 0x10,
	Forest = 0x20,
	Impassable = 0x40
}
