/*
 * Recharging station trigger: OnTriggerStay recharges every IRechargable body inside it, the home
 * ship's entity at full rate and others at a third of it. FixedUpdate turns the energy particles
 * and sound on while a recharge was recorded within the last physics step.
 */
using UnityEngine;

[System.Serializable]
public class T_Recharging : MonoBehaviour 
{
	public ParticleEmitter particleEnergy_1;
	public ParticleEmitter particleEnergy_2;
	public ParticleEmitter particleEnergy_3;
	public GameObject pointLight;

	private Light tmp;
	public bool inside;
	public Transform entryPoint_1;
	public Transform entryPoint_2;
	public Transform entryPoint_4;	
	public Transform entryPoint_3;
	public Transform centerPoint;

	public GameObject homeShip;
	public float lastRechargeTime = 0.0f;
	
	public virtual Ship GetHomeShipComponent ()
	{
		return homeShipComponent;
	}
	
	private int level;
	
	public virtual void SetLevel (int lvl)
	{
		level = lvl;
	}
	
	private Ship homeShipComponent;
	
	public virtual void Awake ()
	{
	}
	
	public virtual void Start ()
	{	
		inside = false;
		homeShipComponent = homeShip.GetComponent<Ship> ();
	}
	
	public virtual void FixedUpdate ()
	{
		// OnTriggerStay resets lastRechargeTime to 0, and each step adds fixedDeltaTime, so
		// effects stay on only while recharging continues; the sound stops after 0.5 s of idle.
		bool life = lastRechargeTime <= Time.fixedDeltaTime;
		particleEnergy_1.emit = life;
		particleEnergy_2.emit = life;
		particleEnergy_3.emit = life;
		if ((life) && !audio.isPlaying)
		{
			GetComponent<SoundProxy> ().PlayProxy (audio, transform);
		}
		if (!(life) && audio.isPlaying && (lastRechargeTime > 0.5f))
		{
			GetComponent<SoundProxy> ().StopProxy (audio);
		}
		lastRechargeTime += Time.fixedDeltaTime;
	}
	
	public virtual void OnTriggerStay (Collider other)
	{
		// Once the home team is destroyed, the station stops recharging.
		if (homeShipComponent && homeShipComponent.IsTeamDestroyed ())
		{
			return;
		}
		IRechargable receiver = MWGameObject.GetComponentWithInterface<IRechargable> (other.gameObject);
		if 	(receiver != null)
		{
			inside = true;
			if (receiver.CanBeRecharged ())
			{
				lastRechargeTime = 0.0f;
			}
			if (receiver.GetEntity () == homeShip)
			{
				// The home ship gets 2500 per second with factor 1/0.75; others get 825 per second
				// with factor 0.44.
				receiver.Recharge (2500 * Time.deltaTime, 1 / 0.75f);
			}
			else
			{
				receiver.Recharge (0.33f * (2500 * Time.deltaTime), 0.44f);
			}
		}
	}
	
	public virtual void OnTriggerExit (Collider other)
	{
		IRechargable rechargeable = MWGameObject.GetComponentWithInterface<IRechargable> (other.gameObject);
		if (rechargeable != null)
		{
			inside = false;
		}
	}
	
	public virtual void Update ()
	{
	}

	public virtual void OnGUI ()
	{
	}
}
