// Stand-in for NGUI's event side: UICamera (event cameras, selection, hover, clicks), UIEventListener and UITooltip.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	public static BetterList<UICamera> list = new BetterList<UICamera>();
	// Screen position of the last click or touch.
	public static Vector2 lastEventPosition = Vector2.zero;

	public float tooltipDelay = 1f;

	static GameObject mSelected;
	static GameObject mHover;
	static int mHoverFrame;
	static bool mTooltipShown;

	// The camera of the first event camera.
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera cam in list) if (cam != null) return cam.GetComponent<Camera>();
			return null;
		}
	}

	// The selected object; changing it sends OnSelect(false) to the old one and OnSelect(true) to the new one.
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (value != null) Notify(value, "OnSelect", true);
		}
	}

	// The object under the pointer; changing it hides the tooltip shown (OnTooltip(false) to the old
	// one), sends OnHover(false) to the old one and OnHover(true) to the new one, which gets
	// OnTooltip(true) once the pointer has stayed tooltipDelay seconds.
	public static GameObject hoveredObject
	{
		get { return mHover; }
		set
		{
			if (mHover == value) return;
			GameObject old = mHover;
			mHover = value;
			if (mTooltipShown) Notify(old, "OnTooltip", false);
			if (mTooltipShown) UITooltip.Show(null);	// also when the old one is gone or hidden
			if (old != null) Notify(old, "OnHover", false);
			mTooltipShown = false;
			mHoverFrame = Engine.frame;
			if (value != null) Notify(value, "OnHover", true);
		}
	}

	// The delay runs in real time (frames), so a paused game (timeScale 0) still shows tooltips.
	protected virtual void Update()
	{
		if (mHover != null && !mTooltipShown && (Engine.frame - mHoverFrame) * Engine.frameTime >= tooltipDelay)
		{
			mTooltipShown = true;
			Notify(mHover, "OnTooltip", true);
		}
	}

	protected virtual void OnEnable()
	{
		for (int i = list.size - 1; i >= 0; --i) if (list[i] == null) list.RemoveAt(i);	// gone without OnDisable (Engine.Reset)
		list.Add(this);
	}

	protected virtual void OnDisable() { list.Remove(this); }

	// Sends the event to every component of an active object.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		if (obj == null) go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// For the host: a click on go as an event camera delivers it (set lastEventPosition first where
	// it matters). The object is selected, then gets OnClick; an inactive object or one whose
	// collider is off gets nothing. Returns whether the click was delivered.
	public static bool Click(GameObject go)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return false;
		if (mTooltipShown) Notify(mHover, "OnTooltip", false);	// a press hides the tooltip
		selectedObject = go;
		Notify(go, "OnClick", null);
		return true;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VectorDelegate onDrag;

	public void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}

public class UITooltip : MonoBehaviour
{
	protected static UITooltip mInstance;

	public UILabel text;

	// The tooltip of the scene in front: the one enabled last (a scene shown again takes it back);
	// a hidden scene's shows nothing.
	protected virtual void OnEnable() { mInstance = this; }

	protected virtual void OnDisable() { if (text != null) text.text = null; }

	protected virtual void OnDestroy() { if (mInstance == this) mInstance = null; }

	// Shows the text in the tooltip; null or empty hides it.
	public static void Show(string tooltipText)
	{
		if (mInstance != null && mInstance.text != null) mInstance.text.text = tooltipText;
	}
}
