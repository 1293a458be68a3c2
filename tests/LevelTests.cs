using System.Linq;
using UnityEngine;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

[Collection("engine")]
public class LevelTests
{
	[Fact]
	public void DuelLevelHoldsItsShipsAndBases()
	{
		var terrain = Play.Start("duel", "--enemies", "2");
		Engine.Run(3f);
		Assert.Single(terrain.player_ships);
		Assert.Equal(2, terrain.computer_ships.Count);
		Assert.Equal(3, terrain.ships.Count);
		Assert.Single(terrain.playerBases);
		Assert.Equal(2, terrain.computerBases.Length);
		Assert.All(terrain.ships, s => Assert.True(s.GetComponent<Ship>().GetFSM().IsInState(typeof(PlayerGameShipState))
			|| s.GetComponent<Ship>().GetFSM().IsInState(typeof(ComputerGameShipState))));
		Assert.Equal(0, Debug.errorCount);
	}
}
