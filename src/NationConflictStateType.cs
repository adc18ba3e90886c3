/// <summary>
/// War or peace between nations; Undefined is the zero default.
/// </summary>
public enum NationConflictStateType
{
	Undefined,
	War,
	Peace
}
