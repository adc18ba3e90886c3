/// <summary>
/// Button layouts: a lone OK, or OK with cancel.
/// </summary>
public enum MsBoxButtonsType
{
	OK,
	OK_CANCEL
}
