/// <summary>
/// AdjacentGround is 3, the OR of AttackConnection 1 and MoveConnection 2.
/// </summary>
public enum RegionConnectionType
{
	Undefined,
	AttackConnection,
	MoveConnection,
	AdjacentGround = 0x3,
	AdjacentSeaGround = 0x7,
	UnadjacentGroundSameContinent = 0x8,
	UnadjacentGroundOtherContinent = 0xA
}
