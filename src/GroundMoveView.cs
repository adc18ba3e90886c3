/*
 * Draws one ground move between two regions as an arrow plus a unit counter placed on the arrow's
 * bend. The static factory reuses a child view already aimed at the same destination, or builds
 * one from a prefab together with its arrow and counter children. setConnection then feeds the
 * accumulated orders to both children. update computes the arrow's three points from the two
 * regions' fortified markers and pushes them to the children.
 */
using UnityEngine;

public class GroundMoveView : MoveView {
	/// <summary>
	/// Returns the GroundMoveView already leading to the connection's region, or creates a new one
	/// </summary>  
	/// <returns>
	/// A <see cref="GroundMoveView"/>
	/// </returns>
	public static GroundMoveView create(Transform parentTransform, RegionId originRegion, RegionConnection connection)
	{
		GroundMoveView rc = null;
		// Inactive children are searched too (the true argument), so a disabled view for the same
		// destination is re-enabled instead of duplicated. A fresh view keeps the noID destination
		// until setConnection runs, so it cannot match here before then.
		GroundMoveView[] tmp = parentTransform.gameObject.GetComponentsInChildren<GroundMoveView>(true);
		if(tmp != null && tmp.Length > 0)
		{
			foreach(GroundMoveView view in tmp)
			{
				if(view.destinationRegion == connection.idRegion)
				{
					rc = view;
					rc.setEnabled(true);
					break;
				}
			}	
		}
		if(rc == null)
		{
			Object loadResult = null;
			GameObject moveGameObject = null;
			
			string path = PreferencesManager.prefabsRegionGroundMoveViewPath;
			loadResult = Resources.Load(path);
			if(loadResult == null)
			{
				Debugger.LogError(string.Format("Prefab for GroundMoveView invalid : {0}",path),null);
			}
			
			moveGameObject = (Instantiate(loadResult) as GameObject);
			if(moveGameObject == null)
			{
				return null;	
			}
			moveGameObject.transform.parent = parentTransform;
			
			rc = moveGameObject.GetComponent<GroundMoveView>();
			
			// The arrow and the counter are built as children of the new object, and the counter's
			// object doubles as the anchor.
			rc.moveOrderArrowView = MoveOrderArrowView.create(moveGameObject.transform,originRegion,connection);
			OrderId id = connection.properties.orderId;
			
			rc.moveOrderUnitView = MoveOrderUnitView.create(moveGameObject.transform,id);
			rc.anchorGameObject = rc.moveOrderUnitView.gameObject;
			
			loadResult = null;
		}
		return rc;
	}
	
	public override void setConnection(RegionId origin, RegionConnection connection)
	{
		// The base call records the regions, appends the connection's order and already runs
		// update once, before the children have orders. The children then get the full order list,
		// so the counter builds its anchor and the arrow its MoveArrow, and the second update
		// positions them.
		base.setConnection(origin,connection);
		
		moveOrderUnitView.setOrders(ordersId);
		moveOrderArrowView.setOrders(ordersId);
		update ();
	}
	
	public override void enableColliders(bool enable)
	{
		if(moveOrderUnitView==null)
			return;
		moveOrderUnitView.enableColliders(enable);
	}
	
	public override void update ()
	{
		// Nothing is drawn until both regions are valid and at least one order has been added.
		if(!startRegion.valid() || !destinationRegion.valid() || pOrdersId == null || pOrdersId.Length == 0){
			return;
		}
		
		RegionView[] originRegionView = MonoSingleton<GameController>.Instance.regions.viewForRegion(startRegion.toRegion());
		RegionView[] destinationRegionView = MonoSingleton<GameController>.Instance.regions.viewForRegion(connection.idRegion.toRegion());
		
		if (originRegionView == null || destinationRegionView == null || 
			originRegionView[0] == null || destinationRegionView[0] == null ||
			originRegionView[0].fortified == null || destinationRegionView[0].fortified == null){
			return;
		}
		
		// When the orders carry no unit life points of any type, the whole view is hidden instead
		// of drawn.
		if(DraftUtils.totalUnitLifePointsInMoveOrders(ordersId, UnitType.None ,true) == 0)
		{
			gameObject.SetActive(false);
		}
		else{
			// The points below depend only on the two regions, not on the order, so every
			// MoveOrder in the list yields the same placement; other orders are skipped.
			foreach(OrderId orderId in ordersId)
			{
				Order order = orderId.toOrder(MonoSingleton<GameController>.Instance.orders.playerForOrderId(orderId));
				if(!(order is MoveOrder))
				{
					continue;	
				}
				
				//fortified coordinates
				Vector3 startPos = originRegionView[0].fortified.transform.position;
				Vector3 endPos = destinationRegionView[0].fortified.transform.position;
				//direction
				Vector3 direction = startPos - endPos;
				//fortified sprite radius
				Vector3 startPos2 = startPos - endPos - ((direction.normalized) * PreferencesManager.moveArrowSpacing) + endPos;
				Vector3 endPos2 = endPos - startPos + (direction.normalized * PreferencesManager.moveArrowSpacing) + startPos;
				
				// The segment is then capped at groundMoveArrowMaxLength, measured from startPos2.
				// With a cap of 5, the example's endPos2 becomes (6,0) and the midpoint is
				// (3.5,0).
				endPos2 = Vector3.ClampMagnitude(endPos2 - startPos2, PreferencesManager.groundMoveArrowMaxLength) + startPos2;
				
				Vector3 middlePoint = new Vector3((endPos2.x - startPos2.x)/2.0f + startPos2.x, (endPos2.y - startPos2.y)/2.0f + startPos2.y, 0);
	
				
				float unitPosOffSet = (endPos2 - startPos2).magnitude * PreferencesManager.moveArrowHeight;

				// Crossing the segment with the forward axis gives its perpendicular in the XY
				// plane; segment (5,0) yields (0,-1) after normalizing. With moveArrowHeight 0.2
				// the offset is 1, so the counter sits at (3.5,-1) and the arrow bends through it.
				Vector3 p = Vector3.Cross(endPos2 - startPos2, Vector3.forward);
				p.Normalize();
				Vector3 moveOrderUnitPos = (unitPosOffSet * p) + middlePoint;
	
				// All three points share arrowDepth, so the arrow and the counter render at one
				// depth whatever the markers' z is.
				startPos2.z = endPos2.z = moveOrderUnitPos.z = PreferencesManager.arrowDepth;
				
				if(moveOrderUnitView != null)
				{
					moveOrderUnitView.setPosition(moveOrderUnitPos);
					moveOrderUnitView.update();
				}
				
				if(moveOrderArrowView != null)
				{
					moveOrderArrowView.setPoints(startPos2, moveOrderUnitPos, endPos2);
					moveOrderArrowView.update();
				}
			}
		}
	}
}
