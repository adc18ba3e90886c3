/*
 * Builds the information windows the same way as the game windows. Each one gets a root with its
 * script, then labels, grids and the row prefabs those grids are filled from, then help and close
 * buttons, and finally Done. Each row prefab is created through Build.Prefab, so it waits inactive
 * under the asset holder, and its script receives both the grid and the prefab. The war table and
 * war report use Build.Panel and CloseWindowButton with fadeOut. The save, achievements, scores
 * and statistics pages have plain buttons bound to their own handlers. sNations from the game
 * scene's builder sizes the war table's enemy columns.
 */
using UnityEngine;

/// <summary>
/// The information windows: the war table and the war report over the game, the save window and
/// the options' achievements, scores and statistics pages, with their rows' prefabs.
/// </summary>
static partial class Scenes
{
	// The war table: its titles and a grid that gets one row for each major nation, which shows the
	// nation's flag, name and score, a mark on the leader, and the flag and the year of the declaration
	// of war of each major nation it is at war with.
	static GameObject WarTable()
	{
		GameObject root = Root(SceneUtil.guiWarTable);
		Build.Panel(root);
		GUIWarTable gui = root.AddComponent<GUIWarTable>();
		gui.title = Build.Label(root, "Title");
		gui.clickToSeeLabel = Build.Label(root, "ClickToSee");
		gui.nationVPLabel = Build.Label(root, "NationVPTitle");
		gui.atWarWithLabel = Build.Label(root, "AtWarWithTitle");
		gui.grid = Build.Add<UIGrid>(root, "WarTableEntries");
		// Rows stack top to bottom, one per nation the table fills in.
		gui.grid.arrangement = UIGrid.Arrangement.Vertical;

		GameObject go = Build.Prefab("WarTableEntry");
		WarTableEntry entry = go.AddComponent<WarTableEntry>();
		entry.nationFlag = Build.Sprite(go, "Flag");
		entry.nationLabel = Build.Label(go, "Nation");
		entry.pvLabel = Build.Label(go, "VP");
		entry.leadSprite = Build.Sprite(go, "Lead");
		entry.nationVsFlagBg = Build.Sprite(go, "EnemiesBackground");
		// There is one enemy slot for each other nation: 6 − 1 = 5, named EnemyFlag1 to
		// EnemyFlag5. The two arrays have the same length and are paired by index.
		entry.nationVsFlag = new UISprite[sNations.Length - 1];
		entry.nationVsDeclarationOfWarYearLabels = new UILabel[sNations.Length - 1];
		for (int i = 0; i < entry.nationVsFlag.Length; i++)
		{
			entry.nationVsFlag[i] = Build.Sprite(go, "EnemyFlag" + (i + 1));
			entry.nationVsDeclarationOfWarYearLabels[i] = Build.Label(go, "EnemyYear" + (i + 1));
		}
		gui.entryPrefab = entry;

		Build.Button(root, "Help", gui.onShowHelpAlert).gameObject.AddComponent<HelpButtonGUITooltip>();
		CloseWindowButton(root, gui.fadeOut);
		return Done(root);
	}

	// Three tabs of rows; a click on an attack row's Details shows the groups that attacked.
	static GameObject WarReport()
	{
		GameObject root = Root(SceneUtil.guiWarReport);
		Build.Panel(root);
		GUIWarReport gui = root.AddComponent<GUIWarReport>();
		gui.title = Build.Label(root, "Title");
		// Each tab is a button with a label child; only the label is stored, and the button
		// reaches the script only through its callback.
		gui.attackTabLabel = Build.Label(Build.Button(root, "AttackTab", gui.onAttackTab), "AttackTabLabel");
		gui.defenseTabLabel = Build.Label(Build.Button(root, "DefenseTab", gui.onDefenseTab), "DefenseTabLabel");
		gui.moveOrdersTabLabel = Build.Label(Build.Button(root, "MoveOrdersTab", gui.onMoveOrdersTab), "MoveOrdersTabLabel");
		gui.attackGrid = Build.Add<UIGrid>(root, "Attacks");
		gui.defenseGrid = Build.Add<UIGrid>(root, "Defenses");
		gui.moveOrdersGrid = Build.Add<UIGrid>(root, "MoveOrders");

		GameObject go = Build.Prefab("WarReportEntryAttack");
		WarReportEntryAttack attack = go.AddComponent<WarReportEntryAttack>();
		attack.winLose = Build.Sprite(go, "WinLose");
		attack.pvBackground = Build.Sprite(go, "VPBackground");
		attack.attackedNationFlag = Build.Sprite(go, "Flag");
		attack.attackedRegionName = Build.Label(go, "Region");
		attack.attackedRegionTheaterName = Build.Label(go, "Theater");
		attack.attackArmyInitial = Build.Label(go, "Army");
		attack.attackArmyLost = Build.Label(go, "ArmyLost");
		attack.attackNavyInitial = Build.Label(go, "Navy");
		attack.attackNavyLost = Build.Label(go, "NavyLost");
		attack.attackPV = Build.Label(go, "VP");
		// Details is a child of the row, so the callback climbs from the clicked button to its
		// parent. That way each copied row opens its own details.
		attack.detailsButton = Build.Button(go, "Details", () => UIButton.current.transform.parent.GetComponent<WarReportEntryAttack>().onDetails());
		gui.attackEntryPrefab = attack;

		go = Build.Prefab("WarReportEntryDefense");
		WarReportEntryDefense defense = go.AddComponent<WarReportEntryDefense>();
		// The defense row's background is a UIButton on the row object itself, with no callback
		// set here.
		defense.background = go.AddComponent<UIButton>();
		defense.winLose = Build.Sprite(go, "WinLose");
		defense.pvBackground = Build.Sprite(go, "VPBackground");
		defense.attackedNationFlag = Build.Sprite(go, "Flag");
		defense.defendedRegionName = Build.Label(go, "Region");
		defense.defendedRegionTheaterName = Build.Label(go, "Theater");
		defense.defenseArmyInitial = Build.Label(go, "Army");
		defense.defenseArmyLost = Build.Label(go, "ArmyLost");
		defense.defenseNavyInitial = Build.Label(go, "Navy");
		defense.defenseNavyLost = Build.Label(go, "NavyLost");
		defense.defensePV = Build.Label(go, "VP");
		gui.defenseEntryPrefab = defense;

		go = Build.Prefab("WarReportEntryMoveOrder");
		WarReportEntryMoveOrder move = go.AddComponent<WarReportEntryMoveOrder>();
		move.background = Build.Sprite(go, "Background");
		move.attackMoveSprite = Build.Sprite(go, "Kind");
		move.destNationFlag = Build.Sprite(go, "Flag");
		move.originRegionName = Build.Label(go, "Origin");
		move.originRegionTheaterName = Build.Label(go, "OriginTheater");
		move.destRegionName = Build.Label(go, "Destination");
		move.destRegionTheaterName = Build.Label(go, "DestinationTheater");
		move.armyMovedCount = Build.Label(go, "Army");
		move.navyMovedCount = Build.Label(go, "Navy");
		gui.moveOrderEntryPrefab = move;

		// The details panel lives under the window root, while its grid is stored on gui, not on
		// details.
		WarReportDetails details = Build.Add<WarReportDetails>(root, "AttackDetails");
		details.nationFlag = Build.Sprite(details, "DetailsFlag");
		details.destRegionName = Build.Label(details, "DetailsRegion");
		details.destRegionTheater = Build.Label(details, "DetailsTheater");
		gui.details = details;
		gui.detailsGrid = Build.Add<UIGrid>(details, "AttackGroups");
		Build.Button(details, "DetailsClose", gui.onCloseDetails);

		go = Build.Prefab("WarReportEntryAttackDetails");
		WarReportEntryAttackDetails group = go.AddComponent<WarReportEntryAttackDetails>();
		group.background = Build.Sprite(go, "Background");
		group.originRegionName = Build.Label(go, "Origin");
		group.originRegionTheater = Build.Label(go, "OriginTheater");
		group.armyInitial = Build.Label(go, "Army");
		group.armyLost = Build.Label(go, "ArmyLost");
		group.navyInitial = Build.Label(go, "Navy");
		group.navyLost = Build.Label(go, "NavyLost");
		gui.attackDetailsEntryPrefab = group;

		Build.Button(root, "Help", gui.onShowHelpAlert).gameObject.AddComponent<HelpButtonGUITooltip>();
		CloseWindowButton(root, gui.fadeOut);
		return Done(root);
	}

	// The save window: the name typed in its field (ended with Return) or the Save button saves the game.
	static GameObject SaveGame()
	{
		GameObject root = Root(SceneUtil.saveGame);
		SaveGame gui = root.AddComponent<SaveGame>();
		gui.title = Build.Label(root, "Title");
		gui.saveName = Build.Add<UIInput>(root, "SaveName");
		gui.saveName.label = Build.Label(gui.saveName, "Label");
		// Ending the name field with Return and pressing Save both run onSave.
		EventDelegate.Set(gui.saveName.onSubmit, gui.onSave);
		Build.Button(root, "Save", gui.onSave);
		Build.Button(root, "Close", gui.onClose);
		return Done(root);
	}

	static GameObject AchievementsScene()
	{
		GameObject root = Root(SceneUtil.achievements);
		Achievements gui = root.AddComponent<Achievements>();
		gui.title = Build.Label(root, "Title");
		gui.grid = Build.Add<UIGrid>(root, "AchievementEntries");
		// The achievements, scores and statistics pages pair a grid with a single-widget or small
		// row prefab, which their scripts fill in.
		gui.entryPrefab = Build.Prefab("AchievementEntry").AddComponent<UILabel>();
		Build.Button(root, "Close", gui.onClose);
		return Done(root);
	}

	// The scores page: its titles and a grid that gets one RankWidget row for each player still in
	// the game.
	static GameObject ScoresScene()
	{
		GameObject root = Root(SceneUtil.scores);
		Scores gui = root.AddComponent<Scores>();
		gui.title = Build.Label(root, "Title");
		gui.entryTitle = Build.Label(root, "EntryTitle");
		gui.entryDescription = Build.Label(root, "EntryDescription");
		gui.grid = Build.Add<UIGrid>(root, "ScoreEntries");
		// Each score row has its rank, score, flag and an Eliminated sprite.
		RankWidget entry = Build.Prefab("ScoreEntry").AddComponent<RankWidget>();
		entry.rankLabel = Build.Label(entry, "Rank");
		entry.score = Build.Label(entry, "Score");
		entry.flag = Build.Sprite(entry, "Flag");
		entry.eliminated = Build.Sprite(entry, "Eliminated");
		gui.entryPrefab = entry;
		Build.Button(root, "Close", gui.onClose);
		return Done(root);
	}

	static GameObject StatisticsScene()
	{
		GameObject root = Root(SceneUtil.statistics);
		Statistics gui = root.AddComponent<Statistics>();
		gui.title = Build.Label(root, "Title");
		gui.grid = Build.Add<UIGrid>(root, "StatisticsEntries");
		// Like achievements, each statistics row is a bare UILabel prefab.
		gui.entryPrefab = Build.Prefab("StatisticsEntry").AddComponent<UILabel>();
		Build.Button(root, "Close", gui.onClose);
		return Done(root);
	}
}
