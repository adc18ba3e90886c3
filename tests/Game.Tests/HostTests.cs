// The host played by the README's example session: a new game on Narrows, a move, the
// next player, the turn's end, a save and a load.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Xunit;

public class HostTests
{
	// The input lines of the README's example: the first cell of each row of the section's table.
	static string readmeSession()
	{
		string readme = File.ReadAllText(Path.Combine(TestGame.repoRoot, "README.md"));
		string section = readme.Substring(readme.IndexOf("## Run the game"));
		section = section.Substring(0, section.IndexOf("\n## "));
		return string.Join("\n", Regex.Matches(section, @"^\| `([^`]+)` \|", RegexOptions.Multiline).Select(m => m.Groups[1].Value)) + "\n";
	}

	[Fact]
	public void readmeSessionPlaysATurnThenSavesAndLoads()
	{
		string userDir = TestGame.reset();
		string script = readmeSession();
		TextReader stdin = Console.In;
		TextWriter stdout = Console.Out;
		StringWriter output = new StringWriter();
		object exit;
		try
		{
			Console.SetIn(new StringReader(script));
			Console.SetOut(output);
			exit = typeof(Scenes).Assembly.EntryPoint.Invoke(null, new object[] { new[] { userDir } });
		}
		finally
		{
			Console.SetIn(stdin);
			Console.SetOut(stdout);
			TestGame.reset();
		}
		string log = output.ToString();
		Assert.Equal(0, exit);

		// each part of the session, in its order: the lines after one input come before the next input
		string saved = Path.Combine(userDir, "Saves", "narrows1");
		string[] expected =
		{
			"< click 2308 2417", "Level Loaded : S_GUI_MoveForces", "[DestinationName] Kingsport",
			"< click Validate", "[Map/Northmarch/Anchor_Unit_7/UnitCount] 200", "MoveOrderUnitView(Clone)/GroundUnitCounterAnchor(Clone)/UnitCount] 1",
			"< click OK", "[InfoBox/InfoBoxMessage] Germany",
			"< click OK", "[InfoBox/InfoBoxTitle] The battles begin",
			"[InfoBox/InfoBoxTitle] New turn", "[InfoBox/InfoBoxMessage] England",
			"< click InfoBox", "[Map/Northmarch/Anchor_Unit_7/UnitCount] 200", "[Map/Kingsport/Anchor_Unit_9/UnitCount] 900",
			"< narrows1", "Game saved in " + saved,
			"< click Load narrows1", "Loading " + saved, "LOAD Orders File", "PLAYER (1) TYPE Human",
			"< click Continue", "Level Loaded : S_Game", "[Map/Northmarch/Anchor_Unit_7/UnitCount] 200", "[Map/Kingsport/Anchor_Unit_9/UnitCount] 900",
		};
		int at = 0;
		foreach (string text in expected)
		{
			int found = log.IndexOf(text, at, StringComparison.Ordinal);
			Assert.True(found >= 0, "missing after position " + at + ": " + text + "\n" + log);
			at = found + text.Length;
		}
		Assert.True(File.Exists(Path.Combine(saved, PreferencesManager.regionsDataFilename)));
	}
}
