using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The pending orders of each player, in the order they were given (a player's i-th move order
/// runs in round i), and the queue of orders the cancel window works on.
/// </summary>
public class OrderList
{
	protected Dictionary<PlayerId, List<Order>> pOrders;
	protected List<OrderId> pCancelQueue;

	public OrderList()
	{
		this.reset();
	}

	public void reset()
	{
		this.pOrders = new Dictionary<PlayerId, List<Order>>();
		this.pCancelQueue = new List<OrderId>();
	}

	public void addOrderForPlayer(Order order, PlayerId playerId)
	{
		if (order == null || !playerId.valid())
			return;
		if (!this.pOrders.ContainsKey(playerId))
			this.pOrders[playerId] = new List<Order>();
		this.pOrders[playerId].Add(order);
	}

	/// <summary>
	/// Null, not an empty array, when the player has no order.
	/// </summary>
	public Order[] ordersForPlayer(PlayerId playerId)
	{
		if (!this.pOrders.ContainsKey(playerId) || this.pOrders[playerId].Count == 0)
			return null;
		return this.pOrders[playerId].ToArray();
	}

	public Order[] ordersForTypeAndPlayer(OrderType type, PlayerId playerId)
	{
		if (!this.pOrders.ContainsKey(playerId))
			return null;
		return this.pOrders[playerId].FindAll(order => order.type == type).ToArray();
	}

	public Order orderWithId(OrderId orderId, PlayerId playerId)
	{
		if (!this.pOrders.ContainsKey(playerId))
			return null;
		return this.pOrders[playerId].Find(order => order.id == orderId);
	}

	/// <summary>
	/// The player who gave the order, or the no-ID value when no player holds it.
	/// </summary>
	public PlayerId playerForOrderId(OrderId orderId)
	{
		foreach (KeyValuePair<PlayerId, List<Order>> pair in this.pOrders)
		{
			if (pair.Value.Exists(order => order.id == orderId))
				return pair.Key;
		}
		return (PlayerId)TallenorId.noID;
	}

	#region Cancel queue
	public OrderId[] cancelQueue { get { return this.pCancelQueue.ToArray(); } }

	public void clearCancelQueue()
	{
		this.pCancelQueue.Clear();
	}

	public void addToCancelQueue(OrderId orderId)
	{
		if (this.pCancelQueue.Contains(orderId))
			return;
		this.pCancelQueue.Add(orderId);
	}
	#endregion

	// SERIALIZABLE
	/// <summary>
	/// The orders are kept under "orders", one list per player keyed by the player id's string form.
	/// </summary>
	public Dictionary<string, object> toDictionary()
	{
		Dictionary<string, object> players = new Dictionary<string, object>(this.pOrders.Count);
		foreach (KeyValuePair<PlayerId, List<Order>> pair in this.pOrders)
		{
			List<object> orders = new List<object>(pair.Value.Count);
			foreach (Order order in pair.Value)
				orders.Add(order.toDictionary());
			players[pair.Key.ToString()] = orders;
		}
		Dictionary<string, object> parser = new Dictionary<string, object>();
		parser["orders"] = players;
		return parser;
	}

	/// <summary>
	/// Each order is read first as a plain Order to learn its type, then copied into the subclass
	/// of that type, which reads its own fields. The list is cleared only once "orders" is found.
	/// </summary>
	public bool fromDictionary(Dictionary<string, object> parser)
	{
		if (parser == null || !parser.ContainsKey("orders"))
			return false;
		Dictionary<string, object> players = parser["orders"] as Dictionary<string, object>;
		if (players == null)
			return false;
		this.reset();
		foreach (KeyValuePair<string, object> pair in players)
		{
			PlayerId playerId = PlayerId.parse(pair.Key);
			List<object> orders = pair.Value as List<object>;
			if (orders == null)
				continue;
			foreach (object item in orders)
			{
				Dictionary<string, object> orderParser = item as Dictionary<string, object>;
				Order order = new Order();
				if (!order.fromDictionary(orderParser))
					continue;
				order = orderForType(order);
				order.fromDictionary(orderParser);
				this.addOrderForPlayer(order, playerId);
			}
		}
		return true;
	}

	protected static Order orderForType(Order order)
	{
		switch (order.type)
		{
			case OrderType.Build:
				return new BuildOrder(order);
			case OrderType.Fortify:
				return new FortifyOrder(order);
			case OrderType.EconomicHelp:
				return new EconomicHelpOrder(order);
			case OrderType.Spy:
				return new SpyOrder(order);
			case OrderType.Subversion:
				return new SubversionOrder(order);
			case OrderType.Move:
			case OrderType.Attack:
				return new MoveOrder(order);
			default:
				return order;
		}
	}

	public string log(string info = "")
	{
		StringBuilder builder = new StringBuilder(info);
		foreach (KeyValuePair<PlayerId, List<Order>> pair in this.pOrders)
		{
			builder.Append("\nOrders of player " + pair.Key + " (" + pair.Value.Count + ") :");
			foreach (Order order in pair.Value)
				builder.Append("\n" + order.log());
		}
		return builder.ToString();
	}
}
