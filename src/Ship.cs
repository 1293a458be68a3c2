/*
 * Runs one ship in the scene: its shield and structure hit points, its energy pool, its engine
 * force, and its tally of frags, deaths, lives and stats. Awake picks a player or computer state
 * for the state machine, and FixedUpdate advances that machine every physics step. Start takes the
 * inspector values as maxima before any campaign bonuses raise them. Incoming hits pass through
 * UpdatePoints, which drains the shield before the structure, and CheckForExplosion turns an empty
 * hull (or, for the player, empty energy) into Explode. Move and MoveTopCamera push the rigidbody
 * with force shaped by speed curves and spend energy through UpdateEnergy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Awake must run before Start: Start reads the terrain reference that Awake finds and relies on
/// the have_shield and ship flags that Awake sets.
/// </summary>
public class Ship : MonoBehaviour, IRechargable {
	public MeshRenderer         shipRender;
	/// <summary>
	/// Current hull points; amountStructure is how much one StructureLevelUp adds to structure_max.
	/// </summary>
	public float 				structure,
								amountStructure;
	/// <summary>
	/// Current shield points; amountShield is the step that one ShieldLevelUp adds to shield_max.
	/// </summary>
	public int 					shield,
								amountShield;
	/// <summary>
	/// Current energy; amountEnergy is the step that one EnergyLevelUp adds to energy_max.
	/// </summary>
	public int 					energy,
								amountEnergy;
	
	/// <summary>
	/// s_enviroment is the base linear drag, which is doubled while no thrust key is held; s_rotate
	/// times the brake multiplier becomes the angular drag in Rotate.
	/// </summary>
	public float 				s_enviroment, 
								s_rotate, 
								s_break;
	
	/// <summary>
	/// s_force scales every thrust and the engine particle sizes; s_forsage is handed to
	/// T_PlayerControl by ActivateForsage; amountEngine is the step that one EngineLevelUp adds.
	/// </summary>
	public int 					s_force,
								s_forsage,
								amountEngine;

	/// <summary>
	/// Evaluated at the measured speed (negated when reversing) as a factor on s_force. With the
	/// default keys the factor is 1 up to speed 0 and falls to 0 at 90, so at speed 0 the force is
	/// motor * s_force.
	/// </summary>
	public AnimationCurve       s_speedGraf = new AnimationCurve(new Keyframe(-90, 1), new Keyframe(0, 1), new Keyframe(90, 0));
	/// <summary>
	/// Same role as s_speedGraf, but used only when the forsage argument to Move is above 0.
	/// </summary>
	public AnimationCurve       s_forsageGraf = new AnimationCurve(new Keyframe(-90, 1), new Keyframe(0, 1), new Keyframe(90, 0));

	public bool 				isEnemy = false;
	
	/// <summary>
	/// pg_DmgInfo is spawned on every hit to show the damage number; rShield is made visible while
	/// the shield absorbs hits.
	/// </summary>
	public GameObject			pg_DmgInfo,
								rShield;
	
	/// <summary>
	/// structure_max is captured from structure in Start. shield_bar is the seconds left to show
	/// the shield visual. shield_temp_time accumulates frame time toward the next one-second regen
	/// tick.
	/// </summary>
	private float 		 		structure_max,
			 			 		shield_bar,
			 			 		shield_temp_time;
	
	/// <summary>
	/// The init_max_* values are the baselines that the Get*Level methods subtract. Only SetMax*
	/// set the energy, structure and shield baselines, while Start sets init_max_engine from
	/// s_force.
	/// </summary>
	private int          init_max_energy,
						 init_max_structure,
						 init_max_shield,
						 init_engine_upgrades,
						 init_max_engine,
			 			 energy_max,
						 shield_max,
						 shield_regen;
	
	/// <summary>
	/// Set from ints and read back through int casts, so they only ever hold whole numbers.
	/// </summary>
	private float		 upgrades_eng,
	 					 upgrades_shi,
						 upgrades_str,
						 upgrades_ene;
	
	private float 		 shield_up_time;
	private bool 		 have_shield;
	/// <summary>
	/// Multipliers on drill and weapon energy costs. Both start at 1 and each upgrade multiplies
	/// them by (1 - value), so two 0.2 upgrades give 0.8 * 0.8 = 0.64.
	/// </summary>
	private float 		 drill_drain, 
					     weapon_drain;
	
	/// <summary>
	/// Explosion prefab spawned by Explode.
	/// </summary>
	public GameObject    particle;
	/// <summary>
	/// Area effect whose power and radius Explode sets from the remaining shield and energy.
	/// </summary>
	private T_AOE        aoe;
	
	/// <summary>
	/// Drill prefab; Awake instantiates it into rDrill, but only for objects tagged Ship.
	/// </summary>
	public GameObject    pDrill;
	public GameObject    rDrill;
	
	/// <summary>
	/// myShip marks the player's ship. ship becomes true only for objects tagged Ship and gates
	/// energy_max capture and sound pooling.
	/// </summary>
	public bool          myShip;
	private bool         ship;
	
	private GameObject   detector;
	
	/// <summary>
	/// Holds at most one pickup at a time.
	/// </summary>
	private GameObject	 specItem;
	
	/// <summary>
	/// Seconds of invulnerability left; -1 means none. Indestructible sets 5, and FixedUpdate
	/// counts it down.
	/// </summary>
	private float        inv;
	private bool respawning;

	/// <summary>
	/// Position that Teleport jumps to once the teleport delay runs out.
	/// </summary>
	private Vector3      home;
	/// <summary>
	/// Damage multiplier for hits this ship deals; the target's UpdatePoints reads it through
	/// lastEnemyAttacker. multiTime is its remaining seconds, with -1 meaning inactive.
	/// </summary>
	public int 			 multiDmg;
	private float 		 multiTime;
	private InGameMenu   mMenu;
	/// <summary>
	/// Visual from the last used item; ApplyEffect moves it along with the ship and destroys it
	/// when its timer ends.
	/// </summary>
	private GameObject   effect;
	
    public GameObject effectDamaged;
    public GameObject effectDamagedSound;
	
	/// <summary>
	/// Other ships registered as opponents; RegisterEnemies leaves this ship out.
	/// </summary>
	private List<GameObject> enemies = new List<GameObject>();
	
	public Texture[]      modelTextures;
	
	public GameObject     soundHit;
	/// <summary>
	/// AudioSources gathered from the children of an instance of the hit-sound prefab.
	/// </summary>
	private AudioSource[] soundHits;
	public GameObject     soundExplode;
	/// <summary>
	/// Explode picks index (int)(Random.value * 9.9), which ranges over 0 to 9, so the explode
	/// prefab needs at least ten child sources.
	/// </summary>
	private AudioSource[] soundExplodes;
	
	/// <summary>
	/// Child named EnemyArrow, found only for the player ship; blinkEnemyArrow is reset to 23
	/// whenever the arrow is hidden.
	/// </summary>
	private GameObject    enemyArrow;
	private float 		  blinkEnemyArrow;
	
	/// <summary>
	/// True while the player ship is inside the storm collider. ion_storm_counter counts
	/// trigger-stay calls between storm hits.
	/// </summary>
	private bool  		  ion_storm_warning;
	private int   		  ion_storm_counter;
	/// <summary>
	/// Last scale RefreshForce applied. Setting it to 0 makes the next RefreshForce call redraw.
	/// </summary>
	private float		  current_force_percentage;
	
	/// <summary>
	/// One life by default. respawn_time is the seconds over which Recharge refills a respawning
	/// ship.
	/// </summary>
	private int 		  lifes = 1;
	private int 		  respawn_time = 3;
	private int			  deaths;
	private int 		  frags;
	/// <summary>
	/// One point per frag, minus one per death, never below 0.
	/// </summary>
	private int 		  points;
	/// <summary>
	/// Set on every hit from another entity's fired object or drill. It is used for the damage
	/// multiplier, frag credit and stats.
	/// </summary>
	private GameObject	  lastEnemyAttacker;
	private float 		  lastEnemyAttackTime;
	
	/// <summary>
	/// 0 scales damage that computer ships deal to the player by 0.7, 2 scales it by 1.3, and any
	/// other value leaves it at 1.
	/// </summary>
	private int 		  difficulty;
	
	private StateMachine<Ship> stateMachine;
	
	/// <summary>
	/// These flags make each battery warning sound play once per drop below its threshold.
	/// </summary>
	private bool playedCriticalBatterySound;
	private bool playedLowBatterySound;
	private float pausePlaying;
	/// <summary>
	/// Time at which the respawn began; Recharge measures refill progress from it.
	/// </summary>
	private float actualRespawnTime;
	private T_Terrain terrain;
	
	public ShipModelType editorModelType;
	private int modelType;
	private int textureType;
	private PlayerStats stats;
	private IMarker shipMarker;
	
	public SoundProxy engineSoundProxy;
	/// <summary>
	/// Seconds since the last thrust, starting high so the engine sound is silent. Thrust sets it
	/// to 0, and rotation caps it at 0.125.
	/// </summary>
	private float lastEngineActivity = 99999f;
	
	public SoundProxy impact;
	
	public AudioClip shieldImpact;
	public AudioClip structureImpact;
	
	public Renderer[] indestructibleBlinkObjects;
	
	public GameObject homeBase;
	
	public CampaignComputerShip computerDefaultStats;
	
	public Camera myCamera;
	public GameObject respawnShield;
	/// <summary>
	/// Object-typed flags that Start resets to false; Move keeps shipMoved true once any movement
	/// input arrives.
	/// </summary>
	public object shipMoved;
	public object fired;
	/// <summary>
	/// -1 means idle. TeleportToHome starts a 0.5 second countdown.
	/// </summary>
	public float teleportDelay;
	/// <summary>
	/// Whether the damage smoke and the looping fire sound are on.
	/// </summary>
	bool damaged		;
	
	GameObject instantiatedSound;
	
	private float kStructure, kEnergy, kShield;
	
	public virtual void Awake () {
		// The scene must contain objects named Terr and Main Camera; GameObject.Find returns null
		// otherwise and the GetComponent calls fail.
		effectDamagedSound = (GameObject) Resources.Load("Sounds/sShipFire");
		terrain = GameObject.Find ("Terr").GetComponent<T_Terrain> ();
		
		stateMachine = new StateMachine<Ship>(this);
		
		// myShip must already be set from the inspector here, because it fixes the ship's state
		// for its whole life.
		if (myShip)
			stateMachine.CurrentState = new PlayerGameShipState();
		else
			stateMachine.CurrentState = new ComputerGameShipState();

		// Only Ship-tagged objects get a drill, a shield and sound pools. Others keep have_shield
		// and ship false, so Start skips capturing shield_max and energy_max for them.
		if (this.gameObject.tag == "Ship") {
			shield_temp_time = 0.0f;
			rDrill      = (GameObject) Instantiate(pDrill, Vector3.zero, Quaternion.identity);
			rDrill.renderer.enabled = true;
			have_shield = true;
			ship        = true;
			GameObject s = (GameObject) Instantiate(soundHit, transform.position, Quaternion.identity);
			soundHits = s.GetComponentsInChildren<AudioSource>();
			// The pool instances are deactivated at once; only the AudioSource references are
			// kept.
			s.active = false;
			
			GameObject s2 = (GameObject) Instantiate(soundExplode, transform.position, Quaternion.identity);
			soundExplodes = s2.GetComponentsInChildren<AudioSource>();
			s2.active = false;
		}

		mMenu	    = GameObject.Find("Main Camera").GetComponent<InGameMenu>();
		
		aoe = this.GetComponent<T_AOE>();
	}

	/// <summary>
	/// Hides the arrow and restarts its blink counter, the same way Start does.
	/// </summary>
	public virtual void ResetEnemyArrow() {
		if (enemyArrow)
			enemyArrow.renderer.enabled = false;
		blinkEnemyArrow = 23.0f;
	}
	/// <summary>
	/// The order matters. The maxima are captured from the inspector values first, and campaign
	/// bonuses then raise them through level-ups.
	/// </summary>
	public virtual void Start () {	
		stats = new PlayerStats(this, terrain.GetTournament().GetGamePlayType());
		if(respawnShield != null) {
			respawnShield.renderer.enabled = false;
			respawnShield.transform.position = transform.position;
		}
		if(myShip) {
			enemyArrow   = transform.Find("EnemyArrow").gameObject;
			enemyArrow.renderer.enabled = false;
			blinkEnemyArrow = 23.0f;
		}
		
		shipRender.enabled = true;
		// structure_max comes from the inspector value, so a ship starts at full hull.
		structure_max      = structure;
		drill_drain        = 1.0f;
		weapon_drain       = 1.0f;
		teleportDelay      = -1.0f;
		inv          = -1;
		respawning   = false;
		multiTime          = -1;
		multiDmg		   = 1;
		
		// UpdateForce(0) keeps s_force but clears the stored scale, so the engine particles get
		// sized for the starting force.
		UpdateForce(0);
		
		if (have_shield) {
			shield_max         = shield;
			rShield.renderer.enabled = false;
			shield_bar         = 0;
			shield_up_time     = 0;
		}
		if (ship) 
			energy_max		   = energy;
			
		ion_storm_counter = 0;
		frags			  = 0;
		points			  = 0;
		
		// Taken before the bonuses, so GetEngineLevel counts only the level-ups applied
		// afterwards.
		init_max_engine = s_force;

		// The player and team-1 computer ships get the saved player upgrades, and the other teams
		// get their computerDefaultStats. Both methods return at once outside the campaign.
		if (this.myShip || (computerDefaultStats!=null && computerDefaultStats.Team == 1))
			TournamentPlayerTeamBonuses();

		if(computerDefaultStats!=null && computerDefaultStats.Team != 1)
			TournamentEnemyTeamBonuses();
	
		// Computer ships in this game type start with no shield. Once Shield runs and sees 0, it
		// also drops shield_max to 0.
		if(!myShip && GameMgr.Instance.GameType=="specialEdition")
			shield = 0;
		
		shipMoved = false;
		fired = false;
	}
	
	public virtual StateMachine<Ship> GetFSM ()
	{
		return stateMachine;
	}
	
	public virtual GameObject GetEffect ()
	{
		return effect;
	}

	/// <summary>
	/// Clears the damage multiplier and its timer at once, without touching the effect object.
	/// </summary>
	public virtual void ResetMultiDmg () {
		multiDmg = 1;
		multiTime = -1;
	}

	/// <summary>
	/// Ends invulnerability: the timer goes back to -1, the respawn shield is hidden and the
	/// respawning flag is cleared.
	/// </summary>
	public virtual void ResetIndestructible () {
		inv = -1.0f;
		if(respawnShield != null)
			respawnShield.renderer.enabled = false;
		respawning = false;
	}
	
	/// <summary>
	/// Raises the maximum and the current value by the same amount, so the missing amount is kept:
	/// 50/100 plus 20 gives 70/120. The other Update*Cap methods work the same way.
	/// </summary>
	public virtual void UpdateStructureCap (int points) {
		structure_max      += points;
		structure          += points;
	}

	public virtual void UpdateEnergyCap (int points) {
		energy_max         += points;
		energy             += points;
	}
	
	public virtual void UpdateShieldCap (int points) {
		shield_max += points;
		shield     += points;
	}
	
	public virtual void UpdateShieldRegen (int points) {
		shield_regen       += points;
	}

	/// <summary>
	/// Multiplies rather than subtracts, so repeated upgrades shrink the drain without ever making
	/// it negative while value stays below 1.
	/// </summary>
	public virtual void UpdateDrillDrain (float value) {
		drill_drain        *= 1.0f - value;
	}
	
	public virtual void UpdateWeaponDrain (float value) {
		weapon_drain       *= 1.0f - value;
	}
	
	/// <summary>
	/// Clearing current_force_percentage before RefreshForce(1) makes sure the particles are
	/// resized for the new force.
	/// </summary>
	public virtual void SetForce (int point) {
		s_force = point;

		current_force_percentage = 0;
		RefreshForce(1);
	}

	public virtual void UpdateForce (int point) {
		s_force += point;
		
		current_force_percentage = 0;
		RefreshForce(1);
	}
	
	/// <summary>
	/// A repeated percentage returns early, so particle sizes are rewritten only when the scale
	/// changes. SetForce and UpdateForce clear the last scale first, so a new force is always drawn.
	/// </summary>
	public virtual void RefreshForce (float percentage) {
		// Exact float comparison; callers pass the constants 0.6, 0.1 and 1, so a repeated call
		// matches.
		if (percentage == current_force_percentage)
			return;

		// Only emitters tagged MotorLightRot, MotorLight or MotorStopa are resized. Size is
		// percentage * clamp(k * (s_force / 20000)^2). For MotorLightRot, s_force 20000 gives 0.5,
		// while 40000 gives 2, which is clamped to 0.8.
		foreach( ParticleEmitter p in gameObject.GetComponentsInChildren<ParticleEmitter>() ) {
			switch(p.tag) {
				case "MotorLightRot":
					p.minSize = percentage * Mathf.Clamp(0.5f * (s_force/20000.0f) * (s_force/20000.0f), 0.1f, 0.8f);
					p.maxSize = p.minSize;
					break;
				case "MotorLight":
					p.minSize = percentage * Mathf.Clamp(0.4f * (s_force/20000.0f) * (s_force/20000.0f), 0.1f, 0.7f);
					p.maxSize = p.minSize;
					break;
				case "MotorStopa":
					p.minSize = percentage * Mathf.Clamp(0.15f* (s_force/20000.0f) * (s_force/20000.0f), 0.1f, 0.2f);
					p.maxSize = p.minSize;
					break;
				default:
					break;
			}
		}

		// Stored only after the loop, so the next call with the same scale skips all work.
		current_force_percentage = percentage;
	}
	
	/// <summary>
	/// A new pickup destroys the one already held, so at most one item is kept.
	/// </summary>
	public virtual void TakeItem (GameObject item) {
		if ( specItem != null )
			Destroy(specItem);
		
		specItem = item;
	}
	
	/// <summary>
	/// Does nothing without an item. The effect is fetched before the item is destroyed and is
	/// later moved and removed by ApplyEffect.
	/// </summary>
	public virtual void UseSpecItem () {
		if ( specItem == null )
			return;
		
		specItem.GetComponent<T_Items>().Activate(this.gameObject.transform.position);
		effect = specItem.GetComponent<T_Items>().GetEffect();
		Destroy(specItem);
	}
	
	// FOR REPAIRS
	public virtual void EnergyToHalf () {
		// Only raises energy, never lowers it; integer division makes half of 1001 equal 500.
		if ( energy < energy_max/2 )
			energy = energy_max/2;
	}
	
	public virtual void EnergyToMax () {
		energy = energy_max;
	}
	
	/// <summary>
	/// Goes through UpdatePoints, which adds only half its argument to structure (and to shield if
	/// it is still up). With max 400 and structure 100, structure becomes 200.
	/// </summary>
	public virtual void StructureToHalf () {
		if( structure < structure_max/2 )
			UpdatePoints(structure_max/2);
	}
	
	public virtual void StructureToMax () {
		UpdatePoints(structure_max);
	}
	
	/// <summary>
	/// Skipped once Shield has dropped shield_max to 0 after the shield was emptied.
	/// </summary>
	public virtual void ShieldToHalf () {
		if ( shield_max > 0 && shield < shield_max/2 )
			shield = shield_max/2;
	}
	
	public virtual void ShieldToMax () {
		if ( shield_max > 0 )
			shield = shield_max;
	}
	
	/// <summary>
	/// Five seconds, counted down in FixedUpdate, which also shows the respawn shield meanwhile.
	/// </summary>
	public virtual void Indestructible () {
		inv = 5;
	}
	
	public virtual void SetHomePosition (Vector3 pos) {
		home = pos;
	}
	
	public virtual void TeleportToHome () {
		// Teleport performs the jump after this half second runs down.
		teleportDelay = 0.5f;
	}
		
	public virtual void SetMultiplier (int multi) {
		multiDmg = multi;
		// Lasts a random 10 to 20 seconds; ApplyEffect counts it down and then resets it.
		multiTime = 10 + (Random.value * 10);
		Logger.Info(multiDmg);
	}
	
	public virtual void ActivateForsage () {
		// Only the player ship has a forsage; this needs a T_PlayerControl on the same object.
		if( myShip )
				((T_PlayerControl)(gameObject.GetComponent(typeof(T_PlayerControl)))).SetForsage(s_forsage);
	}
	
	/// <summary>
	/// Sets both the baseline and the maximum, so the level counts from here; the current energy is
	/// left alone. SetMaxStructure and SetMaxShield follow the same rule.
	/// </summary>
	public virtual void SetMaxEnergy (int point) {
		init_max_energy = point;
		energy_max = point;
	}
	
	public virtual void SetMaxStructure (int point) {
		init_max_structure = point;
		structure_max = point;
	}
	
	public virtual void SetMaxShield (int point) {
		init_max_shield = point;
		shield_max = point;
	}
	
	public virtual void SetShieldRegen (int point) {
		shield_regen = point;
	}
	
	/// <summary>
	/// Stored only so the Get*InitialUpgrades* methods can report them.
	/// </summary>
	public virtual void SetInitialUpgradesEnergy (int upgrades) {
		upgrades_ene = upgrades;
	}
	
	public virtual void SetInitialUpgradesStructure (int upgrades) {
		upgrades_str = upgrades;
	}
	
	public virtual void SetInitialUpgradesShield (int upgrades) {
		upgrades_shi = upgrades;
	}
	
	public virtual void SetInitialUpgradesEngine (int upgrades) {
		init_engine_upgrades = upgrades;
	}
	
	public virtual int GetMaxEnergy () {
		return energy_max;
	}
	
	public virtual float GetMaxStructure () {
		return structure_max;
	}
	
	public virtual int GetMaxShield () {
		return shield_max;
	}
	
	public virtual int GetAmountEnergy () {
		return amountEnergy;
	}
	
	public virtual float GetAmountStructure () {
		return amountStructure;
	}
	
	public virtual int GetAmountShield () {
		return amountShield;
	}
	
	public virtual int GetAmountEngine () {
		return amountEngine;
	}
	
	public virtual int GetInitialUpgradesEnergy () {
		return (int)upgrades_ene;
	}
	
	public virtual int GetInitialUpgradesStructure () {
		return (int)upgrades_str;
	}
	
	public virtual int GetInitialUpgradesShield () {
		return (int)upgrades_shi;
	}
	
	public virtual int GetInitialUpgradesEngine () {
		return init_engine_upgrades;
	}
	
	/// <summary>
	/// Levels are (max - baseline) / step with integer division: energy_max 1000, baseline 600 and
	/// step 100 give level 4.
	/// </summary>
	public virtual int GetEnergyLevel () {
		return (energy_max-init_max_energy)/amountEnergy;
	}
	
	public virtual int GetStructureLevel () {
		return (int)((structure_max-init_max_structure)/amountStructure);
	}
	
	public virtual int GetShieldLevel () {
		return (shield_max-init_max_shield)/amountShield;
	}
	
	public virtual int GetEngineLevel () {
		return (s_force-init_max_engine)/amountEngine;		
	}
	
	private bool MaxLevelReached(float initial, float initialMax, float amount, float max) {
		float start = initialMax - (initial * amount);
		return (((max-start)/amount) >= 9);
	}
		
	/// <summary>
	/// Levels stop at 9. Each level-up also refills energy to the new maximum.
	/// </summary>
	public virtual void EnergyLevelUp () {
		if( GetEnergyLevel() < 9 ) {
		energy_max += amountEnergy;
		energy = energy_max;
		}
	}
	
	/// <summary>
	/// The hull is refilled to the new maximum, so any damage smoke is switched off.
	/// </summary>
	public virtual void StructureLevelUp () {
		if( GetStructureLevel() < 9 ) {
		structure_max += amountStructure;
		structure = structure_max;
		if (damaged)
			DamageEffect(false);
		}
	}
	
	public virtual void ShieldLevelUp () {
		if( GetShieldLevel() < 9 ) {
		shield_max += amountShield;
		shield = shield_max;
		}
	}
	
	/// <summary>
	/// Raises s_force only; it does not call RefreshForce.
	/// </summary>
	public virtual void EngineLevelUp () {
		if( GetEngineLevel() < 9 ) {
		s_force += amountEngine;
		}
	}
	
	/// <summary>
	/// Applies the saved engine, armor, shield and energy upgrades as repeated level-ups, each
	/// still capped at level 9, then records the saved count as the initial upgrades.
	/// </summary>
	public virtual void TournamentPlayerTeamBonuses() {
		if (!GameMgr.Instance.IsCampaign)
			return;
		
		// Values of 0 or below skip both the level-ups and the recording for that stat.
		PlayerInformation pi = PlayerInformation.Load();
		if (pi.Engine > 0) {
			print("Player Engine: " + pi.Engine);
			for(int i=1; i<=pi.Engine; i++)
				EngineLevelUp();
			
			SetInitialUpgradesEngine(pi.Engine);
		}
		
		if (pi.Armor > 0) {
			for(int i=1; i<=pi.Armor; i++)
				StructureLevelUp();
			
			SetInitialUpgradesStructure(pi.Armor);
		}
						
		if (pi.Shield > 0) {
			for(int i=1; i<=pi.Shield; i++)
					ShieldLevelUp();
						
			SetInitialUpgradesShield(pi.Shield);
		}
		
		if (pi.Energy > 0) {
			for(int i=1; i<=pi.Energy; i++)
					EnergyLevelUp();
						
			SetInitialUpgradesEnergy(pi.Energy);
		}
	}
	
	/// <summary>
	/// Same as the player bonuses but read from computerDefaultStats, which must be set; Start
	/// checks it before calling.
	/// </summary>
	public virtual void TournamentEnemyTeamBonuses() {
		if (!GameMgr.Instance.IsCampaign)
			return;
		
		if (computerDefaultStats.Engine > 0) {
			for(int i=1; i<=computerDefaultStats.Engine; i++) 
				EngineLevelUp();
			
			SetInitialUpgradesEngine(computerDefaultStats.Engine);
		}
		
		if (computerDefaultStats.Armor > 0) {
			for(int i=1; i<=computerDefaultStats.Armor; i++)
				StructureLevelUp();
			
			SetInitialUpgradesStructure(computerDefaultStats.Armor);
		}
						
		if (computerDefaultStats.Shield > 0) {
			for(int i=1; i<=computerDefaultStats.Shield; i++) 
					ShieldLevelUp();
						
			SetInitialUpgradesShield(computerDefaultStats.Shield);
		}
		
		if (computerDefaultStats.Energy > 0) {
			for(int i=1; i<=computerDefaultStats.Energy; i++)
					EnergyLevelUp();
						
			SetInitialUpgradesEnergy(computerDefaultStats.Energy);
		}
	}
	
	
	
	/// <summary>
	/// Ignored once deaths have reached the current life count, so a ship that is out of lives
	/// cannot be revived by raising the count.
	/// </summary>
	public virtual void SetLifes (int lifes) {
		if (deaths >= this.lifes)
			return;
		
		this.lifes = lifes;
	}
	
	public virtual int GetLifes () {
		return lifes;
	}
	
	public virtual int GetRemainingLifes () {
		return lifes - deaths;
	}
	
	public virtual void SetRespawnTime (int time) {
		respawn_time = time;
	}
	
	public virtual int GetRespawnTime () {
		return respawn_time;
	}
	
	/// <summary>
	/// Skips this ship itself but does not check for duplicates, so registering the same list twice
	/// adds each entry twice.
	/// </summary>
	public virtual void RegisterEnemies (List<GameObject> enemies) {
		foreach(GameObject en in enemies) {
			if(en != this.gameObject) {
				this.enemies.Add(en);
			}
		}
	}
	
	public virtual void RegisterEnemy (GameObject enemy) {
		this.enemies.Add(enemy);
	}
		
	/// <summary>
	/// Returns the live list, not a copy.
	/// </summary>
	public virtual List<GameObject> GetEnemies () {
		return this.enemies;
	}
	
	public virtual bool GetIonStormWarning () {
		return this.ion_storm_warning;
	}

	/// <summary>
	/// Missing PlayerPrefs keys read as 0, so an empty save gives zero maxima and zero drains.
	/// Current values are refilled to the loaded maxima, while the init_max_* baselines stay as
	/// they were.
	/// </summary>
	public virtual void Load () {
		structure_max            = PlayerPrefs.GetInt("maxStructure");
		structure                = structure_max;
		shield_max               = PlayerPrefs.GetInt("maxShield");
		shield                   = shield_max;
		energy_max               = PlayerPrefs.GetInt("maxEnergy");
		energy                   = energy_max;
		shield_regen             = PlayerPrefs.GetInt("shieldRegen");
		s_force                  = PlayerPrefs.GetInt("s_force");
		UpdateForce(0);
		drill_drain              = PlayerPrefs.GetFloat("drillDrain");
		weapon_drain             = PlayerPrefs.GetFloat("weaponDrain");
	}
	
	/// <summary>
	/// structure_max is a float and is truncated to an int when saved.
	/// </summary>
	public virtual void Save () {
		PlayerPrefs.SetInt("maxStructure", (int)structure_max);
		PlayerPrefs.SetInt("maxShield", shield_max);
		PlayerPrefs.SetInt("maxEnergy", energy_max);
		PlayerPrefs.SetInt("shieldRegen", shield_regen);
		PlayerPrefs.SetInt("s_force", s_force);
		PlayerPrefs.SetFloat("drillDrain", drill_drain);
		PlayerPrefs.SetFloat("weaponDrain", weapon_drain);
	}
	
	/// <summary>
	/// Credits the attacker with a frag, silences weapons and sounds, spawns an explosion scaled by
	/// the remaining energy, sets the area damage, and hides the model. The GameObject is not
	/// destroyed.
	/// </summary>
	public virtual void Explode () {
		ion_storm_warning = false;
		Ship enemyShip = null;
		if ( lastEnemyAttacker && lastEnemyAttacker.GetComponent<Ship>() )
		{
			enemyShip = lastEnemyAttacker.GetComponent<Ship>();
			// Team 0 means everyone is an opponent; otherwise only a kill by another team counts.
			// Both ships need computerDefaultStats.
			if(computerDefaultStats.Team == 0 || computerDefaultStats.Team != enemyShip.computerDefaultStats.Team)
				lastEnemyAttacker.GetComponent<Ship> ().FragUp ();
		}
		gameObject.GetComponent<T_Weaponry>().GatlingOff();
		
		if ( ship )
			if ( ! myShip ) {
				if(enemyShip && enemyShip.myShip) {
					if(computerDefaultStats.Team == 0 || computerDefaultStats.Team != enemyShip.computerDefaultStats.Team)
					{
						soundHit.transform.position = lastEnemyAttacker.transform.position;
						// The sound plays only when the player's ship destroys a computer ship of
						// another team (or in team 0).
						int r = (int) (Random.value * 9.9f);
						soundExplodes[r].Play ();
						soundExplodes[r].audio.panLevel = 0.1f;
					}
				}

			} else
				((T_PlayerControl)(gameObject.GetComponent(typeof(T_PlayerControl)))).shoot = false;
		
		if ( gameObject.name == "Drone" )
			GameObject.Find("sDroneExplode").audio.Play();
		
		// explode
		GameObject exp = (GameObject) Instantiate(particle, transform.position, Quaternion.identity);
		MWGameObject.GetComponentWithInterface<IFired>(exp).SetFiringEntity(gameObject);
		foreach( ParticleEmitter p in exp.GetComponentsInChildren<ParticleEmitter>() ) {
			// Energy is raised to at least 20000, so particles shrink by no more than 21000/50000
			// = 0.42 (min) and 21000/40000 = 0.525 (max).
			float energy_l = Mathf.Max(energy, 20000);
			p.minSize = p.minSize * ( (energy_l + 1000) / 50000);
			p.maxSize = p.maxSize * ( (energy_l + 1000) / 40000);
		}
		// disable particles
		foreach( ParticleEmitter p in this.gameObject.GetComponentsInChildren<ParticleEmitter>() )
			p.emit = false;
		
		// Integer division on energy: shield 50 with energy 20000 gives power 250 and radius 10.
		aoe.power  = shield + energy/100;
		aoe.radius = energy*0.0005f;
		
		HideShip();
	}
	
	/// <summary>
	/// Hides both the shield and the hull renderer; ShowShip undoes this.
	/// </summary>
	public virtual void HideShip() {
		rShield.renderer.enabled = false;
		shipRender.enabled = false;
	}
	
	public virtual void ShowShip() {
		rShield.renderer.enabled = true;
		shipRender.enabled = true;
	}
	
	/// <summary>
	/// Points are floored first, so -10.4 becomes -11. Gains are always added. Losses are scaled by
	/// type: with drill_drain 0.64 and energy 100, the result is (int)(100 - 7.04) = 92. Types
	/// other than 0, 1 and 2 ignore losses.
	/// </summary>
	public virtual void UpdateEnergy (float points, int type) {
		// прибавляем всегда
		points = Mathf.Floor(points);
		// Every branch clamps energy to the range 0 to energy_max.
		if ( points > 0 ) {
		energy            = (int)(energy + points);
		energy            = Mathf.Clamp(energy, 0, energy_max);
		} else {
		// вычитаем при определенном типе
		switch ( type ) {
			// Type 0 is drilling, type 1 is weapons, and type 2 is movement, which is charged
			// without a multiplier.
			case 0: // бур
				energy            = (int)(energy + points * drill_drain);
				energy            = Mathf.Clamp(energy, 0, energy_max);
				break;
			case 1: // оружие
				energy            = (int)(energy + points * weapon_drain);
				energy            = Mathf.Clamp(energy, 0, energy_max);
				break;
			case 2: // force
				energy            = (int)(energy + points);
				energy            = Mathf.Clamp(energy, 0, energy_max);
				break;
		}
		}
	}
	
	/// <summary>
	/// Clamped to 0 to shield_max, so once shield_max is 0 the shield cannot grow.
	/// </summary>
	public virtual void UpdateShield (int points) {
		shield            = Mathf.Clamp(shield + points, 0, shield_max);
	}
	
	/// <summary>
	/// Turns the damage smoke off once the hull is back above a quarter of its maximum.
	/// </summary>
	public virtual void UpdateStructure (int points) {
		structure = Mathf.Clamp(structure + points, 0, structure_max);
		if (damaged) {
			if (structure > (structure_max / 4))
				DamageEffect(false);
		}
	}
		
	/// <summary>
	/// The damaged flag follows the argument only if an emitter tagged EffectDamage exists.
	/// Enabling attaches a fire sound to the ship; disabling destroys it.
	/// </summary>
	public virtual void DamageEffect (bool enabled) {
		foreach( ParticleEmitter p in gameObject.GetComponentsInChildren<ParticleEmitter>() )
			if ( p.gameObject.tag == "EffectDamage" )
			{
				p.emit = enabled;
				damaged = enabled;
			}
		if (enabled) {
			instantiatedSound = (GameObject) Instantiate(effectDamagedSound, transform.position, transform.rotation);
			instantiatedSound.transform.parent = transform;
		} else {
			if (instantiatedSound!=null)
			Destroy (instantiatedSound);
		}
	}
	
	/// <summary>
	/// True when the hull is under half and the shield is at most a quarter. With shield_max 0, any
	/// shield of 0 passes the shield test.
	/// </summary>
	public virtual bool IsDamaged () {
		return structure < structure_max / 2 && shield <= shield_max / 4 ? true : false;
	}
	
    public virtual bool IsVeryDamaged () {
		return structure < structure_max / 4 && shield <= shield_max / 4 ? true : false;
	}
	
	/// <summary>
	/// Positive points heal: half goes to the hull and half to the shield, but only while the
	/// shield is above 0. Negative points are damage.
	/// </summary>
	public virtual void UpdatePoints (float points) {
        // 0 counts as healing and returns here, so a zero hit spawns no damage number.
        if (points >= 0) {
			structure      += points/2;
			structure       = Mathf.Clamp(structure, 0, structure_max);
			if ( have_shield && shield > 0 ) {
			shield         = (int)(shield + (points/2));
			shield         = Mathf.Clamp(shield, 0, shield_max);
			}
			if (damaged) {
				if (structure > Mathf.Floor((structure_max / 4)))
					DamageEffect(false);
			}
			return;
		}
		
		// Even small hits shake the camera by at least 15.
		if(points < 0) {
			// ShakeCamera	
			ShakeCamera(Mathf.Max (15,Mathf.Abs (points) * 2));
		}
		// The attacker's multiDmg scales damage here, after OnContactEnter has already recorded
		// the stats.
		if ( lastEnemyAttacker && lastEnemyAttacker.GetComponent<Ship>() )
			points *= lastEnemyAttacker.GetComponent<Ship>().multiDmg;
		
		// Shows the damage truncated to an int, with the attacker's multiplier already applied.
		T_DmgInfo dt = ((GameObject)Instantiate(pg_DmgInfo, this.transform.position + new Vector3(0,0,0), Quaternion.identity)).GetComponent<T_DmgInfo>();
		dt.SetInfo((int) points);
		
		// The shield absorbs first. With shield 30 and a hit of -50, the shield drops to -20, so
		// 20 carries to the hull and the shield is set to 0.
		if ( shield > 0 ) {
			shield = (int)(shield + points);
			if( shield < 0 ) {
				points = shield;
				shield = 0;
			} else {
			rShield.renderer.enabled = true;
			// the harder the blow, the longer the effect
			float shield_time = -points / 100;
			if ( impact.audio.clip != shieldImpact )
				impact.audio.clip = shieldImpact;
			impact.PlayProxy(impact.audio, impact.transform);
			// A fully absorbed hit shows the shield for -points/100 seconds (a 200 hit gives 2 s),
			// added to any time still left.
			if ( shield_bar > 0 ) shield_bar += shield_time; else shield_bar = shield_time;
			points = 0;
			}
		}
		
		// Invulnerability protects only the hull; the shield has already been reduced above.
		if ( shield <= 0 ) {
			// do not damage, if invunerable
			if ( inv > 0 ) return;
			if ( impact.audio.clip != structureImpact )
				impact.audio.clip = structureImpact;
			impact.PlayProxy(impact.audio, impact.transform);
			// shield off, apply points to armor
			structure += points;
			// The smoke starts when the hull drops under a quarter of its maximum.
			if ( ! damaged && structure < structure_max / 4 ) DamageEffect(true);
		}
		// Only the player's hull is floored at 0. Computer hulls may go negative, which
		// CheckForExplosion treats the same as 0.
		if ( myShip ){
			if( structure < 0 )
				structure = 0;
		} else {			
			if(ship && !soundHits[soundPlaying].isPlaying) { }
		}
		
	}
	
	/// <summary>
	/// Solid collisions and trigger entries share one handler; triggers pass a null Collision to
	/// DamageAmount.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collision) {
		OnContactEnter(collision.gameObject, collision);
	}
	
	public virtual void OnCollisionStay(Collision collision) {
	}
	
	public virtual void OnTriggerEnter(Collider other) {
		OnContactEnter(other.gameObject, null);
	}

	/// <summary>
	/// Hits from objects this ship fired itself are ignored.
	/// </summary>
	private void OnContactEnter(GameObject collisionObject, Collision collision) {
		IFired firedEntity = MWGameObject.GetComponentWithInterface<IFired>(collisionObject);
		if (firedEntity != null && this.gameObject != firedEntity.GetFiringEntity())
		{
			lastEnemyAttacker = firedEntity.GetFiringEntity();
			lastEnemyAttackTime = Time.fixedTime;
			// The difficulty modifier applies only when a computer ship hits the player.
			float modifier = 1;
			if (myShip && lastEnemyAttacker.GetComponent<Ship>() && !lastEnemyAttacker.GetComponent<Ship>().myShip)
			{
				switch(difficulty)
				{
					case 0: modifier = 0.7f; break;
					case 2: modifier = 1.3f; break;
					default: modifier = 1.0f; break;
				}
			}
			
			float damage = modifier * firedEntity.DamageAmount(collision);
			// Captured before damage is applied, so the stats can cap the damage at what the ship
			// actually had.
			float health = this.structure+this.shield;
			
			UpdatePoints(damage * -1.0f);
			
			// STATS
			float acceptedDamage = Mathf.Min(damage, health);
			// Overkill is not counted: with shield 20, structure 30 and damage 80, the stats
			// record 50.
			stats.IncreaseDamageTaken(acceptedDamage);
			
			// The attacker gets hit and damage credit under the same team rule as frags.
			Ship enemyShip = lastEnemyAttacker.GetComponent<Ship>();
			if(enemyShip != null)
				if(computerDefaultStats.Team == 0 || computerDefaultStats.Team != enemyShip.computerDefaultStats.Team)
				{
					enemyShip.GetStats().IncreaseShotsSuccessHits();
					enemyShip.GetStats().IncreaseDamageDone(acceptedDamage);
				}
			

			}
		
			
		
	}
	
	public virtual void OnTriggerStay(Collider other) {
		// shock
		if ( myShip && other.gameObject.name == "StormCollider" ) {
			// Distance is measured on the XZ plane only, ignoring height.
			float dist = Mathf.Abs(Vector2.Distance(new Vector2(other.gameObject.transform.position.x, other.gameObject.transform.position.z), new Vector2(this.transform.position.x, this.transform.position.z)));
			
			// Storm damage fires about four times per second: with fixedDeltaTime 0.02 the
			// threshold is 12.5, so a hit comes every 14th stay call.
			if ( ion_storm_counter++ > (1/Time.fixedDeltaTime)/4 ) {
				// Severity is 5 at the storm's center and 0 at distance 10. The damage is -7.5 *
				// severity, so the center deals -37.5, and the shake is at least 30.
				float severity = (-dist/2.0f) + 5;
				UpdatePoints(((-2)*severity/4)*15);
				ion_storm_counter = 0;
				
				ShakeCamera(Mathf.Max (30,20 * severity));
			}
			ion_storm_warning = true;
		}
		
		// влияние бура на чужой корабль
		if ( other.tag == "Drill" ) {
			// The drill reports the ship that owns it through sEntity.
			T_Drill d = other.GetComponent<T_Drill>();
			// Contact with the ship's own drill is skipped.
			if ( this != d.sEntity ) {
				// Every stay call costs 2 points and marks the drill's owner as the last attacker.
				lastEnemyAttacker = d.sEntity.gameObject;
				UpdatePoints(-2);
			}
		}
	}
	
	/// <summary>
	/// Only the player tracks the storm warning, so only the player clears it.
	/// </summary>
	public virtual void OnTriggerExit(Collider other) {
		// shock outside
		if ( myShip && other.gameObject.name == "StormCollider" )
			ion_storm_warning = false;
	}
	
	
	/// <summary>
	/// A frag adds one frag and one point.
	/// </summary>
	public virtual void FragUp () {
		frags++;
		points++;
	}
	
	public virtual int GetFrags () {
		return frags;
	}
	
	public virtual int GetDeaths () {
		return deaths;
	}
	
	public virtual int GetPoints () {
		return points;
	}

	/// <summary>
	/// Hides the visual only; the shield value is not touched.
	/// </summary>
	public virtual void DisableShield () {
		shield_bar = 0;
		rShield.renderer.enabled = false;
	}

	/// <summary>
	/// Counts down the shield visual and regenerates shield_regen points once per full second. With
	/// 0.3 s frames, the fourth frame reaches 1.2, so one regen tick fires and 0.2 carries over.
	/// </summary>
	public virtual void Shield () {
		if(shield_bar > 0)
			shield_bar = shield_bar - Time.deltaTime;
		else
			rShield.renderer.enabled = false;
		
		// Regen runs only while 0 < shield < shield_max. An empty shield sets shield_max to 0,
		// after which regen and the ShieldTo* refills do nothing.
		if(shield > 0) {
			if(shield < shield_max) {
				shield_temp_time = shield_temp_time + Time.deltaTime;
				if(shield_temp_time >= 1) {
					shield_temp_time = shield_temp_time - 1;
					shield = Mathf.Clamp(shield + shield_regen,0, shield_max);
				}
			}
		} else
			shield_max = 0;
			
	}
	
	int soundPlaying;
	public Vector3 push;
	
	public virtual void FixedUpdate() {
		// The state machine is updated before the timers and the speed measurement of this step.
		stateMachine.Update();
		
		// Any value other than -1 means invulnerability is running; the respawn shield follows the
		// pose of rShield meanwhile.
		if ( inv != -1) {
			if(respawnShield != null) {
				respawnShield.transform.position = rShield.transform.position;
				respawnShield.transform.rotation = rShield.transform.rotation;
			}
			SetIndestructibleEffect();
			
			// Once the timer goes below 0 it is reset to -1 and the respawn shield is hidden
			// again.
			inv       -= Time.deltaTime ;
			if( inv < 0 ) {
				SetIndestructibleEffect();
				ResetIndestructible();
			}
		}
		
		// Not a true speed: squared displacement divided by time, times 100. Moving 0.1 in 0.02 s
		// gives 0.01 / 0.02 * 100 = 50. The speed curves and Move's thresholds use this unit.
		speed    = (transform.position - lastPosition).sqrMagnitude / Time.deltaTime * 100;
		lastPosition = this.rigidbody.position;
		
		if (engineSoundProxy) {
			if (lastEngineActivity <= 0.25f) {
				if (!engineSoundProxy.audio.isPlaying)
					engineSoundProxy.PlayProxy(engineSoundProxy.audio, engineSoundProxy.transform);
				// Volume fades with time since the last thrust: 0 gives 1, 0.125 gives 0.5, and
				// 0.25 gives 0. Past 0.25 the sound is stopped.
				float volume = 1f - Mathf.Clamp(lastEngineActivity,0f,0.25f)*4;
				engineSoundProxy.SetVolume(engineSoundProxy.audio, volume);
				
			}

			if (lastEngineActivity > 0.25f && engineSoundProxy.audio.isPlaying)
				engineSoundProxy.StopProxy(engineSoundProxy.audio);
		}
		
		// Grows every physics step, so the sound fades unless thrust or rotation keeps resetting
		// it.
		lastEngineActivity += Time.fixedDeltaTime;
	}
	
	public virtual InGameMenu GetMenu () {
		return mMenu;
	}

	public virtual bool HasShield () {
		return have_shield;
	}
	
	public virtual Vector3 GetHome () {
		return home;
	}
	
	/// <summary>
	/// This branch runs only when the invulnerability timer is at or below 0 but was never reset to
	/// -1.
	/// </summary>
	public virtual void ApplyEffect () {
		if ( inv <= 0 && inv != -1) {
			Destroy(effect);
			inv = -1;
		} else {
			// Counts down the multiplier; at expiry it destroys the effect and restores multiDmg
			// 1.
			if ( multiTime > 0)
				multiTime -= Time.deltaTime;
			else
				if(multiTime != -1) {
					Destroy(effect);
					multiDmg = 1;
					multiTime = -1;
					return;
				}
				// Reaching this line requires an effect, for example one set by UseSpecItem.
				effect.transform.position = this.transform.position;
		}
	}
	
	public virtual void BlinkArrow ()
	{
		
	}
	
	/// <summary>
	/// Meant to be called each frame. It counts the delay down and, once below 0, moves the ship
	/// home and goes idle at -1.
	/// </summary>
	public virtual void Teleport()
	{
		if(teleportDelay >= 0) {
			teleportDelay -= Time.deltaTime;
		} else if(teleportDelay != -1) {
			transform.position = home;
			teleportDelay = -1;
		} 
	}
	
	/// <summary>
	/// Below 20% energy the engine particles shrink to 0.6, and at or below 10% to 0.1, each with a
	/// one-time warning sound. With energy_max 1000, 150 gives 0.6, and 80 first applies 0.6 and
	/// then 0.1.
	/// </summary>
	public virtual void ProcessCurrentEnergy () {
		if ( energy < energy_max/5 ) {
			RefreshForce(0.6f);
			if (!playedLowBatterySound) {
				GameObject.Find("sLowBatery").GetComponent<AudioSource>().Play();
				playedLowBatterySound = true;
			}
		} else {
			RefreshForce(1);
			playedLowBatterySound = false;
		}
		
		// Needs scene objects named sLowBatery and sCriticalBatery for the two sounds.
		if ( energy <= energy_max/10 ) {
			RefreshForce(0.1f);
			if (!playedCriticalBatterySound){
				playedCriticalBatterySound = true ;
				GameObject.Find("sCriticalBatery").GetComponent<AudioSource>().Play();
			}
		} else
			playedCriticalBatterySound = false;
	}
	
	/// <summary>
	/// The player also explodes from empty energy, while computer ships explode only from an empty
	/// hull. Explode runs as a side effect before true is returned.
	/// </summary>
	public virtual bool CheckForExplosion () {
		if ( (myShip && energy <= 0) || ! (structure > 0) ) {
			Explode();
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// A death costs one point, but points never drop below 0.
	/// </summary>
	public virtual void IncreaseDeaths () {
		deaths++;
		points = Mathf.Max (0,points - 1);
	}
	
	public virtual Eog GetEogType () {
		return terrain.GetTournament().GetEogType();
	}
	
	/// <summary>
	/// In the Frags, Points, TimeLimit and Generator modes a ship is never destroyed; in any other
	/// mode it is destroyed once deaths reach lifes.
	/// </summary>
	public virtual bool IsDestroyed () {
		bool isDestroyed = false;

		Eog eogType = GetEogType();
				
		switch (eogType)
		{
			case Eog.Frags: isDestroyed = false; break;
			case Eog.Points: isDestroyed = false; break;
			case Eog.TimeLimit: isDestroyed = false; break;
			case Eog.Generator: isDestroyed = false; break;
			default: isDestroyed = deaths >= lifes; break;
		}

		return isDestroyed;
	}
	
	public virtual void SetModelTextureType (int modelType, int textureType) {
		this.modelType = modelType;
		this.textureType = textureType;
	}
	
	/// <summary>
	/// Marks the ship as respawning; ResetIndestructible clears the flag.
	/// </summary>
	public virtual void SetActualRespawnTime (float actualRespawnTime) {
		this.actualRespawnTime = actualRespawnTime;
		respawning = true;
	}
	
	public virtual float GetActualRespawnTime ()
	{
		return this.actualRespawnTime;
	}
	
	public virtual T_Terrain GetTerrain ()
	{
		return this.terrain;
	}
	
	public virtual void SetDifficulty (int difficulty) {
		this.difficulty = difficulty;
	}
	
	public virtual int GetDifficulty () {
		return difficulty;
	}
	
	public virtual PlayerStats GetStats ()
	{
		return this.stats;
	}
	
	public virtual ShipModelType GetModelType () {
		return (ShipModelType) modelType;
	}
	
	public virtual ShipTextureType GetTextureType () {
		return (ShipTextureType) textureType;
	}
	
	public virtual void SetShipMarker (IMarker shipMarker) {
		this.shipMarker = shipMarker;
	}
	
	public virtual IMarker GetShipMarker () {
		return this.shipMarker;
	}
	
	public virtual void RemoveMarkerFromTerrain () {
		this.GetTerrain().RemoveMarker(this.shipMarker);
	}
	
	public virtual void EndDrill ()
	{
		((T_Drill)rDrill.GetComponent(typeof(T_Drill))).End();
	}
	
	public virtual bool EOGCondition ()
	{
		return terrain.EOGCondition();
	}
	
	/// <summary>
	/// True if any of hull, energy or shield is below its maximum.
	/// </summary>
	public virtual bool CanBeRecharged ()
	{
		bool canBeRecharged = this.structure < this.GetMaxStructure();
		if(!canBeRecharged)
			canBeRecharged = this.energy < this.GetMaxEnergy();
		if(!canBeRecharged)
			canBeRecharged = this.shield < this.GetMaxShield();
		
		return canBeRecharged;
	}
	
	public virtual void Recharge (float amountEnergy, float amountStructure)
	{
		// While respawning, the stats are set in proportion to elapsed time: with respawn_time 3,
		// at 1.5 s each is half its maximum.
		if(this.GetFSM().IsInState(typeof(RespawnPlayerShipState))){
			float progress = (Time.time - this.actualRespawnTime)/this.respawn_time;
			this.structure = progress * this.structure_max;
			this.energy = (int)(progress * this.energy_max);
			this.shield = (int)(progress * this.shield_max);
		} else {
			// Type -1 makes UpdateEnergy ignore negative amounts, and UpdatePoints splits the
			// structure amount between hull and shield.
			this.UpdateEnergy(amountEnergy, -1);
			this.UpdatePoints(amountStructure);
		}
	}
	
	public virtual GameObject GetEntity () {
		return this.gameObject;
	}
	
	public virtual Transform GetTransform () {
		return this.transform;
	}

	public virtual void ShakeCamera (float damage) {
		// Only ships with a CameraShaker child shake; the amplitude is two thirds of the input.
		CameraShaker camera = GetComponentInChildren<CameraShaker>();
		if(camera)
			camera.AddShake(Mathf.Abs(2f*damage/3));
	}
	
	public virtual GameObject GetLastEnemyAttacker()
	{
		return this.lastEnemyAttacker;
	}
	
	public virtual float GetLastEnemyAttackTime() {
		return this.lastEnemyAttackTime;
	}
	
	float lastRotation;

	/// <summary>
	/// Torque is 200 times the input about the ship's up axis. Angular drag is reset on every call.
	/// </summary>
	public virtual void Rotate(float rotation, float rotationBrakeMultiplicator) {
		rigidbody.angularDrag = s_rotate * rotationBrakeMultiplicator;
		rigidbody.AddTorque(transform. up * rotation * 200);
		
		// Update uses the stored rotation to add a counter-roll every frame.
		lastRotation = rotation;
		// Turning keeps the engine sound at half volume or louder.
		if (rotation!=0)
			lastEngineActivity = Mathf.Min(lastEngineActivity, 0.125f);
	}
	
	public virtual void OnGUI() {
	}
	
	float motor;
	
	
	public virtual float GetSpeed() {
		return speed;
	}
	
	/// <summary>
	/// Same as Move but thrust uses the world axes instead of the ship's own. No force is applied
	/// while drilling above speed 20, or with under 100 energy above speed 10; with no input the
	/// drag doubles as a brake.
	/// </summary>
	public virtual void MoveTopCamera (bool forward, bool backward, float strafe, float forsage,
		bool drill, float moveMultiplicator, float brakeMultiplicator) {
		// -------------------------------------------------------	
		
		float final_force = 0;
		
		// break to low energy 
		if ( (drill && speed > 20) ||
			((energy < 100) && speed > 10) ) {
			// ignore
			lastPosition = this.rigidbody.position;
			
			
		} else if ( ! forward && ! backward && strafe == 0 ) {
			// post brake
			rigidbody.drag = s_enviroment * 2 * brakeMultiplicator;
		} else {
		
		// -------------------------------------------------------
			if ( (forward || backward) && (Mathf.Abs (strafe) != 0)){
				// Combining forward or back with strafe halves the motor to 0.5.
				motor = 0.5f;
			}else{
				motor = 1;
			}
		// -------------------------------------------------------
		
			float drill_state = 1;
			// Drilling halves forward and backward force but not strafe.
			if ( drill )
				drill_state = 0.5f;
		
		// -------------------------------------------------------
			if ( forward ) {
				if(forsage <= 0){
					// With force 20000 at speed 0 and the default curve, final_force is 20000; at
					// speed 90 it is 0.
					final_force = motor * s_speedGraf.Evaluate(speed) * s_force ;
				}else{
					final_force = motor * s_forsageGraf.Evaluate(speed) * s_force ;
				}
						
						
			rigidbody.drag = s_enviroment * brakeMultiplicator;
			rigidbody.AddForce(Time.deltaTime * final_force * Vector3.forward * drill_state * moveMultiplicator, ForceMode.Force);
			// Shake starts only above force 68000: 80000 gives (80000 - 68000) / 2000 = 6, capped
			// at 20.
			ShakeCamera(Mathf.Clamp((final_force-68000) / 2000, 0, 20));
		}
		
		if ( backward ) {
			if(forsage <= 0){
				// speed is never negative, so -speed falls on the left half of the curve, where
				// both default keys are 1.
				final_force = motor * s_speedGraf.Evaluate(-speed) * s_force ;	
			}else{
				final_force = motor * s_forsageGraf.Evaluate(-speed) * s_force ;	
			}
						
						
			rigidbody.drag = s_enviroment * brakeMultiplicator;					
			rigidbody.AddForce(-Time.deltaTime * final_force * Vector3.forward * drill_state * moveMultiplicator, ForceMode.Force);
			ShakeCamera(Mathf.Clamp((final_force-68000) / 2000, 0, 20));
		}
		
		// Strafe overwrites final_force, so when it runs the energy cost below uses the strafe
		// force.
		if ( Mathf.Abs (strafe) > 0 ) {
			if(forsage <= 0){
				final_force = motor * s_speedGraf.Evaluate(speed) * s_force ;	
			}else{
				final_force = motor * s_forsageGraf.Evaluate(speed) * s_force ;
			}
						
						
			rigidbody.drag = s_enviroment * brakeMultiplicator;
			rigidbody.AddForce(Time.deltaTime * final_force * Vector3.right * strafe, ForceMode.Force);
		}

		// Cost builds up as deltaTime * force / 5000. Force 20000 at 0.02 s adds 0.08 per frame,
		// crossing 1 about every 13 frames.
		needEnergyToMove += Time.deltaTime*final_force/5000;
		// Only the remainder above 1 is charged, and floored to -1 by UpdateEnergy, so each
		// crossing usually costs 1 energy.
		if (needEnergyToMove > 1) {
			needEnergyToMove -= 1;
			UpdateEnergy (-this.needEnergyToMove,2);
		}
			
		// -------------------------------------------------------
			if ( forward || backward || strafe > 0.1f || strafe < -0.1f)
				lastEngineActivity = 0;
		}
	}
	
	/// <summary>
	/// Thrust runs along the ship's own forward and right axes. The rules for blocking, braking,
	/// motor, drill, shake and energy cost are the same as in MoveTopCamera.
	/// </summary>
	public virtual void Move (bool forward, bool backward, float strafe, float forsage,
		bool drill, float moveMultiplicator, float brakeMultiplicator)
	{
		// Keeps the first value that RuntimeServices.ToBool treats as true among the previous
		// shipMoved, forward, backward, strafe and drill. Once true, it stays true until Start
		// resets it.
		object moved = shipMoved;
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool(moved))
			moved = forward;
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool(moved))
			moved = backward;
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool(moved))
			moved = strafe;
		if (!Boo.Lang.Runtime.RuntimeServices.ToBool(moved))
			moved = drill;
		// Stored before any of the blocking checks, so input counts as movement even when no force
		// is applied.
		shipMoved = moved;
		
		float final_force = 0;
		
		// break to low energy 
		if ( (drill && speed > 20) ||
			((energy < 100) && speed > 10) ) {
			// ignore
			lastPosition = this.rigidbody.position;
			
			
		} else if ( ! forward && ! backward && strafe == 0 ) {
			// post brake
			rigidbody.drag = s_enviroment * 2 * brakeMultiplicator;
		} else {
		
		// -------------------------------------------------------
			if ( (forward || backward) && (Mathf.Abs (strafe) != 0)){
				// Diagonal input halves each component's force.
				motor = 0.5f;
			}else{
				motor = 1;
			}
		// -------------------------------------------------------
		
			Vector3 u = this.gameObject.transform.forward;
			// Strafe pushes along the ship's right axis, scaled by strafe and not by the drill or
			// move multipliers.
			Vector3 v = this.gameObject.transform.right;
		
			float drill_state = 1;
			if ( drill )
				drill_state = 0.5f;
		
		// -------------------------------------------------------
			if ( forward ) {
				if(forsage <= 0){
					final_force = motor * s_speedGraf.Evaluate(speed) * s_force ;
				}else{
					final_force = motor * s_forsageGraf.Evaluate(speed) * s_force ;
				}
						
						
			rigidbody.drag = s_enviroment * brakeMultiplicator;
			rigidbody.AddForce(Time.deltaTime * final_force * u * drill_state * moveMultiplicator, ForceMode.Force);
			
			ShakeCamera(Mathf.Clamp((final_force-68000) / 2000, 0, 20));
		}
		
		if ( backward ) {
			if(forsage <= 0){
				final_force = motor * s_speedGraf.Evaluate(-speed) * s_force ;	
			}else{
				final_force = motor * s_forsageGraf.Evaluate(-speed) * s_force ;	
			}
						
						
			rigidbody.drag = s_enviroment * brakeMultiplicator;					
			rigidbody.AddForce(-Time.deltaTime * final_force * u * drill_state * moveMultiplicator, ForceMode.Force);
			
			ShakeCamera(Mathf.Clamp((final_force-68000) / 2000, 0, 20));
		}
		
		if ( Mathf.Abs (strafe) > 0 ) {
						if(forsage <= 0){
				final_force = motor * s_speedGraf.Evaluate(speed) * s_force ;	
			}else{
				final_force = motor * s_forsageGraf.Evaluate(speed) * s_force ;
			}
						
						
			rigidbody.drag = s_enviroment * brakeMultiplicator;
			rigidbody.AddForce(Time.deltaTime * final_force * v * strafe, ForceMode.Force);
		}
		// Energy cost follows the same accumulator rule as in MoveTopCamera; one shared field
		// means both methods build up the same debt.
		needEnergyToMove += Time.deltaTime*final_force/5000;
		if (needEnergyToMove > 1) {
			needEnergyToMove -= 1;
			UpdateEnergy (-this.needEnergyToMove,2);
		}
			
		// -------------------------------------------------------
			if ( forward || backward || strafe > 0.1f || strafe < -0.1f)
				lastEngineActivity = 0;
		}
	
	}
	
	/// <summary>
	/// Written each physics step in FixedUpdate; Move also resets lastPosition when thrust is
	/// blocked.
	/// </summary>
	private float speed;
	private Vector3 lastPosition;
	
	/// <summary>
	/// Fraction of an energy point owed for movement, carried over between frames.
	/// </summary>
	private float needEnergyToMove = 0;
	
	public virtual void Update() {
		// A counter-roll about the local Z axis, proportional to the last rotation input.
		if (lastRotation != 0)
			rigidbody.AddRelativeTorque(0, 0, -(lastRotation * Time.deltaTime) *2);
		
		// Turns the smoke and fire sound on when the hull is under a quarter and the shield is at
		// most a quarter. The missing sound instance is the "not yet on" check, and destroyed
		// ships are skipped.
		if (!IsDestroyed() && IsVeryDamaged() && instantiatedSound==null) {
			{
			
			
			foreach( ParticleEmitter p in gameObject.GetComponentsInChildren<ParticleEmitter>() )
				if ( p.gameObject.tag == "EffectDamage" )
				{
					p.emit = true;
					damaged = true;
				}
			
			instantiatedSound = (GameObject) Instantiate(effectDamagedSound, transform.position, transform.rotation);
			instantiatedSound.transform.parent = transform;
			damaged = true;
			}
		}
	}
	
	
	/// <summary>
	/// Shows the respawn shield, if one is assigned.
	/// </summary>
	private void SetIndestructibleEffect() {
		if(respawnShield != null)
			respawnShield.renderer.enabled = true;
	}

	
	public virtual bool IsRespawning ()
	{
		return this.respawning;
	}
	
	/// <summary>
	/// Teammates are the ships that share this ship's homeBase, this one included. The team counts
	/// as destroyed only when none of them is still alive.
	/// </summary>
	public virtual bool IsTeamDestroyed() {
		foreach(GameObject ship in terrain.GetShips()) {
			Ship shp = ship.GetComponent<Ship>();
			if(shp && shp.homeBase==this.homeBase && !shp.IsDestroyed())
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// Texture types 0 to 3 map to green, yellow, red and blue tints; any other value gives grey.
	/// </summary>
	public virtual Color GetMineColor() {
		switch (textureType) {
			case 0: return new Color(0.4f, 1.0f, 0.4f);
			case 1: return new Color(1.0f, 1.0f, 0.4f);
			case 2: return new Color(1.0f, 0.4f, 0.4f);
			case 3: return new Color(0.4f, 0.4f, 1.0f);
			default:
				return new Color(0.5f, 0.5f, 0.5f);
		}
	}
}
