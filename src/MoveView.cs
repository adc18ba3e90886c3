/*
 * Serves as the base for views that draw a move along one region connection. It stores the origin,
 * destination and connection, gathers the move orders travelling along it, and calls the virtual
 * update, which subclasses override to draw.
 */
using UnityEngine;
using System.Collections.Generic;

public class MoveView : RegionConnectionView {
	
	protected OrderId[] pOrdersId;
	
	public OrderType orderType;
	
	public MoveOrderArrowView moveOrderArrowView;
	
	public MoveArrowShadow moveArrowShadow;

	protected GameObject anchorGameObject;
	protected MoveOrderUnitView moveOrderUnitView;

	/// <summary>
	/// Starts as noID, so lookups by destination find nothing until setConnection assigns one.
	/// </summary>
	protected RegionId destinationRegion = (RegionId)TallenorId.noID;

	
	public static RegionConnectionView create (Transform transform)
	{
		return null;
	}
	
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void addOrder(OrderId orderId)
	{
		if(orderId == null)
		{
			return;	
		}
		// The array is rebuilt with the new id appended. Null ids are dropped, but duplicates are
		// kept.
		List<OrderId> tmp = new List<OrderId>();
		if(this.pOrdersId == null)
		{
			tmp = new List<OrderId>();
		}
		else
		{
			tmp = new List<OrderId>(pOrdersId);
		}
		tmp.Add (orderId);
		pOrdersId = tmp.ToArray();
	}
	
	public OrderId[] ordersId
	{
		get{ return this.pOrdersId; }	
	}
	
	public override void setConnection (RegionId origin, RegionConnection connection)
	{
		// An invalid origin, a null connection or an invalid destination leaves the view
		// unchanged.
		if(!origin.valid() || connection==null)
		{
			return;	
		}
		
		if(!connection.idRegion.valid())
		{
			return;	
		}
		this.startRegion = origin;
		this.destinationRegion = connection.idRegion;
		this.pConnection = connection;
		
		OrderId orderId = connection.properties.orderId;
		
		//referece player of the referenced Order (orderId)
		PlayerId playerId = MonoSingleton<GameController>.Instance.orders.playerForOrderId(orderId);
		
		// The connection's order is resolved through its own player and cast to MoveOrder. Its
		// type becomes the view's orderType before the order is appended.
		MoveOrder moveOrder = orderId.toOrder(playerId) as MoveOrder;
		this.orderType = moveOrder.type;
		
		addOrder(moveOrder.id);
		
		this.update();
	}
	
	public override void enableColliders(bool enable)
	{
	}
}
