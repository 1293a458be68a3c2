using System;
using UnityEngine;

[Serializable]
public class T_ShipExplosion : MonoBehaviour, IFired
{
    public float liveTime;
    public SoundProxy soundProxy;

    public virtual void Start()
    {
		soundProxy.PlayProxy(audio, transform);
    }

    public virtual void FixedUpdate()
    {
        liveTime -= Time.fixedDeltaTime;
        // Removal needs both the timer to expire and the sound to finish, so a clip longer than
        // liveTime is heard in full.
        if (liveTime < 0 && !audio.isPlaying) Destroy(gameObject);
    }
}
