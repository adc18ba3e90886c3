using System;
using System.Globalization;

/// <summary>
/// Base of the game's identifiers: the number of a region, player, nation, unit or order. An id
/// without a number (noID) is not valid. Ids are compared by kind and number, so they serve as
/// dictionary keys; ToString and parse give back the same id (noID is the empty string).
/// </summary>
public class TallenorId
{
	public static readonly uint? noID = null;

	public TallenorId(uint? value)
	{
		this.value = value;
	}

	public uint? value { get; private set; }

	public bool valid()
	{
		return value.HasValue;
	}

	/// <summary>
	/// Throws on noID, which has no number.
	/// </summary>
	public static explicit operator uint(TallenorId id)
	{
		return id.value.Value;
	}

	public override bool Equals(object obj)
	{
		TallenorId other = obj as TallenorId;
		return other != null && other.GetType() == GetType() && other.value == value;
	}

	public override int GetHashCode()
	{
		return value.GetHashCode();
	}

	public override string ToString()
	{
		return value.ToString();
	}

	/// <summary>
	/// The number written in str, or noID when str holds none.
	/// </summary>
	protected static uint? parseValue(string str)
	{
		uint result;
		if (uint.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out result))
			return result;
		return noID;
	}
}
