using System;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// Result record for a spy order; it adds no fields to the base result.
/// </summary>
public class SpyOrderResult : OrderResult
{
	public SpyOrderResult()
	{
		// clear() runs first so the order type set next is not wiped.
		this.clear();
		this.orderType = OrderType.Spy;
	}

	public override void clear()
	{
		base.clear();
	}

	// Serialization
	public override Dictionary<string, System.Object> toDictionary()
	{
		return base.toDictionary();
	}
	public override void fromDictionary(Dictionary<string, System.Object> parser)
	{
		if (parser == null)
			return;
		base.fromDictionary(parser);
	}
	public override string log(string info = null)
	{
		var builder = new StringBuilder();
		builder.Append(base.log(info));
		builder.Append("\n" + info + " [" + ToString() + "]");
		return builder.ToString();
	}
}
