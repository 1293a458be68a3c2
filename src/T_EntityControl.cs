/*
 * Drives one computer-controlled ship each frame. Update first lets the state machine pick a
 * behaviour, then refreshes the enemy lists, steers along the current path, updates the target
 * lock and runs the weapons. About once a second the bot's state is worked out from fixed-priority
 * energy, health, ammo, attack and sight checks, and the template supplies a behaviour object that
 * calls back through the public methods to set targets and paths. Movement turns a FoundedPath
 * into forward, backward, strafe and angle values for the Ship, and FixedUpdate reads those same
 * fields to level the model's roll and pitch. Init must run before the first Update, because
 * UpdateBotBehavior uses the template and behaviour it sets.
 */
using AllEnums;
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class T_EntityControl : MonoBehaviour 
{
	/// <summary>
	/// Seconds between state resolutions in UpdateBotBehavior.
	/// </summary>
	private readonly float checkBotStateTime = 1.0f;
	/// <summary>
	/// Seconds between refreshes of the enemy and base lists.
	/// </summary>
	private readonly float checkEnemiesTime = 0.1f;
	/// <summary>
	/// Seconds after the last enemy hit during which the bot still counts as attacked.
	/// </summary>
	private readonly float isAttackedTime = 5.0f;
	/// <summary>
	/// Base sight radius; GetVisibleRangeRadius adds 10 per difficulty step.
	/// </summary>
	private readonly float visibleRangeRadius = 20.0f;
	/// <summary>
	/// Largest angle, in degrees, between ship forward and the predicted target position that still
	/// counts as locked.
	/// </summary>
	private readonly float angleToLockTarget = 20.0f;
	/// <summary>
	/// Seconds of near-zero velocity, while a waypoint is pending, before HandleMoving picks a new
	/// route.
	/// </summary>
	private readonly float findNewWayIfCantMove = 2.5f;

	/// <summary>
	/// Move applies braking only inside this distance and only at speed 20 or more.
	/// </summary>
	private readonly float distanceToBrake = 0.5f; 
	/// <summary>
	/// Below this turn angle Rotate sends a fixed turn value instead of a scaled one.
	/// </summary>
	private readonly float angleToBrake = 5.0f;
	/// <summary>
	/// Beyond this turn angle Rotate reports not facing, so MoveAndRotate skips thrust for that
	/// frame.
	/// </summary>
	private readonly float angleToMove = 60.0f;

	/// <summary>
	/// Move passes the move pair to Ship.Move in place of the neutral 1.0 values while braking.
	/// </summary>
	private readonly float moveBrakeDragMultiplicator = 30f;
	private readonly float rotationBrakeDragMultiplicator = 12f;
	private readonly float moveBrakeMultiplicator = 0.2f;
	private readonly float rotationBrakeMultiplicator = 0.2f;
	/// <summary>
	/// Scales the signed turn angle in radians before it is passed to Ship.Rotate.
	/// </summary>
	private readonly float rotationMultiplicator = 3f;

	/// <summary>
	/// Timestamps here are in Time.fixedTime.
	/// </summary>
	private float lastBotStateUpdate = 0.0f;
	/// <summary>
	/// Accumulates Time.deltaTime while the bot has a waypoint but is barely moving.
	/// </summary>
	private float cantMoveTime = 0.0f;
	private float lastEnemiesUpdate = 0.0f;
	private float lastFireAction = 0.0f;
	
	/// <summary>
	/// Countdown to the next forward raycast in Drilling; it is reset to hit distance / 10, or to 3
	/// when nothing is hit.
	/// </summary>
	private float timeToNextSenz = 0f;
	/// <summary>
	/// How long, in seconds, the drill runs once Drilling starts it.
	/// </summary>
	private float CDT = 2f;
	private float drillTime = 0;

	/// <summary>
	/// Replaced only when a state change maps to a different behaviour type.
	/// </summary>
	private IBotBehavior botBehavior = null;
	private BotStateEnum currentBotState;
	private BotConfiguration botConfig = null;
	private BotTemplate botTemplate = null;
	private AttackSettings botAttackSettings = null;
	private BotTypeEnum botType;
	private Ship botShip = null;
	private T_Weaponry weapons = null;
	private T_Detecting itemsDetector = null;
	private T_Terrain terrainMap = null;
	private T_Recharging botBase = null;
	private T_Drill drill;
	private List<T_Recharging> enemyBases = null;
	private List<T_Recharging> foundedBases = null;
	/// <summary>
	/// Null means no path; StopMoving sets it back to null.
	/// </summary>
	private FoundedPath currentWay = null;
	private bool isDrilling = false;
		
	/// <summary>
	/// Rewritten each frame by MoveAndRotate, Move and Rotate, and read by FixedUpdate to decide
	/// whether to level the model.
	/// </summary>
	public bool forward;
	public bool backward;
	public float strafe = 0.0f;
	/// <summary>
	/// Signed: Rotate makes it negative when the target direction lies to the ship's left.
	/// </summary>
	public float angleDegrees = 0.0f;
	
	private GameObject targetEnemy = null;
	/// <summary>
	/// Set in HandleMoving and read by UpdateTargetLocked, which runs after it in Update.
	/// </summary>
	private Vector3 targetPredictedPosition;
	private bool isTargetLocked = false;
	/// <summary>
	/// enemiesInVisibleRange is rebuilt on each refresh; seeEnemies is the subset that passes the
	/// raycast checks.
	/// </summary>
	private List<GameObject> enemiesInVisibleRange = new List<GameObject>();
	private List<GameObject> seeEnemies = new List<GameObject>();

	private FireStateEnum fireState = FireStateEnum.Idle;
	private WeaponState currentWeapon;
	
	public List<GameObject> destroyTargets = new List<GameObject>();

	/** General **/	
	private void UpdateBotBehavior()
	{
		// With checkBotStateTime at 1, the state is re-resolved at most once per second, while the
		// behaviour below updates every frame.
		if (Time.fixedTime - lastBotStateUpdate >= checkBotStateTime) 
		{
			lastBotStateUpdate = Time.fixedTime;
			BotStateEnum newBotState = ResolveBotState ();
			if(newBotState != currentBotState)
			{
				currentBotState = newBotState;
				BotBehaviorTypeEnum newBotBehavior = botTemplate.GetBotBehaviorType(currentBotState);
				// A state change that maps to the same behaviour type keeps the existing instance
				// and its internal progress.
				if(botBehavior.GetBotBehaviorType() != newBotBehavior)
				{
					botBehavior = botTemplate.GetBotBehavior(currentBotState);
					botBehavior.SetBot(this);
				}
			}
		}
		botBehavior.Update();
	}
	
	private BotStateEnum ResolveBotState()
	{
		// The first true check wins, so the order is the priority. For example, low energy while
		// seeing an enemy gives LowEnergy. Idle results only when every check is false.
		return !HasLowEnergy() ? !HasLowHealth() ? !HasNoAmmo() ? !IsAttackedByEnemy() ? !SeeEnemy() ? !EnemiesInVisibleRange() ? !IsStrong() ? BotStateEnum.Idle : BotStateEnum.Strong : BotStateEnum.EnemyInVisibleRange : BotStateEnum.SeeEnemy : BotStateEnum.AttackedByEnemy : BotStateEnum.NoAmmo : BotStateEnum.LowHealth : BotStateEnum.LowEnergy;
	}
	
	/// <summary>
	/// Takes the highest of the four weapon levels and compares it with (1 - Aggression) * 8.
	/// Aggression 0.75 gives a threshold of 2, so level 2 counts as strong. Aggression 1 gives a
	/// threshold of 0, which strength, starting at 0, always meets.
	/// </summary>
	public virtual bool IsStrong() {
		int strength = 0;
		strength = Mathf.Max(strength, weapons.GetGatlingLevel());
		strength = Mathf.Max(strength, weapons.GetRocketLevel());
		strength = Mathf.Max(strength, weapons.GetLaserLevel());
		strength = Mathf.Max(strength, weapons.GetPlasmaLevel());
		return strength >= (1 - botConfig.Aggression) * 8;
	}
	
	public virtual float GetEnergyLevel() 
	{
		// The 1.0f factor keeps the division floating point, so 300 of 1200 gives 0.25 rather than
		// 0.
		return 1.0f * botShip.energy / botShip.GetMaxEnergy();
	}
	
	public virtual bool HasLowEnergy() 
	{
		return GetEnergyLevel() <= botConfig.LowEnergyLevel;
	}
	
	public virtual float GetHealthLevel() 
	{
		return 1.0f * botShip.structure / botShip.GetMaxStructure();
	}
	
	public virtual bool HasLowHealth() 
	{
		return GetHealthLevel() <= botConfig.LowHealthLevel;
	}
	
	public virtual bool HasNoAmmo() 
	{
		// The bot counts as out of ammo only when every one of the five weapon types is empty.
		return HasNoAmmo(WeaponState.gatling) && HasNoAmmo(WeaponState.rocket) && HasNoAmmo(WeaponState.mine) && HasNoAmmo(WeaponState.laser) && HasNoAmmo(WeaponState.plasma);
	}
	
	/// <summary>
	/// Laser and plasma are judged by ship energy, against thresholds of 2000 and 500. The others
	/// look up ammo by the enum's name, since weapon + String.Empty gives a string such as
	/// "rocket".
	/// </summary>
	public virtual bool HasNoAmmo(WeaponState weapon) {
		if (weapon == WeaponState.laser)
			return botShip.energy < 2000f;
		if (weapon == WeaponState.plasma)
			return botShip.energy < 500f;
		return weapons.GetAmmo(weapon + String.Empty) <= 0;
	}
	
	public virtual bool IsAttackedByEnemy() 
	{
		// Both conditions must hold: a hit within isAttackedTime seconds and an attacker reference
		// that is not null.
		return Time.fixedTime - botShip.GetLastEnemyAttackTime() <= this.isAttackedTime && botShip.GetLastEnemyAttacker() != null;
	}
	
	public virtual bool EnemiesInVisibleRange() 
	{
		return enemiesInVisibleRange.Count > 0;
	}
	
	/// <summary>
	/// The resultEnemy null test makes the first enemy always taken, so the 9999 start never
	/// excludes a far enemy. An empty list returns null.
	/// </summary>
	public virtual GameObject GetNearestEnemy() {
		GameObject resultEnemy = null;
		var minDistance = 9999.0f;
		foreach (GameObject visibleEnemy in enemiesInVisibleRange) 
		{
			var distance = Vector3.Distance (GetPosition(), visibleEnemy.transform.position);
			if (resultEnemy == null || distance < minDistance) 
			{
				resultEnemy = visibleEnemy;
				minDistance = distance;
			}
		}
		return resultEnemy;
	}
	
	private float GetVisibleRangeRadius()
	{
		// Difficulty 2 gives 20 + 20 = 40.
		return this.visibleRangeRadius + botShip.GetDifficulty() * 10f;
	}
	
	private void UpdateEnemiesInVisibleRange() {
		// An enemy is kept only if it is within the radius, has a Ship component and is not
		// destroyed.
		enemiesInVisibleRange.Clear();
		foreach (GameObject targetEnemy in botShip.GetEnemies()) 
		{
			Ship ship = targetEnemy.GetComponent<Ship>();
			if(Vector3.Distance(GetPosition(), targetEnemy.transform.position) <= GetVisibleRangeRadius() && ship && !ship.IsDestroyed()) 
			{
				enemiesInVisibleRange.Add(targetEnemy);
			}
		}
	}
	
	private void UpdateFoundedBases() {
		// foundedBases only grows: a base once within sight stays listed, and Contains keeps out
		// duplicates.
		foreach (T_Recharging enemyBase in enemyBases) 
		{
			var distance = Vector3.Distance(enemyBase.centerPoint.position, GetPosition());
			if(distance <= GetVisibleRangeRadius() && !foundedBases.Contains(enemyBase)) 
			{
				foundedBases.Add(enemyBase);
			}
		}
	}
	
	private void UpdateSeeEnemies() 
	{
		seeEnemies.Clear ();
		foreach (GameObject visibleEnemy in enemiesInVisibleRange) 
		{
			// All three casts run along the same segment from the bot to the enemy. An enemy is
			// added only if the first mask is hit and neither the asteroid nor the station mask is
			// hit, so an enemy whose line meets nothing in the first mask is also left out.
			RaycastHit hit = new RaycastHit ();
			RaycastHit hitAsteroid = new RaycastHit();
			RaycastHit hitStation = new RaycastHit ();
			var distance = Vector3.Distance(visibleEnemy.transform.position, GetPosition());
			var direction = visibleEnemy.transform.position - GetPosition ();
			
			if (Physics.Raycast (GetPosition(), direction, out hit, distance, 768)) 
			{
				//Asteroid
				if (Physics.Raycast (GetPosition(), direction, out hitAsteroid, distance, 8388608)) 
				{
					continue;
				}
				//Station
				else if(Physics.Raycast (GetPosition(), direction, out hitStation, distance, 536870912)) 
				{
					continue;
				}
				else
				{
					seeEnemies.Add (visibleEnemy);
				}
			}
		}
	}
	
	public virtual bool SeeEnemy() {
		return seeEnemies.Count > 0;
	}
	
	private void UpdateEnemies()
	{
		// UpdateEnemiesInVisibleRange must run before UpdateSeeEnemies, because the latter filters
		// the list the former builds.
		if (Time.fixedTime - lastEnemiesUpdate >= checkEnemiesTime) 
		{
			lastEnemiesUpdate = Time.fixedTime;
			this.UpdateEnemiesInVisibleRange ();
			this.UpdateSeeEnemies ();
			this.UpdateFoundedBases ();
		}
	}
	
	private void UpdateTargetLocked() 
	{
		if (targetEnemy != null) 
		{
			// Lock is judged against the lead position computed in HandleMoving, not the enemy's
			// current position.
			var angle = Vector3.Angle (transform.forward, targetPredictedPosition - GetPosition());
			if (Mathf.Abs(angle) <= this.angleToLockTarget) 
			{
				isTargetLocked = true;
			} 
			else 
			{
				isTargetLocked = false;
			}
		} 
		else
		{
			isTargetLocked = false;
		}
	}
	
	/// <summary>
	/// Scores each usable non-mine weapon as preference + level + distance points. A candidate
	/// replaces the best only if both its value and its preference are at least as high, so ties go
	/// to the later key. For example, gatling with preference 2 and value 6 beats a later rocket
	/// with preference 1 and value 8. Returns -1 when no weapon qualifies.
	/// </summary>
	private int GetWeaponToUse(float attackDistance) 
	{
		var weaponId = -1;
		float bestValue = -1;
		var bestPreference = -1;

		foreach(WeaponState weapon in botConfig.WeaponPreferences.Keys)
		{
			if(weapon == WeaponState.mine) continue;

			var preference = (int)botConfig.WeaponPreferences[weapon];
			var level = weapons.GetWeaponLevel((int)weapon);
			var value = preference + level + WeaponsHelper.GetWeaponPoints(weapon, attackDistance);

			if(!HasNoAmmo(weapon) && value >= bestValue && preference >= bestPreference && weapons.HasWeapon(weapon))
			{
				weaponId = (int)weapon;
				bestValue = value;
				bestPreference = preference;
			}
		}

		return weaponId;
	}
	
	/** Get state **/
	public virtual BotStateEnum GetBotState () 
	{
		return currentBotState;
	}
	
	public virtual Ship GetShip () 
	{
		return botShip;
	}
	
	public virtual T_Weaponry GetWeapons () 
	{
		return weapons;
	}
	
	public virtual BotConfiguration GetBotConfig () 
	{
		return botConfig;
	}
	
	public virtual T_Recharging GetBotBase () 
	{
		return botBase;
	}
	
	public virtual T_Detecting GetItemsDetector () 
	{
		return itemsDetector;
	}
	
	public virtual AttackSettings GetAttackSettings () 
	{
		return botAttackSettings;
	}
	
	/** Actions **/
	public virtual void Init (BotTypeEnum botType, GameObject botBase) 
	{
		// Sets the template, config, home base and an Idle behaviour bound back to this bot.
		this.botType = botType;
		this.botTemplate = BotTemplates.GetBotTemplate (botType);
		this.botConfig = botTemplate.BotConfiguration;
		this.botBase = botBase.GetComponentInChildren<T_Recharging>();
		this.botBehavior = botTemplate.GetBotBehavior (BotStateEnum.Idle);
		this.botBehavior.SetBot (this);
	}
	
	public virtual void RegisterEnemyBases (GameObject enemyBase) 
	{
		// Registrations are compared by reference, so registering the same base twice is ignored.
		T_Recharging enemyBaseEntity = enemyBase.GetComponentInChildren<T_Recharging>();
		for (var i = 0; i < enemyBases.Count; i++)
			if (enemyBases[i] == enemyBaseEntity)
				return;
		enemyBases.Add (enemyBaseEntity);
	}
	
	public virtual List<T_Recharging> GetEnemyBases () 
	{
		return enemyBases;
	}
	
	public virtual List<T_Recharging> GetFoundedBases () 
	{
		return foundedBases;
	}
	
	public virtual void AttackEnemy (GameObject targetEnemy) 
	{
		this.targetEnemy = targetEnemy;
	}
	
	public virtual void StopAttacking () 
	{
		targetEnemy = null;
	}
	
	public virtual GameObject GetTargetEnemy () 
	{
		return targetEnemy;
	}
	
	public virtual List<GameObject> GetEnemiesInVisibleRange () 
	{
		return enemiesInVisibleRange;
	}
	
	public virtual List<GameObject> GetSeeEnemies () 
	{
		return seeEnemies;
	}
	
	public virtual void MoveToPosition (Vector3 newPosition, PathFindingTypeEnum pathFindingType, List<ProhibitedArea> prohibitedAreas) 
	{
		// Replaces any current path. The result may have no waypoints, which HasPositionToMove
		// reports.
		currentWay = PathFinder.GetInstance().FindPath (terrainMap, GetPosition (), newPosition, pathFindingType, prohibitedAreas);
	}
	
	public virtual void MoveToPosition (Vector3 newPosition, PathFindingTypeEnum pathFindingType) 
	{
		MoveToPosition (newPosition, pathFindingType, null);
	}
	
	public virtual bool AttackMove () 
	{
		// Tries four points 1–2 units to the right, left, front and back, each kept only if its
		// 5×5 cell block all holds 1. Flooring Range(0, length - 0.01) gives an index from 0 to
		// length - 1; with 3 candidates it gives 0, 1 or 2.
		Array possiblePositions = new Array ();
		Vector3 position3d = new Vector3();
		position3d = GetPosition() + transform.right * UnityEngine.Random.Range(1f, 2f);
		CheckAndAddToPossiblePositions(position3d, possiblePositions, 1);
		position3d = GetPosition() - transform.right * UnityEngine.Random.Range(1f, 2f);
		CheckAndAddToPossiblePositions (position3d, possiblePositions, 1);
		position3d = GetPosition() + transform.forward * UnityEngine.Random.Range(1f, 2f);
		CheckAndAddToPossiblePositions (position3d, possiblePositions, 1);
		position3d = GetPosition() - transform.forward * UnityEngine.Random.Range(1f, 2f);
		CheckAndAddToPossiblePositions (position3d, possiblePositions, 1);
		
		if (possiblePositions.length > 0) {
			var randomIndex = Mathf.FloorToInt(UnityEngine.Random.Range(0, possiblePositions.length - 0.01f));
			MoveToPosition((Vector3)possiblePositions[randomIndex], PathFindingTypeEnum.EnergyCost);
			return HasPositionToMove();
		}
		return false;
	}
	
	private void CheckAndAddToPossiblePositions(Vector3 position3d, Array possiblePositions, int checkValue) {
		// The grid is indexed by the floored x and z world coordinates.
		Vector2 cellCoords = new Vector2 (Mathf.FloorToInt(position3d.x), Mathf.FloorToInt(position3d.z));
		// A block that reaches past the grid's edge rejects the candidate.
		if (cellCoords.x < 2 || cellCoords.y < 2 || cellCoords.x > terrainMap.GetTerrainLength() - 2 || cellCoords.y > terrainMap.GetTerrainLength() - 2)
			return;
		// Checks the 25 cells from -2 to +2 around the candidate; any cell that does not match
		// drops it.
		for (int i = -2; i <= 2; i++) {
			for (int j = -2; j <= 2; j++) {
				if (terrainMap.grid[(int)(cellCoords.x + i), (int)(cellCoords.y + j)] != checkValue) {
					return;
				}
			}
		}
		// The kept point takes the bot's own height, so the path target stays in its plane.
		position3d.y = GetPosition().y;
		possiblePositions.Add(position3d);
	}
	
	/// <summary>
	/// Same sampling as AttackMove, but every cell in the block must hold 5. HandleMoving calls it
	/// when the bot is stuck.
	/// </summary>
	private bool DoFakeMoveWhenFrozen() {
		Array possiblePositions = new Array ();
		Vector3 position3d = new Vector3();
		position3d = GetPosition() + transform.right * UnityEngine.Random.Range(1f, 2f);
		CheckAndAddToPossiblePositions(position3d, possiblePositions, 5);
		position3d = GetPosition() - transform.right * UnityEngine.Random.Range(1f, 2f);
		CheckAndAddToPossiblePositions (position3d, possiblePositions, 5);
		position3d = GetPosition() + transform.forward * UnityEngine.Random.Range(1f, 2f);
		CheckAndAddToPossiblePositions (position3d, possiblePositions, 5);
		position3d = GetPosition() - transform.forward * UnityEngine.Random.Range(1f, 2f);
		CheckAndAddToPossiblePositions (position3d, possiblePositions, 5);
		
		if (possiblePositions.length > 0) {
			var randomIndex = Mathf.FloorToInt(UnityEngine.Random.Range(0, possiblePositions.length - 0.01f));
			MoveToPosition((Vector3)possiblePositions[randomIndex], PathFindingTypeEnum.EnergyCost);
			return HasPositionToMove();
		}
		return false;
	}
	
	public virtual void Explore (Vector3 positionToExplore, float rangeFrom, float rangeTo) 
	{
		var hasPosition = false;
		var position = new Vector3 ();
		
		var counter = 0;
		
		// Samples a point at a random distance between rangeFrom and rangeTo in a random
		// direction. It accepts a rounded cell strictly inside the grid whose value is not 5.
		// After six rejected samples it sends the bot to base instead.
		while (!hasPosition) 
		{
			// Both components run from -1 to 1, so explored points lie all round the centre.
			var randomUnitVector = new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
			randomUnitVector.Normalize();
			var distance = UnityEngine.Random.Range(rangeFrom, rangeTo);
			var randomPosition2d = new Vector2(positionToExplore.x, positionToExplore.z) + randomUnitVector * distance;
			var randomPositionInt = new Vector2(Mathf.RoundToInt(randomPosition2d.x), Mathf.RoundToInt(randomPosition2d.y));
			if(randomPositionInt.x > 0 && randomPositionInt.x < terrainMap.GetTerrainLength()
				&& randomPositionInt.y > 0 && randomPositionInt.y < terrainMap.GetTerrainLength()
				&& terrainMap.grid[(int)(randomPositionInt.x), (int)(randomPositionInt.y)] != 5)
			{
				position = new Vector3(randomPositionInt.x, GetPosition().y, randomPositionInt.y);
				hasPosition = true;
			}
			else
			{
				counter ++;
				if(counter > 5)
				{
					this.GoToBase(PathFindingTypeEnum.EnergyCost);
					return;
				}
					
			}
		}
		this.MoveToPosition (position, PathFindingTypeEnum.EnergyCost);
	}
	
	public virtual void Explore () 
	{
		// Explores a ring 10 to 20 units around the current position.
		Explore (GetPosition (), 10f, 20f);
	}
	
	public virtual bool GoToBase (PathFindingTypeEnum pathFindingType) 
	{
		return this.GoToBase(pathFindingType, null);
	}
	
	public virtual bool GoToBase (PathFindingTypeEnum pathFindingType, List<ProhibitedArea> prohibitedAreas)
	{
		// Returns false when no waypoint could be found toward the base centre.
		var position = botBase.centerPoint.position;
		this.MoveToPosition (position, pathFindingType, prohibitedAreas);
		return HasPositionToMove ();
	}
	
	public virtual void OnGUI () 
	{
	}
	
	public virtual void StopMoving ()
	{
		currentWay = null;
	}
	
	public virtual bool HasPositionToMove () 
	{
		var hasPosition = currentWay != null;
		if (hasPosition) {
			hasPosition = currentWay.HasAnyWayPoint ();
		}
		return hasPosition;
	}
	
	private Vector3 GetPositionToMove () 
	{
		// Requires currentWay to be non-null; callers check HasPositionToMove first.
		return currentWay.GetCurrentWayPoint ();
	}
	
	private Vector3 GetPosition () {
		return transform.position;
	}
	
	public virtual bool IsInBase()
	{
		// Counts as in base within 5 units of the base centre point.
		return Vector3.Distance(GetPosition(), botBase.centerPoint.position) <= 5f;
	}
	
	private void HandleMoving () 
	{
		var hasPosition = false;
		Vector3 goTo = GetPosition ();
		Vector3 forwardDirection = this.botShip.transform.forward;
		
		if (HasPositionToMove ()) 
		{
			// While in base with health below 99%, no waypoint is followed and goTo stays at the
			// current position.
			if(!IsInBase() || GetHealthLevel() >= 0.99f)
			{
				var nextWayPoint = GetPositionToMove ();
				float distance = Vector3.Distance(nextWayPoint, GetPosition());
				// An intermediate waypoint counts as reached within 0.5 units, but with one
				// waypoint left the bot must come within 0.1.
				if ((distance <= 0.5f && currentWay.GetWayPoints().Count > 1) || distance <= 0.1f) 
				{
					currentWay.SwitchToNextWayPoint ();
					if (HasPositionToMove ()) 
					{
						goTo = GetPositionToMove ();
						hasPosition = true;
					}
				} 
				else 
				{
					goTo = nextWayPoint;
					hasPosition = true;
				}
			}
		}
		// Stuck means a waypoint is pending and squared speed is at most 0.1, a speed of about
		// 0.32. After 2.5 seconds the bot tries a short move, else routes to base by time cost,
		// and the timer restarts.
		if(hasPosition && rigidbody.velocity.sqrMagnitude <= 0.1f)
		{
			cantMoveTime = cantMoveTime + Time.deltaTime;
			if (cantMoveTime >= this.findNewWayIfCantMove) 
			{
				if(!DoFakeMoveWhenFrozen())
					this.GoToBase (PathFindingTypeEnum.TimeCost);
				cantMoveTime = 0;
			}
		}
		else
		{
			cantMoveTime = 0;
		}
		Drilling();
		if (targetEnemy != null) 
		{
			var distance = Vector3.Distance(GetPosition(), targetEnemy.transform.position);
			// Leads the target by velocity × (distance / 20) × EnemyMovePredicate. At distance 10,
			// speed 4 and predicate 1, it aims 2 units ahead. Aiming takes priority over the path
			// direction, so the ship can strafe or back along its path while facing the enemy.
			targetPredictedPosition = targetEnemy.transform.position + targetEnemy.rigidbody.velocity * (distance / 20f) * botAttackSettings.EnemyMovePredicate;
			forwardDirection = targetPredictedPosition - GetPosition ();
		} 
		else if (hasPosition && Vector3.Distance(GetPosition(), goTo) > 0.01f)
		{
			// The 0.01 check avoids turning toward a zero-length direction when already at the
			// waypoint.
			forwardDirection = goTo - GetPosition ();	
		}
		MoveAndRotate(goTo, forwardDirection);
	}
	
	
	/// <summary>
	/// The drill timer ends drilling once CDT expires. Separately, a forward probe uses the mask
	/// labelled Asteroid in UpdateSeeEnemies, up to 50 units. A hit at 20 units schedules the next
	/// probe in 2 seconds, and a hit closer than 3 starts the drill.
	/// </summary>
	void Drilling(){
		if(isDrilling)
		{
			drillTime -= Time.deltaTime;
			if(drillTime <= 0)
			{
				drill.End();
				isDrilling = false;
			}
		}
		timeToNextSenz -= Time.deltaTime;
		if(timeToNextSenz<=0)
		{
			RaycastHit hit = new RaycastHit();
			float distance = -1;
			if(Physics.Raycast(transform.position,transform.forward,out hit, 50, 8388608))
			{
				distance = hit.distance;
			}
			
			
			if(distance != -1)
			{
				timeToNextSenz = distance/10;
				if(distance <3 && !isDrilling)
				{
					drill.Go(transform.forward);
					isDrilling = true;
					drillTime = CDT;
				}
				else if(drillTime <= 0)
				{
					drill.End();
					isDrilling = false;
				}
			}
			else
			{
				if(isDrilling)
				{
					drill.End();
					isDrilling = false;
				}
				timeToNextSenz = 3f;
			}
		}
	}
	
	private void MoveAndRotate (Vector3 moveTo, Vector3 forwardDirection)
	{
		// Inputs are cleared every frame, so no thrust carries over when Rotate reports not
		// facing.
		forward = false;
		backward = false;
		strafe = 0;
		if (Rotate (forwardDirection)) 
		{
			Move (moveTo);
		}
	}
	
	private void Move (Vector3 moveTo) 
	{
		float distance = Vector3.Distance(moveTo, GetPosition());
		if (distance > 0.01f) 
		{
			var moveDirection = Vector3.Normalize(moveTo - GetPosition());
			// Forward or backward comes from the sign of the component along ship forward; strafe
			// is the signed component along ship right. A point 45° to the front-right gives about
			// 0.707 for both.
			var dot = Vector3.Dot (botShip.transform.forward, moveDirection);
			if (dot > 0) 
			{
				forward = true;
			} 
			else if(dot < 0)
			{
				backward = true;
			}
			var dot2 = Vector3.Dot(botShip.transform.right, moveDirection);
			if(Mathf.Abs(dot2) > 0)
				strafe = dot2;
			float brakeMultiplicator = 1.0f;
			float brakeDragMultiplicator = 1.0f;
			// Brakes only when closer than distanceToBrake and at speed 20 or more.
			if(distance < this.distanceToBrake && botShip.GetSpeed() >= 20) 
			{
				brakeMultiplicator = this.moveBrakeMultiplicator;
				brakeDragMultiplicator = this.moveBrakeDragMultiplicator;
			}
			botShip.Move(forward, backward, strafe, 0.0f, isDrilling, brakeMultiplicator, brakeDragMultiplicator);
		}
	}
	
	private bool Rotate (Vector3 forwardDirection)
	{
		angleDegrees = 0;
		var inDirection = true;
		var normalizedDirection = Vector3.Normalize(forwardDirection);
		var dot = Vector3.Dot (normalizedDirection, botShip.transform.forward);
		// Vector3.Angle is unsigned, so the side is taken from the dot with ship right below.
		angleDegrees = Vector3.Angle (normalizedDirection, botShip.transform.forward);
		float angleInRadian = angleDegrees * Mathf.Deg2Rad;
		var angleSign = 1.0f;
		// Below 0.01 radians no rotation is sent and the ship counts as facing.
		if (Mathf.Abs (angleInRadian) > 0.01f) 
		{
			if (Vector3.Dot(botShip.transform.right, normalizedDirection) < 0) 
			{
				angleInRadian *= -1.0f;
				angleDegrees *= -1.0f;
				angleSign *= -1.0f;
			}
			
			var rotationBrakeDragMultiplicator = 1.0f;
			
			// 30° becomes 0.524 × 3 ≈ 1.57 radians. Under 5° the value is a fixed ±5, and beyond
			// 60° it is still scaled by 3, but inDirection becomes false.
			if (Mathf.Abs(angleDegrees) < angleToMove) 
			{
				if(Mathf.Abs(angleDegrees) < angleToBrake)
				{
					angleInRadian = angleSign * 5;
				}
				else 
				{
					angleInRadian = angleInRadian * rotationMultiplicator;
				}
			} 
			else 
			{
				inDirection = false;
				angleInRadian = angleInRadian * rotationMultiplicator;
			}
			botShip.Rotate (angleInRadian, rotationBrakeDragMultiplicator);
		}
		return inDirection;
	}
	
	private void HandleFiring () {
		// weapons.Initializing receives the ship's forward direction every frame before any firing
		// decision.
		weapons.Initializing (this.transform.forward);
		var oldFireState = fireState;
		// After a weapon switch, firing waits three shot intervals from the switch time.
		if (fireState == FireStateEnum.WeaponSwitching) {
			if (Time.fixedTime - lastFireAction >= (botAttackSettings.ShotInterval * 3)) {
				SwitchFireState (FireStateEnum.Idle);
			} else {
				return;
			}
		}
		if (isTargetLocked) {
			// Lock is only true with a target, and it was set earlier in the same Update, so
			// targetEnemy is present here.
			var wantedWeapon = GetWeaponToUse (Vector3.Distance (GetPosition (), targetEnemy.transform.position));
			if (wantedWeapon != -1) 
			{
				if (wantedWeapon != (int)currentWeapon) 
				{
					// UpdateWeapons(false) runs before currentWeapon changes, so it releases the
					// old weapon.
					SwitchFireState(FireStateEnum.WeaponSwitching);
					UpdateWeapons (false);
					currentWeapon = (WeaponState)wantedWeapon;
				} 
				else if (WeaponsHelper.NeedRepeatAttack((WeaponState)wantedWeapon)) 
				{
					// Repeat-attack weapons alternate Firing and Idle once per ShotInterval. For
					// plasma, Firing charges and the return to Idle calls PlasmaFire.
					if (Time.fixedTime - lastFireAction >= botAttackSettings.ShotInterval) 
					{
						if (fireState == FireStateEnum.Idle) 
						{
							SwitchFireState(FireStateEnum.Firing);
							UpdateWeapons (true);
						}
						else
						{
							SwitchFireState(FireStateEnum.Idle);
							UpdateWeapons (false);
						}
					}
				} 
				else if (fireState == FireStateEnum.Idle)
				{
					// Other weapons are switched on once and left firing until lock or ammo is
					// lost.
					SwitchFireState(FireStateEnum.Firing);
					UpdateWeapons(true);
				}
			} 
			else if (fireState != FireStateEnum.Idle) 
			{
				SwitchFireState (FireStateEnum.Idle);
				UpdateWeapons (false);
			}
		} 
		else if(fireState != FireStateEnum.Idle)
		{
			SwitchFireState (FireStateEnum.Idle);
			UpdateWeapons (false);
		}
	}
	
	private void SwitchFireState (FireStateEnum newFireState) 
	{
		// Each switch restamps lastFireAction, which times both the shot interval and the switch
		// delay.
		this.fireState = newFireState;
		this.lastFireAction = Time.fixedTime;
	}
	
	private void UpdateWeapons (Boolean shot) 
	{
		// Only gatling and plasma act on false; rockets, laser and mines act only on true.
		switch (currentWeapon) {
		case WeaponState.gatling:
			if (shot) 
			{
				weapons.GatlingOn (2);
			} 
			else 
			{
				weapons.GatlingOff();
			}
			break;
		case WeaponState.rocket:
			if (shot) 
			{
				weapons.RocketFire ();
			}
			break;
		case WeaponState.laser:
			if (shot) 
			{
				weapons.LaserFire ();
			}
			break;
		case WeaponState.plasma:
			if (shot)
				weapons.PlasmaCharging();
			else
				weapons.PlasmaFire();
			break;
		case WeaponState.mine:
			if (shot) 
			{
				weapons.MineDrop ();
			}
			break;
		}
	}
	
	public virtual void Awake () 
	{
		// The base lists are created here, before Init or RegisterEnemyBases can use them.
		enemyBases = new List<T_Recharging> ();
		foundedBases = new List<T_Recharging> ();
		botShip = GetComponent<Ship> ();
		weapons = GetComponent<T_Weaponry> ();
		itemsDetector = GetComponentInChildren<T_Detecting> ();
		// The terrain is found by object name.
		terrainMap = GameObject.Find ("Terr").GetComponent<T_Terrain> ();
		// Drag and angular drag are taken from the ship's settings.
		this.rigidbody.angularDrag = botShip.s_break;
		this.rigidbody.drag = botShip.s_enviroment * 8;
	}
	
	public virtual void Start () 
	{
		// The tournament sets the ship's difficulty after Init, so the attack settings are taken here.
		botAttackSettings = AttackSettings.GetAttackSettings (botShip.GetDifficulty ());
		// The drill is linked back to this game object before Initialize.
		drill = botShip.rDrill.GetComponent<T_Drill>();
		drill.entity = this.gameObject;
		drill.Initialize();
	}
	
	public virtual void Update () 
	{
		// Targeting comes after moving because HandleMoving computes the predicted position that
		// the lock and firing use.
		this.UpdateBotBehavior ();
		this.UpdateEnemies ();
		this.HandleMoving ();
		this.UpdateTargetLocked ();
		this.HandleFiring ();
	}
	
	public virtual void FixedUpdate()
	{
		// When neither strafing nor turning, the model's roll is driven back toward 0 through the
		// joint's target velocity. Roll 30 gives -30/360 × 20 ≈ -1.67, and roll 330 gives +1.67.
		// While turning, the drive mode is None, leaving roll free.
		if(strafe == 0 && angleDegrees == 0)
		{
			float rollCorrection = 0;
			float roll = transform.Find("model").gameObject.transform.eulerAngles.z;
			if(roll>180)
				rollCorrection = ((360-roll)/(360));
			else 
				rollCorrection = -((roll)/(360));
			Vector3 spin = transform.Find("model").gameObject.GetComponent<ConfigurableJoint>().targetAngularVelocity;
			
			JointDrive temp = transform.Find("model").gameObject.GetComponent<ConfigurableJoint>().angularYZDrive;
			temp.mode = JointDriveMode.Velocity;
			transform.Find("model").gameObject.GetComponent<ConfigurableJoint>().angularYZDrive = temp;
			
			transform.Find("model").gameObject.GetComponent<ConfigurableJoint>().targetAngularVelocity = new Vector3(spin.x, spin.y, rollCorrection*20);
		}
		else
		{
			JointDrive temp;
			temp = transform.Find("model").gameObject.GetComponent<ConfigurableJoint>().angularYZDrive;
			temp.mode = JointDriveMode.None;
			transform.Find("model").gameObject.GetComponent<ConfigurableJoint>().angularYZDrive = temp;
		}
		
		// Pitch is levelled the same way whenever there is no forward thrust, and left free while
		// moving forward.
		if(!forward)
		{
			float pitchCorrection = 0;
			float pitch = transform.Find("model").gameObject.transform.eulerAngles.x;
			Vector3 spin = transform.Find("model").gameObject.GetComponent<ConfigurableJoint>().targetAngularVelocity;
			
			if(pitch>180)
				pitchCorrection = ((360-pitch)/(360));
			else 
				pitchCorrection = -((pitch)/(360));
			
			JointDrive temp;
			temp = transform.Find("model").gameObject.GetComponent<ConfigurableJoint>().angularXDrive;
			temp.mode = JointDriveMode.Velocity;
			transform.Find("model").gameObject.GetComponent<ConfigurableJoint>().angularXDrive = temp;
			
			transform.Find("model").gameObject.GetComponent<ConfigurableJoint>().targetAngularVelocity = new Vector3(pitchCorrection*20, spin.y, spin.z);
		}
		else
		{
			JointDrive temp;
			temp = transform.Find("model").gameObject.GetComponent<ConfigurableJoint>().angularXDrive;
			temp.mode = JointDriveMode.None;
			transform.Find("model").gameObject.GetComponent<ConfigurableJoint>().angularXDrive = temp;
		}
	}
	
	/// <summary>
	/// Empty.
	/// </summary>
	public virtual void Main () {}
}
