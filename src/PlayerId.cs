/// <summary>
/// The number of a player.
/// </summary>
public class PlayerId : TallenorId
{
	public PlayerId(uint? value) : base(value)
	{
	}

	public static implicit operator PlayerId(uint? value)
	{
		return new PlayerId(value);
	}

	public static bool operator ==(PlayerId a, PlayerId b)
	{
		return object.Equals(a, b);
	}

	public static bool operator !=(PlayerId a, PlayerId b)
	{
		return !object.Equals(a, b);
	}

	public static PlayerId parse(string str)
	{
		return new PlayerId(parseValue(str));
	}

	/// <summary>
	/// The player of the running game with this id, or null.
	/// </summary>
	public Player toPlayer()
	{
		PlayerList players = GameController.Instance.players;
		return players == null ? null : players.playerWithId(this);
	}
}
