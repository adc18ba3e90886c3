using System;

/// <summary>
/// Thrown when an order is refused because the region it names is not valid.
/// </summary>
public class UnvalidRegionException : Exception
{
	public UnvalidRegionException(string message)
		: base(message)
	{
	}
}
