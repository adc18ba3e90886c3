/*
 * Shows, in an on-screen box, how one camera maps the mouse between screen, viewport and world
 * space. Each frame Update copies the mouse x and y into MousePos, passes them through camera3D's
 * conversion methods, and projects two fixed world corners and their midpoint. OnGUI only prints
 * the values Update last stored. Start subscribes onDrag to this object's drag events, and onDrag
 * moves the dragged object to the world point under the mouse.
 */
using UnityEngine;

public class TestMouseUpDown : MonoBehaviour 
{
	/// <summary>
	/// Update writes only x and y. z stays 0, and ScreenToWorldPoint reads z as the distance from
	/// the camera.
	/// </summary>
	private Vector3 MousePos;


	public Camera camera3D;

	private Vector3	boxTopLeftWorld = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Corner opposite boxTopLeftWorld; its viewport projection is shown as the BR line of the overlay.
	/// </summary>
	private Vector3	boxBottomRightWorld = new Vector3(6792.0f, 3072.0f, 0.0f);

	private Vector3	mouseWorld;
	private Vector3	boxTopLeftViewport;
	private Vector3	boxBottomRightViewport;
	private Vector3	mouseViewport;
	private Vector3 centerViewport;

	private Vector3	mouseViewportToWorld;
	private Vector3	centerScreen;
	
	void Start() 
	{
		UIEventListener.Get(gameObject).onDrag += onDrag;
	}


	/// <summary>
	/// OnGUI
	/// </summary>
	void OnGUI()
	{
		// Dialog box TL.
		Rect rect = new Rect(0.0f, 0.0f, 300.0f, 200.0f);

		// MyString
		string myString = 	
						"Mouse ( " + MousePos.x.ToString("F2") + ", " + MousePos.y.ToString("F2") +" )\n" +
						"Scr -> W  ( " + mouseWorld.x.ToString("F2") + ", " + mouseWorld.y.ToString("F2") +" )\n" +
						"Scr -> VP  ( " + mouseViewport.x.ToString("F2") + ", " + mouseViewport.y.ToString("F2") +" )\n" +
						"VP -> W  ( " + mouseViewportToWorld.x.ToString("F2") + ", " + mouseViewportToWorld.y.ToString("F2") +" )\n" +
						"TL ( " + boxTopLeftViewport.x.ToString("F2") + ", " + boxTopLeftViewport.y.ToString("F2") +" )\n" +
						"BR  ( " + boxBottomRightViewport.x.ToString("F2") + ", " + boxBottomRightViewport.y.ToString("F2") +" )\n" +
						"Center W -> VP ( " + centerViewport.x.ToString("F2") + ", " + centerViewport.y.ToString("F2") +" )\n" +
						"Center W -> Scr  ( " + centerScreen.x.ToString("F2") + ", " + centerScreen.y.ToString("F2") +" )\n" +
						"Center Pos ( " + transform.position.x.ToString("F2") + ", " + transform.position.y.ToString("F2") +" )\n" +
						"Center LPos ( " + transform.localPosition.x.ToString("F2") + ", " + transform.localPosition.y.ToString("F2") +" )";

		// Dialog box
		GUI.Box(rect, myString);				
	}

	void Update() 
	{
		// Mouse position ...
		MousePos.x = Input.mousePosition.x;
		MousePos.y = Input.mousePosition.y;

		// ScreenToWorldPoint ...
		mouseWorld = camera3D.ScreenToWorldPoint(MousePos);		

		// WorldToViewportPoint ...
		boxTopLeftViewport = camera3D.WorldToViewportPoint(boxTopLeftWorld);
		// The midpoint used below, (3396, 1536, 0), is half of this corner, (6792, 3072, 0). It is
		// the centre of the box whose other corner is the origin.
		boxBottomRightViewport = camera3D.WorldToViewportPoint(boxBottomRightWorld);

		// ScreenToViewportPoint
		mouseViewport = camera3D.ScreenToViewportPoint(MousePos);

		// WorldToViewportPoint 
		centerViewport = camera3D.WorldToViewportPoint(new Vector3(3396, 1536, 0));

		// ViewportToWorldPoint
		mouseViewportToWorld = camera3D.ViewportToWorldPoint(mouseViewport);

		// WorldToScreenPoint
		centerScreen = camera3D.WorldToScreenPoint(new Vector3(3396, 1536, 0));

		if (Input.GetMouseButtonDown(0))
		{
		}
	}

	#region Mouse Event ...
	void OnMouseDown() 
	{
		Debugger.Log("[TestMouseUpDown - OnMouseDown] TEST OK");
	}	

	void OnMouseUp() 
	{
		Debugger.Log("[TestMouseUpDown - OnMouseUp]  TEST OK");
	}	

	void OnSelect() 
	{
		Debugger.Log("[TestMouseUpDown - OnSelect]  TEST OK");
	}	

	void onDrag(GameObject obj, Vector2 delta)
	{
		// This uses the Camera on this GameObject rather than camera3D, so the drag needs a Camera
		// component on the same object.
		Vector3 newPos = GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
		
		// Keeps the dragged object's current local y, so only x and z follow the pointer. The
		// world-space result is then written as a local position.
		newPos.y = obj.transform.localPosition.y;
		obj.transform.localPosition = newPos;     
	}
	#endregion
}
