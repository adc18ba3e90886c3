// Shared test set-up: a fresh engine state, the shipped data and a user folder of the test's own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
	// The settings as the program starts with them: scenario files and tests change them, reset puts them back.
	static readonly Dictionary<FieldInfo, object> sPreferences = typeof(PreferencesManager)
		.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => !f.IsLiteral && !f.IsInitOnly)
		.ToDictionary(f => f, f => f.GetValue(null));

	public static string repoRoot
	{
		get
		{
			string dir = AppContext.BaseDirectory;
			while (dir != null && !File.Exists(Path.Combine(dir, "Game.sln")))
				dir = Path.GetDirectoryName(dir);
			return dir;
		}
	}

	/// <summary>Resets the engine and the settings, points Application at the repo's Assets and a new empty user folder, returned.</summary>
	public static string reset()
	{
		Engine.Reset();
		foreach (KeyValuePair<FieldInfo, object> pair in sPreferences)
			pair.Key.SetValue(null, pair.Value);
		Application.dataPath = Path.Combine(repoRoot, "Assets");
		Application.streamingAssetsPath = Path.Combine(repoRoot, "Assets", "StreamingAssets");
		string userDir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(userDir);
		Application.persistentDataPath = userDir;
		UICamera.lastEventPosition = Vector2.zero;
		return userDir;
	}

	/// <summary>Runs the given number of frames.</summary>
	public static void frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.RunFrame();
	}

	/// <summary>
	/// The engine opens the first scene with the host's scenes and prefabs (or the assets given):
	/// the game controller starts on its root and shows the main menu.
	/// </summary>
	public static GameController open(Func<string, Type, UnityEngine.Object> assets = null)
	{
		Application.sceneLoader = Scenes.Load;
		Resources.loader = assets ?? Prefabs.Load;
		Application.LoadLevel(SceneUtil.scenes[0]);
		frames(30);
		return GameController.Instance;
	}

	/// <summary>The program's start on a new user folder.</summary>
	public static GameController start()
	{
		reset();
		return open();
	}

	/// <summary>
	/// A new game as a person starts it: New Game, then Launch (the shipped scenario). With the
	/// profile's players (a human first): Continue, and the click that closes the human's turn box.
	/// With computers given: the first that many players are computers and the others off, the alert
	/// that no human plays is answered OK, and Continue starts the computers at once.
	/// </summary>
	public static GameScene newGame(int computers = -1)
	{
		start();
		click("NewGame");
		PlayerList players = GameController.Instance.players;
		for (int i = 0; computers >= 0 && i < players.count; i++)
			players.playerAtIndex(i).playerType = i < computers ? PlayerType.Computer : PlayerType.Disabled;
		click("Launch");
		if (computers >= 0)
		{
			click("OK");
			Assert.True(UICamera.Click(find("Continue")));
			frames(1);
			return UnityEngine.Object.FindObjectOfType<GameScene>();
		}
		click("Continue");
		GameScene scene = UnityEngine.Object.FindObjectOfType<GameScene>();
		Assert.True(scene.infoBox.isVisible);
		click("InfoBox");
		Assert.Equal(PlayerType.Human, GameController.Instance.players.current.playerType);
		return scene;
	}

	/// <summary>Runs frames, closing the game scene's info box as a player would, until done.</summary>
	public static void playUntil(Func<bool> done)
	{
		for (int frame = 0; !done(); frame++)
		{
			Assert.True(frame < 3000, "the game stopped moving");
			InfoBox box = UnityEngine.Object.FindObjectOfType<InfoBox>();
			if (box != null && box.isVisible)
				UICamera.Click(box.gameObject);
			frames(1);
		}
	}

	/// <summary>A click on the map at that screen point (the map's camera shows the map's point (x, y) there), then a second of frames; whether the map took it.</summary>
	public static bool clickAt(float x, float y)
	{
		UICamera.lastEventPosition = new Vector2(x, y);
		Input.mousePosition = new Vector3(x, y, 0f);
		Input.SetMouseButton(0);
		bool clicked = UICamera.Click(UnityEngine.Object.FindObjectOfType<Map>().gameObject);
		frames(30);
		return clicked;
	}

	/// <summary>A click on the map a little off the region's centre (each zone fans out from its region's position).</summary>
	public static void clickOn(Region region)
	{
		Assert.True(clickAt(region.position.x + 100f, region.position.y + 50f));
	}

	/// <summary>The text of the tooltip of the scene in front, as the host prints it ([Tooltip/Label]).</summary>
	public static string tooltip
	{
		get { return find("Tooltip").GetComponent<TallenorGameTooltip>().text.text; }
	}

	/// <summary>The active object of that name built last (the scene in front's), as the host finds it.</summary>
	public static GameObject find(string name)
	{
		GameObject found = null;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.name == name)
				found = t.gameObject;
		return found;
	}

	/// <summary>Whether the object of that name or path (a scene's root, or "root/child") is there and active.</summary>
	public static bool shown(string path)
	{
		return GameObject.Find(path) != null;
	}

	/// <summary>The interface string of the current language.</summary>
	public static string str(LocalizedStrCode code)
	{
		return LocalizeManager.Instance.strFor(code);
	}

	/// <summary>The slider of that name dragged to the value, then two frames.</summary>
	public static void slide(string name, float value)
	{
		find(name).GetComponent<UIProgressBar>().value = value;
		frames(2);
	}

	/// <summary>A click on that object, then a second of frames.</summary>
	public static void click(string name)
	{
		Assert.True(UICamera.Click(find(name)), name + " can't be clicked");
		frames(30);
	}
}
