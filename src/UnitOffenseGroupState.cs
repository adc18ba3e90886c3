/// <summary>
/// States of a unit offense group; Undefined is the zero default.
/// </summary>
public enum UnitOffenseGroupState
{
	Undefined,
	Waiting,
	Eliminated,
	Current,
	Demoralised,
	HasFought,
	Settler
}
