using System;

/// <summary>
/// Thrown when an order is refused because the player giving it is not valid.
/// </summary>
public class UnvalidPlayerException : Exception
{
	public UnvalidPlayerException(string message)
		: base(message)
	{
	}
}
