/*
 * Draws a fading edge marker toward a moving Transform and reports whether that Transform is near
 * the observer. The direction is measured in the observer's frame, or in the camera's frame when a
 * camera is given. The result is handed to Marker.DrawTextureInSector.
 */
using System;
using UnityEngine;

[Serializable]
public class ShipMarker : Marker, IMarker
{
  readonly Transform markerTransform;
  readonly Texture texture;

  [System.NonSerialized]
  const int DISTANCE_TO_NOTICE = 25;
  [System.NonSerialized]
  const int DISTANCE_TO_DISPLAY = 10;

  public ShipMarker(Transform markerTransform, Texture texture)
  {
    this.markerTransform = markerTransform;
    this.texture = texture;
  }

  public virtual void DrawMarker(Transform observer, float screenX, float screenWidth, Transform camera)
  {
    float d = Vector3.Distance(observer.position, markerTransform.position);
    // Within 10 units nothing is drawn, because the target is treated as directly visible.
    if(d <= DISTANCE_TO_DISPLAY) return;
    float scale = 0.28f;
    float angle;
    angle = default(float);
    if((camera == null))
    angle = MWGeometry.ContAngle(observer.forward, (markerTransform.position - observer.position), observer.up); else angle = MWGeometry.ContAngle(camera.up, (markerTransform.position - observer.position), -camera.forward);
    // Alpha is 1 just past 10 units and falls linearly over the next 60. For example, d = 40 gives
    // 0.5, and from d = 70 on the alpha is held at the 0.2 floor. GUI.color stays set after this
    // call.
    float fade = (1 - (Mathf.Min(d - DISTANCE_TO_DISPLAY, 60) / 60 ));
    GUI.color = new Color(1, 1, 1, Mathf.Max(fade, 0.2f));
    this.DrawTextureInSector(angle, scale, screenX, screenWidth, texture);
  }
  
  public virtual bool MarkerInRange(Transform observer)
  {
    float d = Vector3.Distance(observer.position, markerTransform.position);
    // The check is strict, so exactly 25 units counts as out of range.
    return d < DISTANCE_TO_NOTICE;
  }
}
