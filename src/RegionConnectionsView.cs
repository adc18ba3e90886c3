using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The root of a region's connection views, a child of its RegionView. Only the connections that
/// carry a live move order get a view (a GroundMoveView: the arrow and the unit counter); the
/// orders going to the same region share one view.
/// </summary>
public class RegionConnectionsView : MonoBehaviour
{
	// The connections shown, and the views drawing them (fewer views than connections when orders share one).
	protected List<RegionConnection> pConnections = new List<RegionConnection>();
	protected List<RegionConnectionView> pViews = new List<RegionConnectionView>();
	protected RegionId pOrigin = (RegionId)TallenorId.noID;

	// The state asked last, given to the views made afterwards.
	protected bool pShown = true;
	protected bool pCollidersEnabled = true;

	/// <summary>
	/// The view drawing the connection, or null when the connection carries no live move order or
	/// already has its view.
	/// </summary>
	public RegionConnectionView addConnection(RegionId origin, RegionConnection connection)
	{
		if (!carriesMoveOrder(connection) || pConnections.Contains(connection))
		{
			return null;
		}

		GroundMoveView view = GroundMoveView.create(transform, origin, connection);
		if (view == null)
		{
			return null;
		}
		pOrigin = origin;
		pConnections.Add(connection);
		if (!pViews.Contains(view))
		{
			pViews.Add(view);
		}

		view.setConnection(origin, connection);
		view.enableColliders(pCollidersEnabled);
		// create shows a view it reuses; the state asked for this region wins
		view.setEnabled(pShown);
		return view;
	}

	public void removeConnection(RegionConnection connection)
	{
		if (connection == null || !pConnections.Remove(connection))
		{
			return;
		}
		// a view holds every order going to its region: the views are made again from the connections left
		rebuild();
	}

	/// <summary>
	/// Follows the region: views for its new move connections, none for the connections gone or whose
	/// order is gone or cancelled, and every view laid out again.
	/// </summary>
	public void updateConnectionsForRegion(Region region)
	{
		if (region == null)
		{
			return;
		}
		pOrigin = region.id;

		List<RegionConnection> wanted = new List<RegionConnection>();
		int length = region.connections == null ? 0 : region.connections.Length;
		for (int i = 0; i < length; ++i)
		{
			if (carriesMoveOrder(region.connections[i]))
			{
				wanted.Add(region.connections[i]);
			}
		}

		bool same = wanted.Count == pConnections.Count;
		for (int i = 0; same && i < wanted.Count; ++i)
		{
			same = pConnections.Contains(wanted[i]);
		}

		if (!same)
		{
			pConnections = wanted;
			rebuild();
			return;
		}

		foreach (RegionConnectionView view in pViews)
		{
			if (view != null)
			{
				view.update();
			}
		}
	}

	public void showConnections(bool show)
	{
		pShown = show;
		foreach (RegionConnectionView view in pViews)
		{
			if (view == null)
			{
				continue;
			}
			view.setEnabled(show);
			// a shown view hides itself again when its orders move nothing
			if (show)
			{
				view.update();
			}
		}
	}

	public void enableColliders(bool enable)
	{
		pCollidersEnabled = enable;
		foreach (RegionConnectionView view in pViews)
		{
			if (view != null)
			{
				view.enableColliders(enable);
			}
		}
	}

	/// <summary>
	/// Destroys the views and makes them again for pConnections.
	/// </summary>
	protected void rebuild()
	{
		foreach (RegionConnectionView view in pViews)
		{
			if (view == null)
			{
				continue;
			}
			// Unparented first: GroundMoveView.create looks for a view to reuse among the children,
			// and Destroy only happens at the end of the frame.
			view.transform.parent = null;
			Destroy(view.gameObject);
		}
		pViews.Clear();

		List<RegionConnection> connections = pConnections;
		pConnections = new List<RegionConnection>();
		foreach (RegionConnection connection in connections)
		{
			addConnection(pOrigin, connection);
		}
	}

	/// <summary>
	/// True when the connection carries a move order that its player still holds and did not cancel.
	/// </summary>
	protected static bool carriesMoveOrder(RegionConnection connection)
	{
		if (connection == null || connection.properties == null)
		{
			return false;
		}

		OrderId orderId = connection.properties.orderId;
		if (orderId == null || !orderId.valid() || MonoSingleton<GameController>.Instance.orders == null)
		{
			return false;
		}

		MoveOrder order = orderId.toOrder(MonoSingleton<GameController>.Instance.orders.playerForOrderId(orderId)) as MoveOrder;
		return order != null && !order.canceled;
	}
}
