using UnityEngine;

/// <summary>
/// The outline drawn around a region: a child game object of the region view holding the closed
/// line's points (in the region's local space) and its colour.
/// </summary>
public class RegionFrontierView
{
	public RegionFrontierView(GameObject parent, Vector3[] points, string name)
	{
		this.points = points;
		this.color = Color.white;

		gameObject = new GameObject(name);
		gameObject.transform.parent = parent.transform;
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localScale = Vector3.one;
	}

	public GameObject gameObject { get; protected set; }

	public Vector3[] points { get; protected set; }

	public Color color { get; protected set; }

	public void setColor(Color color)
	{
		this.color = color;
	}
}
