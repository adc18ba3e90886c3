// Shared test set-up: a fresh engine state, the shipped data and a user folder of the test's own.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestGame
{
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

	/// <summary>Resets the engine, points Application at the repo's Assets and a new empty user folder, returned.</summary>
	public static string reset()
	{
		Engine.Reset();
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
}
