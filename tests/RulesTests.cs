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
}
