/*
 * Extends IDamaging with getting and setting the GameObject recorded as the firing entity.
 */
using UnityEngine;

public interface IFired : IDamaging
{
    GameObject GetFiringEntity();

    void SetFiringEntity(GameObject firingEntity);
}
