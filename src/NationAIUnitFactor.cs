/// <summary>
/// Ranks cast to int give the weights 1, 2, 3, 5 and 8.
/// </summary>
public enum NationAIUnitFactor
{
	SOLDIER = 1,
	SERGEANT = 2,
	LIEUTNANT = 3,
	COLONEL = 5,
	GENERAL = 8
}
