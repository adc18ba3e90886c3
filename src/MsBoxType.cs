/// <summary>
/// Four message box kinds; INFO is zero, the default.
/// </summary>
public enum MsBoxType
{
	INFO,
	WARNING,
	ERROR,
	QUESTION
}
