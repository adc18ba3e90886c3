// Stand-in for NGUI's layout parts: UIGrid (lays its children out in cells), UIRoot, UIScrollView, and the table UITablePositioned.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public bool hideInactive = true;
	// Set to lay the children out again on the next Update.
	public bool repositionNow = false;

	// The children taking part in the layout, in hierarchy order.
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
		}
		return list;
	}

	public Transform GetChild(int index)
	{
		List<Transform> list = GetChildList();
		return index < list.Count ? list[index] : null;
	}

	public void AddChild(Transform trans)
	{
		if (trans == null) return;
		trans.parent = transform;
	}

	protected virtual void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	// Places the children in rows (or columns) of maxPerLine cells, then shifts them for the pivot.
	public void Reposition()
	{
		List<Transform> list = GetChildList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		foreach (Transform t in list)
		{
			float depth = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ?
				new Vector3(cellWidth * x, -cellHeight * y, depth) :
				new Vector3(cellWidth * y, -cellHeight * x, depth);
			if (x > maxX) maxX = x;
			if (y > maxY) maxY = y;
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (pivot == UIWidget.Pivot.TopLeft) return;

		float px = (pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.BottomLeft) ? 0f :
			(pivot == UIWidget.Pivot.TopRight || pivot == UIWidget.Pivot.Right || pivot == UIWidget.Pivot.BottomRight) ? 1f : 0.5f;
		float py = (pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.Bottom || pivot == UIWidget.Pivot.BottomRight) ? 0f :
			(pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.Center || pivot == UIWidget.Pivot.Right) ? 0.5f : 1f;
		float w = (arrangement == Arrangement.Horizontal ? maxX : maxY) * cellWidth;
		float h = (arrangement == Arrangement.Horizontal ? maxY : maxX) * cellHeight;
		float fx = w * px;
		float fy = -h + h * py;
		foreach (Transform t in list)
		{
			Vector3 pos = t.localPosition;
			pos.x -= fx;
			pos.y -= fy;
			t.localPosition = pos;
		}
	}
}

// The table layout that the command bar requires; the game places the buttons itself.
public class UITablePositioned : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
	// Scrolls back to the top of the content: a view's concern.
	public void ResetPosition() { }
}

public class UIRoot : MonoBehaviour
{
	// The virtual screen height the interface is laid out for.
	public int manualHeight = 720;

	// Scales the interface to the screen: a renderer's concern.
	public void UpdateScale(bool updateAnchors = true) { }
}
