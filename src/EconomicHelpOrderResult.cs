/*
 * Result record for an economic-help order: it adds no fields, so clearing, serialization and
 * logging defer to OrderResult, and the constructor only tags it as EconomicHelp after clearing.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

public class EconomicHelpOrderResult : OrderResult
{
	public EconomicHelpOrderResult()
	{
		this.clear();
		this.orderType = OrderType.EconomicHelp;
	}
	public override void clear()
	{
		base.clear();
	}

	// Serialization
	public override Dictionary<string, System.Object> toDictionary()
	{
		Dictionary<string, System.Object> parser = base.toDictionary();
		return parser;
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
