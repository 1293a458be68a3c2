/*
 * Generates random tunnel paths inside a rectangle as walks over eight unit steps that turn at
 * most 45 degrees per step. The constructor builds every walk into a per-walk grid, then flattens
 * that grid into one point list, which GetTunnelsList hands out; nothing is regenerated
 * afterwards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Tunnels
{
    readonly int count;
    readonly int minTunnelLength;
    readonly int maxTunnelLength;

    Vector2 vectMin;
    Vector2 vectMax;

    readonly Vector2?[,] tunnels;
    readonly IList<Vector2> tunnelsList;

    public Tunnels(int count, int minTunnelLength, int maxTunnelLength, Vector2 vectMin, Vector2 vectMax)
    {
        this.count = count;
        this.minTunnelLength = minTunnelLength;
        this.maxTunnelLength = maxTunnelLength;
        this.vectMin = vectMin;
        this.vectMax = vectMax;

        // vectMin and vectMax must be assigned first because GenerateTunnels reads those fields,
        // and the flattening must come after because it reads tunnels.
        tunnels = GenerateTunnels(count, minTunnelLength, maxTunnelLength);
        tunnelsList = GenerateTunnelsList();
    }

    private Vector2?[,] GenerateTunnels(int count, int minTunnelLength, int maxTunnelLength)
    {
        // Rows are sized for the longest walk; slots past a walk's own length stay null.
        Vector2?[,] generatedArray = new Vector2?[count, maxTunnelLength];

        for (int c = 0; c < count; c++)
        {
            // The int overload of Random.Range excludes its maximum, so walk lengths run from
            // minTunnelLength up to maxTunnelLength minus one.
            int tunnelLength = Random.Range(minTunnelLength, maxTunnelLength);
            Vector2 startingPoint = new Vector2(Random.Range(vectMin.x, vectMax.x), Random.Range(vectMin.y, vectMax.y));
            IList<Vector2> directions = FillDirectionList();
            // Yields an index from 0 to 7, one of the eight directions.
            int currentDirection = Random.Range(0, 8);

            for (int i = 0; i < tunnelLength; i++)
            {

                Vector2 dir = directions[currentDirection];
                // The start point itself is never stored; clamping at a border can repeat a point,
                // e.g. x at vectMax.x stepping by (1, 0) stays at vectMax.x.
                Vector2 validatedPoint = new Vector2(
                        Mathf.Clamp(startingPoint.x + dir.x, vectMin.x, vectMax.x),
                        Mathf.Clamp(startingPoint.y + dir.y, vectMin.y, vectMax.y));

                generatedArray[c, i] = validatedPoint;
                startingPoint = validatedPoint;
                // Picks d - 1, d or d + 1 (left, straight or right), and the two checks below wrap
                // it, so from 7 a step to 8 becomes 0 and from 0 a step to -1 becomes 7.
                currentDirection = Random.Range(currentDirection - 1, currentDirection + 2);
                if (currentDirection < 0) currentDirection += directions.Count;
                if (currentDirection > directions.Count - 1) currentDirection -= directions.Count;

            }
        }

        return generatedArray;
    }

    /// <summary>
    /// Adjacent entries differ by 45 degrees and the last neighbours the first, which the one-step
    /// turning in GenerateTunnels relies on.
    /// </summary>
    private IList<Vector2> FillDirectionList()
    {
        IList<Vector2> directions = new List<Vector2>();
        directions.Add(new Vector2(0, -1));
        directions.Add(new Vector2(1, -1));
        directions.Add(new Vector2(1, 0));
        directions.Add(new Vector2(1, 1));
        directions.Add(new Vector2(0, 1));
        directions.Add(new Vector2(-1, 1));
        directions.Add(new Vector2(-1, 0));
        directions.Add(new Vector2(-1, -1));

        return directions;
    }

    /// <summary>
    /// Walks are concatenated in order with no marker between them, so the last point of one walk
    /// and the first of the next are usually not neighbours.
    /// </summary>
    private IList<Vector2> GenerateTunnelsList()
    {
        IList<Vector2> generatedTunnel = new List<Vector2>();

        for (int c = 0; c < count; c++ )
        {
            // Reads every slot up to maxTunnelLength; unused slots are null and left out.
            for (int i = 0; i < maxTunnelLength; i++)
            {
                if (tunnels[c, i] != null) generatedTunnel.Add(tunnels[c, i].Value);
            }
        }

        return generatedTunnel;
    }

    /// <summary>
    /// Returns the stored list itself, so changes made by a caller alter it.
    /// </summary>
    public virtual IList<Vector2> GetTunnelsList()
    {
        return tunnelsList;
    }
}
