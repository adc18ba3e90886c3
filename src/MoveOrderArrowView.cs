/*
 * Owns the MoveArrow drawn for one origin-to-destination connection. The factory reuses a child
 * that already matches both regions, or instantiates a prefab and stamps it with them. setOrders
 * must then receive a non-empty order list: it reads the move type from the first order and
 * rebuilds the arrow, after which setPoints positions it.
 */
using UnityEngine;

public class MoveOrderArrowView : MonoBehaviour {
	RegionId origin;
	RegionConnection connection;
	
	OrderId[] ordersId;
	
	public MoveArrow moveArrow;
	
	public OrderType orderType;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public static MoveOrderArrowView create(Transform parentTransform, RegionId originRegion, RegionConnection connection)
	{
		MoveOrderArrowView rc = null;
		MoveOrderArrowView[] tmp = parentTransform.gameObject.GetComponentsInChildren<MoveOrderArrowView>(true);
		if(tmp != null && tmp.Length > 0)
		{
			foreach(MoveOrderArrowView view in tmp)
			{
				// Matches on origin region and the connection's destination region.
				if(view.origin == originRegion && view.connection != null && view.connection.idRegion == connection.idRegion)
				{
					rc = view;
					break;
				}
			}	
		}
		if(rc == null)
		{
			string path = PreferencesManager.prefabsMoveOrderArrowViewPath;
			Object loadResult = Resources.Load(path);
			// A missing prefab raises an alert and returns null, so the caller's arrow reference
			// can be null.
			if(loadResult == null)
			{
				MonoSingleton<GameController>.Instance.showAlert("ERREUR",string.Format("Prefab for MoveOrderArrowView invalid : {0}",path), MsBoxType.ERROR);
				return null;
			}
			
			GameObject moveOrderArrowViewGameObject = (Instantiate(loadResult) as GameObject);
			if(moveOrderArrowViewGameObject == null)
			{
				Debugger.LogWarning("MoveOrderArrowView >> create : moveOrderArrowViewGameObject == null",null);
				return null;	
			}
			moveOrderArrowViewGameObject.transform.parent = parentTransform;
			
			rc = moveOrderArrowViewGameObject.GetComponent<MoveOrderArrowView>();
			rc.origin = originRegion;
			rc.connection = connection;
			loadResult = null;
		}
		return rc;
	}
	
	public void createMoveArrow()
	{
		if(this.connection == null)
		{
			Debugger.LogWarning("MoveOrderArrowView >> createMoveArrow : this.connection == null",null);
			return;
		}
		// Any previous arrow is destroyed first, so repeated setOrders calls leave a single arrow.
		if(moveArrow != null)
		{
			Destroy(moveArrow.gameObject);	
		}
		
		PlayerId playerId = MonoSingleton<GameController>.Instance.orders.playerForOrderId(this.connection.properties.orderId);
		
		// No arrow is built when the connection's order has no owning player.
		if(playerId == null || playerId == (PlayerId)TallenorId.noID)
		{
			return;
		}
		
		Order order = connection.properties.orderId.toOrder(playerId);
		// The arrow is told whether any navy life points are present, how many orders it stands
		// for, whether the move is an attack, and whether this view's origin is the destination of
		// the connection's order.
		this.moveArrow = MoveArrow.create(this.transform, (DraftUtils.totalUnitLifePointsInMoveOrders(ordersId, UnitType.Navy, true) != 0), ordersId.Length, this.orderType == OrderType.Attack, (origin == order.regionDestinationId));
		update();
	}
	
	public void setPoints(Vector3 start, Vector3 end)
	{
		if(this.moveArrow ==null)
		{
			return;	
		}
		moveArrow.setPoints(start,end);
	}
	
	/// <summary>
	/// GroundMoveView passes the counter position as middle, so the arrow passes through the unit
	/// counter. Both overloads do nothing until createMoveArrow has built an arrow.
	/// </summary>
	public void setPoints(Vector3 start, Vector3 middle, Vector3 end)
	{
		if(this.moveArrow ==null)
		{
			return;	
		}
		moveArrow.setPoints(start, middle, end);
	}
	
	public void update()
	{
	}
	
	public void setOrders (OrderId[] ordersId)
	{
		this.ordersId = ordersId;
		// Only the first order is inspected, so the array must hold at least one entry. Its player
		// lookup gates everything, and the type is read from it after a cast to MoveOrder.
		PlayerId playerId = MonoSingleton<GameController>.Instance.orders.playerForOrderId(ordersId[0]);
		if(playerId == null || playerId == (PlayerId)TallenorId.noID)
		{
			return;
		}
		orderType = (ordersId[0].toOrder(playerId) as MoveOrder).type;
		createMoveArrow();
		update();
	}
}
