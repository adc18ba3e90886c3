/// <summary>
/// A relation between two nations and the turn it began. The default value is an Undefined
/// relation from turn 0.
/// </summary>
public struct NationRelation
{
	public NationRelation(NationRelationType type, int turn)
	{
		this.type = type;
		this.turn = turn;
	}
	public NationRelationType type{ get; private set; }
	public int turn{ get; private set; }
}
