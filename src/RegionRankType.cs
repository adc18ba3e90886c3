/// <summary>
/// Five region ranks; Rank_0 is zero and the default.
/// </summary>
public enum RegionRankType
{
	Rank_0,
	Rank_A,
	Rank_B,
	Rank_C,
	Rank_D
}
