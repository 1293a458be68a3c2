/*
 * Checks that the duel level builds its ships, bases and game states, and that terrain normals
 * mirror across a dug flat patch. Also declares the "engine" collection, which turns off parallel
 * runs so test classes sharing the engine's global state run one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test class that joins this collection runs serially, because they share the static engine,
/// Input and PlayerPrefs.
/// </summary>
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

	[Fact]
	public void DugHoleNormalsLeanAlikeOnBothSides()
	{
		var terrain = Play.Start("duel");
		// The search scans for a 5×5 patch of zero grid cells. When cz reaches n - 3 within a
		// block, it jumps 6 to the next block's cell 3, so the patch never crosses a block edge.
		int n = terrain.GetMBlock(0, 0).num, x = 0, z = 0;
		for (int cx = 3; cx < terrain.GetTerrainLength() && x == 0; cx += n)
			for (int cz = 3; cz < terrain.GetTerrainLength() && x == 0; cz += cz % n == n - 3 ? 6 : 1)
				if (Enumerable.Range(-2, 5).All(i => Enumerable.Range(-2, 5).All(j => terrain.grid[cx + i, cz + j] == 0)))
					(x, z) = (cx, cz);
		T_Mesh tile = terrain.GetMBlock(x / n, z / n);
		tile.MeshUpdate(x, z);
		tile.UpdateNormals();
		Vector3[] normals = tile.GetComponent<MeshFilter>().mesh.normals;
		// Vertices lie in rows of n + 1, indexed (x % n) × (n + 1) + z % n. Left and right are the
		// neighbours one row before and after, and their normals must mirror.
		Vector3 left = normals[(x % n - 1) * (n + 1) + z % n], right = normals[(x % n + 1) * (n + 1) + z % n];
		Assert.True(right.x < 0);
		Assert.Equal(-left.x, right.x, 3);
		Assert.Equal(-left.z, right.z, 3);
	}
}
