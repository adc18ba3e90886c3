// Tests of the shipped scenario: its six major nations and free cities, it loads, saves and loads
// back the same, a computer player plays on it, and its turns end by the season and income rules.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScenarioDataTests : GameSessionTest
{
	// The shipped scenario loaded as the controller's running one (ids reach it through the
	// controller), as a new game does.
	static ScenarioController loadShipped(GameController game)
	{
		MonoSingleton<StatisticsManager>.Instance.reset();
		game.scenario = new ScenarioController();
		game.scenario.scenarioBaseDirPath = shippedScenario;
		Assert.True(game.scenario.load(true));
		game.scenario.gameStartedEvent();
		return game.scenario;
	}

	[Fact]
	public void theShippedScenarioLoadsSavesAndLoadsBackTheSameAndAComputerPlaysATurnOnIt()
	{
		GameController game = TestGame.start();
		string user = Application.persistentDataPath;
		ScenarioController scenario = loadShipped(game);
		NationId[] owners = scenario.regions.list.Select(r => r.nationId).Where(id => id.valid()).Distinct().ToArray();
		Assert.Equal(6, owners.Count(id => !id.toNation().isMinor));
		Assert.Equal(1, owners.Count(id => id.toNation().isMinor));
		// the code's six major nations at ids 0 to 5, a player each, and the free cities at 6
		NationFlagType[] flags = { NationFlagType.Flag_En, NationFlagType.Flag_De, NationFlagType.Flag_Fr, NationFlagType.Flag_Us, NationFlagType.Flag_Jp, NationFlagType.Flag_Ru };
		Assert.Equal(flags.Length, scenario.players.count);
		for (int i = 0; i < flags.Length; i++)
		{
			Nation nation = ((NationId)(uint)i).toNation();
			Assert.Equal(flags[i], nation.flagType);
			Assert.Same(nation, scenario.nations.nationsWithAlias(flags[i].ToString().Substring(5)));
			Assert.Equal(nation.id, scenario.players.playerAtIndex(i).nationId);
		}
		Assert.Equal(6u, Assert.Single(scenario.nations.listMinor).id.value);
		Assert.Equal(4, scenario.regions.list.Count(r => r.type == RegionType.Sea));
		Assert.True(scenario.regions.list.Count(r => r.type != RegionType.Sea) >= 18);
		Assert.Equal(5, scenario.regions.list.Where(r => r.type != RegionType.Sea).Select(r => r.theater).Distinct().Count());
		string first = Path.Combine(user, "first");
		scenario.scenarioBaseDirPath = first;
		// a default player count that another scenario's files left: the save keeps this one's
		PreferencesManager.nbPlayers = 4;
		scenario.save(true);

		game.scenario = new ScenarioController();
		game.scenario.scenarioBaseDirPath = first;
		Assert.True(game.scenario.load(false));
		// The names come from the scenario's localization file, copied into the save.
		Assert.Equal("England", game.nations.nationAtIndex(0).nameM);
		Assert.Equal(6, game.scenario.current.nbPlayers);
		string second = Path.Combine(user, "second");
		game.scenario.scenarioBaseDirPath = second;
		game.scenario.save(true);
		assertSameSave(first, second);

		Player player = game.players.current;
		player.playerType = PlayerType.Computer;
		player.setIA(new TallenorIA());
		player.playIA(game.scenario);
		Assert.False(player.isIAWorking());
		Assert.NotEmpty(game.orders.ordersForPlayer(player.id));
	}

	[Fact]
	public void eachEndOfTurnIsASeasonAndTheNationsEarnTheirRegionsIncomeWhenTheYearTurns()
	{
		GameController game = TestGame.start();
		ScenarioController scenario = loadShipped(game);
		Nation major = scenario.nations.nationAtIndex(0);
		Nation minor = scenario.nations.listMinor[0];
		ulong treasury = major.treasury;
		ulong income = (ulong)scenario.regions.regionsForNation(major.id).Sum(id => (long)id.toRegion().income);
		Assert.Empty(scenario.regions.theatersFullForNation(major.id) ?? new string[0]);

		SeasonType[] seasons = { SeasonType.Summer, SeasonType.Autumn, SeasonType.Winter, SeasonType.Spring };
		for (int turn = 1; turn <= 4; turn++)
		{
			Assert.Equal(treasury, major.treasury);
			scenario.turnEndedEvent();
			Assert.Equal(seasons[turn - 1], scenario.current.season);
			Assert.Equal(turn, scenario.turnCount);
			Assert.Equal(turn < 4 ? 1850 : 1851, scenario.year);
		}
		Assert.Equal(treasury + income, major.treasury);
		Assert.Equal(0ul, minor.treasury);
		Assert.True(scenario.current.allowAdvCommand);
	}
}
