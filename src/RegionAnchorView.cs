using UnityEngine;

/// <summary>
/// The icon of one region anchor (city, port, fortification, burning, spied...), a direct child of
/// its RegionView placed at the anchor's position. It is seen while its region view shows it and
/// its anchor is on; the sprite is named after the anchor's type.
/// </summary>
public class RegionAnchorView : MonoBehaviour
{
	public UISprite sprite;

	protected RegionAnchor pAnchor;
	// What the region view asked through show.
	protected bool pShown = true;

	public RegionAnchorType type
	{
		get { return pAnchor == null ? RegionAnchorType.Undefined : pAnchor.type; }
	}

	protected virtual void Awake()
	{
		// a view built without its prefab gets a plain sprite
		if (sprite == null)
		{
			sprite = GetComponent<UISprite>();
		}
		if (sprite == null)
		{
			sprite = gameObject.AddComponent<UISprite>();
		}
	}

	void Start()
	{
		// placed again once its region view holds it (setAnchor may run before the parenting)
		update();
	}

	public RegionAnchor getAnchor()
	{
		return pAnchor;
	}

	public virtual void setAnchor(RegionAnchor anchor)
	{
		pAnchor = anchor;
		if (anchor != null)
		{
			name = string.Format("Anchor_{0}_{1}", anchor.type, anchor.id);
		}
		update();
	}

	public void show(bool show)
	{
		pShown = show;
		update();
	}

	/// <summary>
	/// Places the icon and shows it or not from the anchor's state.
	/// </summary>
	public virtual void update()
	{
		if (pAnchor == null)
		{
			return;
		}

		// the anchor's position is in the region's space
		transform.localPosition = pAnchor.position;
		if (sprite != null)
		{
			sprite.spriteName = spriteName();
		}
		gameObject.SetActive(pShown && isActive());
	}

	/// <summary>
	/// True when the anchor has something to show.
	/// </summary>
	protected virtual bool isActive()
	{
		return pAnchor.enabled;
	}

	protected virtual string spriteName()
	{
		return "Anchor_" + pAnchor.type;
	}
}
