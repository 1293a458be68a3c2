using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Rules that the jobs rest on, through the game's own classes.</summary>
[Collection("engine")]
public class RulesTests
{
	/// <summary>A terrain of dug cells (1) inside a border blockade two cells wide (as the level has), with the given rock (0) cells, on an
	/// object kept out of the scene.</summary>
	static T_Terrain Terrain(int size, params (int x, int y)[] rock)
	{
		Engine.Reset();
		var terrain = new GameObject("Terr") { isPrefab = true }.AddComponent<T_Terrain>();
		terrain.grid = new int[size, size];
		for (int x = 0; x < size; x++)
			for (int y = 0; y < size; y++)
				terrain.grid[x, y] = x < 2 || y < 2 || x >= size - 2 || y >= size - 2 ? (int)T_Blocks.blockade : 1;
		foreach (var (x, y) in rock) terrain.grid[x, y] = 0;
		PathFinder.CreateInstance(size, size);
		return terrain;
	}

	static (int x, int y)[] Wall(int x, int from, int to)
	{
		var cells = new List<(int, int)>();
		for (int y = from; y <= to; y++) cells.Add((x, y));
		return cells.ToArray();
	}

	[Fact]
	public void PathCostsFollowTheDrillingRule()
	{
		var terrain = Terrain(14, Wall(5, 2, 7));
		var start = new Vector3(2, 0, 4);
		var goal = new Vector3(9, 0, 4);
		var around = PathFinder.GetInstance().FindPath(terrain, start, goal, PathFindingTypeEnum.NoDrill);
		var through = PathFinder.GetInstance().FindPath(terrain, start, goal, PathFindingTypeEnum.TimeCost);
		Assert.NotNull(around);
		Assert.NotNull(through);
		Assert.Equal(goal, around.GetWayPoints()[0]);
		Assert.True(through.GetGValue() < around.GetGValue(), "drilling through is cheaper in time");
		Assert.Null(PathFinder.GetInstance().FindPath(terrain, start, start, PathFindingTypeEnum.TimeCost));
	}

	[Fact]
	public void NoPathWhenRockClosesTheWayWithoutDrilling()
	{
		var terrain = Terrain(12, Wall(5, 2, 9));
		Assert.Null(PathFinder.GetInstance().FindPath(terrain, new Vector3(2, 0, 4), new Vector3(9, 0, 4), PathFindingTypeEnum.NoDrill));
	}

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
