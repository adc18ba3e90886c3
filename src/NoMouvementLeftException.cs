using System;

/// <summary>
/// Thrown when an order is refused because the player has no movement left this turn.
/// </summary>
public class NoMouvementLeftException : Exception
{
	public NoMouvementLeftException(string message)
		: base(message)
	{
	}
}
