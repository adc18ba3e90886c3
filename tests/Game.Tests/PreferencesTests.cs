// Tests of the game's settings: a scenario's tuning values and the preference console commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PreferencesTests
{
	/// <summary>
	/// Writes the dictionary to the file and reads back its "scenario" entry, so the values
	/// compared have made the trip through the file format.
	/// </summary>
	static Dictionary<string, object> throughFile(Dictionary<string, object> root, string path)
	{
		ParserUtil.save(root, path, true);
		return (Dictionary<string, object>)ParserUtil.load(path)["scenario"];
	}

	[Fact]
	public void aScenarioTuningValuesGoIntoThePreferencesAndComeBackTheSame()
	{
		string path = Path.Combine(TestGame.reset(), "scenario.json");
		// Every value a scenario file holds, each changed from what the game has now.
		Dictionary<string, object> values = throughFile(new ScenarioModel("s").toDictionary(), path);
		foreach (string key in new[] { "playedTime", "lastDatePlayed", "newScenario", "mapLayers", "eraYears" })
			values.Remove(key);
		// The keys are copied first so the loop may write the values while it walks them.
		foreach (string key in new List<string>(values.Keys))
		{
			object value = values[key];
			// Each value moves to something else of its type: a long by one, a double by a half, a
			// bool flipped, the colour and the dice to other valid strings, and any other string
			// gets an "x" added.
			if (value is long)
				values[key] = (long)value + 1;
			else if (value is double)
				values[key] = (double)value + 0.5;
			else if (value is bool)
				values[key] = !(bool)value;
			else if (key == "seaRegionColor")
				values[key] = "336699";
			else if (key == "diceTypeForCombat")
				values[key] = DiceType.DICE_1D8.ToString();
			else
				values[key] = value + "x";
		}

		ScenarioModel model = new ScenarioModel("t");
		Assert.True(model.fromDictionary(values));
		// fromDictionary writes the values into the static preferences, so the changed fortify
		// amount shows there.
		Assert.Equal((long)PreferencesManager.fortifyAmount, values["fortifyAmount"]);
		Assert.Equal(DiceType.DICE_1D8, PreferencesManager.diceTypeForCombat);

		Dictionary<string, object> back = throughFile(model.toDictionary(), path);
		foreach (KeyValuePair<string, object> pair in values)
			Assert.True(pair.Value.Equals(back[pair.Key]), pair.Key + ": " + pair.Value + " came back as " + back[pair.Key]);
	}

	[Fact]
	public void aPreferenceCommandTypedInTheConsoleChangesTheValueAndRefusesAMalformedOne()
	{
		TestGame.reset();
		GameObject go = new GameObject("DebugConsole");
		UIInput input = go.AddComponent<UIInput>();
		UILabel output = go.AddComponent<UILabel>();
		DebugCommand console = go.AddComponent<DebugCommand>();
		console.inputCommand = input;
		console.outputCommand = output;
		// One frame lets the console component start before any line is typed.
		TestGame.frames(1);

		// A well-formed command sets the preference, empties the field and echoes the new value.
		type(input, "fortifyAmount 4321");
		Assert.Equal(4321u, PreferencesManager.fortifyAmount);
		Assert.Equal(string.Empty, input.value);
		Assert.Contains("4321", output.text);

		foreach (string malformed in new[] { "fortifyAmount -5", "fortifyAmount 12x" })
		{
			// A negative or non-numeric amount leaves the preference as it was, keeps the line in
			// the field and shows the format error.
			type(input, malformed);
			Assert.Equal(4321u, PreferencesManager.fortifyAmount);
			Assert.Equal(malformed, input.value);
			Assert.Contains(DebugCommandDefs.wrongFormatError, output.text);
		}

		type(input, "combatDice 8");
		Assert.Equal(DiceType.DICE_1D8, PreferencesManager.diceTypeForCombat);
		// A dice count that is not a number leaves the 1D8 set before.
		type(input, "combatDice eight");
		Assert.Equal(DiceType.DICE_1D8, PreferencesManager.diceTypeForCombat);
	}

	// Types the line in the console's field and presses Return (then lets it go), as the player does.
	static void type(UIInput input, string line)
	{
		input.value = line;
		// Only a selected field takes the Return key.
		input.isSelected = true;
		Input.PressKey(KeyCode.Return);
		TestGame.frames(2);
	}
}
