// The information windows as the host builds them: the war table, the war report and its
// details, the save window's alerts, and the options' achievements, scores and statistics pages.
// Expected figures are read from the running game.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

/// <summary>
/// Each test starts its own game through TestGame, drives the windows by clicking objects by name,
/// and compares their labels with figures read from the controller.
/// </summary>
public class InfoWindowsTests
{
	/// <summary>
	/// Read on every use, so it always follows the game that the latest newGame or start created.
	/// </summary>
	static GameController game { get { return GameController.Instance; } }

	// A new game, and its first human player.
	static Player newGame()
	{
		TestGame.newGame();
		return game.players.current;
	}

	// The rows of a window: the components T under the object of that name, in their order.
	static T[] rows<T>(string parent) where T : Component
	{
		// The parent-name filter keeps only direct children, so components nested deeper in a row,
		// such as a row's own labels when T is UILabel, are not counted as rows.
		return find(parent).GetComponentsInChildren<T>().Where(c => c.transform.parent.name == parent).ToArray();
	}

	static string label(Component row, string name)
	{
		// First throws when the row has no label of that name, so a renamed label fails the test
		// instead of being compared as null.
		return row.GetComponentsInChildren<UILabel>().First(l => l.name == name).text;
	}

	// The save window's field: the name typed and ended with Return.
	static void typeSaveName(string name)
	{
		UIInput input = find("SaveName").GetComponent<UIInput>();
		// Selecting the field first makes the Return key go to it; the 30 frames give the window
		// time to react with an alert or a save.
		input.isSelected = true;
		input.value = name;
		Input.PressKey(KeyCode.Return);
		TestGame.frames(30);
	}

	[Fact]
	public void theWarTableShowsAMajorNationARowByScoreWithTheLeaderAndItsWars()
	{
		newGame();
		Nation[] majors = game.nations.listMajor;
		Nation first = majors[1], enemy = majors[2];
		// Seven points put this nation at the head of the sorted table; the war is set with the
		// current turn, and the row must show the current year.
		first.pvScore = 7;
		game.nations.setRelation(first.id, enemy.id, NationRelationType.Enemy, game.scenario.turnCount);

		// Clicking another nation's unselected flag opens the war table; its help alert comes
		// first, and OK turns off the profile's flag so it is not shown again.
		click("Nation" + enemy.alias + "Unselected");
		Assert.True(shown(SceneUtil.guiWarTable));
		Assert.Equal(str(LocalizedStrCode.GUIWarTable_HelpAlert), AlertManager.Instance.message);
		click("OK");
		Assert.False(game.userProfile.showWarTableHelpAlert);

		WarTableEntry[] entries = rows<WarTableEntry>("WarTableEntries");
		// Minor nations are left out because the table has rows only for the majors.
		Nation[] sorted = game.nations.nationSortedByHigherScore().Where(n => !n.isMinor).ToArray();
		Assert.Equal(sorted.Select(n => n.nameM), entries.Select(e => e.nationLabel.text));
		Assert.Equal(sorted.Select(n => n.pvScore.ToString()), entries.Select(e => e.pvLabel.text));
		Assert.Same(first, sorted[0]);
		// Only the first row shows the leader sprite; with six majors, for example, the expected
		// list is true followed by five false.
		Assert.Equal(new[] { true }.Concat(Enumerable.Repeat(false, sorted.Length - 1)), entries.Select(e => e.leadSprite.enabled));
		WarTableEntry row = entries[0];
		// Row 0 belongs to the leader; its first versus slot shows the enemy's flag with the
		// "_Normal" suffix, and its second slot is expected to be inactive.
		Assert.Equal(ResourceManager.flagNameForNation(enemy) + "_Normal", row.nationVsFlag[0].spriteName);
		Assert.Equal(game.scenario.current.year.ToString(), row.nationVsDeclarationOfWarYearLabels[0].text);
		Assert.False(row.nationVsFlag[1].gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}

	// The player's nation infos: its defence rows, summed over the battles that defendedRegionId lists.
	static void assertDefenceRows(int turn, Player player)
	{
		click("Nation" + player.nationId.toNation().alias + "Selected");
		// The map takes each attacking player to the regions of this player it attacked that turn;
		// a null result becomes an empty map, so both sums are 0.
		Dictionary<PlayerId, RegionId[]> battles = StatisticsManager.Instance.defendedRegionId(turn, player.id) ?? new Dictionary<PlayerId, RegionId[]>();
		BattleStats[] stats = battles.SelectMany(b => b.Value.Select(r => StatisticsManager.Instance.statsForAttackedRegion(turn, b.Key, r))).ToArray();
		// Losses in defence are the defender's armies lost, and kills are the attackers' armies
		// lost; the sums are taken as long and cast back before formatting.
		Assert.Equal(LocalizeManager.formatLocalNumber((uint)stats.Sum(b => (long)b.totalDefenderUnitLost(UnitType.Army))), find("ArmyLossesDefense").GetComponent<UILabel>().text);
		Assert.Equal(LocalizeManager.formatLocalNumber((uint)stats.Sum(b => (long)b.totalAttackerUnitLost(UnitType.Army))), find("ArmyKillsDefense").GetComponent<UILabel>().text);
		click("Close");
	}

	[Fact]
	public void theWarReportShowsTheLastTurnsAttackItsGroupsAndMoveOrders()
	{
		Player human = newGame();
		// a region of the human's nation beside one of another major nation, attacked with all its armies
		Region from = null, target = null;
		foreach (RegionId id in game.regions.regionsForNation(human.nationId))
		{
			RegionId[] near = game.regions.adjacentMajorRegion(id);
			RegionId other = near == null ? null : near.FirstOrDefault(r => r.toRegion().nationId != human.nationId);
			// The target == null test keeps the first pair found, so later regions cannot
			// overwrite it; if no region borders a foreign major one, target stays null and the
			// next line throws.
			if (other != null && target == null)
			{
				from = id.toRegion();
				target = other.toRegion();
			}
		}
		Player defender = game.players.playerForNation(target.nationId);
		// Twenty armies are built first, and the move then sends every army life point the origin
		// holds.
		new BuildOrder(human.id, from.id, UnitType.Army, 20).execute(human.id);
		uint armies = from.unitLifePointsForType(UnitType.Army);
		game.orders.addOrderForPlayer(new MoveOrder(human.id, from.id, target.id, armies, 0), human.id);
		// Orders are left, so EndTurn asks for confirmation; after OK, the computers play until
		// the war report opens at the human's next turn.
		click("EndTurn");
		click("OK");
		playUntil(() => shown(SceneUtil.guiWarReport));
		TestGame.frames(30);
		Assert.Same(human, game.players.current);
		Assert.Equal(str(LocalizedStrCode.GUIWarReport_HelpAlert), AlertManager.Instance.message);
		click("OK");

		// the attack's row, from the battle's statistics
		int turn = game.scenario.current.turnCount - 1;
		BattleStats battle = StatisticsManager.Instance.statsForAttackedRegion(turn, human.id, target.id);
		WarReportEntryAttack attack = rows<WarReportEntryAttack>("Attacks").Single();
		Assert.Equal(target.name, label(attack, "Region"));
		// The label reads "before -> after"; for example, 28 armies that lost 5 show "28 -> 23".
		Assert.Equal(armies + " -> " + (armies - battle.totalAttackerUnitLost(UnitType.Army)), label(attack, "Army"));

		// its details: a row for each group that attacked
		click("Details");
		Assert.Equal(target.name, label(find("AttackDetails").transform, "DetailsRegion"));
		WarReportEntryAttackDetails[] groups = rows<WarReportEntryAttackDetails>("AttackGroups");
		// There is one details row for each offensive group in the battle's statistics, and the
		// first one starts from the origin region.
		Assert.Equal(battle.unitOffenseGroupInfosCount(), groups.Length);
		Assert.Equal(from.name, label(groups[0], "Origin"));
		click("DetailsClose");

		// the move orders' tab: the attack order, and only that tab's rows shown
		click("MoveOrdersTab");
		// After the tab switch, find returns null for the attacks list, showing that only the move
		// orders' rows are displayed.
		Assert.Null(find("Attacks"));
		WarReportEntryMoveOrder move = rows<WarReportEntryMoveOrder>("MoveOrders").Single();
		Assert.Equal(target.name, label(move, "Destination"));
		Assert.Equal(armies.ToString(), label(move, "Army"));
		Assert.Equal("WarReport_AttackOrder", move.attackMoveSprite.spriteName);
		click("DefenseTab");
		Dictionary<PlayerId, RegionId[]> defended = StatisticsManager.Instance.defendedRegionId(turn, human.id);
		// One defence row is expected for each region attacked, counted over all attackers, or
		// none when the map is null.
		Assert.Equal(defended == null ? 0 : defended.Values.Sum(r => r.Length), rows<WarReportEntryDefense>("Defenses").Length);

		// the nation's infos: the defence rows sum the battles fought against the nation's regions
		click("Close");
		assertDefenceRows(turn, human);
		// the attacked nation, played by a person from now on, shows this battle at its turn
		Assert.Contains(target.id, StatisticsManager.Instance.defendedRegionId(turn, defender.id)[human.id]);
		defender.playerType = PlayerType.Human;
		click("EndTurn");
		click("OK");
		playUntil(() => game.players.current == defender);
		assertDefenceRows(turn, defender);
		// its war report's defence row: the defender's points in that battle, not the attacker's
		playUntil(() => shown(SceneUtil.guiWarReport));
		TestGame.frames(30);
		click("DefenseTab");
		WarReportEntryDefense defence = rows<WarReportEntryDefense>("Defenses").Single(r => label(r, "Region") == target.name);
		// The VP column must show the defender's points in that battle.
		Assert.Equal(battle.totalDefenderVP().ToString(), label(defence, "VP"));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void theScoresPageRanksThePlayersStillInTheGameByScore()
	{
		newGame();
		Player[] players = game.players.playersAlive;
		for (int i = 0; i < players.Length; i++)
			players[i].score = 3 * i;
		// Escape opens the menu that holds the Scores button.
		Input.PressKey(KeyCode.Escape);
		TestGame.frames(30);
		click("Scores");

		Player[] sorted = game.players.alivePlayersSortedByHigherScore();
		RankWidget[] entries = rows<RankWidget>("ScoreEntries");
		Assert.Equal(sorted.Select((p, i) => (i + 1) + ". " + p.nationId.toNation().nameM), entries.Select(e => e.rankLabel.text));
		Assert.Equal(sorted.Select(p => LocalizeManager.formatLocalNumber(p.score) + " " + str(LocalizedStrCode.RankScreen_VP)), entries.Select(e => e.score.text));
		Assert.Equal(3 * (players.Length - 1), sorted[0].score);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void theStatisticsPageShowsEachPlayersOrdersBattlesScoreAndTreasury()
	{
		Player human = newGame();
		click("EndTurn");
		click("OK");
		// Every player has played turn 0 by the time the human's turn 1 comes, so turn 0's
		// statistics are complete.
		playUntil(() => game.scenario.turnCount == 1 && game.players.current == human);
		game.showStatistics();
		TestGame.frames(30);

		Player[] players = game.players.nonDisabledPlayerList;
		UILabel[] entries = rows<UILabel>("StatisticsEntries");
		Assert.Equal(players.Length, entries.Length);
		for (int i = 0; i < players.Length; i++)
		{
			StatisticsPlayer stat = StatisticsManager.Instance.statForPlayerId(0, players[i].id);
			// the history holds the score that the HUD shows, the turn's regions counted
			string[] lines = entries[i].text.Split('\n');
			Assert.Equal(players[i].nationId.toNation().nameM, lines[0]);
			Assert.Contains(str(LocalizedStrCode.GameScene_TT_Command_MoveForces) + " " + StatisticsManager.Instance.nbOrdersForType(players[i].id, OrderType.Move), lines[1]);
			Assert.Contains(str(LocalizedStrCode.GameScene_TT_Command_Spy) + " " + StatisticsManager.Instance.nbOrdersForType(players[i].id, OrderType.Spy), lines[1]);
			Assert.Equal(str(LocalizedStrCode.Rules_Tab_Combats) + " " + StatisticsManager.Instance.nbBattle(players[i].id), lines[2]);
			Assert.Equal(str(LocalizedStrCode.GameScene_TT_VP) + " " + LocalizeManager.formatLocalNumber(players[i].score), lines[3]);
			Assert.Equal(str(LocalizedStrCode.GeneralStrings_Treasury) + " " + LocalizeManager.formatLocalDevise(stat.treasuryEarned), lines[4]);
		}
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void theAchievementsPageShowsEachAchievementAndWhetherItIsUnlocked()
	{
		start();
		// one unlocked, as the online service hands it back
		TallenorAchievement[] achievements = TallenorStatAndAchievementManager.Instance.listAchievements();
		// The achievement is marked achieved and handed back through setAchievementList, the way
		// the service's answer arrives.
		achievements[3].achieved = true;
		TallenorStatAndAchievementManager.Instance.setAchievementList(achievements);
		click("Options");
		click("Achievements");

		UILabel[] entries = rows<UILabel>("AchievementEntries");
		Assert.Equal(achievements.Select(a => a.apiName), entries.Select(e => e.text));
		// Unlocked entries are drawn at full alpha and locked ones at half.
		Assert.Equal(achievements.Select(a => a == achievements[3] ? 1f : 0.5f), entries.Select(e => e.alpha));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void savingWithoutANameAsksForOneAndKeepsTheWindow()
	{
		newGame();
		Input.PressKey(KeyCode.Escape);
		TestGame.frames(30);
		click("Save");
		// If the number of save folders is unchanged afterwards, nothing was written.
		int saves = Directory.GetDirectories(PreferencesManager.pathToUserSaveDir).Length;
		// A name made only of spaces counts as no name.
		typeSaveName("  ");

		Assert.Equal(str(LocalizedStrCode.Alert_SaveNameNeeded_Title), AlertManager.Instance.title);
		click("OK");
		Assert.True(shown(SceneUtil.saveGame));
		Assert.Equal(saves, Directory.GetDirectories(PreferencesManager.pathToUserSaveDir).Length);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void savingUnderAnExistingNameAsksFirstCancelKeepsTheWindowAndOkOverwrites()
	{
		newGame();
		Input.PressKey(KeyCode.Escape);
		TestGame.frames(30);
		click("Save");
		typeSaveName("Slot");
		Assert.False(shown(SceneUtil.saveGame));
		string nations = Path.Combine(PreferencesManager.pathToUserSaveDir, "Slot", PreferencesManager.nationsDataFileName);
		// The first nation's treasury is read from the saved nations file, so what is on disk is
		// compared, not what is in memory.
		Func<object> savedTreasury = () => ((Dictionary<string, object>)((List<object>)ParserUtil.load(nations)["nations"])[0])["treasury"];
		object before = savedTreasury();
		// The treasury is changed in memory after the first save, so only an overwrite can put the
		// new value into the file.
		game.nations.nationAtIndex(0).treasury = 12345;

		click("Save");
		typeSaveName("Slot");
		Assert.Equal(str(LocalizedStrCode.Alert_OverwriteSavedGame_Title), AlertManager.Instance.title);
		click("Cancel");
		Assert.True(shown(SceneUtil.saveGame));
		// Cancel leaves the file as it was.
		Assert.Equal(before, savedTreasury());

		click("Save");
		// The field still holds "Slot", so Save raises the same question; OK overwrites, and the
		// file then holds 12345, read back as a long.
		click("OK");
		Assert.False(shown(SceneUtil.saveGame));
		Assert.Equal(12345L, savedTreasury());
		Assert.Empty(Engine.exceptions);
	}
}
