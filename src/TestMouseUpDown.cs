using UnityEngine;

/// <summary>
/// Test component that shows, each frame, how one camera converts between screen, viewport and
/// world coordinates, and logs NGUI mouse events.
/// </summary>
public class TestMouseUpDown : MonoBehaviour 
{
	private Vector3 MousePos;


	public Camera camera3D;

	private Vector3	boxPos1 = new Vector3(0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Corner opposite boxPos1; its viewport projection is shown as the BR line of the overlay.
	/// </summary>
	private Vector3	boxPos2 = new Vector3(6792.0f, 3072.0f, 0.0f);

	private Vector3	boxPos3;
	private Vector3	boxPos5;
	private Vector3	boxPos6;
	private Vector3	boxPos7;
	private Vector3 boxPos8;

	private Vector3	boxPos4;
	private Vector3	boxPos9;
	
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
						"Scr -> W  ( " + boxPos3.x.ToString("F2") + ", " + boxPos3.y.ToString("F2") +" )\n" +
						"Scr -> VP  ( " + boxPos7.x.ToString("F2") + ", " + boxPos7.y.ToString("F2") +" )\n" +
						"VP -> W  ( " + boxPos4.x.ToString("F2") + ", " + boxPos4.y.ToString("F2") +" )\n" +
						"TL ( " + boxPos5.x.ToString("F2") + ", " + boxPos5.y.ToString("F2") +" )\n" +
						"BR  ( " + boxPos6.x.ToString("F2") + ", " + boxPos6.y.ToString("F2") +" )\n" +
						"Center W -> VP ( " + boxPos8.x.ToString("F2") + ", " + boxPos8.y.ToString("F2") +" )\n" +
						"Center W -> Scr  ( " + boxPos9.x.ToString("F2") + ", " + boxPos9.y.ToString("F2") +" )\n" +
						"Center Pos ( " + transform.position.x.ToString("F2") + ", " + transform.position.y.ToString("F2") +" )\n" +
						"Center LPos ( " + transform.localPosition.x.ToString("F2") + ", " + transform.localPosition.y.ToString("F2") +" )";

		// Dialog box
		GUI.Box(rect, myString);				
	}

	/// <summary>
	/// camera3D must be assigned in the inspector, otherwise every conversion below throws each
	/// frame.
	/// </summary>
	void Update() 
	{
		// Mouse position ...
		MousePos.x = Input.mousePosition.x;
		// Z stays zero, so ScreenToWorldPoint returns a point at zero distance from the camera;
		// with a perspective camera that is always the camera position, whatever the mouse does.
		MousePos.y = Input.mousePosition.y;

		// ScreenToWorldPoint ...
		boxPos3 = camera3D.ScreenToWorldPoint(MousePos);		

		// WorldToViewportPoint ...
		boxPos5 = camera3D.WorldToViewportPoint(boxPos1);
		// Viewport values run from 0 to 1 only while the point is inside the view; outside, they
		// fall below 0 or above 1.
		boxPos6 = camera3D.WorldToViewportPoint(boxPos2);

		// ScreenToViewportPoint
		boxPos7 = camera3D.ScreenToViewportPoint(MousePos);

		// WorldToViewportPoint 
		boxPos8 = camera3D.WorldToViewportPoint(new Vector3(3396, 1536, 0));

		// ViewportToWorldPoint
		boxPos4 = camera3D.ViewportToWorldPoint(boxPos7);

		// WorldToScreenPoint
		boxPos9 = camera3D.WorldToScreenPoint(new Vector3(3396, 1536, 0));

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

	/// <summary>
	/// Drag handler registered in Start; it moves the dragged object along the mouse while keeping
	/// its own Y.
	/// </summary>
	void onDrag(GameObject obj, Vector2 delta)
	{
		// Uses a Camera on this same GameObject, not camera3D, so this object must carry a Camera
		// or the drag throws.
		Vector3 newPos = GetComponent<Camera>().ScreenToWorldPoint((Vector3) Input.mousePosition);
		
		// The world X and Z are written into localPosition; they match only while the dragged
		// object's parent has an identity transform.
		newPos.y = obj.transform.localPosition.y;
		obj.transform.localPosition = newPos;     
	}
	#endregion
}
