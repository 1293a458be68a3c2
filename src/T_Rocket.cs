/*
 * A rocket that flies forward, speeds up after a short delay, and on a hard enough hit spawns an
 * explosion, applies area damage through the attached T_AOE, and removes its visible children. It
 * then stays in place until the explosion sound ends, and Update destroys both objects. The after
 * flag switches Update from the flight lifetime check to that lingering countdown; Explode sets it
 * along with afterTime.
 */
using System;
using UnityEngine;

[Serializable]
public class T_Rocket : MonoBehaviour, IFired
{
    GameObject firingEntity;
    public float liveTime;
    public float afterTime;
    public float accelTime;
    public GameObject explode;
    public bool after;

    float time;

	T_AOE aoe;
	public bool destroyed;
	
	float damageMultiplier = 1;
	
	int dmgCorrection;
	
	GameObject explosion;
	
	public T_Rocket()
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
	
	public virtual void SetRadiusCorrection(int rad)
	{
		aoe.radius += rad;
	}
	
	public virtual void SetExplodeCorrection(int expl)
	{
		aoe.power += expl;
	}
	
	public virtual void Awake()
	{
		// Awake runs before any Set*Correction call, so aoe must be found here; those setters throw
		// if no T_AOE is attached.
		aoe = this.GetComponent("T_AOE") as T_AOE;
	}

    public virtual void Start()
    {
		time = 0;
		Vector3 angles = this.transform.localEulerAngles;
		angles.x = 0;
		// Clearing the local x angle removes pitch, so transform.forward, which Update uses for
		// thrust, has no local tilt.
		this.transform.localEulerAngles = angles;
		after = false;
        destroyed = false;

    }
	
	public virtual void SetDamageMultiplier(float multiplier)
	{
		damageMultiplier = multiplier;
	}

    public virtual float DamageAmount(Collision collision)
    {
        // The collision is ignored: damage is always 25 times the multiplier, e.g. 1.5 gives 37.5.
        return 25 * damageMultiplier;
    }

    public virtual void SetFiringEntity(UnityEngine.GameObject firingEntity)
    {
        this.firingEntity = firingEntity;
    }

    public virtual UnityEngine.GameObject GetFiringEntity()
    {
        return firingEntity;
    }
    
    public virtual void Explode()
    {
        destroyed = true;
        explosion = Instantiate(explode, this.transform.position, this.transform.rotation) as GameObject;
		explosion.GetComponent<SoundProxy>().PlayProxy(explosion.audio,explosion.transform);
		Component[] emitters = explosion.GetComponentsInChildren(typeof(ParticleEmitter));
		foreach(ParticleEmitter emiter in emitters)
		{
			switch(emiter.tag)
			{
			case "ExplodeSparks":
				break;
			}
		}
        aoe.AOE();
        after = true;
        // The rocket lingers exactly as long as the explosion clip plays, then Update destroys it
        // and the explosion.
        afterTime = explosion.audio.clip.length;

        // The prefab needs children named "rocket" and "Particle System" for these lookups.
        Destroy(this.transform.FindChild("rocket").gameObject);
        Destroy(this.transform.FindChild("Particle System").gameObject);

        // With velocity zeroed and collisions off, the leftover object stays put and cannot
        // trigger another OnCollisionEnter and a second Explode.
        this.rigidbody.velocity = Vector3.zero;
        this.rigidbody.detectCollisions = false;
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Wall")
        || collision.gameObject.layer == LayerMask.NameToLayer("Spawns"))
        {
            Explode();
        }
        else
        {
            // Other bodies explode the rocket if they have no rigidbody or if relative speed times
            // mass is over 2. For example, 3 m/s against mass 1 gives 3 and explodes. 1 m/s
            // against mass 1 gives 1 and only sets after, which stops thrust and removes the
            // rocket when its inspector afterTime runs out, with no explosion.
            if (collision.rigidbody == null || collision.relativeVelocity.magnitude * collision.rigidbody.mass > 2) Explode();
            else after = true;
        }
    }

    public virtual void Update()
    {
		time += Time.deltaTime;
		// Thrust starts after 0.3 s of flight and adds 15 units per second squared along forward
		// while accelTime stays positive.
		if(time > 0.3f)
		{
			accelTime -= Time.deltaTime;
			if(accelTime > 0 && !after)
			this.rigidbody.velocity += 15 * transform.forward * Time.deltaTime;
		}

        if (after)
        {
            afterTime -= Time.deltaTime;
            if (afterTime <= 0)
            {
				if(explosion) Destroy(explosion);
                Destroy(this.gameObject);
            }
        }
        else
        {
            // If nothing is hit, the rocket is removed quietly once liveTime passes.
            if (time > liveTime)
                Destroy(this.gameObject);
        }
    }
}
