using UnityEngine;

/// <summary>
/// The view of one connection leaving a region, a child of that region's RegionConnectionsView.
/// The base draws nothing; MoveView and GroundMoveView draw the move orders that a connection carries.
/// </summary>
public class RegionConnectionView : MonoBehaviour
{
	protected RegionConnection pConnection;

	// The region the connection leaves from.
	protected RegionId startRegion = (RegionId)TallenorId.noID;

	public RegionConnection connection
	{
		get { return pConnection; }
	}

	public virtual void setConnection(RegionId origin, RegionConnection connection)
	{
		this.startRegion = origin;
		this.pConnection = connection;
		this.update();
	}

	/// <summary>
	/// Lays the view out again from the connection and the regions it joins.
	/// </summary>
	public virtual void update()
	{
	}

	public virtual void enableColliders(bool enable)
	{
	}

	/// <summary>
	/// Shows or hides the whole view with its game object.
	/// </summary>
	public void setEnabled(bool enabled)
	{
		gameObject.SetActive(enabled);
	}
}
