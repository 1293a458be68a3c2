using UnityEngine;

/// <summary>
/// Geometry helpers for the on-screen markers.
/// </summary>
public static class MWGeometry
{
    /// <summary>
    /// Angle in degrees in [0, 360) from one direction to another, both projected on the plane of
    /// normal, growing clockwise when looking down against normal: with from forward and normal up,
    /// a direction to the right gives 90 and one behind gives 180.
    /// </summary>
    public static float ContAngle(Vector3 from, Vector3 to, Vector3 normal)
    {
        normal = normal.normalized;
        from = from - normal * Vector3.Dot(from, normal);
        to = to - normal * Vector3.Dot(to, normal);
        float angle = Mathf.Atan2(Vector3.Dot(Vector3.Cross(from, to), normal), Vector3.Dot(from, to)) * Mathf.Rad2Deg;
        if (angle < 0)
            angle += 360;
        if (angle >= 360)
            angle -= 360;
        return angle;
    }
}
