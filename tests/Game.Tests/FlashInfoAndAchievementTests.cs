// Flash infos saved and loaded with the game, achievements checked on a validated move and the online
// service's sign-in, on the small game of SmallGame (OrdersTests.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Every test runs on the shared small game that SmallGame sets up, using its england and germany
/// players and its controller in game.
/// </summary>
public class FlashInfoAndAchievementTests : SmallGame
{
	[Fact]
	public void flashInfosComeBackFromASaveWithTheirKindTextsAndShownState()
	{
		TallenorFlashInfoManager infos = TallenorFlashInfoManager.Instance;
		TallenorFlashInfoNationScenarioIntro intro = new TallenorFlashInfoNationScenarioIntro(0);
		intro.setNation(england.nationId);
		infos.addFlashInfo(england.id, intro);
		// Passing true marks what it returns as shown, so only the intro is shown; the peace
		// treaty added next stays unshown, as the check after loading expects.
		infos.infosEventsNotShownForPlayer(england.id, true); // the HUD has shown it
		TallenorFlashInfoPeaceTreaty peace = new TallenorFlashInfoPeaceTreaty(game.turnCount);
		peace.nationA = england.nationId;
		peace.nationB = germany.nationId;
		infos.addFlashInfo(england.id, peace);
		// Any event from the manager's pool will do; after loading, only its type, title and
		// chance are compared with the original.
		TallenorFlashInfo randomEvent = infos.pickRandomFlashInfo();
		infos.addFlashInfo(germany.id, randomEvent);

		string dir = Path.Combine(PreferencesManager.pathToUserSaveDir, "Narrows 1850");
		infos.save(dir, true);
		// Reset empties the manager's memory, so everything checked below must have come back from
		// the files in dir.
		infos.reset();
		Assert.True(infos.load(dir));

		TallenorFlashInfo[] english = infos.infosEventsForPlayer(england.id);
		// The player's infos come back in the order they were added, intro first and then the
		// treaty.
		Assert.Equal(2, english.Length);
		TallenorFlashInfoNationScenarioIntro loadedIntro = Assert.IsType<TallenorFlashInfoNationScenarioIntro>(english[0]);
		Assert.Equal("England", loadedIntro.title);
		Assert.True(loadedIntro.shown);
		TallenorFlashInfoPeaceTreaty loadedPeace = Assert.IsType<TallenorFlashInfoPeaceTreaty>(english[1]);
		Assert.Equal(germany.nationId, loadedPeace.nationB);
		Assert.Equal(peace.description, loadedPeace.description);
		Assert.Same(loadedPeace, Assert.Single(infos.infosEventsNotShownForPlayer(england.id, false)));
		TallenorFlashInfo loadedEvent = Assert.Single(infos.infosEventsForPlayer(germany.id));
		Assert.Equal(randomEvent.type, loadedEvent.type);
		Assert.Equal(randomEvent.title, loadedEvent.title);
		Assert.Equal(randomEvent.chanceOfOccuring, loadedEvent.chanceOfOccuring);
	}

	[Fact]
	public void commandCenterUnlocksOnTheMoveThatSpendsTheLastMoveAndCresusStaysLocked()
	{
		TallenorStatAndAchievementManager achievements = TallenorStatAndAchievementManager.Instance;
		// Each pass builds a one-army move from region 1 to region 0 and runs the check; the
		// achievement must stay locked after the first two passes and unlock on the third.
		for (int move = 1; move <= 3; move++)
		{
			new MoveOrder(england.id, 1u, 0u, 1, 0);
			achievements.checkAchievementsOnMoveCommandValidated(game);
			Assert.Equal(move == 3, achievements.isAchievementUnlocked("ACH_COMMAND_CENTER"));
		}
		Assert.False(achievements.isAchievementUnlocked("ACH_CRESUS"));
		// The file is read back so the unlock is proven to be written to disk, as a list under the
		// key "achievements".
		Dictionary<string, object> kept = ParserUtil.load(TallenorStatAndAchievementManager.unlockedAchievementsFilePath);
		Assert.Contains("ACH_COMMAND_CENTER", (List<object>)kept["achievements"]);
	}

	[Fact]
	public void aRefusedSignInToTheOnlineServiceIsTriedOnceMoreAndNotWithoutEnd()
	{
		// the stand-in service refuses every sign-in
		PreferencesManager.enableGooglePlay = true;
		StringWriter output = new StringWriter();
		// The console is redirected so the failure messages can be counted, and it is restored in
		// finally so an assertion that throws still gives later tests the real console.
		TextWriter console = Console.Out;
		Console.SetOut(output);
		try
		{
			Assert.IsType<GooglePlayStatsAndAchievementsController>(TallenorStatAndAchievementManager.Instance.controller);
			TestGame.frames(30);
		}
		finally
		{
			Console.SetOut(console);
		}
		// Thirty frames give the controller time to retry; exactly two failures means one first
		// try and one retry, with no endless loop.
		Assert.Equal(2, Regex.Matches(output.ToString(), "Failed to authenticate").Count);
	}
}
