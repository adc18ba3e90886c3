using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The assets that the game loads through Resources by path: the prefabs of the map's views, the
/// HUD's flash info and the sound source, the line material and texture, the fonts. Each is made
/// once, as its asset would be, and served again on each load.
/// </summary>
static class Prefabs
{
	static readonly Dictionary<string, UnityEngine.Object> sLoaded = new Dictionary<string, UnityEngine.Object>();

	public static UnityEngine.Object Load(string path, Type type)
	{
		UnityEngine.Object asset;
		if (!sLoaded.TryGetValue(path, out asset) || asset == null)
		{
			asset = Make(path);
			sLoaded[path] = asset;
		}
		return asset != null && type.IsInstanceOfType(asset) ? asset : null;
	}

	static UnityEngine.Object Make(string path)
	{
		switch (path)
		{
			case PreferencesManager.prefabsRegionAnchorPath:
				return RegionAnchor(path).gameObject;
			case PreferencesManager.prefabsRegionGroundUnitCounterAnchorPath:
			case PreferencesManager.prefabsRegionSeaUnitCounterAnchorPath:
				return UnitCounter(path);
			case PreferencesManager.prefabsRegionConnectionsPath:
				return Single<RegionConnectionsView>(path);
			case PreferencesManager.prefabsRegionGroundMoveViewPath:
				return Single<GroundMoveView>(path);
			case PreferencesManager.prefabsMoveOrderArrowViewPath:
				return Single<MoveOrderArrowView>(path);
			case PreferencesManager.prefabsMoveOrderArrowShadowPath:
				return Single<MoveArrowShadow>(path, typeof(UISprite));
			case PreferencesManager.prefabMoveOrderUnitViewPath:
				return MoveOrderUnit(path);
			case PreferencesManager.prefabsInfoEventPath:
				return InfoEvent(path);
			case PreferencesManager.prefabsAudioSourcePath:
				return Single<AudioSource>(path);
			case "Temp/Default_Vectrosity_mat":
				return new Material { name = "Default_Vectrosity_mat" };
			case "Temp/Default_TransparentTexture":
				return new Texture2D(1, 1) { name = "Default_TransparentTexture" };
		}
		if (path.StartsWith("Prefabs/Arrows/"))
		{
			return Single<MoveArrow>(path, typeof(EndCap3dArrow));
		}
		if (path.StartsWith("Fonts/"))
		{
			return Single<UIFont>(path);
		}
		return null;
	}

	static string NameOf(string path)
	{
		return path.Substring(path.LastIndexOf('/') + 1);
	}

	// A prefab of one object with the script T and the other components.
	static GameObject Single<T>(string path, params Type[] others) where T : Component
	{
		GameObject go = Build.Prefab(NameOf(path));
		foreach (Type t in others)
		{
			go.AddComponent(t);
		}
		go.AddComponent<T>();
		return go;
	}

	static RegionAnchorView RegionAnchor(string path)
	{
		RegionAnchorView view = Build.Prefab(NameOf(path)).AddComponent<RegionAnchorView>();
		view.sprite = Build.With<UISprite>(view);
		view.sprite.atlas = Build.Atlas("Atlas_Map");
		return view;
	}

	// The counter of a unit: its icon, the count and the flag of its nation.
	static GameObject UnitCounter(string path)
	{
		GameObject go = Build.Prefab(NameOf(path));
		UISprite icon = Build.With<UISprite>(go.transform);
		icon.atlas = Build.Atlas("Atlas_Map");
		RegionAnchorUnitView view = go.AddComponent<RegionAnchorUnitView>();
		view.sprite = icon;
		view.unitCount = Build.Label(go, "UnitCount");
		view.nationFlag = Build.Sprite(go, "NationFlag", "Atlas_Map");
		return go;
	}

	// The counter on a move's arrow: a button whose click opens the cancel window.
	static GameObject MoveOrderUnit(string path)
	{
		GameObject go = Build.Prefab(NameOf(path));
		go.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 0.1f);
		go.AddComponent<UIButton>();
		go.AddComponent<MoveOrderUnitView>();
		return go;
	}

	// A flash info of the HUD's list: its button and background.
	static GameObject InfoEvent(string path)
	{
		GameObject go = Build.Prefab(NameOf(path));
		go.AddComponent<BoxCollider>();
		UISprite icon = Build.With<UISprite>(go.transform);
		icon.atlas = Build.Atlas("Atlas_HUD");
		HUDInfosEvent info = go.AddComponent<HUDInfosEvent>();
		info.eventButton = go.AddComponent<UIButton>();
		info.eventBackground = Build.Sprite(go, "Background", "Atlas_HUD");
		return go;
	}
}
