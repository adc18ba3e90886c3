/// <summary>
/// The number of an order.
/// </summary>
public class OrderId : TallenorId
{
	// The number that lastId hands out next.
	private static uint sNextValue = 0;

	/// <summary>
	/// Every id made, loaded ones included, moves the next number past its own, so lastId never
	/// gives out a number an order already has.
	/// </summary>
	public OrderId(uint? value) : base(value)
	{
		if (value.HasValue && value.Value >= sNextValue)
			sNextValue = value.Value + 1;
	}

	public static implicit operator OrderId(uint? value)
	{
		return new OrderId(value);
	}

	public static bool operator ==(OrderId a, OrderId b)
	{
		return object.Equals(a, b);
	}

	public static bool operator !=(OrderId a, OrderId b)
	{
		return !object.Equals(a, b);
	}

	/// <summary>
	/// A new order id, one above the highest made so far.
	/// </summary>
	public static OrderId lastId()
	{
		return new OrderId(sNextValue);
	}

	/// <summary>
	/// The order with this id among the given player's orders in the running game, or null.
	/// </summary>
	public Order toOrder(PlayerId playerId)
	{
		OrderList orders = GameController.Instance.orders;
		return orders == null || playerId == null ? null : orders.orderWithId(this, playerId);
	}
}
