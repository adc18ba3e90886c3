// The shipped scenario fits the code's six major nations (issue 13): a new game on Narrows, started
// as a person starts it, has the six nations alive with a player each and no nation eliminated.
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static TestGame;

public class ScenarioSixNationsTests : GameSessionTest
{
	[Fact]
	public void aNewGameOnNarrowsHasSixLiveNationsAndNoNationEliminatedAtItsStart()
	{
		TestGame.reset();
		GameController game = start();
		// the profile's players: England human, the five others computers
		click("NewGame");
		click("Launch");
		click("Continue");
		click("InfoBox");

		NationFlagType[] flags = { NationFlagType.Flag_En, NationFlagType.Flag_De, NationFlagType.Flag_Fr, NationFlagType.Flag_Us, NationFlagType.Flag_Jp, NationFlagType.Flag_Ru };
		for (int i = 0; i < flags.Length; i++)
		{
			Nation nation = ((NationId)(uint)i).toNation();
			Assert.True(nation.isMajor);
			Assert.Equal(flags[i], nation.flagType);
			Assert.Same(nation, game.nations.nationsWithAlias(flags[i].ToString().Substring(5)));
			Assert.NotEmpty(game.regions.regionsForNation(nation.id));
			Player player = game.players.playerAtIndex(i);
			Assert.Equal(nation.id, player.nationId);
			Assert.Equal(i == 0 ? PlayerType.Human : PlayerType.Computer, player.playerType);
			Assert.False(player.eliminated);
		}
		Assert.Equal(6u, Assert.Single(game.nations.listMinor).id.value);
		Assert.Equal(6, game.players.playersAlive.Length);
		Assert.DoesNotContain(game.players.list.SelectMany(p => MonoSingleton<TallenorFlashInfoManager>.Instance.infosEventsForPlayer(p.id) ?? new TallenorFlashInfo[0]),
			info => info is TallenorFlashInfoNationEliminated);
		Assert.Empty(Engine.exceptions);
	}
}
