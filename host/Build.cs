using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the objects of scenes and prefabs as their asset files would: a scene is built under its
/// root while the root is inactive, its fields set, then activated, so that each script's Awake
/// sees what the inspector set.
/// </summary>
static class Build
{
	// Holds the prefabs and atlases: inactive, so none of their scripts runs, and kept across loads.
	static GameObject sAssets;
	static readonly Dictionary<string, UIAtlas> sAtlases = new Dictionary<string, UIAtlas>();

	static Transform assets
	{
		get
		{
			if (sAssets == null)
			{
				sAssets = new GameObject("HostAssets");
				sAssets.SetActive(false);
				Object.DontDestroyOnLoad(sAssets);
			}
			return sAssets.transform;
		}
	}

	// A scene's root, named after the scene, inactive until the scene is built.
	public static GameObject Root(string sceneName)
	{
		GameObject root = new GameObject(sceneName);
		root.SetActive(false);
		return root;
	}

	// A prefab's root: an object of the asset store.
	public static GameObject Prefab(string name)
	{
		return Obj(assets, name);
	}

	public static GameObject Obj(Component parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	public static GameObject Obj(GameObject parent, string name) { return Obj(parent.transform, name); }

	// A child object with the component T (and those T requires).
	public static T Add<T>(Component parent, string name) where T : Component
	{
		return Obj(parent, name).AddComponent<T>();
	}

	public static T Add<T>(GameObject parent, string name) where T : Component { return Add<T>(parent.transform, name); }

	public static T With<T>(Component c) where T : Component { return c.gameObject.AddComponent<T>(); }

	public static UILabel Label(Component parent, string name, string text = "")
	{
		UILabel label = Add<UILabel>(parent, name);
		label.text = text;
		return label;
	}

	public static UILabel Label(GameObject parent, string name, string text = "") { return Label(parent.transform, name, text); }

	public static UISprite Sprite(Component parent, string name, string atlas = "Atlas_GUI")
	{
		UISprite sprite = Add<UISprite>(parent, name);
		sprite.atlas = Atlas(atlas);
		return sprite;
	}

	public static UISprite Sprite(GameObject parent, string name, string atlas = "Atlas_GUI") { return Sprite(parent.transform, name, atlas); }

	public static UITexture Texture(Component parent, string name) { return Add<UITexture>(parent, name); }

	public static UITexture Texture(GameObject parent, string name) { return Add<UITexture>(parent, name); }

	// An object the event camera can click: a sprite with a collider, and T.
	public static T Clickable<T>(Component parent, string name, string atlas = "Atlas_GUI") where T : Component
	{
		UISprite sprite = Sprite(parent, name, atlas);
		sprite.gameObject.AddComponent<BoxCollider>();
		return sprite.GetComponent<T>() ?? sprite.gameObject.AddComponent<T>();
	}

	public static T Clickable<T>(GameObject parent, string name, string atlas = "Atlas_GUI") where T : Component { return Clickable<T>(parent.transform, name, atlas); }

	// A button that runs onClick (as a delegate set in the inspector).
	public static UIButton Button(Component parent, string name, EventDelegate.Callback onClick = null, string atlas = "Atlas_GUI")
	{
		UIButton button = Clickable<UIButton>(parent, name, atlas);
		if (onClick != null)
		{
			EventDelegate.Set(button.onClick, onClick);
		}
		return button;
	}

	public static UIButton Button(GameObject parent, string name, EventDelegate.Callback onClick = null, string atlas = "Atlas_GUI") { return Button(parent.transform, name, onClick, atlas); }

	// A clickable toggle; group != 0 makes radio buttons.
	public static UIToggle Toggle(Component parent, string name, int group, EventDelegate.Callback onChange = null)
	{
		UIToggle toggle = Clickable<UIToggle>(parent, name);
		toggle.group = group;
		toggle.activeSprite = Sprite(toggle, "Checkmark");
		if (onChange != null)
		{
			EventDelegate.Set(toggle.onChange, onChange);
		}
		return toggle;
	}

	public static UIToggle Toggle(GameObject parent, string name, int group, EventDelegate.Callback onChange = null) { return Toggle(parent.transform, name, group, onChange); }

	public static UISlider Slider(Component parent, string name, float value, EventDelegate.Callback onChange = null)
	{
		UISlider slider = Clickable<UISlider>(parent, name);
		slider.value = value;
		if (onChange != null)
		{
			EventDelegate.Set(slider.onChange, onChange);
		}
		return slider;
	}

	public static UISlider Slider(GameObject parent, string name, float value, EventDelegate.Callback onChange = null) { return Slider(parent.transform, name, value, onChange); }

	// NGUI's panel of a window, with the fade its script plays.
	public static void Panel(GameObject go)
	{
		go.AddComponent<UIPanel>();
		TweenAlpha fade = go.AddComponent<TweenAlpha>();
		fade.from = 0f;
		fade.to = 1f;
		fade.enabled = false;
	}

	// NGUI's root of a scene's interface and its event camera.
	public static void UIRoot(GameObject root)
	{
		Add<UIRoot>(root, "UI Root");
		Add<UICamera>(root, "UI Camera");
	}

	// The sprite atlas of that name (an asset: one object for every sprite that uses it).
	public static UIAtlas Atlas(string name)
	{
		UIAtlas atlas;
		if (!sAtlases.TryGetValue(name, out atlas) || atlas == null)
		{
			atlas = Obj(assets, name).AddComponent<UIAtlas>();
			sAtlases[name] = atlas;
		}
		return atlas;
	}

	// Activates the built scene: Awake and OnEnable run now, Start on the next frame.
	public static GameObject Done(GameObject root)
	{
		root.SetActive(true);
		return root;
	}
}
