/*
 * A beam that grows forward from its shooting ship, charging the ship energy while it extends, and
 * freezes at its first hit. As an IFired it reports its shooter and damage to what it strikes.
 * After liveTime it drops its particles and hides, lingering until destroyTime so the hit sound
 * can finish.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class T_Laser : MonoBehaviour, IFired
{
	private GameObject firingEntity;

	public float liveTime;

	public SoundProxy HitSoundProxy;

	private float destroyTime;

	private float startTime;

	private Ship sEntity;

	private bool collide;

	private Vector3 startPos;

	private float needEnergy;

	private ParticleEmitter effectParticle;

	private ParticleEmitter impactParticle;

	private int laserClass;

	private float damageMultiplier;

	private int dmgCorrection;

	private float thickness;

	public T_Laser()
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

	public virtual void SetLaserClass(int cls)
	{
		laserClass = cls;
	}

	public virtual void SetShooter(Ship ent, T_Weaponry wp)
	{
		sEntity = ent;
		startPos = ent.transform.position;
		// If this runs before Start, Start's sizes from laserClass replace both values.
		effectParticle.minSize = 0.1f * wp.GetLaserClass();
		effectParticle.maxSize = effectParticle.maxSize + 0.2f;
	}

	public virtual void Awake()
	{
		Component[] componentsInChildren;
		componentsInChildren = gameObject.GetComponentsInChildren(typeof(ParticleEmitter));
		foreach (object item in componentsInChildren)
		{
			if (((ParticleEmitter)item).gameObject.tag == "LaserEffect")
			{
				effectParticle = (ParticleEmitter)item;
			}
			if (((ParticleEmitter)item).gameObject.tag == "LaserImpact")
			{
				impactParticle = (ParticleEmitter)item;
			}
		}
		destroyTime = liveTime;
	}

	public virtual void Start()
	{
		transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
		collide = false;
		needEnergy = 0;
		startTime = Time.time;
		effectParticle.minSize = 0.1f + 0.05f * laserClass;
		effectParticle.maxSize = 0.15f + 0.05f * laserClass;
		// laserClass / 5 is integer division: classes 0 to 4 give thickness 0.1, 5 to 9 give 0.15.
		thickness = 0.1f + 0.05f * (laserClass / 5);
	}

	public virtual void SetDamageMultiplier(float multiplier)
	{
		damageMultiplier = multiplier;
	}

	public virtual float DamageAmount(Collision collision)
	{
		// The collision argument is ignored and may be null; with multiplier 2 and myShip set the
		// beam deals 112.5.
		if (!sEntity.myShip)
		{
			return 37.5f * damageMultiplier;
		}
		return 56.25f * damageMultiplier;
	}

	public virtual void SetFiringEntity(GameObject firingEntity)
	{
		this.firingEntity = firingEntity;
	}

	public virtual GameObject GetFiringEntity()
	{
		return firingEntity;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
		int layer = other.gameObject.layer;
		// Hits on the shooter's own layer, on layers 10 and 13, and on trigger colliders in layer
		// 14 cause no impact.
		if (layer == sEntity.gameObject.layer)
		{
			return;
		}
		switch (layer)
		{
			case 8:
			case 9:
			case 20:
			case 23:
				break;
			case 10:
				return;
			case 11:
				other.gameObject.GetComponentInChildren<T_Rocket>().Explode();
				break;
			case 13:
				return;
			case 14:
				if (other.isTrigger)
				{
					return;
				}
				other.gameObject.GetComponentInChildren<T_Mine>().Explode();
				break;
		}
		impactParticle.emit = true;
		effectParticle.emit = false;
		collide = true;
		// Stops further trigger events, so the impact runs once.
		rigidbody.detectCollisions = false;
		HitSoundProxy.transform.position = GetCurrentPosition();
		HitSoundProxy.PlayProxy(HitSoundProxy.audio, HitSoundProxy.transform);
		// Adds the clip length so the hit sound finishes before destruction.
		destroyTime = liveTime+HitSoundProxy.audio.clip.length;
	}

	public virtual void Update()
	{
		liveTime = liveTime - Time.deltaTime;
		destroyTime -= Time.deltaTime;
		if (sEntity == null || destroyTime < 0)
		{
			 UnityEngine.Object.Destroy( base.gameObject);
		}
		else
		{
			// Checking renderer.enabled makes the child cleanup run once.
			if (liveTime < 0 && renderer.enabled)
			{
				UnityEngine.Object.Destroy( transform.FindChild("Particle System").gameObject);
				UnityEngine.Object.Destroy(transform.FindChild("impact").gameObject);
				renderer.enabled = false;
			}
			float angle = Vector3.Angle(sEntity.transform.forward, transform.forward);
			if (Mathf.Abs(angle) > 25)
			{
				 UnityEngine.Object.Destroy(base.gameObject);
			}
			if (!collide)
			{
				// Energy accrues at 20 per second and is charged in 5-unit chunks; a ship holding
				// under 5 makes the frame return without growing the beam.
				needEnergy += Time.deltaTime * 20;
				if (needEnergy > 5)
				{
					if (sEntity.energy < 5)
					{
						return;
					}
					// One 5-unit chunk is charged and deducted from needEnergy.
					sEntity.UpdateEnergy(-5, 1);
					needEnergy -= 5;
				}
				// Grows 50 units per second: after 0.2 s the length is 10 and the centre sits 1 +
				// 5 units ahead, so the beam starts one unit in front of the ship.
				float length = 50 * (Time.time - startTime);
				transform.localScale = new Vector3(thickness, 0, length);
				transform.position = sEntity.transform.position + transform.forward + transform.forward * (length * 0.5f);
			}
			else
			{
				transform.position = GetCurrentPosition();
			}
		}
	}

	private Vector3 GetCurrentPosition()
	{
		return sEntity.transform.position + transform.forward + transform.forward * (transform.localScale.z * 0.5f);
	}
}
