/*
 * A plasma shot that charges while its rigidbody is at rest and flies once given velocity. While
 * at rest it accumulates a charge size, plays a charging clip and then loops a full-charge clip.
 * On its first moving frame it stops the charging sound and scales shot volume and particle
 * effects from its scale once. It then counts down liveTime. Some collisions call
 * DestroyWithExplosion, which sets the after flag, so Update removes the object when the hit clip
 * ends. Firing code supplies direction, owner, damage multiplier and correction through the
 * setters.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class T_Plasma : UnityEngine.MonoBehaviour, IFired
{
    private UnityEngine.GameObject firingEntity;

    public bool @base;

    public float liveTime;

    public float afterTime;

    private bool after;

    private bool start;

    public UnityEngine.ParticleEmitter effectGlow;

    public UnityEngine.ParticleEmitter effectOcas_1;

    public UnityEngine.ParticleEmitter effectOcas_2;

    public UnityEngine.ParticleRenderer effectFlash;

    public UnityEngine.GameObject impact;

    public UnityEngine.ParticleEmitter effectImpact;

    /// <summary>
    /// Starts at 1 in the constructor, so DamageAmount is unscaled unless SetDamageMultiplier is
    /// called.
    /// </summary>
    private float damageMultiplier;

    private float scaledSize;

    public SoundProxy hit;

    public SoundProxy charging;

    public UnityEngine.AudioClip chargingClip;

    public UnityEngine.AudioClip chargingFullClip;

    public SoundProxy shotSoundProxy;

    private int dmgCorrection;

    public T_Plasma()
    {
        damageMultiplier = 1;
    }

    public virtual void SetDmgCorrection(int dmg)
    {
        dmgCorrection = dmg;
    }

    public virtual int GetDmgCorrection()
    {
        return dmgCorrection;
    }

    public virtual void SetDirectionOnFire(UnityEngine.Transform t)
    {
        // All three axes are copied so the shot matches the firer's full orientation, not just its
        // heading.
        transform.forward = t.transform.forward;
        transform.right = t.transform.right;
        transform.up = t.transform.up;
    }

    public virtual void Start()
    {
        after = false;
        start = false;
        // Charging starts from 0.05; scaledSize must match it because Update grows from this
        // value.
        transform.localScale = new UnityEngine.Vector3(0.05f, 0.05f, 0.05f);
        scaledSize = 0.05f;
        (GetComponent<UnityEngine.SphereCollider>()).radius = 2;
        charging.audio.clip = chargingClip;
        charging.PlayProxy(charging.audio, charging.transform);
    }

    public virtual void SetDamageMultiplier(float multiplier)
    {
        damageMultiplier = multiplier;
    }

    /// <summary>
    /// The result is clamped to 0..80 before the multiplier, so only damageMultiplier can push it
    /// past 80.
    /// </summary>
    public virtual float DamageAmount(UnityEngine.Collision collision)
    {
        float x = collision.gameObject.transform.localScale.x;
        // The scale read is the shot's own: collision is the struck body's. For x = 0.15: 80 * 0.05 = 4,
        // so 4 * 4 * 2 = 32; with no correction, 32 * 0.6 = 19.2, which is under the 80 cap, so it
        // is multiplied by damageMultiplier. At x ≤ 0.1 the square still yields a positive value
        // unless the correction pulls it below zero.
        float damage = 80 * (x - 0.1f) * (80 * (x - 0.1f)) * 2;
        damage += dmgCorrection;
        damage *= 0.6f;
        return UnityEngine.Mathf.Clamp(damage, 0f, 80f) * damageMultiplier;
    }

    public virtual void SetFiringEntity(UnityEngine.GameObject firingEntity)
    {
        this.firingEntity = firingEntity;
    }

    public virtual UnityEngine.GameObject GetFiringEntity()
    {
        return firingEntity;
    }

    public virtual void OnCollisionEnter(UnityEngine.Collision collision)
    {
        // Hitting layer 23 or 29 always explodes the shot, even while it is still at rest.
        if ((collision.gameObject.layer == 23) || (collision.gameObject.layer == 29))
        {
            DestroyWithExplosion();
            return;
        }
        if (collision.rigidbody != null)
        {
            // For a body over 10 mass, the shot explodes only if it is moving, so a charging shot
            // touching a heavy body survives. Bodies of 10 or less are destroyed outright, and the
            // shot carries on.
            if (!(collision.rigidbody.mass <= 10))
            {
                if (transform.rigidbody.velocity.magnitude != 0)
                {
                    DestroyWithExplosion();
                }
                return;
            }
            UnityEngine.Object.Destroy(collision.gameObject);
        }
    }

    public virtual void Update()
    {
        if (transform.rigidbody.velocity.magnitude != 0)
        {
            if (charging.audio.isPlaying)
            {
                charging.StopProxy(charging.audio);
            }
            // The start guard applies these multiplications once; repeated each frame they would
            // compound. At scale 0.15, x = (0.15 − 0.1) × 12 = 0.6, so sizes scale by 0.1 + 0.3 =
            // 0.4.
            if (!start)
            {
                float x = UnityEngine.Mathf.Clamp((transform.localScale.x - 0.1f) * 12, 0.1f, 2.3f);
                audio.volume = x;
                shotSoundProxy.PlayProxy(audio, transform);
                effectGlow.minSize = effectGlow.minSize * (0.1f + x / 2);
                effectGlow.maxSize = effectGlow.maxSize * (0.1f + x / 2);
                effectOcas_1.maxSize = effectOcas_1.maxSize * (0.1f + x / 2);
                effectOcas_2.maxSize = effectOcas_2.maxSize * (0.1f + x / 2);
                effectFlash.velocityScale = effectFlash.velocityScale * (0.1f + x / 2);
                effectImpact.minSize = effectImpact.minSize * (0.1f + x / 2);
                effectImpact.maxSize = effectImpact.maxSize * (0.1f + x / 2);
                effectImpact.minEmission = effectImpact.minEmission * (0.2f + x / 4.5f);
                effectImpact.maxEmission = effectImpact.maxEmission * (0.5f + x / 4.5f);
            }
            start = true;
            // liveTime only runs down while moving, so a charging shot never expires by time.
            liveTime -= UnityEngine.Time.deltaTime;
        }
        else
        {
            // From 0.05 at deltaTime/10 per second, the 0.15 cap is reached after about one
            // second. After that the full-charge clip is switched in once and looped.
            scaledSize += UnityEngine.Time.deltaTime / 10;
            if (scaledSize > 0.15f)
            {
                scaledSize = 0.15f;
                if (charging.audio.clip != chargingFullClip)
                {
                    charging.audio.clip = chargingFullClip;
                    charging.audio.loop = true;
                    charging.PlayProxy(charging.audio, charging.transform);
                }
            }
            float y = UnityEngine.Mathf.Max(0.15f, scaledSize);
            transform.localScale = new UnityEngine.Vector3(y, y, y);
            if (y >= 0.3f)
            {
                (GetComponent<UnityEngine.SphereCollider>()).radius = 1;
            }
            else
            {
                (GetComponent<UnityEngine.SphereCollider>()).radius = 2;
            }
        }
        // Once exploded, afterTime replaces liveTime as the timer and the early return skips the
        // liveTime check.
        if (after)
        {
            afterTime -= UnityEngine.Time.deltaTime;
            if (afterTime <= 0)
            {
                UnityEngine.Object.Destroy(gameObject);
            }
            return;
        }
        if (!(liveTime <= 0))
        {
            return;
        }
        UnityEngine.Object.Destroy(gameObject);
    }

    public virtual void Destroy()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    private void DestroyWithExplosion()
    {
        effectImpact.emit = true;
        // Unparenting keeps the impact effect in the scene when this object is destroyed, since
        // Unity destroys children with their parent.
        impact.transform.parent = null;
        UnityEngine.Object.Destroy(transform.FindChild("kulicky").gameObject);
        UnityEngine.Object.Destroy(transform.FindChild("glow").gameObject);
        UnityEngine.Object.Destroy(transform.FindChild("ocas").gameObject);
        UnityEngine.Object.Destroy(transform.FindChild("ocas").gameObject);
        UnityEngine.Object.Destroy(transform.FindChild("paprsky").gameObject);
        UnityEngine.Object.Destroy(transform.FindChild("Plane").gameObject);
        after = true;
        hit.PlayProxy(hit.audio, hit.transform);
        // Tying afterTime to the hit clip's length lets the sound finish before Update destroys
        // the object.
        afterTime = hit.audio.clip.length;
        rigidbody.velocity = UnityEngine.Vector3.zero;
        // Turning off collision detection stops further OnCollisionEnter calls for this shot.
        rigidbody.detectCollisions = false;
    }
}
