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
		return userDir;
	}

	/// <summary>Runs the given number of frames.</summary>
	public static void frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.RunFrame();
	}

	/// <summary>The program's start: the host's scenes and prefabs, the first scene, then the main menu.</summary>
	public static void start()
	{
		reset();
		Application.sceneLoader = Scenes.Load;
		Resources.loader = Prefabs.Load;
		Application.LoadLevel(SceneUtil.scenes[0]);
		frames(30);
	}

	/// <summary>
	/// A new game as a person starts it: New Game, Launch (the shipped scenario with the profile's
	/// players, a human first), Continue, and the click that closes the human's turn box.
	/// </summary>
	public static GameScene newGame()
	{
		start();
		click("NewGame");
		click("Launch");
		click("Continue");
		GameScene scene = UnityEngine.Object.FindObjectOfType<GameScene>();
		Assert.True(scene.infoBox.isVisible);
		click("InfoBox");
		Assert.Equal(PlayerType.Human, GameController.Instance.players.current.playerType);
		return scene;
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

	/// <summary>A click on that object, then a second of frames.</summary>
	public static void click(string name)
	{
		Assert.True(UICamera.Click(find(name)), name + " can't be clicked");
		frames(30);
	}
}
