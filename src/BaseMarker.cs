/*
 * Draws one texture pointing toward a tracked transform as seen from an observer, but only while
 * the two are more than 10 units apart. The texture is brighter when closer to that limit. Markers
 * calls DrawMarker for each registered marker on every GUI pass.
 */
using UnityEngine;

[System.Serializable]
public class BaseMarker : Marker, IMarker {
    private readonly Transform markerTransform;
    private readonly Texture texture;
    [System.NonSerialized]
    private const int DISTANCE_TO_DISPLAY=10;

    public BaseMarker(Transform markerTransform, Texture texture) {
        this.markerTransform=markerTransform;
        this.texture=texture;
    }

    public virtual void DrawMarker(Transform observer,float screenX,float screenWidth,Transform camera) {
        float distance=Vector3.Distance(observer.position,markerTransform.position);
        if(distance>DISTANCE_TO_DISPLAY) {
            float scale=0.25f;

            float angle;
            // With no camera, the angle is taken around the observer's own up axis from its
            // forward. Otherwise it is taken from the camera's up around its reversed forward,
            // which follows the camera view.
            if(camera==null) angle = MWGeometry.ContAngle(observer.forward,markerTransform.position-observer.position,observer.up);
            else angle = MWGeometry.ContAngle(camera.up,markerTransform.position-observer.position,-camera.forward);
            // Opacity fades over the 40 units past the limit. At distance 30 it is 0.5, giving
            // alpha 0.7. From 50 onward it is 0, leaving a floor alpha of 0.4.
            float opacity=1-Mathf.Min(distance-DISTANCE_TO_DISPLAY,40)/40;

            GUI.color=new Color(1,1,1,0.4f+0.6f*opacity);
            DrawTextureInSector(angle,scale,screenX,screenWidth,texture);
        }
    }

    public virtual bool MarkerInRange(Transform observer) {
        return true;
    }
}
