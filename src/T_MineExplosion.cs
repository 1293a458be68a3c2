/*
 * Plays a sound through the SoundProxy when it starts, then counts liveTime down on each physics
 * step. It destroys its own GameObject once that time has run out and the AudioSource has stopped
 * playing. It stores a damage multiplier and a firing entity for IFired, yet always reports zero
 * damage.
 */
using UnityEngine;

[System.Serializable]
public class T_MineExplosion : MonoBehaviour, IFired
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
        if (liveTime < 0 && !audio.isPlaying)
        {
            Object.Destroy(gameObject);
            return;
        }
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
