using System;

/// <summary>
/// Thrown when an order is refused because the nation's treasury cannot pay its cost.
/// </summary>
public class NotEnoughTreasuryException : Exception
{
	public NotEnoughTreasuryException(string message)
		: base(message)
	{
	}
}
