/*
 * An explosion effect that plays its sound through a SoundProxy on start and removes itself after
 * its lifetime has passed and its audio has stopped. As an IFired it deals no damage and only
 * stores the multiplier and the firing entity.
 */
using System;
using UnityEngine;

[Serializable]
public class T_ShipExplosion : MonoBehaviour, IFired
{
    public float liveTime;
    public SoundProxy soundProxy;
    private float damageMultiplier;
    private GameObject firingEntity;

    public virtual void Start()
    {
		soundProxy.PlayProxy(audio, transform);
    }

    public virtual void FixedUpdate()
    {
        liveTime -= Time.fixedDeltaTime;
        // Both conditions must hold, so a sound longer than liveTime keeps the object alive until
        // it finishes.
        if (liveTime < 0 && !audio.isPlaying) Destroy(gameObject);
    }

    public virtual void SetDamageMultiplier(float multiplier)
    {
        damageMultiplier = multiplier;
    }

    public virtual float DamageAmount(Collision collision)
    {
        return 0f;
    }

    public virtual void SetFiringEntity(GameObject firingEntity)
    {
        this.firingEntity = firingEntity;
    }

    public virtual GameObject GetFiringEntity()
    {
        return firingEntity;
    }
}
