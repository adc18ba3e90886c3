/// <summary>
/// Four seasons in order, beginning with Spring at zero.
/// </summary>
public enum SeasonType
{
	Spring,
	Summer,
	Autumn,
	Winter
}
