/*
 * Draws a fading edge marker toward a fixed world position. It uses the same steps as ShipMarker
 * but with larger distances, 50 to display and 100 to notice.
 */
using System;
using UnityEngine;

[Serializable]
public class WayPointMarker : Marker, IMarker
{
  readonly Vector3 markerPosition;
  readonly Texture texture;

  [System.NonSerialized]
  const int DISTANCE_TO_NOTICE = 100;
  [System.NonSerialized]
  const int DISTANCE_TO_DISPLAY = 50;

  public WayPointMarker(Vector3 markerPosition, Texture texture)
  {
    this.markerPosition = markerPosition;
    this.texture = texture;
  }

  public virtual void DrawMarker(Transform observer, float screenX, float screenWidth, Transform camera)
  {
    float d = Vector3.Distance(observer.position, markerPosition);
    // Nothing is drawn within 50 units of the waypoint.
    if(d <= DISTANCE_TO_DISPLAY) return;
    float scale = 0.28f;
    float angle;
    angle = default(float);
    if(camera == null)
    angle = MWGeometry.ContAngle(observer.forward, markerPosition - observer.position, observer.up);
    else angle = MWGeometry.ContAngle(camera.up, markerPosition - observer.position, -camera.forward);
    // Alpha is 1 at 50 units and reaches the 0.2 floor at 98, staying there out to 110 and beyond.
    // For example, d = 80 gives 0.5.
    float fade = (1 - (Mathf.Min(d - DISTANCE_TO_DISPLAY, 60) / 60 ));
    GUI.color = new Color(1, 1, 1, Mathf.Max(fade, 0.2f));
    this.DrawTextureInSector(angle, scale, screenX, screenWidth, texture);
  }
  
  public virtual bool MarkerInRange(Transform observer)
  {
    float d = Vector3.Distance(observer.position, markerPosition);
    // The check is strict, so exactly 100 units is not in range.
    return d < DISTANCE_TO_NOTICE;
  }
}
