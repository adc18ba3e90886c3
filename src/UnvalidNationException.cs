using System;

/// <summary>
/// Thrown when an order is refused because a nation it involves is not valid.
/// </summary>
public class UnvalidNationException : Exception
{
	public UnvalidNationException(string message)
		: base(message)
	{
	}
}
