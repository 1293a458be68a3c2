/*
 * Contract for markers drawn relative to an observer and a camera, with a range check against the
 * observer.
 */
using UnityEngine;

public interface IMarker
{
    void DrawMarker(Transform observer, float screenX, float screenWidth, Transform camera);

    bool MarkerInRange(Transform observer);
}
