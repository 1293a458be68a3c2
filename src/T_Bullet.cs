/*
 * Controls one projectile from firing to removal. Start stretches it according to its damage
 * correction, plays the shot sound unless it is named wBullet, and randomises its lingering time.
 * A collision stops it, hides its plane, emits particles, may play an impact sound, and switches
 * it into the after phase. Update then destroys it once afterTime runs out, or once liveTime runs
 * out if it never hit; wBullet instances skip this timing.
 */
using UnityEngine;

[System.Serializable]
public class T_Bullet : MonoBehaviour, IFired
{
	private GameObject firingEntity;
	
	private bool    base_bullet;
	public float     liveTime;
	/// <summary>
	/// Seconds the bullet lingers after impact before it is destroyed.
	/// </summary>
	public float     afterTime;
	
	private bool    after=false;

	private Transform visual;
	private ParticleEmitter pe;
	
	public SoundProxy soundProxy;
	public AudioClip impToStoneSound;
	public AudioClip impToBaseSound;
	
	private int dmgCorrection =0;
	
	private float damageMultiplier = 1;
	
	public SoundProxy shotSoundProxy;
	
	public virtual void Awake(){
		visual = gameObject.GetComponentInChildren<Transform>();
		pe = gameObject.GetComponentInChildren<ParticleEmitter>();
	}
	
	public virtual void Start()	{
		Vector3 scale = transform.localScale;
		// dmgCorrection/4 is integer division, so length grows only in whole steps: 4 gives 2x, 8
		// or more hits the 3x cap.
		scale.z *= Mathf.Clamp(1 + dmgCorrection/4, 1f, 3f);
		transform.localScale = scale;
		scale = transform.localScale;
		// Width also grows in whole steps of dmgCorrection/6: 6 would give 2x but is capped at
		// 1.8x.
		scale.x *= Mathf.Clamp(1 + dmgCorrection/6, 1f, 1.8f);
		transform.localScale = scale;
		
		 if(name=="wBullet"){
			base_bullet=true;
		}else{
			shotSoundProxy.PlayProxy (audio, transform);
			base_bullet=false;
		}
		
		// Random.value lies between 0 and 1, so the linger time becomes 0.5 to 1.5 times the set
		// value; for example, 0.2 becomes 0.1 to 0.3.
		afterTime = afterTime * (0.5f + Random.value);
		
		after=false;
	}
	
	public virtual void SetDamageMultiplier(float multiplier){
		damageMultiplier = multiplier;	
	}
	
	public virtual float DamageAmount( Collision collision ){
		// Fixed base damage of 8, scaled by the multiplier; the collision argument is not used.
		return 8 * damageMultiplier;
	}
	
	public virtual	void SetFiringEntity( GameObject firingEntity ){
		this.firingEntity = firingEntity;	
	}
	
	public virtual	GameObject GetFiringEntity(){
		return this.firingEntity;	
	}
	
	public virtual void SetDmgCorrection(int dmg){
		dmgCorrection = dmg;
	}
	
	public virtual int GetDmgCorrection(){
		return dmgCorrection;
	}
	
	public virtual void OnCollisionEnter(Collision collision) {
		
		pe.emit=true;
		// Near-zero mass and zero velocity leave the spent bullet inert, and turning off its
		// collider stops it registering further hits.
		gameObject.rigidbody.mass=0.00001f;
		after=true;
		transform.FindChild("Plane").renderer.enabled = false;
		if(collision.gameObject.layer == 23) {
			soundProxy.audio.clip = impToStoneSound;
			soundProxy.PlayProxy (soundProxy.audio, transform);
			// The linger time is set to the clip length, so the bullet stays until the impact
			// sound finishes.
			afterTime=impToStoneSound.length;
		}
		
		if(collision.gameObject.layer == 29) {
			soundProxy.audio.clip = impToBaseSound;
			soundProxy.PlayProxy (soundProxy.audio, transform);
			afterTime=impToBaseSound.length;
		}
		
		if(collision.gameObject.layer == 14){
			// Hitting layer 14 sets off the mine on that object.
			collision.gameObject.GetComponentInChildren<T_Mine>().Explode();
		}
		
		
		this.rigidbody.velocity=Vector3.zero;
		
		rigidbody.detectCollisions=true;
		
		collider.enabled=false;
	}
	
	public virtual void Update(){
		if(base_bullet) return;
		
		liveTime-=Time.deltaTime;

		
		// liveTime keeps falling after impact, but only afterTime decides removal in this phase.
		if(after){
			afterTime-=Time.deltaTime;
			if(afterTime<=0) Destroy(gameObject);
		}
		else{
			if(liveTime<=0) Destroy(gameObject);
		}
		
	}
}
