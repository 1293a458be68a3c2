/*
 * Checks rules the game relies on through its own classes: campaign computer data, tunnel point
 * bounds, the end of a duel with no ship left, and airdrops with no computer ship. The duel tests
 * start a scene with Play.Start, advance game time with Engine.Run, then read state and require
 * Debug.errorCount to stay zero.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Rules that the jobs rest on, through the game's own classes.</summary>
[Collection("engine")]
public class RulesTests
{
	[Fact]
	public void CampaignComputerDataMergesDefaultsMapAndEntry()
	{
		var ships = JsonParser.CampaignDataComputer(1);
		Assert.Single(ships);
		Assert.Equal(15, ships[0].terrain.data["size"]);
		Assert.Equal(8, ships[0].energy.data["level"]);
		Assert.Equal(4, GameMgr.Instance.NumLevels);
	}

	[Fact]
	public void TunnelsHoldOnlyTheirWalksInsideTheArea()
	{
		var points = new Tunnels(5, 30, 50, new Vector2(20, 20), new Vector2(130, 130)).GetTunnelsList();
		// The bounds are 5 * 30 = 150 and 5 * 49 = 245, so the test treats the third argument, 50,
		// as an exclusive upper limit.
		Assert.InRange(points.Count, 5 * 30, 5 * 49);
		Assert.All(points, p => Assert.True(p.x >= 20 && p.x <= 130 && p.y >= 20 && p.y <= 130));
	}

	[Fact]
	public void LastShipRuleWithNoSurvivorEndsWithoutWinner()
	{
		PlayerPrefs.DeleteAll();
		var terrain = Play.Start("duel", "--enemies", "0", "--victory", "0", "--limit", "0");
		Engine.Run(2f);
		terrain.player_ships[0].GetComponent<Ship>().energy = 0;
		Engine.Run(0.1f);
		Assert.Null(terrain.GetWinner());
		Assert.Equal(InGameMenuState.Destroyed, GameObject.Find("Main Camera").GetComponent<InGameMenu>().GetMenuState());
		Engine.Run(0.1f);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void AirdropsWithNoComputerShipKeepTheGameRunning()
	{
		Play.Start("duel", "--players", "2", "--enemies", "0", "--drop", "1");
		Engine.Run(1f);
		Assert.Equal(0, Debug.errorCount);
	}
}
