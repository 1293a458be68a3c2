using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawn points of one side. Ship i belongs to the base named baseNames[i]; ships that share a
/// base name share one base and its point. Grid cells are world units (cell x, z is at x, 0, z)
/// and the map runs from 0 to terrainLength on both axes.
///
/// Each base gets a random point on whole cells inside the sector of the first ship naming it:
/// sectors 1 to 4 are the map's quadrants in row-major order from the origin (1 low x low z,
/// 2 high x low z, 3 low x high z, 4 high x high z), 5 is the square of half the map's side around
/// its centre, any other value the whole map. The point keeps 6 cells from its sector's inner
/// borders, so the carved base stays inside, and size + 6 cells from the map's edges, past the
/// border blockade.
/// </summary>
[System.Serializable]
public class SpawnPointsMgr
{
    private const int BaseReach = 6;

    private string[] baseNames;
    private List<string> distinctNames = new List<string>();
    private Vector3[] basePoints;

    public SpawnPointsMgr(string[] baseNames, int terrainLength, int size, int[] sectors) {
        this.baseNames = baseNames;
        List<Vector3> points = new List<Vector3>();
        for (int i = 0; i < baseNames.Length; i++) {
            if (distinctNames.Contains(baseNames[i]))
                continue;
            distinctNames.Add(baseNames[i]);
            points.Add(RandomPointInSector(sectors[i], terrainLength, size));
        }
        basePoints = points.ToArray();
    }

    /// <summary>
    /// The number of ships on this side.
    /// </summary>
    public int Length {
        get { return baseNames.Length; }
    }

    /// <summary>
    /// The base name of each ship.
    /// </summary>
    public string[] Bases {
        get { return baseNames; }
    }

    /// <summary>
    /// The spawn point of ship i: the point of its base.
    /// </summary>
    public Vector3 this[int i] {
        get { return basePoints[GetBaseIndex(baseNames[i])]; }
    }

    /// <summary>
    /// One point per distinct base name, in the order the names first appear.
    /// </summary>
    public virtual Vector3[] BasePoints() {
        return basePoints;
    }

    public virtual int BasePointCount() {
        return basePoints.Length;
    }

    /// <summary>
    /// The index of the named base in BasePoints, or -1 for a name no ship uses.
    /// </summary>
    public virtual int GetBaseIndex(string name) {
        return distinctNames.IndexOf(name);
    }

    private static Vector3 RandomPointInSector(int sector, int terrainLength, int size) {
        int edge = size + BaseReach;
        int half = terrainLength / 2;
        int xMin = edge, xMax = terrainLength - edge, zMin = edge, zMax = terrainLength - edge;
        if (sector >= 1 && sector <= 4) {
            // Column from the x half, row from the z half.
            if ((sector - 1) % 2 == 0) xMax = half - BaseReach; else xMin = terrainLength - half + BaseReach;
            if ((sector - 1) / 2 == 0) zMax = half - BaseReach; else zMin = terrainLength - half + BaseReach;
        }
        else if (sector == 5) {
            xMin = zMin = half - half / 2 + BaseReach;
            xMax = zMax = half + half / 2 - BaseReach;
        }
        return new Vector3(Random.Range(xMin, xMax + 1), 0, Random.Range(zMin, zMax + 1));
    }
}
