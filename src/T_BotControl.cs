/*
 * Steers one AI-controlled ship or turret through a grid-based terrain and decides what it does.
 * Update reads squared distances to the target and both bases in SetAIInputs and sets a stance.
 * For drill-carrying ships, CreateTunnels then runs that stance's routine. The routines share
 * steering state: they write x, y (desired heading on the XZ plane) and the forward/backward
 * flags, which FixedUpdate turns into torque through EntityRotate and thrust through EntityMove.
 * Navigation bends probes around cells in tterr.grid, and CreatePath records breadcrumbs in way
 * that FollowRoute replays to return home or resume. A target from SetTarget or RegisterTargets
 * and the base points from SetEntryPoints must be in place before Update's logic runs.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[System.Serializable]
public class T_BotControl : MonoBehaviour
	{
	/// <summary>
	/// Probe point that Navigation writes and SearchAroundNavyInGrid reads; its x and z are cast to
	/// int to index tterr.grid.
	/// </summary>
	private Vector3 navyPoint = new Vector3(0, 0, 0);
	private Ship sEntity;
	private T_Weaponry sWeaponry;
	private bool shoot;
	/// <summary>
	/// Countdown in seconds to the next rocket; it is reset to 0.5 after each RocketFire.
	/// </summary>
	private float launchRocket;
	private Vector3 lastPosition;
	private bool backward;
	private bool forward;
	/// <summary>
	/// When above zero, EntityMove evaluates s_forsageGraf instead of s_speedGraf.
	/// </summary>
	private float forsage;
	/// <summary>
	/// Set in FixedUpdate as squared displacement per second times 100, not a true velocity. For
	/// example, moving 0.1 units in a 0.02 s step gives 0.01 / 0.02 * 100 = 50. Every speed
	/// threshold in this class is on that scale.
	/// </summary>
	private float speed;
	private int strafe;
	private bool drive;
	private bool haveDrill;
	/// <summary>
	/// True while the drill runs; EntityMove withholds thrust above speed 20 while it is set.
	/// </summary>
	public bool drill;
	private T_Drill sDrill;
	private float tmpTime;
	/// <summary>
	/// x and y hold the desired heading, with y carrying world z. EntityRotate zeroes both once
	/// aligned within 5 degrees, and FixedUpdate only rotates while both are nonzero.
	/// </summary>
	private float x;
	private float y;
	private float z;
	private float absX;
	private float absY;
	private float absZ;
	private float jx;
	private float jy;
	private Vector2 lastRotate;
	private TargetSwitcher targetSwitcher;
	private Transform target;
	private float targetDistance;
	private GameObject targetShip;
	private Ship targetEntity;
	private T_Terrain tterr;
	/// <summary>
	/// Breadcrumb route of Vector3 points added by CreatePath, oldest at index 0; FollowRoute walks
	/// it in either direction.
	/// </summary>
	private UnityScript.Lang.Array way = new UnityScript.Lang.Array ();
	private UnityScript.Lang.Array ways = new UnityScript.Lang.Array ();
	public GameObject goWidget;
	private GameObject tmpgoWidget;
	private G_Widget tmpWidget;
	public bool isTurret;
	public Vector3 commVect;
	public bool haveDetector;
	private T_Detecting sDetect;
	public ParticleEmitter dustParticle;
	/// <summary>
	/// Current world-space goal; Vector3.zero means no goal, which GoOff and SetBaseDirection test
	/// before choosing a new one.
	/// </summary>
	private Vector3 goto_ = Vector3.zero;
	private bool targetAimed;
	private bool isHunted;
	/// <summary>
	/// Seconds until the next mine of the current wave; mineDropNum below counts the mines left in
	/// that wave.
	/// </summary>
	private float mineDropDelay;
	private int mineDropNum;
	/// <summary>
	/// Offset last returned by SearchAroundInGrid, skipped on its next call; IsStuck clears it.
	/// </summary>
	private Vector2 returnVect;
	private float timeStamp;
	private bool freeWay;
	private float stopTime;
	private float waitTime;
	private bool changeDirection;
	private bool change;
	private float changeTime;
	private bool itemIsClose;
	private bool itemIsVeryClose;
	private Vector3 moveToDir;
	/// <summary>
	/// Leg counter for SetBaseDirection; the chance of a random first leg is 0.8 / step, so step 4
	/// gives 0.2.
	/// </summary>
	private int step;
	private bool barrier;
	private bool barrierReach;
	/// <summary>
	/// Seconds until Drilling probes ahead for layer 23 again.
	/// </summary>
	private float timeToNextSenz;
	/// <summary>
	/// Seconds the drill runs per activation.
	/// </summary>
	private float CDT = 1f;
	private float drillTime;
	private T_Items sSpecItem;
	private bool targetIsClose;
	private Vector3 lastPoint = Vector3.zero;
	private float sTiming;
	private int routeWp;
	
	/// <summary>
	/// Cached length of way for FollowRoute's bounds check; refreshed when a route starts and by
	/// CutRoute.
	/// </summary>
	private int wlength;
	/// <summary>
	/// When true, the next FollowRoute call picks the starting waypoint instead of advancing.
	/// </summary>
	private bool startToRoute = true;
	/// <summary>
	/// First open cell found by SendToFreeNode; zero means the search has not run yet.
	/// </summary>
	public Vector3 newGoPos = Vector3.zero;
	/// <summary>
	/// Cell SendToFreeNode is currently driving toward.
	/// </summary>
	public Vector3 actGoPos = Vector3.zero;
	public Vector2 freePos = Vector2.zero;
	public float distacking = 0f;
	private bool resend;
	private bool stuck;
	private float stuckTime;
	private Vector2 vect;
	private float xtime;
	private Vector3 entryPointMB_1;
	private Vector3 entryPointMB_2;
	private Vector3 entryPointMB_3;
	private Vector3 entryPointMB_4;
	private Vector3 centerPointMB;
	private Vector3 entryPointEB_1;
	private Vector3 entryPointEB_2;
	private Vector3 entryPointEB_3;
	private Vector3 entryPointEB_4;
	private Vector3 centerPointEB;
	private bool entrySet;
	private bool lowPower;
	private bool isStuck;
	/// <summary>
	/// Current StanceState stored as int; CreateTunnels switches on it.
	/// </summary>
	private int stance = (int)StanceState.recharging;
	private int value;
	private Vector3 itemPos;
	private bool bombDropping;
	/// <summary>
	/// Both base distances are squared and truncated to int.
	/// </summary>
	private int distToMainBase;
	private int distToEnemyBase;
	private bool enemyIsCloseMainBase;
	private bool enemyIsVeryCloseMainBase;
	private bool enemyIsInMyBase;
	private bool start;
	
	/// <summary>
	/// GameObject.Find returns null when no object named "Terr" exists, and the chained
	/// GetComponent then throws.
	/// </summary>
	public virtual void  Awake () {
		sEntity = GetComponent<Ship>();
		sWeaponry = GetComponent<T_Weaponry>();
		if (haveDetector)
			sDetect = GetComponentInChildren<T_Detecting>();
		tterr = GameObject.Find ("Terr").GetComponent<T_Terrain>();
	}
	
	public virtual void SetForsage (float fors) {
		forsage = fors;
	}
	
	/// <summary>
	/// Ships tagged "Ship" get a drill and a status widget; other objects get a widget only on
	/// layer 21. Watching and CreateTunnels write to that widget.
	/// </summary>
	public virtual void  Start (){
		forward = false;
		backward = false;
		shoot = false;
		strafe = 0;
		if (gameObject.tag == "Ship") {
			haveDrill = true;
			tmpTime = 0;
			sDrill = sEntity.rDrill.GetComponent<T_Drill>();
			sDrill.entity = this.gameObject;
			sDrill.Initialize();	
			tmpgoWidget = (GameObject)Instantiate (goWidget, transform.position, Quaternion.identity);
			tmpWidget = tmpgoWidget.GetComponent<G_Widget>();
		} else {
			if (gameObject.layer == 21) {
				tmpgoWidget = (GameObject)Instantiate (goWidget, transform.position, Quaternion.identity);
				tmpWidget = tmpgoWidget.GetComponent<G_Widget>();
			}
			haveDrill = false;
		}
		shoot = false;
		launchRocket = 0;
		goto_ = Vector3.zero;
		// A turret with no target aims at the first ship in tterr.player_ships.
		if (isTurret && target == null)
			SetTarget (tterr.player_ships[0]);
	}
		
	/// <summary>
	/// An input of 1 or -1 applies full torque about the ship's up axis with low angular drag. An
	/// input of 0 raises drag so the spin brakes, and other values do nothing.
	/// </summary>
	public virtual void EntityRotateAround (int around) {
		float force;
		if (around == 1) {
			rigidbody.angularDrag = sEntity.s_enviroment / 3;
			force = sEntity.s_force;
			rigidbody.AddTorque(sEntity.transform.up * Time.deltaTime * force);
		}	
		else if (around == -1) {
			rigidbody.angularDrag = sEntity.s_enviroment / 3;
			force = sEntity.s_force;
			rigidbody.AddTorque(-sEntity.transform.up * Time.deltaTime * force);
		} else if (around == 0)
			rigidbody.angularDrag = sEntity.s_rotate + sEntity.s_break;
	}
		
	/// <summary>
	/// The heading angle is measured clockwise from +z: Vector2.Angle gives 0 to 180, and it is
	/// mirrored for negative x. For example, x = -1 and y = 0 gives 90, which becomes 270 and
	/// matches Unity's yaw for facing -X.
	/// </summary>
	public virtual float EntityRotate() {
		var entityAngle = Vector2.Angle (new Vector2(0, 1), new Vector2(x, y));
		if (x < 0)
		entityAngle = 360 - entityAngle;	
		var entityYRotate = transform.rotation.eulerAngles.y;
		// The raw difference can fall outside -180 to 180. Beyond that range the torque sign below
		// is reversed so the turn goes the short way. For example, a heading of 350 against a yaw
		// of 10 gives 340, so negative torque decreases yaw by 20 degrees instead of turning 340.
		var angleToGo = entityAngle - entityYRotate;
		// The error is taken the shorter way round, so 359 against 1 is 2 degrees.
		var angleError = Mathf.Abs(Mathf.DeltaAngle(entityYRotate, entityAngle));
		float force;
		// Under 5 degrees, x and y are cleared and heavy drag brakes the turn, so FixedUpdate
		// stops rotating until a routine writes a new heading. From 5 to 20 degrees, medium force
		// is applied; above that, full force.
		if (angleError < 5) {
			x = 0;
			y = 0;
			rigidbody.angularDrag = sEntity.s_rotate + sEntity.s_break;
			force = sEntity.s_force / 10;
		} else if (angleError < 20) {
			rigidbody.angularDrag = sEntity.s_break;
			force = sEntity.s_force / 3;
		}
		else {
			rigidbody.angularDrag = sEntity.s_enviroment / 3;
			force = sEntity.s_force;
		}
			
		if(Mathf.Abs(angleToGo) <= 180) {
			if (angleToGo > 0) {
				rigidbody.AddTorque(sEntity.transform.up * Time.deltaTime * force);
			} else {
				rigidbody.AddTorque(-sEntity.transform.up * Time.deltaTime * force);
			}
		} else {
			if (angleToGo > 0) {
				rigidbody.AddTorque(-sEntity.transform.up * Time.deltaTime * force);
			} else
				rigidbody.AddTorque(sEntity.transform.up * Time.deltaTime * force);
		}
		// Returns the error the shorter way round, at most 180; FixedUpdate compares it against 10
		// and 60.
		return angleError;
	}
	
	/// <summary>
	/// Thrust is the speed curve evaluated at the current speed times s_force, scaled by deltaTime.
	/// Reverse evaluates the curve at -speed, so the curve's negative side sets reverse thrust.
	/// </summary>
	public virtual void EntityMove(){
		float mForce; //move power
		// Speed caps: no thrust while drilling above 20, while very close to an item in the gotoItem stance
		// above 10, or while in the recharging stance above 30. lastPosition is still refreshed here so the
		// next speed sample stays per-step.
		if ((drill && speed>20) || (itemIsVeryClose && speed>10 && stance==(int)StanceState.gotoItem) || ((stance==(int)StanceState.recharging) && speed>30)) {
			lastPosition = rigidbody.position;
			return;
		} else if (!forward && !backward && Mathf.Abs(strafe)<0.1) {
			rigidbody.drag = sEntity.s_enviroment * 8;
		} else {			
			if (forward) {
				rigidbody.drag = sEntity.s_enviroment;
				if (forsage <= 0) mForce = sEntity.s_speedGraf.Evaluate(speed) * sEntity.s_force;
				else mForce = sEntity.s_forsageGraf.Evaluate(speed) * sEntity.s_force;
				rigidbody.AddForce(Time.deltaTime * mForce * sEntity.transform.forward, ForceMode.Force);
		}
			if (backward) {
				rigidbody.drag = sEntity.s_enviroment;
				if (forsage <= 0) mForce = sEntity.s_speedGraf.Evaluate(-speed) * sEntity.s_force;
				else mForce = sEntity.s_forsageGraf.Evaluate(-speed) * sEntity.s_force;
					backward = true;
				rigidbody.AddForce(Time.deltaTime * mForce * -sEntity.transform.forward, ForceMode.Force);					
			}
			if (strafe == 1) {
				if (forsage <= 0) mForce = sEntity.s_speedGraf.Evaluate(speed) * sEntity.s_force;
				else mForce = sEntity.s_forsageGraf.Evaluate(speed) * sEntity.s_force;
				rigidbody.AddForce(Time.deltaTime * mForce * sEntity.transform.right, ForceMode.Force);
			}
			if (strafe == -1) {
				if (forsage <= 0) mForce = sEntity.s_speedGraf.Evaluate(speed) * sEntity.s_force;
				else mForce = sEntity.s_forsageGraf.Evaluate(speed) * sEntity.s_force;
				rigidbody.AddForce(-Time.deltaTime * mForce * sEntity.transform.right, ForceMode.Force);
			}
		}
	}
		
 	/// <summary>
 	/// Two modes. While bombDropping is set by Update, the bot drops up to mineDropNum mines 0.5 s
 	/// apart. Otherwise it fires along its nose when a raycast on layer 8 hits. The weapon used
 	/// depends on that hit's distance: gatling under 12, laser under 15, rockets every 0.5 s under
 	/// 20, plasma under 20.
 	/// </summary>
 	public virtual void EntityFiring() {
 		if (bombDropping) { //For NPC with less intelligence - drop mign or somethig eles, when is chasing him
	 		if (sWeaponry.haveMine) {
	 			mineDropDelay -= Time.deltaTime;
	 			if (mineDropDelay < 0 && mineDropNum > 0) {
	 				sWeaponry.MineDrop();
	 				mineDropDelay = 0.5f;
					mineDropNum -= 1;
	 			}
	 		}
 		} else {
			sWeaponry.Initializing(transform.forward);
			RaycastHit rch;
			float tmpDist = 200;
			float far;
			// targetDistance is squared (SetAIInputs), so under 30 means within about 5.5 units,
			// while tmpDist below is a plain raycast distance.
			if (sWeaponry.havePlasma && targetDistance <30)
				sWeaponry.PlasmaCharging();
				
			if (Physics.Raycast(transform.position, transform.forward, out rch, Mathf.Infinity, 1<<8)) { //MaxDistance, Player
				tmpDist = rch.distance;
				// A wall on layer 23 or 29 hit closer than the layer-8 hit blocks the shot.
				// Senzoring returns -1 when nothing lies within 50, and it also updates freeWay.
				far = Senzoring((int)SenzorState.forward,23);
				if ((far != -1) && (tmpDist > far)) return;
				
				far = Senzoring((int)SenzorState.forward,29); // barrier
				if ((far != -1) && (tmpDist > far)) return;
				
				if (sWeaponry.haveGatling && tmpDist < 12 && !shoot) {
					// shoot latches after the first check, so GatlingOn is not re-issued each
					// frame until the distance reaches 12 and resets it.
					if (!sWeaponry.haveLaser || (sWeaponry.haveLaser && sEntity.energy<100))
						sWeaponry.GatlingOn(2);
					shoot = true;
				}	
				if (sWeaponry.haveGatling && tmpDist >= 12) {
					sWeaponry.GatlingOff();
					shoot = false;
				}					
				if (sWeaponry.haveLaser && tmpDist < 15) {
					sWeaponry.LaserFire();	
				}
				if (sWeaponry.haveRocket && tmpDist < 20) {
					launchRocket -= Time.deltaTime;
					if (launchRocket < 0) {
					sWeaponry.RocketFire();
					launchRocket = 0.5f;
					}
				}
				if (sWeaponry.havePlasma) {
					if (sWeaponry.plasmaFired) {
						if (tmpDist < 25)
							sWeaponry.PlasmaCharging();
					} else if (tmpDist < 20) {
						// Random.Range with int bounds returns -3, -2 or -1, and that is compared
						// against plasmaOn.
						var randFire = Random.Range(-3, 0);
						if (sWeaponry.plasmaOn >= randFire) {
							sWeaponry.PlasmaFire();
						}
					}
				}
			} else if(sWeaponry.haveGatling) {
				sWeaponry.GatlingOff();
				shoot = false;	
			}
		}
	}
		
	/// <summary>
	/// Checks the eight neighbours of navyPoint. Returns true when at most one of them holds a
	/// value other than whatA and whatB, and false as soon as a second one is found. Navigation
	/// passes (1, 0).
	/// </summary>
	public virtual bool SearchAroundNavyInGrid (int whatA, int whatB) {
		//navyPoint does not have .5 part (it's integer)
		var isNav = false;
		int a;
		
		a = tterr.grid[(int)(navyPoint.x+1), (int)(navyPoint.z+1)]; // |/|
		if (a != whatA && a != whatB)
			isNav = true;
		
		a = tterr.grid[(int)(navyPoint.x-1), (int)(navyPoint.z-1)]; //	|/|
		if (a != whatA && a != whatB) {
			if (isNav)
				return false; 
			else
				isNav = true;
		}
		
		a = tterr.grid[(int)(navyPoint.x+1), (int)(navyPoint.z-1)]; //	| |
		if (a != whatA && a != whatB) {//	|/|
			if (isNav)
				return false; 
			else
				isNav = true;
		}
		
		a = tterr.grid[(int)(navyPoint.x-1), (int)(navyPoint.z+1)]; //	|/|
		if (a != whatA && a != whatB) {//	| |
			if (isNav)
				return false; 
			else
				isNav = true;
			
		}
		
		a = tterr.grid[(int)(navyPoint.x+1), (int)navyPoint.z]; // _
		if (a != whatA && a != whatB) {//	|/|
			if (isNav)
				return false; 
			else
				isNav = true;
		}
			
		a = tterr.grid[(int)(navyPoint.x-1), (int)navyPoint.z]; // _
		if (a != whatA && a != whatB) {//	| |
			if (isNav)
				return false; 
			else
				isNav = true;
		}
			
		a = tterr.grid[(int)navyPoint.x, (int)(navyPoint.z+1)]; //	_|
		if (a != whatA && a != whatB) {//	|/|
			if (isNav)
				return false; 
			else
				isNav = true;
		}
			
		a = tterr.grid[(int)navyPoint.x, (int)(navyPoint.z-1)]; //	|_
		if (a != whatA && a != whatB) {//	|/|
			if (isNav)
				return false; 
			else
				isNav = true;
		}
		
		return true;
	}
	
	/// <summary>
	/// Scans the 16 border cells of the 5x5 square around the ship in a fixed order: the x+2
	/// column, the x-2 column, then the z+2 and z-2 rows. It returns the first offset whose cell is
	/// whatA or whatB, skipping the offset returned last time. With two matches, repeated calls
	/// alternate between them. Returns Vector2.zero when nothing matches.
	/// </summary>
	public virtual Vector2 SearchAroundInGrid(int whatA, int whatB) {
		int a;

		a = tterr.grid[(int)(transform.position.x+2), (int)(transform.position.z+2)];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(2, 2)) {
			returnVect = new Vector2(2, 2);
			return returnVect;
		}
		
		a = tterr.grid[(int)(transform.position.x+2), (int)(transform.position.z+1)];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(2, 1)) {
			returnVect = new Vector2(2, 1);
			return returnVect;
		}
		
		a = tterr.grid[(int)(transform.position.x+2), (int)transform.position.z];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(2, 0)) {
			returnVect = new Vector2(2, 0);
			return returnVect;
		}
		
		a = tterr.grid[(int)(transform.position.x+2), (int)(transform.position.z-1)];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(2, -1)) {
			returnVect = new Vector2(2, -1);
			return returnVect;
		}
		
		a = tterr.grid[(int)(transform.position.x+2), (int)(transform.position.z-2)];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(2, -2)) {
			returnVect = new Vector2(2, -2);
			return returnVect;
		}
		
		
		a = tterr.grid[(int)(transform.position.x-2), (int)(transform.position.z+2)];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(-2, 2)) {
			returnVect = new Vector2(-2, 2);
			return returnVect;
		}
		
		a = tterr.grid[(int)(transform.position.x-2), (int)(transform.position.z+1)];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(-2, 1)) {
			returnVect = new Vector2(-2, 1);
			return returnVect;
		}
		
		a = tterr.grid[(int)(transform.position.x-2), (int)transform.position.z];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(-2, 0)) {
			returnVect = new Vector2(-2, 0);
			return returnVect;
		}
		
		a = tterr.grid[(int)(transform.position.x-2), (int)(transform.position.z-1)];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(-2, -1)) {
			returnVect = new Vector2(-2, -1);
			return returnVect;
		}
		
		a = tterr.grid[(int)(transform.position.x-2), (int)(transform.position.z-2)];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(-2, -2)) {
			returnVect = new Vector2(-2, -2);
			return returnVect;
		}
		
		
		a = tterr.grid[(int)(transform.position.x-1), (int)(transform.position.z+2)];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(-1, 2)) {
			returnVect = new Vector2(-1, 2);
			return returnVect;
		}
		
		a = tterr.grid[(int)transform.position.x, (int)(transform.position.z+2)];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(0, 2)) {
			returnVect = new Vector2(0, 2);
			return returnVect;
		}
		
		a = tterr.grid[(int)(transform.position.x+1), (int)(transform.position.z+2)];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(1, 2)) {
			returnVect = new Vector2(1, 2);
			return returnVect;
		}
		
		a = tterr.grid[(int)(transform.position.x-1), (int)(transform.position.z-2)];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(-1, -2)) {
			returnVect = new Vector2(-1, -2);
			return returnVect;
		}
		
		a = tterr.grid[(int)transform.position.x, (int)(transform.position.z-2)];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(0, -2)) {
			returnVect = new Vector2(0, -2);
			return returnVect;
		}
		
		a = tterr.grid[(int)(transform.position.x+1), (int)(transform.position.z-2)];
		if ((a == whatA || a == whatB) && returnVect != new Vector2(1, -2)) {
			returnVect = new Vector2(1, -2);
			return returnVect;
		}
		
		return Vector2.zero;
	}
		
	
	/// <summary>
	/// Raycasts against the single layer given. Return conventions differ. forward returns -1 when
	/// nothing is hit within 50 and sets freeWay. rights, lefts and backward return 0 on a miss,
	/// with ranges of 150, 150 and 500. forwardlr returns the right-diagonal hit distance minus the
	/// left-diagonal one. all returns 0.
	/// </summary>
	public virtual float Senzoring(int direction, int layer) {
		Vector3 dir;
		float gl = 0;
		
		RaycastHit hit;
		float dist;
		
		switch (direction) {
			case (int)SenzorState.forward:
				dir = transform.forward;
				if (Physics.Raycast(transform.position, dir, out hit, 50, 1<<layer)) {
					freeWay = false;
					return hit.distance;
				}	else {
					freeWay = true;
					return -1;
				}
			case (int)SenzorState.rights:
				dir = transform.right;
				if (Physics.Raycast(transform.position, dir, out hit, 150, 1<<layer)) {
					Logger.Info(hit.distance);
					return hit.distance;
				} else 
					return 0;
			case (int)SenzorState.forwardlr:
				dir = transform.forward + transform.right;
				if (Physics.Raycast(transform.position, dir, out hit, 50, 1<<layer))
					gl = hit.distance;
				dir = transform.forward - transform.right;
				if (Physics.Raycast(transform.position, dir, out hit, 50, 1<<layer))
					gl -= hit.distance;
				return gl;
			case (int)SenzorState.lefts:
				dir = -transform.right;
				if (Physics.Raycast(transform.position, dir, out hit, 150, 1<<layer)) { //MaxDistance - hledani prekazek
					return hit.distance;
				}	else
					return 0;
			case (int)SenzorState.backward:
				dir = -transform.forward;
				if (Physics.Raycast(transform.position, dir, out hit, 500, 1<<layer)) { //MaxDistance, Interface layer - walls
					return hit.distance;
				}	else
					return 0;
			case (int)SenzorState.all:
				dir = transform.forward;
				if (Physics.Raycast(transform.position, transform.forward, out hit, 150, 1<<layer)) { //MaxDistance - hledani prekazek
				}
				dir = transform.forward + transform.right;
				if (Physics.Raycast(transform.position, dir, out hit, 150, 1<<layer)) {
				}
				dir = transform.forward - transform.right;
				if (Physics.Raycast(transform.position, dir, out hit, 150, 1<<layer)) {
				}
				dir = -transform.right;
				if (Physics.Raycast(transform.position, dir, out hit, 150, 1<<layer)) {
				}
				dir = transform.right;
				if (Physics.Raycast(transform.position, dir, out hit, 150, 1<<layer)) {
				}
				dir = -transform.forward;
				if (Physics.Raycast(transform.position, dir, out hit, 150, 1<<layer)) {
				}
				return 0;
		}
		return 0;
	}
	
	/// <summary>
	/// First call, with no goal: heads for the chosen base centre, but switches to entry point 1
	/// when within sqrt(5), about 2.2 units, of centerPointMB. Later calls switch to entry point 1
	/// once within sqrt(5) of the current goal. Heading x and y are only written on the first call.
	/// </summary>
	public virtual void GoOff(bool mainBase) {
		if (goto_ == Vector3.zero) {
			if (mainBase)
				goto_ = centerPointMB; 
			else
				goto_ = centerPointEB;
			moveToDir = centerPointMB - transform.position;
			var dst = moveToDir.sqrMagnitude;
			if (dst < 5) {
				if (mainBase)
					goto_ = entryPointMB_1;
				else
					goto_ = entryPointEB_1;
			}
			moveToDir = goto_ - transform.position;
			x = moveToDir.x;
			y = moveToDir.z;
			moveToDir.Normalize();
			forward = true;
			backward = false;
		} else {
			moveToDir = transform.position - goto_;
			var dst = moveToDir.sqrMagnitude;
			moveToDir.Normalize();
			if (dst < 5) {
				if (mainBase)
					goto_ = entryPointMB_1;
				else
					goto_ = entryPointEB_1;
			}
			forward = true;
			backward = false;
		}
	}
	
	/// <summary>
	/// Fallback when route replay fails: steers toward whichever home is nearer, its own or the
	/// target's, and re-enables forward thrust every 0.5 s of accumulated waitTime.
	/// </summary>
	public virtual void GoOn() {
		Vector3 posOfEnemBase = targetEntity.GetHome();
		Vector3 posOfBase = sEntity.GetHome();
		if ((transform.position-posOfEnemBase).sqrMagnitude < (transform.position - posOfBase).sqrMagnitude) {
			x = posOfEnemBase.x - transform.position.x;
			y = posOfEnemBase.z - transform.position.z;
		} else {
			x = posOfBase.x - transform.position.x;
			y = posOfBase.z - transform.position.z;
		}
		waitTime += Time.deltaTime;
		if (waitTime > 0.5f) {
			forward = true;
			backward = false;
			waitTime = 0;
		}
		return;
	}
	
	public virtual void GetRandomVectFromSegments() {
	}
	
	/// <summary>
	/// Returns a zero vector with chance 1 - probability. Otherwise returns a normalized blend
	/// between baseVect and its reverse.
	/// </summary>
	public virtual Vector3 GetRandomVect (Vector3 baseVect, float probability, float angleMin, float angleMax) {
		var angleRange = angleMax-angleMin; //Angle constants
		var tmpVect = new Vector3(0,0,0);
		Vector3 tmpResult;
		if (Random.value <= probability) {	
			if (Random.value > 0.5f)
				tmpVect = Vector3.Slerp(baseVect, -baseVect, Mathf.Clamp((angleMin+Random.value * angleRange), angleMin, angleMax));
			else
				tmpVect = Vector3.Slerp(-baseVect, baseVect, Mathf.Clamp((angleMax+Random.value * angleRange), 1-angleMax, angleMax-angleMin));
			tmpVect.Normalize();
			tmpResult = tmpVect;
		} else 
			tmpResult = Vector3.zero;
		return tmpResult;
	}
	
	/// <summary>
	/// Probes a point 4 units ahead toward goto_, or 1 unit when stuck. While the probe area is not
	/// open (grid values 1 or 0), the direction is bent sideways by the perpendicular to the goal
	/// direction and probed again. The loop exits on an open probe, or once the growing bent probe
	/// leaves the grid.
	/// </summary>
	public virtual void Navigation () {
		moveToDir = goto_ - transform.position;
		moveToDir.Normalize();
		int a;
		// If changeDirection is already set on entry, probing is skipped and only the heading is
		// recomputed from the previous navyPoint.
		if (!changeDirection) {
			while (true) {
				if (!changeDirection) {
					if (!isStuck)
						navyPoint = transform.position + (moveToDir * 4);
					else
						navyPoint = transform.position + (moveToDir);	
				}
				// The bounds test runs before the neighbour check, so the grid indexes at
				// navyPoint minus 1 stay at 0 or more.
				if (navyPoint.x < 1 || navyPoint.z < 1 || navyPoint.x >= tterr.GetTerrainLength() || navyPoint.z >= tterr.GetTerrainLength() || SearchAroundNavyInGrid(1,0))
					break;
				changeDirection = true;
				Vector3 sideways;
				sideways = Vector3.Cross(moveToDir, Vector3.up);
				sideways.Normalize();
				// The bend is not normalized, so the probe grows each pass. For example, a goal
				// direction of (0,0,1) gives a sideways vector of (-1,0,0). With change set, the
				// probe offsets are (-1,0,1), then (-2,0,1), and so on.
				if (change) {
					moveToDir += sideways;
				} else {
					moveToDir -= sideways;
				}
				navyPoint = transform.position + moveToDir;
				x = navyPoint.x - transform.position.x;
				y = navyPoint.z - transform.position.z;	
			}
		}
		forward = true;
		backward = false;
		
		// Cleared here so the next call probes afresh. change is re-randomised at most once per
		// 2.3 s of accumulated bending time.
		if (changeDirection) {
			changeDirection = false;					
			changeTime += Time.deltaTime;
			if (changeTime > 2.3f) {
				if (Random.value >= 0.5f)
					change = true;
				else
					change = false;
				changeTime = 0;
			}
			x = navyPoint.x - transform.position.x;
			y = navyPoint.z - transform.position.z;	
		} else {
			x = navyPoint.x - transform.position.x;
			y = navyPoint.z - transform.position.z;
		}
	}
	
	/// <summary>
	/// Sets the detected item as the goal. A squared distance under 100 (10 units) counts as close,
	/// and under 20 (about 4.5 units) as very close. Navigation, called next in the gotoItem
	/// stance, recomputes moveToDir from goto_.
	/// </summary>
	public virtual void GoToItem() {
		if (goto_==itemPos) {
			var toItem = itemPos - transform.position;
			var dst = toItem.sqrMagnitude;
			if (dst < 100) {
				itemIsClose = true;
				if (dst < 20) {
					itemIsVeryClose = true;
				} else {
					itemIsVeryClose = false;
				}
			} else {
				itemIsClose = false;
			}
			moveToDir = transform.position - goto_;
		}
		else {
			goto_ = itemPos;
			itemIsClose = false;
			itemIsVeryClose = false;
			moveToDir = transform.position - goto_;
		}
	}
	
	/// <summary>
	/// Picks exploration legs. The first leg is a random deviation from tterr.commVect, or, with
	/// chance 1 - 0.8/step, 50 units straight along it. Random legs run 10 to 60 units.
	/// </summary>
	public virtual void SetBaseDirection() {
		if (goto_ == Vector3.zero) {
			step+=1;
			
			moveToDir = GetRandomVect (tterr.commVect, 0.8f/step, 0.3f, 1f);
			
			if (moveToDir == Vector3.zero) {
				goto_ = tterr.commVect;
				goto_ = transform.position + (50*goto_);
				moveToDir = tterr.commVect;
				moveToDir.Normalize();
			} else {
				goto_ = (10+50*Random.value) * moveToDir;
				goto_ += transform.position;
			}
			
			// Goals within 15 of the terrain edge set barrier, and only coordinates outside the
			// map are moved in. For example, with a length of 200, x = 230 becomes 195 and x = -4
			// becomes 5.
			if (goto_.x<15 || goto_.x>(tterr.GetTerrainLength()-15) || goto_.z<15 || goto_.z>(tterr.GetTerrainLength()-15)) {
				if (goto_.x<0)
					goto_.x = 5;
				if (goto_.z<0)
					goto_.z = 5;
				if (goto_.x>tterr.GetTerrainLength())
					goto_.x = tterr.GetTerrainLength()-5;	
				if (goto_.z>tterr.GetTerrainLength())
					goto_.z = tterr.GetTerrainLength()-5;
				barrier = true;
			}
			
			navyPoint = goto_ - transform.position;
		}
		
		var dst = goto_ - transform.position;
		var cls = dst.sqrMagnitude;
		// Arrival radius is sqrt(50), about 7 units. At a barrier goal the bot switches to
		// the returning stance. Otherwise it picks the next leg close to the current direction.
		if (cls<50) {
			step+=1;
			if (barrier) {
				stance = (int)StanceState.returning;
				goto_ = Vector3.zero;
				barrierReach = true;
			} else {
				// Probability 1 means Random.value always passes, so each new leg is a small
				// random deviation from the current direction.
				moveToDir = GetRandomVect (moveToDir, 1, 0, 0.1f);
				goto_ = (10+50*Random.value) * moveToDir;
				goto_ += transform.position;
			
				if (goto_.x<15 || goto_.x>(tterr.GetTerrainLength()-15) || goto_.z<15 || goto_.z>(tterr.GetTerrainLength()-15)) {
					Debug.Log("hranice");
					if (goto_.x<0)
						goto_.x = 5;
					if (goto_.z<0)
						goto_.z = 5;
					if (goto_.x>tterr.GetTerrainLength())
						goto_.x = tterr.GetTerrainLength()-5;	
					if (goto_.z>tterr.GetTerrainLength())
						goto_.z = tterr.GetTerrainLength()-5;
					barrier = true;
					navyPoint = goto_ - transform.position;
		
				}
			}
		}
		
			
	}
	
	/// <summary>
	/// Probes forward on layer 23 every timeToNextSenz seconds. The recheck interval scales with
	/// the hit distance, so a wall at 12 is probed again after 1.2 s. A wall within 3 starts the
	/// drill for CDT seconds. No wall ends drilling and waits 3 s.
	/// </summary>
	public virtual void Drilling() {
		if (!haveDrill)
			return;
		if (drill) {
			drillTime -= Time.deltaTime;
			if (drillTime <= 0) {
				sDrill.End();
				drill = false;
			}
			
		}		
		timeToNextSenz -= Time.deltaTime;
		if (timeToNextSenz <= 0) { //Jestli je tunel pred
			var dst = Senzoring((int)SenzorState.forward,23);
			if (dst != -1) { // Pokud je tunel, aktivuj vrtani 
				timeToNextSenz = dst/10;
				if (dst<3 && !drill) {
					sDrill.Go(transform.forward);
					drill = true;
					drillTime = CDT;
				} else if (drillTime <= 0) {
					sDrill.End();
					drill = false;
				}
			} else {
				if (drill) {
					sDrill.End();
					drill = false;
				}
				timeToNextSenz = 3;
			}	
		}
	}
	
	public virtual void UseItem() {
		
	}
	
	/// <summary>
	/// Points the heading at the target. Hunting thrusts toward it, recharging only turns, and
	/// fighting depends on range and line of sight.
	/// </summary>
	public virtual void Watching() {
		if (!target) 
			return; 
		RaycastHit hitRch;
		
		var t = target.position - transform.position;
		
		if (stance == (int)StanceState.hunting ) {
			Debug.Log("Hunting");
			forward = true;
			backward = false;
			x = t.x ;
			y = t.z;
		} else if (stance == (int)StanceState.recharging) {
			forward = false;
			backward = false;
			x = t.x;
			y = t.z;
		} else if (stance == (int)StanceState.fighting ) {
			// targetDistance is squared, so the random threshold of 50 to 70 is about 7 to 8.4
			// units.
			if (targetDistance < (50+Random.value*20)) { //Pokud je hrac blizko, tak zacni kroužit
				if (Senzoring((int)SenzorState.backward, 23)>5) {
					tmpWidget.SetText(0, "stc: watching: verry close, ale narazim");
					backward = false;
					forward = false;
				} else {
					tmpWidget.SetText(0, "stc: watching: verry close, zpatecka");
					backward = true;
					forward = false;
				}
				x = t.x;
				y = t.z;
			} else if (Physics.Raycast(transform.position, t, out hitRch)) { //vytvoreni prekazky pred sebou
				if (hitRch.collider.gameObject.layer == 23 || hitRch.collider.gameObject.layer == 29 ) {
					tmpWidget.SetText(0, "stc: watching mam pred sebou nejaky objekt");
					goto_ = target.position;
					forward = true;
					backward = false;
					changeDirection = false;
					x = t.x;
					y = t.z;
					Navigation();
				} else {
					tmpWidget.SetText (0, "stc: watching");
					forward = true;
					backward = false;
					x = t.x;
					y = t.z;
				}
		}
		}
	}
	
	/// <summary>
	/// Runs once per accumulated second, with the position rounded up to integers. A point is
	/// recorded only when a raycast back to the last point hits something no farther away than it.
	/// Breadcrumbs therefore appear where the straight line back is obstructed.
	/// </summary>
	public virtual void CreatePath() {
		sTiming += Time.deltaTime;
		if (sTiming > 1) {
			sTiming -= 1;
		} else return;
		Vector3 cr = transform.position;
		cr.x = Mathf.CeilToInt(cr.x);
		cr.z = Mathf.CeilToInt(cr.z);
		if (way.length != 0) {
			RaycastHit rch;
			if (Physics.Raycast(cr, lastPoint - cr, out rch)) {
				if (rch.distance <= (lastPoint-cr).magnitude) {
					way.Add(cr);
					lastPoint = cr;
				}
			}
		} else {
			way.Add(cr);
			lastPoint = cr;
		}
	}
	
	/// <summary>
	/// Trims way around routeWp. For example, with 6 points and routeWp 3, fwd removes indices 5
	/// down to 2 and keeps 0 and 1. Backward removes 2, 1 and 0, leaving the old 3 to 5 with
	/// routeWp at 0.
	/// </summary>
	public virtual void CutRoute(bool fwd) {
		wlength = way.length;
		if (wlength == 0) {
			Logger.Info("neni jakou cestu co rezat!");
		} else if (routeWp > (way.length-1)) {
			if (fwd)
				return;
			else 
				way.Clear();
		} else if (routeWp <= 1) {
			if (fwd)
				way.Clear();
			else 
				return;
		} else { 	
			int k;
			if (fwd) {
				// Removes from the end down to routeWp - 1, so only the points before it remain.
				for (k = (wlength-1); k >= (routeWp-1); k--) {
					way.RemoveAt(k);
					wlength -= 1;
				}
			} else if (!fwd) {
				// Each removal shifts the list and decrements routeWp, which ends at 0 pointing at
				// the old routeWp entry.
				for (k = (routeWp-1); k >= 0; k--) {
					way.RemoveAt(k);
					routeWp -= 1;
				}
			}
			wlength = way.length;
		}

	}
	
	/// <summary>
	/// The first call after startToRoute starts at index 0 (forward) or at the last point
	/// (backward), and returns false on an empty route. Later calls advance the waypoint when
	/// within sqrt(10), about 3.2 units. Walking off either end returns false, which callers treat
	/// as the route being finished.
	/// </summary>
	public virtual bool FollowRoute(bool fwd) {
		if (startToRoute) {
			wlength = way.length;
			if (wlength != 0) {
				
				if (fwd) 
					routeWp = 0;
				else
					routeWp = wlength-1;
				goto_ = (Vector3)way[routeWp];
				startToRoute = false;
				return true;
			} else
				return false;
		} else {
			if (routeWp < 0 || routeWp > (wlength -1))
			 	return false;
			var gt = goto_ - transform.position;
			var dst = gt.sqrMagnitude;
			// Dividing by the squared distance scales the vector by 1/length, but only its
			// direction matters here. For example, (3,0,4) with dst 25 becomes (0.12,0,0.16), the
			// same heading.
			gt = gt / dst; //normalizace
			
			// Within sqrt(15), about 3.9 units, thrust is cut to slow the approach; it resumes
			// only if speed drops below 3.
			if (dst < 15) { // Jsem z dosahu
				backward = false;
				forward = false;
				if (speed < 3) {
					backward = false;
					forward = true;
				}
				
				if (dst < 10) {
					if (fwd) { 
						routeWp+=1; // Chci jit dopredu
						if (routeWp >= wlength) {
							return false;
						}
						goto_ = (Vector3)way[routeWp];
					} else if (!fwd) { 
						routeWp-=1; // Chci jit dozadu
						if (routeWp < 0) {
							return false;
						}
						goto_ = (Vector3)way[routeWp];
					}
				}
			}
			if (dst>=15) {
				forward = true;
				backward = false;
			}
			x = gt.x;
			y = gt.z;
			return true;
		}
	}
	
	public virtual void FixedUpdate () {
		// With a switcher, the target is re-read every physics step, so target and targetEntity
		// can change between frames. While no target is in play, target is cleared and Update waits.
		if (targetSwitcher != null) {
			GameObject next = targetSwitcher.GetTarget();
			if (next) SetTarget (next); else target = null;
		}
		float entityRot = 0;
		if (dustParticle) {
			if (speed < 5)
				dustParticle.emit = false;
			else
				dustParticle.emit = true;
		}
				

		// Turrets only rotate. Other entities also sample speed and may thrust.
		if (isTurret) {
			if (x!=0 && y!=0)
				entityRot = EntityRotate();
		} else {
			speed = ((transform.position - lastPosition).sqrMagnitude / Time.deltaTime) * 100; //compute speed
			if (x!=0 && y!=0) {
				entityRot = EntityRotate(); //rotate
				
				// While stuck with a heading error above 10 degrees, the step returns before
				// moving so the ship turns in place.
				if (stuck && entityRot>10)
					return;
				else
					stuck = false;
			}
			// Thrust is applied only while the heading error is under 60 degrees. entityRot stays
			// 0 when no heading is set, so thrust still applies then.
			if (entityRot < 60) {
				EntityMove();	
			}
			lastPosition = rigidbody.position;
		}
	}
	
	/// <summary>
	/// First call (newGoPos zero): walks cell by cell from the ship along moveToDir to the first
	/// cell valued 0 or 1. Each step is rounded, so a component under 0.5 never moves its
	/// coordinate; (0.3,0,0.95) advances only z. Later calls drive to actGoPos, then search outward
	/// from it.
	/// </summary>
	public virtual void SendToFreeNode() {
		int targetX = 0;
		int targetY = 0;
		if (newGoPos == new Vector3(0,0,0)) {
			targetX = (int)transform.position.x; //Create temp params (for math)
			targetY = (int)transform.position.z;
			while(true) {
				targetX = Mathf.RoundToInt(targetX + moveToDir.x); // Add direction
				targetY = Mathf.RoundToInt(targetY + moveToDir.z);
				if (tterr.grid[targetX, targetY] == 0 || tterr.grid[targetX, targetY] == 1) {
					newGoPos.x = targetX;
					newGoPos.z = targetY;
					newGoPos.y = transform.position.y;
					actGoPos = newGoPos;
					break;
				}
				if (targetX == 0 || targetY == 0 || targetX >= tterr.GetTerrainLength() || targetY >= tterr.GetTerrainLength()) {
					Debug.Log("neni cesta");
					break;
				}
			}
		} else {
			float tmpDist;
			tmpDist = (actGoPos - transform.position).sqrMagnitude;
			if (tmpDist > 5) {
				forward = true;
				backward = false;
				x = actGoPos.x - transform.position.x;
				y = actGoPos.z - transform.position.z;
				
			} else {
			{
				bool tr = false;
				targetX = (int)actGoPos.x;
				targetY = (int)actGoPos.z;
				// Steps diagonally toward newGoPos first. After a blocked cell, it steps by the
				// offset SearchAroundInGrid returns, which is measured around the ship.
				do {
					if (tr) {
						targetX = (int)(targetX + freePos.x);
						targetY = (int)(targetY + freePos.y); 
					} else {
						if (newGoPos.x > actGoPos.x) 
							targetX += 1;
						else targetX -= 1; // Create temp params (for math) 
						if (newGoPos.z > actGoPos.z)
							targetY += 1; // Add direction to destination point
						else targetY -= 1;
					}
					if (tterr.grid[targetX, targetY] == 0 || tterr.grid[targetX, targetY] == 1) {
						actGoPos.x = targetX;
						actGoPos.y = transform.position.y;
						actGoPos.z = targetY;
						tr = false;
						break;
					}
					tr = true;
					freePos = SearchAroundInGrid(1,0);
				}
				while (true);
			}
		}
	}
}
	
	/// <summary>
	/// Returns true only inside the 0.3 to 2.3 s escape window, which makes CreateTunnels run
	/// Drilling instead of the stance logic.
	/// </summary>
	public virtual bool IsStuck() {
		if (stance != (int)StanceState.recharging) {
			if (stuck) {
				// The isStuck state is cleared again after 11.4 s of accumulated stuck time,
				// which also resets SearchAroundInGrid's skip memory.
				xtime += Time.deltaTime;
				if (xtime > 11.4f) { //EndSendToFreeNode
					xtime = 0;
					returnVect = Vector2.zero;
					isStuck = false;
				} else
					isStuck = true;
			}
			
			// Outside the base: after 0.3 s without motion, a nearby open cell (values 0 or 1) is
			// chosen. The ship drives toward it until 0.6 s and then coasts. At 2.3 s isStuck is
			// set, which shortens Navigation's probe to 1 unit.
			if (speed <= 0.1f) {
				stuckTime+=Time.deltaTime;
				if (stuckTime>0.3f) { //Jsem v tunelu
					// The escape offset is chosen only on the first stuck frame, so the heading
					// stays fixed through the window.
					if (!stuck)
						vect = SearchAroundInGrid(0,1);
						
					if (stuckTime<=0.6f) {
						forward = true;
						backward = false;
					} else {
						forward = false;
						backward = false;
					}
					
					x = vect.x;
					y = vect.y;
					
					stuck = true;
					if (stuckTime > 2.3f) {
						isStuck = true;
						stuck = false;
						stuckTime = 0;
						return false;
					} else
						return true;
				}
			}
			return false;
		} else {
			// In recharge stance, after 2 s without motion the ship is placed at the x and z of
			// the base centre nearer to it, the base it stands in. The timer is reset to -2.3, so
			// the next move can come no sooner than 4.3 s later.
			if (speed <= 0.1f) {
				stuckTime+=Time.deltaTime;
				if (stuckTime>2f) { //Jsem v zakladne
					stuck = true;
					Debug.Log("Stack inside the Base");
					Vector3 pos = transform.position;
					if ((centerPointMB - transform.position).sqrMagnitude > (centerPointEB - transform.position).sqrMagnitude) {
						pos.x = centerPointEB.x;
						pos.z = centerPointEB.z;
					} else {
						pos.x = centerPointMB.x;
						pos.z = centerPointMB.z;
					}
					transform.position = pos;

					stuckTime = -2.3f;
				}
			}
			return false;
		}
			
	}
			
	/// <summary>
	/// Copies the four entry points and the centre from the T_Recharging in the base's children.
	/// Until it runs for a base, those points stay at zero for GoOff, SearchWayToBase and IsStuck.
	/// </summary>
	public virtual void SetEntryPoints(bool isEnemyBase, GameObject mainBase) {
		if (isEnemyBase) {
			T_Recharging mmb = mainBase.GetComponentInChildren<T_Recharging>();
			entryPointEB_1 = mmb.entryPoint_1.position;
			entryPointEB_2 = mmb.entryPoint_2.position;
			entryPointEB_3 = mmb.entryPoint_3.position;
			entryPointEB_4 = mmb.entryPoint_4.position;
			centerPointEB = mmb.centerPoint.position;
		} else {
			T_Recharging mjb = mainBase.GetComponentInChildren<T_Recharging>();
			entryPointMB_1 = mjb.entryPoint_1.position;
			entryPointMB_2 = mjb.entryPoint_2.position;
			entryPointMB_3 = mjb.entryPoint_3.position;
			entryPointMB_4 = mjb.entryPoint_4.position;
			centerPointMB = mjb.centerPoint.position;
		}
	}
	
	/// <summary>
	/// Chooses the nearest of the four entry points by squared distance truncated to int. entrySet
	/// stops recomputation until the returning or recharging stance clears it.
	/// </summary>
	public virtual void SearchWayToBase(bool enemyBase) {
		if (entrySet) 
			return;
		Vector3 entry_1 = enemyBase ? entryPointEB_1 : entryPointMB_1;
		Vector3 entry_2 = enemyBase ? entryPointEB_2 : entryPointMB_2;
		Vector3 entry_3 = enemyBase ? entryPointEB_3 : entryPointMB_3;
		Vector3 entry_4 = enemyBase ? entryPointEB_4 : entryPointMB_4;
		int st = (int)(entry_1 - transform.position).sqrMagnitude;
		int sk = (int)(entry_2 - transform.position).sqrMagnitude;
		int ss = (int)(entry_3 - transform.position).sqrMagnitude;
		int su = (int)(entry_4 - transform.position).sqrMagnitude;
		// Ties fall to the later-numbered entry. For example, with st=10, sk=20, ss=5 and su=30,
		// st<sk holds but st<ss fails, and ss<su picks entry 3.
		if (st<sk) { // 1. Je blizsi 1 od 2
			if (st<ss) { // 1. je blizsi od 3
				if (st<su) // 1. je nejblizsi
					goto_ = entry_1;
				else // 1., ale 4. je stejne dalko jako 1.
					goto_ = entry_4;				
			} else if (ss<su) // 3. je bliz nez 4. ale 1. je nejdal
				goto_ = entry_3;	
			else // 4.je stejne dalko jako 1 ale 3. je nejdal
				goto_ = entry_4;	
		} else if (sk<ss) { // 1. je dalko od 2, 2. je blizko 3.
			if (sk<su) // 2. je blizko 4.
				goto_ = entry_2;
			else // 4. je stejne dalko jako 2.
				goto_ = entry_4;	
		} else if (ss<su) // 3 je nejbliz
			goto_ = entry_3;
		else 
			goto_ = entry_4;
		// For the own base, the entry overwrites way[0] and routeWp resets. After CutRoute(false),
		// the backward replay's last point is therefore the entry.
		if (enemyBase)
			entrySet = true;
		else {
			way[0] = goto_;
			routeWp = 0;
			entrySet = true;
		}
	}
	
	/// <summary>
	/// While lowPower is set, returns true only once energy, structure and shield are all at
	/// maximum, and clears the flag at that moment.
	/// </summary>
	public virtual bool HaveShipFullPower() {
		if (lowPower) {
			if (sEntity.energy >= sEntity.GetMaxEnergy() && sEntity.structure >= sEntity.GetMaxStructure() && sEntity.shield >= sEntity.GetMaxShield()) {
				lowPower = false;
				return true;
			} else {
				lowPower = true;
				return false;
			}
		} else 
			return true;
	}

	public virtual void CreateTunnels() {
		if (IsStuck()) {
 			tmpWidget.SetText(0, "stc: STACK!");
 			Drilling();
		} else {
			// Grid value under the ship. Cells valued 2 or 3 end a return and count as docked in
			// recharging.
			value = tterr.grid[(int)transform.position.x, (int)transform.position.z];

			// Being stuck on a cell valued 2 switches directly to recharging with no goal.
			if (stuck) {
				if (value == 2) {
					goto_ = Vector3.zero;
					stance = (int)StanceState.recharging;
				}
				
			}
			switch (stance) {
				case (int)StanceState.gotoItem:
					tmpWidget.SetText(0, "stc: gotoItem");
					GoToItem();
					Navigation();
					Drilling();
					CreatePath();
					// Low power with the item still over 10 units away abandons it and starts a
					// return along the route.
					if (lowPower && !itemIsClose) {
						
						goto_ = Vector3.zero;
						Debug.Log("Mam malo energie a predmet je jeste daleko, navracim se!");
	 					stance = (int)StanceState.returning; //Setup R.set 
						startToRoute = true;
					}
					break;
				case (int)StanceState.drilling:
					tmpWidget.SetText(0, "stc: drilling");
					SetBaseDirection();
					Navigation();
					Drilling();
					CreatePath();
					break;	
				case (int)StanceState.returning:
					tmpWidget.SetText(0, "stc: returning");
	 				if (value == 2 || value == 3) {
	 					entrySet = false;
	 					stance = (int)StanceState.recharging;
	 					bombDropping = false;
	 					routeWp = 0;
	 				} else {
						if (FollowRoute(false)) { // Vratime se po cestě
							// When past waypoint 1 and within sqrt(150), about 12 units, of home,
							// the rest of the route ahead is cut and goto_ becomes the nearest
							// entry point.
							if (routeWp > 1 && distToMainBase < 150) {
								CutRoute(false);
								SearchWayToBase(false);
							}
							Navigation();
						} else { //Failed, couldn't return using known way
							value = tterr.grid[(int)transform.position.x, (int)transform.position.z];
							GoOn();
						}
					}
					Drilling();
					break;
					
				case (int)StanceState.backing:
					tmpWidget.SetText(0, "stc: backing");
					Drilling();
					// Forward replay resumes the stored route. When it ends, the bot switches to
					// exploring with a fresh goal.
					if (!FollowRoute(true)) {
						stance = (int)StanceState.drilling;
						changeDirection = false;
						goto_ = Vector3.zero;
					} 
					Navigation();
					break;
						
				case (int)StanceState.hunting:
					tmpWidget.SetText(0, "stc: hunting");
					Watching();
					CreatePath();
					EntityFiring();
					break;		
									
				case (int)StanceState.recharging:
					tmpWidget.SetText(0, "stc: recharging");
					entrySet = false;
					value = tterr.grid[(int)transform.position.x, (int)transform.position.z];
					if (value == 2 || value == 3) {
						if (targetIsClose) {
							Watching();
							EntityFiring();
						}
						// Leaves only at full power and with no enemy within sqrt(1000), about
						// 31.6 units, of the home base.
						if (HaveShipFullPower() && !enemyIsCloseMainBase) {
							GoOff(true);
							Drilling();
							// After a leg that hit the map border, the route is cleared so the
							// next trip starts fresh.
							if (barrierReach) {
								way.Clear();
								wlength = way.length;
								barrier = false;
								barrierReach = false;
							}
						} else {
							forward = false;
							backward = false;
						}
					}
					// Leaving the base onto a cell valued 1 resumes the stored route (stance backing)
					// when there is one. Otherwise the bot explores (stance drilling).
					if (value == 1) {
						if (way.length == 0) {
							goto_ = Vector3.zero;
							changeDirection = false;
							stance = (int)StanceState.drilling;
							
						} else  
						stance = (int)StanceState.backing;
					}
					break;
			}
		}
	}
	
	public virtual void SetStance(StanceState stnc) { //pro pouziti v gui
		stance = (int)stnc;
	}
	
	public virtual void OnStart() {
		stance = (int)StanceState.recharging;
		start = true;
	}
	
	/// <summary>
	/// All distances are squared. The target counts as close under 500, about 22.4 units. Home
	/// thresholds are 1000, 150 and 50, about 31.6, 12.2 and 7.1 units. The very-close and in-base
	/// flags are only updated while the enemy is within 1000.
	/// </summary>
	public virtual void SetAIInputs() {
		distToMainBase = (int)(transform.position - sEntity.GetHome()).sqrMagnitude;
		distToEnemyBase = (int)(transform.position - targetEntity.GetHome()).sqrMagnitude;
		targetDistance = (target.position - transform.position).sqrMagnitude ;
		if (targetDistance < 500)
			targetIsClose = true;
		else 
			targetIsClose = false;
		var enemyDistance = (target.position - sEntity.GetHome()).sqrMagnitude;
		if (enemyDistance < 1000) {
			enemyIsCloseMainBase = true;
			if (enemyDistance < 150)
				enemyIsVeryCloseMainBase = true;
			else
				enemyIsVeryCloseMainBase = false;
			if (enemyDistance < 50)
				enemyIsInMyBase = true;
			else
				enemyIsInMyBase = false;
		} else 
			enemyIsCloseMainBase = false;
		// Low power is below 2500 energy. It is recomputed every frame outside recharge stance;
		// while docked only HaveShipFullPower clears it, so the bot stays until fully restored.
		if (sEntity.energy < 2500)
			lowPower = true;
		else if (stance != (int)StanceState.recharging)
			lowPower = false;
	}
	
	/// <summary>
	/// Clears the drill flag and the goal so the next goal selection starts over.
	/// </summary>
	public virtual void OnDisable() { //Programmable AI 
		drill = false;
		goto_ = Vector3.zero;
	}
	
	/// <summary>
	/// Does nothing but force recharging until OnStart sets start, and returns while there is no
	/// target. SetAIInputs then feeds a decision tree on target proximity and power. Only drill
	/// ships go on to CreateTunnels.
	/// </summary>
	public virtual void  Update () { 
		if (!start) { //Do not start AI
			stance = (int)StanceState.recharging;
			return;
		}	
		if (targetIsClose)
			targetEntity.ResetEnemyArrow();
		if (target == null)
			return; //Respawn nepratel
		SetAIInputs();
		
		if (targetIsClose) { //Pronasledovani a boj
			if (lowPower) { // jsem low power 
				// && binds tighter than ||, so this is (self damaged and target not damaged) or
				// enemy in the home base.
				if (sEntity.IsDamaged() && !targetEntity.IsDamaged() || enemyIsInMyBase ) { // Pokud je dost zpackany,a nepritel neni, nebo je u me v baze, rozhodne se o ukryt v bazi 0_o
					if (stance!=(int)StanceState.recharging && stance!=(int)StanceState.returning) { //pokud se chci ukrit, spust alg pro navrat
						startToRoute = true;
						stance = (int)StanceState.returning;
					}
					// A new wave starts only when the previous one is spent. A layer-8 hit behind
					// at 5 units or more sets 2 to 4 mines, or 5 when Random.value is exactly 1. A
					// hit under 5 sets no wave, and no hit clears isHunted.
					if (mineDropNum<=0) { //Pokud zrovna nejakou pokladam, nepridavej, haze se radeji druha vlna
						RaycastHit hit;
						if (Physics.Raycast(transform.position, -transform.forward, out hit, 150, 1<<8)) {
							if (hit.distance < 5) //Chudak se zrovna me snazi chytit, hodim mu za to bombu 
								mineDropNum = 0;
							else {
								Debug.Log("isHunted");
								isHunted = true;
								bombDropping = true;
								mineDropNum = (int)(2+(Random.value*3));
							}
						} else {
							isHunted = false;
						}
					}		
					EntityFiring();
				} else { //Je hrac blizko a nejsem dost zpackanej => 6na6
					stance = (int)StanceState.fighting;
					Watching();
					EntityFiring();
					Drilling();
					return;
				}
			} else if ( enemyIsInMyBase && distToMainBase<100 ) { // Nepritel je ve me baze
				if (stance != (int)StanceState.recharging) { //Pokud jsem mimo bazi (reloading), jdi zpet. Pokud jsem ve me baze, citim se posilnen s mojima korejsma kamaradama
					if (stance != (int)StanceState.returning) { //Pokud nejsem na ceste vratit se, spust cestu
						startToRoute = true;
						stance = (int)StanceState.returning;
					}
					EntityFiring();
				} else {
					Watching();
					EntityFiring();
					return;
				}
			} else { // Jsem plny energie
				// At full power it flees only when structure is under 150 and the target still has
				// over 100 shield. Otherwise it fights in the fighting stance.
				if (sEntity.structure<150 && (targetEntity.shield > 100)) { // Kdyz jsem skoro odpovorec, a nepritel ma stit, zberam se 
					if (stance != (int)StanceState.recharging && stance != (int)StanceState.returning) {//Pokud nejsem u me ve bazi a na ceste sem, spust cestu
						Debug.Log("zdrham, navracim se");
						startToRoute = true;
						stance = (int)StanceState.returning;
					}
				} else { //Neutecu chcipneme oba spolu
					stance = (int)StanceState.fighting;
					Watching();
					EntityFiring();
					Drilling();
				}
				return;
			}	
			//Hack
			if (stance == (int)StanceState.recharging) { // Pokud je hrac blizko, nepouzivej kamen mudrosti 
				if (sEntity.IsVeryDamaged()) { // Pokud mohu umrit, tak stancu na hunting
					Debug.Log("Hunting");
					stance = (int)StanceState.hunting;
					way.Clear();
				}
				if (isHunted) {
					isHunted = false;
					bombDropping = false;
				}
			}
		} else { // Je hrac daleko
			// With the target far away but an enemy near home, the bot returns to base.
			if (enemyIsCloseMainBase && (stance != (int)StanceState.returning)) { //Uzavrena cesta
				startToRoute = true;
				stance = (int)StanceState.returning;
			}
			// Outside base and return, a detected item switches to gotoItem, trimming any forward
			// route first. Losing the item falls back to exploring.
			if (haveDetector) {
				if (stance != (int)StanceState.recharging && stance != (int)StanceState.returning) {//Pokud nejsem u me ve bazi a na ceste sem, spust cestu
					var tmp = sDetect.GetNearestItem();
					if (tmp != null) {
						itemPos = tmp.transform.position;
					} else {
						itemPos = Vector3.zero;
					}
					if (itemPos != Vector3.zero) { // Mam item kde chci
						if (stance != (int)StanceState.gotoItem) {
							if (stance == (int)StanceState.backing) {
								Debug.Log("Item CutRoute");
								CutRoute(true);
							}
							stance = (int)StanceState.gotoItem;	//PredmetVDosazo
						}
					} else {
						itemIsClose = false;
						if (stance == (int)StanceState.gotoItem) {
							changeDirection = false;
							goto_ = Vector3.zero;
							stance = (int)StanceState.drilling;
						}
					}
				}
			}	
			// Hunting ends as soon as the target is no longer close.
			if (stance==(int)StanceState.hunting) { //Pokud nemam hracovu pozici, ukonci hon
				Debug.Log("konec hunteni");
				stance = (int)StanceState.returning;
			}
			
			if (isHunted) {
				isHunted = false;
				bombDropping = false;
				mineDropNum = 0;
			}
			
			
			
		}
		// Non-drill entities never run stance routines, so they act only through the close-target
		// branches above.
		if (haveDrill)
			CreateTunnels();
	}
	
	
	/// <summary>
	/// FixedUpdate then re-reads the switcher's target every physics step.
	/// </summary>
	public virtual void RegisterTargets (List<GameObject> targetShips) {
		targetSwitcher = new TargetSwitcher (gameObject, targetShips);
		SetTarget (targetSwitcher.GetTarget());
	}
	
	/// <summary>
	/// Caches the target's transform and Ship component. targetShip must not be null, because its
	/// transform is read at once.
	/// </summary>
	public virtual void SetTarget (GameObject targetShip) {
		this.targetShip = targetShip;
		target = targetShip.transform;
		targetEntity = targetShip.GetComponent<Ship>();
	}
	
	public virtual void Main() {
	}

}
