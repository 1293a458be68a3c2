using UnityEngine;

[System.Serializable]
public class T_MineExplosion : MonoBehaviour, IFired
{
    /// <summary>
    /// Counts down in FixedUpdate. The object is only destroyed after this drops below zero and its
    /// audio has also stopped.
    /// </summary>
    public float liveTime;
    public SoundProxy soundProxy;

    override public void Start()
    {
        // Starts the explosion sound on this object's own AudioSource, which FixedUpdate then
        // polls through audio.isPlaying.
        soundProxy.PlayProxy(audio, transform);
    }

    override public void FixedUpdate()
    {
        liveTime -= Time.fixedDeltaTime;
        // Both conditions must hold, so a sound longer than liveTime keeps the object alive until
        // the sound ends.
        if (liveTime < 0 && !audio.isPlaying)
        {
            Object.Destroy(gameObject);
            return;
        }
    }
}
