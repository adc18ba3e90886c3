/// <summary>
/// How one nation stands toward another, including Self; Undefined is zero.
/// </summary>
public enum NationRelationType
{
	Undefined,
	Neutral,
	Allied,
	Enemy,
	Self
}
