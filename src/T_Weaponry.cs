/*
 * Manages a ship's five weapons (gatling, rocket, mine, laser and plasma): which ones it owns,
 * ammo counts, levels and damage multipliers, and the spawning of each projectile. Awake builds
 * the ammo dictionaries and finds the player's GUI texts. Start resets the firing state and, in
 * campaign games, grants weapons and levels from saved player data or from the AI ship's stats.
 * Gatling, rocket and mine spend counted ammo, while laser and plasma spend the Ship's energy; a
 * plasma ball charges across frames in Update until PlasmaFire launches it. When the current
 * weapon can no longer fire, AutomaticWeaponSwitch walks a fixed fallback order, and the string
 * currentWeapon doubles as the ammo dictionary key.
 */
using AllEnums;
using UnityEngine;
using System.Collections.Generic;
 
[System.Serializable]
public class T_Weaponry : MonoBehaviour
{
	//Attached effect prefabs
	public GameObject g_bullet;
	public GameObject g_rocket;
	public GameObject g_laser;
	public GameObject g_plasma;
	public GameObject g_mine;
	
	
	//Temp variables
	private Vector3 dir; 
	/// <summary>
	/// Cached in Start; the firing methods read it, so they rely on Start having run.
	/// </summary>
	private Transform trans;
	private int layer;
	
	//Weapons
	public bool haveGatling;
	public bool haveRocket;
	public bool haveLaser;
	public bool havePlasma;
	public bool haveMine;
	
	//Ammo
	public Dictionary<string,int> ammo;
	
	//Rockets Alternating
	private bool rocketSwitch = false;
	
	//LASER variables
	private float laserFireRate = 1.5f;
	/// <summary>
	/// Set to 5 in Awake, raised by LaserClassUp and handed to every spawned laser; Load replaces
	/// it with the saved value.
	/// </summary>
	private int laserClass = 5;
	/// <summary>
	/// Seconds left on the laser cooldown; LaserFire sets it to laserFireRate, Update counts it
	/// down, and firing resumes once it is 0 or below.
	/// </summary>
	private float laserOn = 0f;
	private GameObject laser;
	
	//PLASMA variables
	private float plasmaMaxChargingTime = 5;
	/// <summary>
	/// The ball being charged; Update keeps it on the model until PlasmaFire launches it.
	/// </summary>
	private GameObject plasma;
	private T_Plasma tPlasma;
	/// <summary>
	/// Zero means nothing is charging; PlasmaCharging sets 0.01 and Update adds frame time, so it
	/// also holds the charge length in seconds.
	/// </summary>
	private float plasmaChargingTime = 0;
	/// <summary>
	/// Cooldown in seconds between starting plasma balls.
	/// </summary>
	private float plasmaFireRate = 0.100f; 
	public float plasmaOn = 0f;
	/// <summary>
	/// True once the last ball has been launched; PlasmaCharging starts no new ball while it is
	/// false.
	/// </summary>
	public bool plasmaFired;
	
	//Mine variables
	private Color mineColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	
	//Current Weapon;
	private string currentWeapon;

	
	//Player Guis
	private GUIText pg_Weapon;
	private GUIText pg_Ammo;
	
	//Own ship
	public Ship sEntity;
	
	/// <summary>
	/// Flat damage offset handed to bullets, lasers and plasma at spawn; explodeCorrection and
	/// radiusCorrection go to rockets and mines.
	/// </summary>
	private int dmgCorrection = 0;
	private int explodeCorrection = 0;
	private int radiusCorrection = 0;
	private int multiDmg = 0;
	private float multiTime = 0;
	
	/// <summary>
	/// Chooses the GatlingOn repeat interval, 1 to 4; Start forces it to 2.
	/// </summary>
	public int gatlingType = 2;

	/// <summary>
	/// Damage multipliers start at 1 and grow with each level-up; the ammo multipliers scale
	/// defaultAmmo whenever ammo is refilled.
	/// </summary>
	private float 
		gatlingMultiplier = 1f, 
		rocketMultiplier = 1f, 
		mineMultiplier = 1f, 
		laserMultiplier = 1f, 
		plasmaMultiplier = 1f, 
		gatlingAmmoMultiplier = 1f, 
		rocketAmmoMultiplier = 1f, 
		mineAmmoMultiplier = 1f;
		
	/// <summary>
	/// Base ammo per counted weapon, set through SetDefaultAmmo; level-ups and AmmoPowerUp refill
	/// to this base times the ammo multiplier.
	/// </summary>
	private Dictionary<string, int> defaultAmmo;
	/// <summary>
	/// Each level counts level-ups from 0 and stops at MaxLevel.
	/// </summary>
	private int gatlingLevel = 0, rocketLevel = 0, mineLevel = 0, laserLevel = 0, plasmaLevel = 0;
 
	public const int MaxLevel = 8;

	public WeaponState selectedWp = WeaponState.gatling;
	/// <summary>
	/// Fractional energy owed while plasma charges; Update pays it off in steps of 10, and
	/// PlasmaCharging clears it.
	/// </summary>
	public float needEnergy;
		
	/// <summary>
	/// Reports the ownership flag for the given weapon; any value outside the five cases returns
	/// false.
	/// </summary>
	public virtual bool HasWeapon(WeaponState weaponState)
	{
		switch(weaponState)
		{
			case WeaponState.gatling:
				return haveGatling;
			case WeaponState.rocket:
				return haveRocket;
			case WeaponState.mine:
				return haveMine;
			case WeaponState.laser:
				return haveLaser;
			case WeaponState.plasma:
				return havePlasma;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Levels may reach MaxLevel itself: with a level of 8 the caller passes 9, which exceeds 8, so
	/// that level-up is refused.
	/// </summary>
	private bool MaxLevelReached(int level)
	{
		if (level > MaxLevel)
		  return true;
			
		return false;
	}
	
	public virtual void GatlingLevelUp()
	{
		// Example: with a default of 100, the first level-up gives multiplier 1.25, ammo
		// multiplier 1.2 and a refill to 120 rounds. The refill replaces the current count rather
		// than adding to it.
		if (MaxLevelReached(gatlingLevel+1))
			return;
			
		gatlingMultiplier += 0.25f;
		gatlingAmmoMultiplier += 0.2f;
		// The refill depends on SetDefaultAmmo having set a base; with the 0 left by Awake the
		// count becomes 0.
		ammo["gatling"] = (int) (Mathf.Round(defaultAmmo["gatling"] * gatlingAmmoMultiplier));
		gatlingLevel++; 
	}
		
	public virtual void RocketLevelUp()
	{
		if (MaxLevelReached(rocketLevel+1))
			return;
			
		rocketMultiplier += 0.2f;
		rocketAmmoMultiplier += 0.2f;
		ammo["rocket"] = (int) (Mathf.Round(defaultAmmo["rocket"] * rocketAmmoMultiplier));
		rocketLevel++; 
	}
		
	public virtual void MineLevelUp()
	{
		if (MaxLevelReached(mineLevel+1))
			return;
			
		mineMultiplier += 0.15f;
		mineAmmoMultiplier += 0.2f;
		ammo["mine"] = (int) (Mathf.Round(defaultAmmo["mine"] * mineAmmoMultiplier));
		mineLevel++; 
	}
		
	public virtual void LaserLevelUp()
	{
		if (MaxLevelReached(laserLevel+1))
			return;
			
		// Three level-ups take the multiplier from 1 to 2.
		laserMultiplier += 1f/3f;
		laserLevel++; 
		// Levelling up also grants the laser, while the counted-ammo level-ups leave ownership
		// alone.
		haveLaser = true;
	}
		
	public virtual void PlasmaLevelUp()
	{
		if (MaxLevelReached(plasmaLevel+1))
			return;
			
		plasmaMultiplier += 0.15f;
		plasmaLevel++; 
		havePlasma = true;
	}
		
	/// <summary>
	/// Resets the three counted-ammo weapons to their levelled maximum rather than adding to them;
	/// laser and plasma run on energy and are untouched.
	/// </summary>
	public virtual void AmmoPowerUp()
	{
		ammo["gatling"] = (int) (Mathf.Round(defaultAmmo["gatling"] * gatlingAmmoMultiplier));
		ammo["rocket"] = (int) (Mathf.Round(defaultAmmo["rocket"] * rocketAmmoMultiplier));
		ammo["mine"] = (int) (Mathf.Round(defaultAmmo["mine"] * mineAmmoMultiplier));
	}
	
	
	
	
	public virtual int GetGatlingLevel()
	{
		return gatlingLevel;
	}
		
	public virtual int GetRocketLevel()
	{
		return rocketLevel; 
	}
		
	public virtual int GetMineLevel()
	{
		return mineLevel;
	}
		
	public virtual int GetLaserLevel()
	{
		return laserLevel; 
	}

	public virtual int GetPlasmaLevel()
	{
		return plasmaLevel; 
	}
	
	/// <summary>
	/// Takes the slot as an int. An unowned weapon reports 0 even if it has stored levels, and an
	/// unknown slot also gives 0.
	/// </summary>
	public virtual int GetWeaponLevel(int wp)
	{
		switch(wp)
		{
			case ((int)WeaponState.gatling):
				if (!haveGatling)
					return 0;
					
				return GetGatlingLevel();
			case ((int)WeaponState.rocket):
				if (!haveRocket)
					return 0;
					
				return GetRocketLevel();
			case ((int)WeaponState.mine):
				if (!haveMine)
					return 0;
					
				return GetMineLevel();
			case ((int)WeaponState.laser):
				if (!haveLaser)
					return 0;
					
				return GetLaserLevel();
			case ((int)WeaponState.plasma):
				if (!havePlasma)
					return 0;
					
				return GetPlasmaLevel();
		}
		
		return 0;
	}
	
	public virtual int GetLaserClass()
	{
		return laserClass;
	}
	
	
	
	/// <summary>
	/// Adds to the damage offset, while SetDmgCorrection replaces it; the value is read at spawn,
	/// so only projectiles fired later see the change.
	/// </summary>
	public virtual void UpdateDmgCorrection(int dmg)
	{
		dmgCorrection += dmg;
	}

	
	public virtual void SetDmgCorrection(int dmg)
	{
		dmgCorrection = dmg;
	}
	
	public virtual void UpdateExplodeCorrection(int expl)
	{
		explodeCorrection += expl;
	}
	
	public virtual void UpdateRadiusCorrection(int rad)
	{
		radiusCorrection += rad;
	}
	
	/// <summary>
	/// Scales the laser cooldown; a factor below 1 shortens the wait between shots.
	/// </summary>
	public virtual void UpdateLaserFireRate(float multiply)
	{
		laserFireRate *= multiply;
	}
	
	public virtual void SetLaserFireRate(float lfr)
	{
		laserFireRate = lfr;
	}
	
	/// <summary>
	/// Grants the laser and raises its class by lca.
	/// </summary>
	public virtual void LaserClassUp(int lca)
	{
		haveLaser = true;
		laserClass += lca;
	}
	
	public virtual void SetLaserClass(int lca)
	{
		laserClass = lca;
	}
	
	
	public virtual void SetMineColor (Color newColor)
	{
		mineColor = newColor;
	}
	
	/// <summary>
	/// type 0, 1 and 2 stand for gatling, rocket and mine, and other values do nothing. A positive
	/// num grants the weapon; a negative one only lowers the count and leaves ownership as it is.
	/// </summary>
	public virtual void UpdateAmmo(int num, int type)
	{
		switch (type)
		{
			case 0: // Gatling
				if (num > 0) haveGatling = true;
				ammo["gatling"] = ammo["gatling"] + num;
				// The HUD exists only for the player's ship and shows only the selected weapon's
				// count.
				if (selectedWp == WeaponState.gatling && sEntity.myShip)
					pg_Ammo.text = ammo["gatling"] + string.Empty;
				break;
			case 1: // Rocket
				if (num > 0) haveRocket = true;
				ammo["rocket"] = ammo["rocket"] + num;
				if (selectedWp == WeaponState.rocket && sEntity.myShip)
					pg_Ammo.text = ammo["rocket"] + string.Empty;
				break;
			case 2: // Mine
				if (num > 0) haveMine = true;
				ammo["mine"] = ammo["mine"] + num;
				if (selectedWp == WeaponState.mine && sEntity.myShip)
					pg_Ammo.text = ammo["mine"] + string.Empty;
				break;
		}
	}
	
	

	
	/// <summary>
	/// Runs before any Start, so ammo and defaultAmmo already exist when other components call
	/// SetDefaultAmmo or UpdateAmmo. It needs a Ship on the same GameObject, and only the player's
	/// ship looks up the gWeapon and gAmmo texts, so they stay null on other ships.
	/// </summary>
	public virtual void Awake()
	{
		ammo = new Dictionary<string, int>();
		ammo["gatling"] = 0;
		ammo["rocket"] = 0;
		ammo["mine"] = 0;
		
		
		defaultAmmo = new Dictionary<string, int>();
		defaultAmmo["gatling"] = 0;
		defaultAmmo["rocket"] = 0;
		defaultAmmo["mine"] = 0;
		currentWeapon = "gatling";
		
		sEntity = gameObject.GetComponent<Ship>();
		
		//Set GUI elements for players
		if(sEntity.myShip)
		{
			pg_Weapon = GameObject.Find("gWeapon").GetComponent<GUIText>();
			pg_Ammo = GameObject.Find("gAmmo").GetComponent<GUIText>();

		}

		laserClass = 5;
	}
	
	/// <summary>
	/// Resets the firing state each time the component starts, then applies the campaign bonuses;
	/// it relies on Awake having set sEntity.
	/// </summary>
	public virtual void Start()
	{
		gatlingType = 2;
		
		
		selectedWp = WeaponState.gatling;
		
		dir = new Vector3(0, 0, 1);
		trans = transform;
		layer = gameObject.layer;
		
		
		rocketSwitch = false;
		
		plasmaChargingTime = 0;
		plasmaMaxChargingTime = 5;
		plasmaFireRate = 0.100f; 
		plasmaFired = true;
		
		laserFireRate = 1.5f;
		
		//Players
		if(sEntity.myShip)
		{
			pg_Weapon.text = "Gatling";
		}
		
		dmgCorrection = 0;
		explodeCorrection = 0;
		radiusCorrection = 0;
		
		//Weapons Bonus
		if(GameMgr.Instance.IsCampaign)
		{
			// The player's ship and AI ships on team 1 take their weapons from the saved
			// PlayerInformation; other AI ships use their own computerDefaultStats.
			if(sEntity.myShip || (!sEntity.myShip && sEntity.computerDefaultStats.Team == 1))
			{
				PlayerTeamTournamentBonuses();
			}
		}
		
		if(GameMgr.Instance.IsCampaign && !sEntity.myShip && sEntity.computerDefaultStats.Team != 1)
			EnemyTeamTournamentBonuses();
		 
		if(sEntity.myShip) 
		{
			// This runs after the bonuses, so any gatling refill from GatlingLevelUp is replaced
			// by 400. It writes the dictionary directly, so the HUD text is not refreshed here.
			ammo["gatling"] = 400;
		}
	}
	
	
	/// <summary>
	/// Each stat is a level count: above 0 grants the weapon, and each point past the first is one
	/// level-up. Example: Rockets 3 grants rockets and makes two RocketLevelUp calls, which leaves
	/// rocketMultiplier at 1.4. Gatling ownership is not changed here, only its level.
	/// </summary>
	public virtual void EnemyTeamTournamentBonuses()
	{
		
		if(sEntity.computerDefaultStats.Rockets > 0) haveRocket = true; else haveRocket = false;
		if(sEntity.computerDefaultStats.Mines > 0) haveMine = true; else haveMine = false;
		if(sEntity.computerDefaultStats.Plasma > 0) havePlasma = true; else havePlasma = false;
		if(sEntity.computerDefaultStats.Laser > 0) haveLaser = true; else haveLaser = false;
		
		if(sEntity.computerDefaultStats.Rockets > 1)
		{
			for(int i = 1; i < sEntity.computerDefaultStats.Rockets; i++)
				RocketLevelUp();
		}
	
		if(sEntity.computerDefaultStats.Mines > 1)
		{
			for(int i = 1; i < sEntity.computerDefaultStats.Mines; i++)
				MineLevelUp();
		}
		
		if(sEntity.computerDefaultStats.Plasma > 1)
		{
			for(int i = 1; i < sEntity.computerDefaultStats.Plasma; i++)
				PlasmaLevelUp();
		}
		
		if(sEntity.computerDefaultStats.Laser > 1)
		{
			for(int i = 1; i < sEntity.computerDefaultStats.Laser; i++)
				LaserLevelUp();
		}
		
		if(sEntity.computerDefaultStats.Gatling > 1)
		{
			for(int i = 1; i < sEntity.computerDefaultStats.Gatling; i++)
				GatlingLevelUp();
		}
	}
	
	
	
	/// <summary>
	/// Applies the same rules as EnemyTeamTournamentBonuses to the saved player data, which is
	/// loaded again on each call.
	/// </summary>
	public virtual void PlayerTeamTournamentBonuses()
	{
		PlayerInformation playerInformation = PlayerInformation.Load();
		
		if(playerInformation.Rockets > 0) haveRocket = true; else haveRocket = false;
		if(playerInformation.Mines > 0) haveMine = true; else haveMine = false;
		if(playerInformation.Plasma > 0) havePlasma = true; else havePlasma = false;
		if(playerInformation.Laser > 0) haveLaser = true; else haveLaser = false;
		
		
		if(playerInformation.Rockets > 1)
		{
			for(int i = 1; i < playerInformation.Rockets; i++)
				RocketLevelUp();
		}
	
		if(playerInformation.Mines > 1)
		{
			for(int i = 1; i < playerInformation.Mines; i++)
				MineLevelUp();
		}
		
		if(playerInformation.Plasma > 1)
		{
			for(int i = 1; i < playerInformation.Plasma; i++)
				PlasmaLevelUp();
		}
		
		if(playerInformation.Laser > 1)
		{
			for(int i = 1; i < playerInformation.Laser; i++)
				LaserLevelUp();
		}
		
		if(playerInformation.Gatling > 1)
		{
			for(int i = 1; i < playerInformation.Gatling; i++)
				GatlingLevelUp();
		}
	}
	
	
	/// <summary>
	/// Sets the firing direction. Start resets dir to (0,0,1), so a call made before Start is
	/// overwritten.
	/// </summary>
	public virtual void Initializing(Vector3 direction)
	{
		dir = direction;
	}
	
	
	
	/// <summary>
	/// The keys must match Save exactly. A key that was never saved reads as 0, including
	/// laserFireRate, which leaves the laser with no cooldown. This needs Awake to have created
	/// ammo.
	/// </summary>
	public virtual void Load()
	{
		haveGatling = PlayerPrefs.GetInt("haveGatling") == 1;
		haveRocket = PlayerPrefs.GetInt("haveRocket") == 1;		
		haveLaser = PlayerPrefs.GetInt("haveLaser") == 1;		
		havePlasma = PlayerPrefs.GetInt("havePlasma") == 1;		
		haveMine = PlayerPrefs.GetInt("haveMine") == 1;		
	
		dmgCorrection = PlayerPrefs.GetInt("dmgCorection");
		explodeCorrection = PlayerPrefs.GetInt("explodeCorection");
		radiusCorrection = PlayerPrefs.GetInt("radiusCorection");
		laserFireRate = PlayerPrefs.GetFloat("laserFireRate");
		laserClass = PlayerPrefs.GetInt("laserClass");
		
		// The gatling count is stored under ammoBullet.
		ammo["gatling"] = PlayerPrefs.GetInt("ammoBullet");
		ammo["rocket"] = PlayerPrefs.GetInt("ammoRocket");
		ammo["mine"] = PlayerPrefs.GetInt("ammoMine");
	}
	
	
	public virtual void Save()
	{
		PlayerPrefs.SetInt("haveGatling", haveGatling ? 1 : 0);	
		PlayerPrefs.SetInt("haveRocket", haveRocket ? 1 : 0);		
		PlayerPrefs.SetInt("haveLaser", haveLaser ? 1 : 0);		
		PlayerPrefs.SetInt("havePlasma", havePlasma ? 1 : 0);		
		PlayerPrefs.SetInt("haveMine", haveMine ? 1 : 0);		
	
		PlayerPrefs.SetInt("dmgCorection", dmgCorrection);
		PlayerPrefs.SetInt("explodeCorection", explodeCorrection);
		PlayerPrefs.SetInt("radiusCorection", radiusCorrection);
		PlayerPrefs.SetFloat("laserFireRate", laserFireRate);
		PlayerPrefs.SetInt("laserClass", laserClass);

		PlayerPrefs.SetInt("ammoBullet", ammo["gatling"]);
		PlayerPrefs.SetInt("ammoRocket", ammo["rocket"]);
		PlayerPrefs.SetInt("ammoMine", ammo["mine"]);
	}
	
	/// <summary>
	/// Steps to the next or previous slot, wrapping 4 to 0 and 0 to 4, and recurses past weapons
	/// lacking ammo or energy; when none can fire, wp is kept. Returns the slot selected.
	/// </summary>
	public virtual int ChangeWeapon(int wp, bool backward)
	{
		// This guard keeps the recursion below from running forever when nothing can fire. Each
		// case's condition holds whenever the matching check here passes, so once any weapon
		// qualifies the search stops.
		if (IsGatlingWithoutAmmo() && IsRocketsWithoutAmmo() && IsMinesWithoutAmmo() && IsLaserWithoutAmmo() && IsPlasmaWithoutAmmo()) return wp;
		wp = backward ? wp - 1 : wp +1;
		// Slots wrap: forward from 4 gives 0, and backward from 0 gives 4.
		if (wp > 4) wp = 0;
		if (wp < 0) wp = 4;
		
		// A slot that matches no case is returned unchanged and nothing is selected.
		switch (wp)
		{
			case (int)WeaponState.gatling:
				if (haveGatling && ammo["gatling"] > 0)
				{
					selectedWp = WeaponState.gatling;
					currentWeapon = "gatling";
				}
				else
					return ChangeWeapon(wp, backward);
				break;
			case (int)WeaponState.rocket:
				if (haveRocket && ammo["rocket"] > 0)
				{
					selectedWp = WeaponState.rocket;
					GatlingOff();
					currentWeapon = "rocket";
				}
				else
					return ChangeWeapon(wp, backward);
				break;
			case (int)WeaponState.laser:
				// The laser needs more than 2000 energy, the cost of one shot; plasma below needs
				// only just over 250.
				if (haveLaser && sEntity.energy > (2000f))
				{
					selectedWp = WeaponState.laser;
					GatlingOff();
					currentWeapon = "laser";
				}
				else
					return ChangeWeapon(wp, backward);
				break;
			case (int)WeaponState.plasma:
				if (havePlasma && sEntity.energy > 250)
				{
					selectedWp = WeaponState.plasma;
					GatlingOff();
					currentWeapon = "plasma";
				}
				else
					return ChangeWeapon(wp, backward);
				break;
			case (int)WeaponState.mine:
				if (haveMine && ammo["mine"] > 0)
				{
					selectedWp = WeaponState.mine;
					GatlingOff();
					currentWeapon = "mine";
				}
				else
					return ChangeWeapon(wp, backward);
				break;
		}
		return wp;
	}
	
	
	/// <summary>
	/// Selects exactly the given slot without searching. It returns -1 when that weapon is unowned
	/// or empty and 0 on success, and an unknown slot also returns 0 with nothing changed.
	/// </summary>
	public virtual int ChangeWeapon(int wp)
	{
		switch (wp)
		{
			case (int)WeaponState.gatling:
				if (haveGatling && ammo["gatling"] > 0)
				{
					selectedWp = WeaponState.gatling;
					currentWeapon = "gatling";
				}
				else 
					return -1;
				break;
			case (int)WeaponState.rocket:
				if (haveRocket && ammo["rocket"] > 0)
				{
					selectedWp = WeaponState.rocket;
					GatlingOff();
					currentWeapon = "rocket";
				}
				else 
					return -1;
				break;
			case (int)WeaponState.laser:
				if (haveLaser && sEntity.energy > (2000f))
				{
					selectedWp = WeaponState.laser;
					GatlingOff();
					currentWeapon = "laser";
				}
				else 
					return -1;
				break;
			case (int)WeaponState.plasma:
				if (havePlasma && sEntity.energy > 250)
				{
					selectedWp = WeaponState.plasma;
					GatlingOff();
					currentWeapon = "plasma";
				}
				else 
					return -1;
				break;
			case (int)WeaponState.mine:
				if (haveMine && ammo["mine"] > 0)
				{
					selectedWp = WeaponState.mine;
					GatlingOff();
					currentWeapon = "mine";
				}
				else 
					return -1;
				break;
		}

		return 0;
	}
	
	
	
	
	// Available Weapons
	
	public virtual void MineDrop()
	{
		// With no mines nothing happens; mines are spent for every ship, not only the player's.
		if (ammo["mine"] == 0) return;
		
		Ship s = GetComponent<Ship>();

		ChangeAmmo("mine", -1);
		s.GetStats().IncreaseShotsFired(1);
		
		Vector3 v = new Vector3();
		
       	// One unit of dir behind the ship, so the mine appears in its wake.
       	v = trans.position - dir;
	
		GameObject tMine = (GameObject) Instantiate(g_mine, v, trans.rotation);		
		tMine.GetComponentInChildren<T_Mine>().SetFiringEntity(gameObject);
		// The tint is read from the ship's GetMineColor.
		tMine.renderer.material.SetColor ("_TintColor", s.GetMineColor());

		T_Mine mineComponent = tMine.transform.GetComponentInChildren<T_Mine>();
		mineComponent.SetDamageMultiplier(mineMultiplier);
		mineComponent.SetDropper(gameObject);
		mineComponent.SetRadiusCorrection(radiusCorrection);
		mineComponent.SetExplodeCorrection(explodeCorrection);
		
        // The mine starts with the ship's velocity, so it drifts along instead of stopping dead.
        tMine.rigidbody.velocity = trans.rigidbody.velocity; 
		// Checked after spending, so the switch happens on the last mine rather than on the next
		// press.
		if (ammo["mine"] == 0)
			AutomaticWeaponSwitch();
	}
	
	public virtual void RocketFire()
	{
		if (ammo["rocket"] == 0) return;
		ChangeAmmo("rocket", -1);
		GetComponent<Ship>().GetStats().IncreaseShotsFired(1);
		sEntity.ShakeCamera(50);
		
		Vector3 v = new Vector3();
		
		//Left versus right. 
		if(rocketSwitch)
		{
		  // Launch points alternate with each shot: 0.5 ahead and 0.45 to the right, then 0.45 to
		  // the left.
		  v = trans.position + 0.5f * dir + 0.45f * trans.right;		
		  rocketSwitch = !rocketSwitch;
		}
		else
		{
		  v = trans.position + 0.5f * dir - 0.45f * trans.right;
		  rocketSwitch = !rocketSwitch;
		}

		GameObject tRocket= (GameObject) Instantiate(g_rocket, v, trans.rotation);
		tRocket.GetComponent<T_Rocket>().SetDamageMultiplier(rocketMultiplier);
		tRocket.GetComponent<T_Rocket>().SetFiringEntity(gameObject);
        // Keeps the new rocket from colliding with the launching ship's own collider.
        Physics.IgnoreCollision(tRocket.rigidbody.collider, trans.collider);
		
		tRocket.GetComponent<T_Rocket>().SetRadiusCorrection(radiusCorrection);
		tRocket.GetComponent<T_Rocket>().SetExplodeCorrection(explodeCorrection);

		// Rockets start at 5 units along dir and, unlike bullets, do not inherit the ship's
		// velocity.
		tRocket.rigidbody.velocity = 5f * dir;
		
		if (ammo["rocket"] == 0)
			AutomaticWeaponSwitch();
	}
		
	/// <summary>
	/// Called repeatedly through InvokeRepeating from GatlingOn. With no ammo it switches weapon
	/// and cancels the repeat.
	/// </summary>
	public virtual void GatlingFire ()
	{
		// Only the player's ship spends rounds below, so an AI ship's gatling count never drops
		// here.
		if (ammo["gatling"] == 0)
		{
			AutomaticWeaponSwitch();
			GatlingOff();
			return;
		}

		//Decrease ammo
		if (sEntity.myShip) ChangeAmmo("gatling", -1);
		//Update stats
		GetComponent<Ship>().GetStats().IncreaseShotsFired(1);
		sEntity.ShakeCamera(30);
		
		// Bullets spawn at the child named model.
		Vector3 v = trans.Find("model").position;
		
		GameObject bullet = (GameObject) Instantiate(g_bullet, v, trans.rotation);
		bullet.GetComponent<T_Bullet>().SetDamageMultiplier(gatlingMultiplier);
		bullet.GetComponent<T_Bullet>().SetFiringEntity(gameObject);
        Physics.IgnoreCollision(bullet.rigidbody.collider, trans.collider);
		
		
		((T_Bullet)bullet.GetComponent(typeof(T_Bullet))).SetDmgCorrection(dmgCorrection);
		
		// Example: dir (0,0,1) and a ship velocity of (0,0,4) give a bullet velocity of (0,0,23).
		bullet.rigidbody.velocity = 21f * dir + trans.rigidbody.velocity / 2f;
		
		
		if (ammo["gatling"] == 0)
		{
			AutomaticWeaponSwitch();
			GatlingOff();
		}
	}
	
	/// <summary>
	/// gatlingType 1 to 4 fires every 0.15, 0.1, 0.05 and 0.05 seconds, and other values schedule
	/// nothing. Each call adds to any repeat already running.
	/// </summary>
	public virtual void GatlingOn (int level)
	{
		switch (gatlingType)
		{
			case 1: 
				InvokeRepeating("GatlingFire", 0.01f, 0.15f);  
				break;
			case 2: 
				InvokeRepeating("GatlingFire", 0.01f, 0.1f);  
				break;
			case 3: 
				InvokeRepeating("GatlingFire", 0.01f, 0.05f);  
				break;
			case 4: 
				InvokeRepeating("GatlingFire", 0f, 0.05f);  
				break;
		}
	}
	
	public virtual void GatlingOff ()
	{
		// CancelInvoke stops every Invoke on this component, not only GatlingFire.
		CancelInvoke();
	}
	
	
	
	/// <summary>
	/// Fires only off cooldown and with more than 2000 energy, spending exactly 2000; otherwise it
	/// switches weapon.
	/// </summary>
	public virtual void LaserFire()
	{
		if (laserOn > 0) return; //laser on cooldown

		if (sEntity.energy > (2000f)) 
		{
			sEntity.UpdateEnergy(-2000f, 1);
		}
		else
		{
			AutomaticWeaponSwitch();
			return;
		}
		
		GetComponent<Ship>().GetStats().IncreaseShotsFired(1);
		sEntity.ShakeCamera(70);
		// Update counts this down; with laserFireRate 1.5 the next shot is allowed about 1.5
		// seconds later.
		laserOn = laserFireRate; //turn laser on cooldown
		
		Vector3 v = trans.position + 0.6f * dir;
		
		GameObject laser = (GameObject) Instantiate(g_laser, v, trans.rotation);
		T_Laser tLaser = laser.GetComponent<T_Laser>();
		
		tLaser.SetDamageMultiplier(laserMultiplier);
		tLaser.SetFiringEntity(gameObject);
		tLaser.SetDmgCorrection(dmgCorrection);
		tLaser.SetShooter(transform.GetComponent<Ship>(),
      					  gameObject.GetComponent<T_Weaponry>());
		
		tLaser.SetLaserClass(laserClass);
		    
    	// Switches as soon as the next shot can no longer be paid for.
    	if (sEntity.energy < (2000f))  AutomaticWeaponSwitch();

	}
	
	
	/// <summary>
	/// Starts a new plasma ball that Update keeps charging and PlasmaFire later launches.
	/// </summary>
	public virtual void PlasmaCharging()
	{
		// If plasma is no longer the current weapon, any ball still charging is launched first.
		if (GetCurrentWeapon() != "plasma")
			PlasmaFire();
			
		if (plasmaOn > 0) return; //plasma on cooldown
		// A new ball waits until PlasmaFire has launched the previous one.
		if (!plasmaFired) return;
		
		needEnergy = 0;
		
		if (sEntity.energy >= (500)) 
		{
			// Starting a ball costs a random amount between 250 and 500 energy, and 500 must be on
			// hand.
			sEntity.UpdateEnergy(Random.Range(-250f, -500f), 1);
		}
		else
		{
			AutomaticWeaponSwitch();
			return;
		}
		
		
	    plasmaFired = false;
			
		plasmaOn = plasmaFireRate;									     //turn plasma on cooldown
		
		// Instantiate plasma
		plasma = (GameObject) Instantiate(	  g_plasma, 
								  			  trans.Find("model").position, 
								  			  Quaternion.identity);
		
		//Plasma Component
		tPlasma = plasma.GetComponent<T_Plasma>();
		tPlasma.SetDamageMultiplier(plasmaMultiplier);
		tPlasma.SetFiringEntity(gameObject);
		tPlasma.SetDmgCorrection(dmgCorrection);
        
		
		// A nonzero charging time marks a ball in progress for Update and PlasmaFire.
		plasmaChargingTime = 0.01f;
        
        // Temporary immunity for plasma
        Physics.IgnoreCollision(plasma.collider, trans.collider);
		
		// Too little energy is left to keep charging, so the ball is launched at once.
		if (sEntity.energy <= 250)
		{
			PlasmaFire();
			AutomaticWeaponSwitch();
		}
	}
	
	/// <summary>
	/// Does nothing unless a ball is charging. Longer charges launch slower but larger: the speed
	/// is 4 times max(1, 4 minus the seconds charged).
	/// </summary>
	public virtual void PlasmaFire()
	{
		if (plasmaChargingTime != 0)
		{
			// Unity's null check also fails for a ball that was already destroyed; the charge is
			// still cleared and the shot still counted.
			if (tPlasma)
			{
				tPlasma.SetDirectionOnFire(gameObject.transform);
				plasma.rigidbody.transform.position = trans.Find("model").position + 0.5f * dir;
				// Example: a 0.5 s charge gives factor 3.5 and speed 14; a charge of 3 s or more
				// gives factor 1 and speed 4.
				float speedFactor = Mathf.Max(1f, 4f - plasmaChargingTime);
				plasma.rigidbody.velocity =  4f * speedFactor * dir;
				
				//Shake camera
				sEntity.ShakeCamera(Mathf.Clamp(30 * plasmaChargingTime, 30, 100));
				
				//Decrease explosion range;
				ParticleEmitter tPlasmaEmitter = (ParticleEmitter) plasma.GetComponentInChildren(typeof(ParticleEmitter));
				// Emission pauses while the sizes change; a 1.5 s charge gives particle sizes of
				// 0.1 to 0.3.
				tPlasmaEmitter.emit = false;
				tPlasmaEmitter.minSize =  plasmaChargingTime/15;
				tPlasmaEmitter.maxSize =  plasmaChargingTime/5;
				tPlasmaEmitter.emit = true;
			}
			
			plasmaChargingTime = 0; 
			plasmaFired = true; 
		
			GetComponent<Ship>().GetStats().IncreaseShotsFired(1);

		}
	}
	
	/// <summary>
	/// Stops the gatling and launches any ball still charging; setting plasmaOn to -1 clears the
	/// plasma cooldown.
	/// </summary>
	public virtual void OnDisable()
	{
		GatlingOff();
		
		if (plasmaChargingTime > 0)
		{
			PlasmaFire();
		    plasmaOn = -1;
		    plasmaChargingTime = 0; 
		}
	}
	
	
	
	/// <summary>
	/// Counts down both cooldowns and, while a ball charges, drains energy, keeps the ball on the
	/// ship and decides when to launch it.
	/// </summary>
	public virtual void Update()
	{
		//Cooldowns
		if (laserOn > 0) 
			laserOn -= Time.deltaTime;
			
		if (plasmaOn > 0)
			plasmaOn -= Time.deltaTime;
			
		if(plasma)
		{
			if(plasmaChargingTime > 0)
			{
				
				// The energy owed grows faster as the charge lengthens: one second in, a 0.02 s
				// frame adds 20.
				needEnergy += (1 + plasmaChargingTime) * Time.deltaTime * 500;
				
				// At most 5 energy is taken per frame and the rest of the debt carries over; from
				// the example above, 20 owed takes 5 energy and leaves 10.
				if(needEnergy > 10)
				{
					// At 550 energy or less the ball is launched instead of drawing more.
					if(sEntity.energy <= 550)
					{
						PlasmaFire();
						return;
					}
					else 
					{
						sEntity.UpdateEnergy(-5, 1);
						needEnergy -= 10;
					}
				}
				
				
				plasma.rigidbody.transform.position = transform.Find("model").position;
			
				plasmaChargingTime += Time.deltaTime;
				// The player launches by switching away from plasma; AI ships launch once
				// plasmaMaxChargingTime, 5 seconds, has passed.
				if((sEntity.myShip && GetCurrentWeapon() != "plasma") ||
					(!sEntity.myShip && plasmaChargingTime > plasmaMaxChargingTime))
						PlasmaFire();
			}
			
		}
	}
	
	/// <summary>
	/// Throws for any key other than gatling, rocket or mine.
	/// </summary>
	public virtual int GetAmmo(string type)
	{
		return ammo[type];
	}
	
	/// <summary>
	/// Sets the base that level-ups and AmmoPowerUp scale, and fills the current count to it.
	/// </summary>
	public virtual void SetDefaultAmmo(string type, int ammoLocal)
	{
		defaultAmmo[type] = ammoLocal;
		SetAmmo(type, ammoLocal);
	}
	
	public virtual void SetAmmo(string type, int ammoLocal)
	{
		ammo[type] = ammoLocal;
		// Refreshes the HUD whenever it exists, whichever weapon the type names.
		if (pg_Ammo) pg_Ammo.text = ammo[type] + string.Empty;
	}
	
	
	
	public virtual void ChangeAmmo(string type, int amount)
	{
		SetAmmo(type, GetAmmo(type) + amount);
	}
	
	
	
	
	public virtual string GetCurrentWeapon ()
	{
		return currentWeapon;
	}
	
	/// <summary>
	/// Needs the GUI text found in Awake, which only the player's ship has.
	/// </summary>
	public virtual string GetWeaponText()
	{
		pg_Weapon.text = currentWeapon + string.Empty;
		return pg_Weapon.text;
	}
	
	/// <summary>
	/// Valid only while the current weapon is gatling, rocket or mine, the three ammo keys, and
	/// only on the player's ship.
	/// </summary>
	public virtual string GetAmmoText ()
	{
		pg_Ammo.text = ammo[currentWeapon] + string.Empty;
		return pg_Ammo.text;
	}
	
	
	
	/// <summary>
	/// These checks treat energy as ammo for laser and plasma.
	/// </summary>
	public virtual bool IsGatlingWithoutAmmo()
	{
		return !(haveGatling && ammo["gatling"] > 0);
	}
	
	public virtual bool IsLaserWithoutAmmo()
	{
		return !(haveLaser && sEntity.energy > (2000f));
	}
	
	public virtual bool IsMinesWithoutAmmo()
	{
		return !(haveMine && ammo["mine"] > 0);
	}
	
	public virtual bool IsPlasmaWithoutAmmo()
	{
		// 500 is what PlasmaCharging needs to start a ball, while ChangeWeapon selects plasma from
		// just over 250.
		return !(havePlasma && sEntity.energy >= 500);
	}
	
	public virtual bool IsRocketsWithoutAmmo()
	{
		return !(haveRocket && ammo["rocket"] > 0);
	}
	
	/// <summary>
	/// Unknown names count as still having ammo, so AutomaticWeaponSwitch leaves them alone.
	/// </summary>
	private bool IsWithoutAmmo(string weaponType)
	{
		switch(weaponType)
		{
	  		case "gatling":
				if (IsGatlingWithoutAmmo())
					return true;
				break;
	  		case "laser":
				if (IsLaserWithoutAmmo())
					return true;
				break;
	  		case "rocket":
				if (IsRocketsWithoutAmmo())
					return true;
				break;
	  		case "mine":
				if (IsMinesWithoutAmmo())
					return true;
				break;
		  	case "plasma":
		  		if (IsPlasmaWithoutAmmo())
					return true;
				break;
		}
		
		return false;
	}
	
	/// <summary>
	/// Selects the named weapon if it can fire and returns true; otherwise nothing changes.
	/// Choosing gatling leaves its repeat running, while every other choice stops the gatling
	/// first.
	/// </summary>
	public virtual bool WeaponSwitch(string weaponType)
	{
		switch(weaponType)
		{
	  		case "gatling":
				if (!IsGatlingWithoutAmmo())
				{
					selectedWp = WeaponState.gatling;
					currentWeapon = "gatling";
					return true;
				}
				break;
	  		case "laser":
				if (!IsLaserWithoutAmmo())
				{
					selectedWp = WeaponState.laser;
					GatlingOff();
					currentWeapon = "laser";
					return true;
				}
				break;
	  		case "rocket":
				if (!IsRocketsWithoutAmmo())
				{
					selectedWp = WeaponState.rocket;
					GatlingOff();
					currentWeapon = "rocket";
					return true;
				}
				break;
	  		case "mine":
				if (haveMine && ammo["mine"] > 0)
				{
					selectedWp = WeaponState.mine;
					GatlingOff();
					currentWeapon = "mine";
					return true;
				}
				break;
		  	case "plasma":
		  		if (!IsPlasmaWithoutAmmo())
				{
					selectedWp = WeaponState.plasma;
					GatlingOff();
					currentWeapon = "plasma";
					return true;
				}
				break;
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Does nothing while the current weapon can still fire. Otherwise it tries a fixed order for
	/// each weapon and keeps the first usable one; if none qualifies, the current weapon stays.
	/// </summary>
	public virtual void AutomaticWeaponSwitch()
	{
		if (!IsWithoutAmmo(currentWeapon)) return;
		
	  	string[] tArray = null;
	  	
	  	switch (currentWeapon)
	  	{
	  		case "gatling":
	  			tArray = new string[]{"rocket","laser","plasma","mine"};
	  			break;
	  		case "rocket":
	  			tArray = new string[]{"gatling","laser","plasma","mine"};
	  			break;
	  	 	case "mine":
	  	 		tArray = new string[]{"rocket","gatling","laser","plasma"};
	  	 		break;
	  	 	case "laser":
	  	 		tArray = new string[]{"rocket","gatling","plasma","mine"};
	  	 		break;
	  	 	case "plasma":
	  	 		// Example: an empty plasma tries laser, then rocket, gatling and mine.
	  	 		tArray = new string[]{"laser","rocket","gatling","mine"};
	  	 		break;
	  	 	default:
	  			return;
	  	}
	  		
	  	
		for (int i = 0; i < tArray.Length; i++)
			if (WeaponSwitch(tArray[i])) return;
	}
}
