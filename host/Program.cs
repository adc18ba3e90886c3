using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Runs the game as the engine would: sets the application's folders, builds the scenes and
/// prefabs that the game loads, opens the first scene and runs frames. Each line of standard input
/// is a person's input:
///   key NAME        presses that key for one frame (a KeyCode name: Return, Escape, M, BackQuote...)
///   click X Y       clicks at that screen point (the map's region there, or a unit counter)
///   click NAME      clicks the object of that name (of the scene in front when several have it)
///   slide NAME V    drags the slider of that name to V (0 to 1)
///   hover NAME      puts the pointer over the object of that name (its tooltip shows after the
///                   delay), `hover` alone takes it off
///   wait S          lets S seconds of game time pass
///   anything else   is typed into the focused text field (the debug console's when it is open)
///                   and ended with Return
/// What the game logs, and each text that its labels show when it changes, goes to standard output.
/// </summary>
static class Program
{
	// Frames run after each line, so the game reacts (a second of game time).
	const int framesPerLine = 30;

	static readonly Dictionary<UILabel, string> sShown = new Dictionary<UILabel, string>();

	static int Main(string[] args)
	{
		string repo = FindRepo();
		if (repo == null)
		{
			Console.Error.WriteLine("Assets/StreamingAssets not found above " + AppContext.BaseDirectory + " or " + Directory.GetCurrentDirectory());
			return 1;
		}
		Application.dataPath = Path.Combine(repo, "Assets");
		Application.streamingAssetsPath = Path.Combine(repo, "Assets", "StreamingAssets");
		Application.persistentDataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "userdata");
		Directory.CreateDirectory(Application.persistentDataPath);

		Application.sceneLoader = Scenes.Load;
		Resources.loader = Prefabs.Load;

		Application.LoadLevel(SceneUtil.scenes[0]);
		RunFrames(framesPerLine);

		string line;
		while (!Application.isQuitting && (line = Console.ReadLine()) != null)
		{
			Console.WriteLine("< " + line);
			RunFrames(Perform(line.Trim()));
		}
		return 0;
	}

	// The repository's folder: the first one holding Assets/StreamingAssets above the program or the
	// current folder.
	static string FindRepo()
	{
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
		{
			for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				if (Directory.Exists(Path.Combine(dir.FullName, "Assets", "StreamingAssets")))
				{
					return dir.FullName;
				}
			}
		}
		return null;
	}

	// Gives the line to the game; returns the frames to run then.
	static int Perform(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string verb = words.Length > 0 ? words[0] : string.Empty;
		string rest = words.Length > 1 ? line.Substring(line.IndexOf(' ')).Trim() : string.Empty;
		float x, y;

		if (verb == "key" && words.Length == 2)
		{
			KeyCode key;
			if (Enum.TryParse(words[1], true, out key))
			{
				Input.PressKey(key);
			}
			else
			{
				Console.WriteLine("? no key " + words[1]);
			}
		}
		else if (verb == "click" && words.Length == 3 && Number(words[1], out x) && Number(words[2], out y))
		{
			ClickAt(new Vector2(x, y));
		}
		else if (verb == "click" && words.Length > 1)
		{
			Click(Find(rest), rest);
		}
		else if (verb == "slide" && words.Length > 2 && Number(words[words.Length - 1], out x))
		{
			string name = rest.Substring(0, rest.LastIndexOf(' ')).Trim();
			GameObject go = Find(name);
			UIProgressBar slider = go == null ? null : go.GetComponent<UIProgressBar>();
			if (slider == null)
			{
				Console.WriteLine("? no slider " + name);
			}
			else
			{
				slider.value = x;
			}
		}
		else if (verb == "hover")
		{
			GameObject go = words.Length > 1 ? Find(rest) : null;
			if (go == null && words.Length > 1)
			{
				Console.WriteLine("? nothing at " + rest);
			}
			else
			{
				UICamera.hoveredObject = go;
			}
		}
		else if (verb == "wait" && words.Length == 2 && Number(words[1], out x))
		{
			return Math.Max(1, (int)Math.Ceiling(x / Engine.frameTime));
		}
		else
		{
			Type(line);
		}
		return framesPerLine;
	}

	// The active object of that name built last, so the one of the scene in front (GameObject.Find
	// for a path "root/child").
	static GameObject Find(string name)
	{
		if (name.Contains("/"))
		{
			return GameObject.Find(name);
		}
		GameObject found = null;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			if (t.name == name)
			{
				found = t.gameObject;
			}
		}
		return found;
	}

	static bool Number(string s, out float value)
	{
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	// A click on the screen: the mouse is there, and what lies under it gets the click.
	static void ClickAt(Vector2 position)
	{
		UICamera.lastEventPosition = position;
		Input.mousePosition = new Vector3(position.x, position.y, 0f);
		Input.SetMouseButton(0);
		Click(ObjectAt(position), position.x + " " + position.y);
	}

	static void Click(GameObject go, string what)
	{
		if (go == null)
		{
			Console.WriteLine("? nothing at " + what);
		}
		else if (!UICamera.Click(go))
		{
			Console.WriteLine("? " + what + " can't be clicked now");
		}
	}

	// The unit counter of a move (it lies over the map) whose collider holds the point, else the
	// map, whose click finds the region there.
	static GameObject ObjectAt(Vector2 position)
	{
		Map map = UnityEngine.Object.FindObjectOfType<Map>();
		if (map == null)
		{
			return null;
		}
		Vector3 world = map.mapCamera != null ? map.mapCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)) : new Vector3(position.x, position.y, 0f);
		foreach (MoveOrderUnitView counter in UnityEngine.Object.FindObjectsOfType<MoveOrderUnitView>())
		{
			BoxCollider box = counter.GetComponent<BoxCollider>();
			Vector3 p = counter.transform.position;
			if (box != null && box.enabled && Math.Abs(world.x - p.x) <= box.size.x / 2f && Math.Abs(world.y - p.y) <= box.size.y / 2f)
			{
				return counter.gameObject;
			}
		}
		return map.gameObject;
	}

	// Types the line into the focused field (the open debug console's when none has the focus),
	// then presses Return.
	static void Type(string text)
	{
		UIInput input = UIInput.selection;
		if (input == null || !input.gameObject.activeInHierarchy)
		{
			DebugCommand console = UnityEngine.Object.FindObjectOfType<DebugCommand>();
			input = console != null && console.inputCommand != null ? console.inputCommand : UnityEngine.Object.FindObjectOfType<UIInput>();
		}
		if (input != null)
		{
			input.isSelected = true;
			input.value = text;
		}
		else if (text.Length > 0)
		{
			Console.WriteLine("? no text field to type into");
		}
		Input.PressKey(KeyCode.Return);
	}

	static void RunFrames(int count)
	{
		for (int i = 0; i < count && !Application.isQuitting; i++)
		{
			Engine.RunFrame();
		}
		ShowLabels();
	}

	// Prints the texts that the visible labels show now and didn't show before, with the label's
	// path below its scene's root.
	static void ShowLabels()
	{
		foreach (UILabel gone in new List<UILabel>(sShown.Keys))
		{
			if (gone == null)
			{
				sShown.Remove(gone);
			}
		}
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
		{
			string text = label.enabled ? NGUIText.StripSymbols(label.text) : string.Empty;
			string before;
			if (string.IsNullOrEmpty(text))
			{
				sShown.Remove(label);	// hidden: the same text shown again is printed again
				continue;
			}
			if (sShown.TryGetValue(label, out before) && before == text)
			{
				continue;
			}
			sShown[label] = text;
			string path = label.name;
			for (Transform t = label.transform.parent; t != null && t.parent != null; t = t.parent)
			{
				path = t.name + "/" + path;
			}
			Console.WriteLine("  [" + path + "] " + text.Replace("\n", "\n    "));
		}
	}
}
