using System.Collections.Generic;

/// <summary>
/// Sums over the pending move orders of the running game, for the map's move views, the AI and
/// the achievements.
/// </summary>
public static class DraftUtils
{
	public static OrderId[] ordersToOrderIds(Order[] orders)
	{
		if (orders == null)
			return null;
		OrderId[] ordersId = new OrderId[orders.Length];
		for (int i = 0; i < orders.Length; i++)
			ordersId[i] = orders[i].id;
		return ordersId;
	}

	/// <summary>
	/// The life points that the move orders carry, of one unit type or of all with UnitType.None.
	/// With onlyPending, orders already done or canceled and disabled ones are left out.
	/// </summary>
	public static uint totalUnitLifePointsInMoveOrders(OrderId[] ordersId, UnitType unitType, bool onlyPending)
	{
		OrderList orders = GameController.Instance.orders;
		if (ordersId == null || orders == null)
			return 0;
		uint total = 0;
		foreach (OrderId orderId in ordersId)
		{
			MoveOrder order = orderId == null ? null : orderId.toOrder(orders.playerForOrderId(orderId)) as MoveOrder;
			if (order != null && (!onlyPending || order.canBeExecuted()))
				total = SystemUtil.addConstraint(total, lifePoints(order, unitType));
		}
		return total;
	}

	/// <summary>
	/// The life points of a unit type in the pending move orders of every player that leave the
	/// region or head to it: the forces that the region's orders move.
	/// </summary>
	public static uint lifePointsForRegionOrders(UnitType unitType, RegionId regionId)
	{
		if (regionId == null)
			return 0;
		uint total = 0;
		foreach (MoveOrder moveOrder in moveOrders())
		{
			if (moveOrder.canBeExecuted()
				&& (moveOrder.regionOriginId == regionId || moveOrder.regionDestinationId == regionId))
				total = SystemUtil.addConstraint(total, lifePoints(moveOrder, unitType));
		}
		return total;
	}

	/// <summary>
	/// The move orders of every player, player after player.
	/// </summary>
	public static List<MoveOrder> moveOrders()
	{
		List<MoveOrder> result = new List<MoveOrder>();
		PlayerList players = GameController.Instance.players;
		OrderList orders = GameController.Instance.orders;
		if (players == null || orders == null)
			return result;
		for (int i = 0; i < players.count; i++)
		{
			Player player = players.playerAtIndex(i);
			Order[] playerOrders = player == null ? null : orders.ordersForPlayer(player.id);
			if (playerOrders == null)
				continue;
			foreach (Order order in playerOrders)
			{
				MoveOrder moveOrder = order as MoveOrder;
				if (moveOrder != null)
					result.Add(moveOrder);
			}
		}
		return result;
	}

	private static uint lifePoints(MoveOrder order, UnitType unitType)
	{
		switch (unitType)
		{
			case UnitType.Army:
				return order.movedArmyUnitLifePoints;
			case UnitType.Navy:
				return order.movedNavyUnitLifePoints;
			case UnitType.None:
				return SystemUtil.addConstraint(order.movedArmyUnitLifePoints, order.movedNavyUnitLifePoints);
			default:
				return 0;
		}
	}
}
