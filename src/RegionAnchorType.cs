/// <summary>
/// Each non-zero value is a separate bit, so several anchors combine with bitwise OR.
/// </summary>
public enum RegionAnchorType
{
	Undefined = 0x0,
	SupplyCenter = 0x1,
	Fortification = 0x2,
	Port = 0x4,
	City = 0x8,
	SeaPort = 0x10,
	Burning = 0x20,
	NewlyAcquired = 0x40,
	Unit = 0x80,
	Spied = 0x100,
	Subverted = 0x400,
	EcoHelped = 0x800
}
