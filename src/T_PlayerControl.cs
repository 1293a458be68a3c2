/*
 * Flies a player ship from mouse and keyboard input. Update queues the ShipRotate coroutine, hands
 * the forward, backward, strafe, boost and drill flags to Ship, sets dust and engine pitch from
 * speed, and then runs Input4PC, which refreshes those flags and handles drilling, weapon choice
 * and firing. Because Input4PC runs last, movement acts on the flags from the previous frame.
 * FixedUpdate steers the child "model" back to level through its ConfigurableJoint whenever no
 * roll or pitch input is held. InitializeKeyboardLayout must be called before the first Update or
 * FixedUpdate, since both use keyboardLayout.
 */
using AllEnums;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class T_PlayerControl : MonoBehaviour 
{
	public GameObject gt_speed;

	private Ship sShip;
	private T_Weaponry sWeaponry;
	private T_Drill sDrill;

	private Vector3 lastPosition;
		
	private bool backward;
	private bool forward;
	private float motor;
	/// <summary>
	/// Boost timer set by SetForsage; Input4PC lowers it by frame time while it is positive, and
	/// its value is passed to Ship's move calls.
	/// </summary>
	private float forsage = 0;
	private float strafe;

	public bool shoot;
	private bool drive;
	public bool drill;
	
	/// <summary>
	/// x and y hold the cursor offset in pixels from the aiming centre, written in Input4PC and
	/// read by ShipRotate to find the target heading.
	/// </summary>
	private float x;
	private float y;
	private float z;
	private float absX;
	private float absY;
	private float absZ;
	private float jx;
	private float jy;
	
	private Vector2 lastRotate = new Vector2 ();
	public GUIText gTmp;

	public ParticleEmitter dustParticle;
	private InGameMenu mMenu;
	/// <summary>
	/// In rotating or multi mode, the first ShipRotate calls wait 0.1 s and apply no turn before
	/// this flag is cleared.
	/// </summary>
	private bool ignoreFirstUpdate = true;
	
	private KeyboardLayout keyboardLayout;

	/// <summary>
	/// Kept within 0..1 by Input4PC and read through GetZoom.
	/// </summary>
	private float zoom = 0.5f;
	private float pan = 0.33f;
	/// <summary>
	/// True when CameraDynamic is 1 (set in Awake); it selects steer-axis turning and cursor
	/// locking.
	/// </summary>
	private bool rotating;
	/// <summary>
	/// Set while keyboard keys apply turning torque, so that after release the ship brakes until
	/// the mouse moves.
	/// </summary>
	private bool manualRotating;
	private float needEnergyToMove;
	
	/// <summary>
	/// Seconds left until Drilling casts its next forward ray; CDT is how long an automatic drill
	/// lasts.
	/// </summary>
	private float timeToNextSenz = 0.0f;
	private float CDT = 1.0f;
	private float drillTime = 0.0f;
	
	public bool freeWay = false;

	public Vector2 lastCurPos;
	/// <summary>
	/// Axis values from the previous frame, compared with the current ones to detect an axis easing
	/// back toward zero.
	/// </summary>
	private float lastForwardInput;
	private float lastStrafeInput;
	
	/// <summary>
	/// Started anew by every Update. Each branch that yields break has already applied its turn for
	/// this frame; otherwise control falls through to the mouse-heading code at the end.
	/// </summary>
	public virtual IEnumerator ShipRotate()
	{
		float turn = 0.0f;
		
		if (rotating)
		{
			if (ignoreFirstUpdate)
			{
				yield return new WaitForSeconds(0.1f);
				ignoreFirstUpdate = false;
				yield break;
			}
			
			float steerAxis = keyboardLayout.GetSteerAxis ();
			// In dynamic-camera mode the steer axis, scaled by mouse sensitivity, turns the ship
			// directly through Ship.Rotate.
			sShip.Rotate (steerAxis * GameMgr.Instance.MouseSensitivity, 1f);
			yield break;
		}
		else
		{
			if (keyboardLayout.IsMulti())
			{
				if (ignoreFirstUpdate)
				{
					yield return new WaitForSeconds(0.1f);
					ignoreFirstUpdate = false;
					yield break;
				}
				// In multi mode only the object named "PlayerShip2" turns by steer-axis torque;
				// other ships fall through to mouse-heading steering.
				if (gameObject.name == "PlayerShip2")
				{
					float steerAxis = keyboardLayout.GetSteerAxis ();
					rigidbody.angularDrag = sShip.s_rotate;
					rigidbody.AddTorque (sShip.transform.up * Time.deltaTime * steerAxis * 20000);
					yield break;
				}
			}
			else
			{
				// полуручное рулевое управление. Браузерное чудо.
				if  ( 
				     ( 
				      	Input.GetKey (KeyCode.LeftArrow)  ||
				      	Input.GetKey (KeyCode.RightArrow) ||
				      	( Input.GetKey ("q") || Input.GetKey ("e") ) && 
				      	! ( Input.GetKeyUp (KeyCode.LeftArrow) ||
				          	Input.GetKeyUp (KeyCode.RightArrow) ||
				          	Input.GetKeyUp ("q") || Input.GetKeyUp ("e")
				      	)
				     )
				     && rotating == false
				   )
				{
					// Left takes priority if both directions are held; torque is ±1.5 × 20000 ×
					// deltaTime around the ship's up axis.
					manualRotating = true;
					
					if (Input.GetKey (KeyCode.LeftArrow) || Input.GetKey ("q"))
					{
						turn = -1.5f;
					}
					else if (Input.GetKey (KeyCode.RightArrow) || Input.GetKey ("e"))
					{
						turn = 1.5f;
					}
					rigidbody.angularDrag = sShip.s_rotate;
					rigidbody.AddTorque(sShip.transform.up * Time.deltaTime * turn * 20000);
					
					yield break;
				}
				else if (manualRotating && rotating == false)
				{
					// After the keys are released, braking drag holds the ship until the mouse
					// moves; then mouse-heading steering resumes.
					if (Input.GetAxis ("Mouse X") == 0 && Input.GetAxis ("Mouse Y") == 0)
					{
						rigidbody.angularDrag = sShip.s_break;
						yield break;
					}
					manualRotating = false;
				}
				
				if (x == 0 && y == 0 && rotating == false)
				{
					// on zero just return
					yield break;
				}
			}
		}
		float k = 0;
		// Vector2.Angle is unsigned (0–180), so for x < 0 it is mirrored to give a 0–360 heading
		// clockwise from screen up; a cursor straight left (x = -100, y = 0) gives 90, then 270.
		float targetRotation = Vector2.Angle (new Vector2 (0, 1), new Vector2 (x, y));
		if (x < 0)
		{
			targetRotation = 360 - targetRotation;
		}
		float currentRotation = transform.rotation.eulerAngles.y;
		float difY = (targetRotation - currentRotation);
		
		// Torque and drag are stepped by the heading error: under 2° uses heavy drag and a tenth
		// of the force, under 20° uses s_break drag and a third, and anything larger uses light
		// drag and full force.
		if (Mathf.Abs(difY) < 2)
		{
			rigidbody.angularDrag = sShip.s_rotate * sShip.s_break;
			k = sShip.s_force / 10;
		}
		else if (Mathf.Abs(difY) < 20)
		{
			rigidbody.angularDrag = sShip.s_break;
			k = sShip.s_force / 3;
		}
		else
		{
			rigidbody.angularDrag = sShip.s_enviroment / 3;
			k = sShip.s_force;
		}
		// Takes the shorter way round: with target 350 and current 10, difY is 340, which is over
		// 180, so negative torque turns the ship through 0.
		if (Mathf.Abs (difY) <= 180) // Круг//
		{
			if (difY > 0)
			{
				rigidbody.AddTorque (sShip.transform.up * Time.deltaTime * k);
			}
			else
			{
				rigidbody.AddTorque (-sShip.transform.up * Time.deltaTime * k);
			}
		}
		else
		{
			if(difY > 0)
			{
				rigidbody.AddTorque (-sShip.transform.up * Time.deltaTime * k);
			}
			else
			{
				rigidbody.AddTorque (sShip.transform.up * Time.deltaTime * k);
			}
		}
	}
	
	public virtual void SetForsage (float fors)
	{
		forsage = fors;
	}
	
	public virtual void Awake ()
	{
		// Hides six HUD elements by object name; a missing object would throw here.
		GameObject.Find ("mbShooting").GetComponent<GUITexture> ().enabled = false;
		GameObject.Find ("mtShoot").GetComponent<GUIText> ().enabled = false;
		GameObject.Find ("mbSwitch").GetComponent<GUITexture> ().enabled = false;
		GameObject.Find ("mtSwitch").GetComponent<GUIText> ().enabled = false;
		GameObject.Find ("mbDrilling").GetComponent<GUITexture> ().enabled = false;
		GameObject.Find ("mtDrilling").GetComponent<GUIText> ().enabled = false;
		
		sShip = (Ship) GetComponent(typeof(Ship));
		sWeaponry = (T_Weaponry) GetComponent(typeof(T_Weaponry));
		mMenu = GameObject.Find("Main Camera").GetComponent<InGameMenu>();
		rotating = GameMgr.Instance.CameraDynamic == 1;
	}
	
	public virtual void InitializeKeyboardLayout (string type)
	{
		keyboardLayout = KeyboardLayout.NewInstance (type);
	}
	
	public virtual void Start ()
	{
		// The drill is taken from the ship's rDrill object, given this ship as its entity, and
		// initialized before any Go or End call.
		sDrill = sShip.rDrill.GetComponent<T_Drill>();
		sDrill.entity = gameObject;
		sDrill.Initialize ();
		
		rigidbody.drag = sShip.s_enviroment;
		rigidbody.angularDrag = sShip.s_enviroment / 3;
		
		
		forward = false;
		backward = false;
		motor = 1;
		drill = false;
		shoot = false;
		strafe = 0;
	}
	
	public virtual void ShipMove ()
	{
		// CameraDynamic 0 uses the top-camera movement mode; any other value uses Ship.Move.
		if (GameMgr.Instance.CameraDynamic == 0)
		{
			float rotationY = sShip.transform.rotation.y;
			if (rotationY == 180)
			{
				forward = false;
				backward = true;
			}
			sShip.MoveTopCamera (forward, backward, strafe, forsage, drill, 1, 1);
		}
		else
		{
			sShip.Move (forward, backward, strafe, forsage, drill, 1, 1);
		}
		
	}

	public virtual void ShipMoveBackup ()
	{
	}
	
	/// <summary>
	/// Automatic drilling sensor: it ends a timed drill once drillTime runs out, and it casts a
	/// 50-unit ray forward against the given layer mask at intervals.
	/// </summary>
	public virtual void Drilling ()
	{
		if (drill)
		{
			drillTime -= Time.deltaTime;
			if (drillTime <= 0.0f)
			{
				sDrill.End ();
				drill = false;
			}
		}
		timeToNextSenz -= Time.deltaTime;
		if (timeToNextSenz <= 0.0f)
		{
			RaycastHit hit = new RaycastHit();
			float dist = 0.0f;
			if (Physics.Raycast (transform.position, transform.forward, out hit, 50.0f, 8388608))
			{
				dist = hit.distance;
				freeWay = false;
			}
			else
			{
				dist = -1.0f;
			}
			if (dist != -1.0f)
			{
				// The check interval grows with distance: a hit at 20 units means the next check
				// comes in 2 s.
				timeToNextSenz = dist/10.0f;
				// Closer than 3 units starts a drill lasting CDT seconds; otherwise an expired
				// drill is stopped.
				if (dist < 3.0f && !drill)
				{
					sDrill.Go (transform.forward);
					drill = true;
					drillTime = CDT;
				}
				else if (drillTime <= 0.0f)
				{
					sDrill.End ();
					drill = false;
				}
			}
			else
			{
				if (drill)
				{
					sDrill.End ();
					drill = false;
				}
				// With nothing ahead, any drilling stops and the next check comes in 3 s.
				timeToNextSenz = 3.0f;
			}
		}
	}
	
	public virtual void Input4PC ()
	{
		//прицел//

		if (keyboardLayout.IsMulti())
		{
			// In multi mode the aiming centre sits at three quarters of the screen width; with
			// width 1024 that is x = 768.
			x = Input.mousePosition.x - (T_Main.width / 2 + T_Main.width / 4);
		}
		else
		{
			x = Input.mousePosition.x - T_Main.width / 2;
		}
		y = Input.mousePosition.y - T_Main.height / 2;

		//управление кораблем//
		if (keyboardLayout.GetUseItemButton())
		{
			sShip.UseSpecItem();
		}

		// Forsage
		if (forsage > 0)
		{
			forsage -= Time.deltaTime;
		}
		
		
		float MoveStatus = keyboardLayout.GetForwardAxis();
		// Thrust is only kept while the axis holds or grows. Going from 0.8 to 0.5 clears both
		// flags, so easing off stops thrust at once, and a later frame at a steady 0.5 sets it
		// again.
		if (MoveStatus != 0)
		{
			if (MoveStatus > 0)
			{
				if (MoveStatus >= lastForwardInput)
				{
					forward = true;
					backward = false;
				}
				else
				{
					forward = false;
					backward = false;
				}
			}
			else
			{
				if (MoveStatus <= lastForwardInput)
				{
					backward = true;
					forward = false;
				}
				else
				{
					forward = false;
					backward = false;
				}
			}
		}
		else
		{
			backward = false;
			forward = false;
		}
		lastForwardInput = MoveStatus;
		
		// The same hold-or-grow rule as forward, giving strafe values of -1, 0 or 1.
		float altStatus = keyboardLayout.GetStrafeAxis();
		if (altStatus != 0)
		{
			if (altStatus > 0)
			{
				if (altStatus >= lastStrafeInput)
				{
					strafe = 1;
				}
				else
				{
					strafe = 0;
				}
			}
			else
			{
				if (altStatus <= lastStrafeInput)
				{
					strafe = -1;
				}
				else
				{
					strafe = 0;
				}
			}
		}
		else
		{
			strafe = 0;
		}
		lastStrafeInput = altStatus;
		
		// Drilling needs at least 100 energy; Go is called only when drilling starts, and
		// releasing the button ends it.
		if (keyboardLayout.GetDrillButton())
		{
			sShip.ShakeCamera (35.0f);
			if (sShip.energy < 100) 
			{
				sDrill.End ();
				drill = false;
			}
			else
			{
				if (!drill) {
					sDrill.Go (sShip.transform.forward);
				}
				drill = true;
			}
		}
		else
		{
			sDrill.End ();
			drill = false;
		}

		// A positive axis calls ChangeWeapon with false and a negative one with true, and a change
		// sound plays each time.
		if (keyboardLayout.GetWeaponsAxis() > 0)
		{
			sWeaponry.selectedWp = (WeaponState) sWeaponry.ChangeWeapon ((int)sWeaponry.selectedWp, false);
			PlayWeaponChangeSound ();
		}
		
		if (keyboardLayout.GetWeaponsAxis() < 0)
		{
			sWeaponry.selectedWp = (WeaponState) sWeaponry.ChangeWeapon ((int)sWeaponry.selectedWp, true);
			PlayWeaponChangeSound ();
		}
		
		// Direct change weapon
		if (keyboardLayout.GetWeapon1())
		{
			sWeaponry.selectedWp = (WeaponState) DirectChangeWeapon ((int)sWeaponry.selectedWp, 0 );
		}
		if (keyboardLayout.GetWeapon2())
		{
			sWeaponry.selectedWp = (WeaponState) DirectChangeWeapon ((int)sWeaponry.selectedWp, 1 );
		}
		if (keyboardLayout.GetWeapon3())
		{
			sWeaponry.selectedWp = (WeaponState) DirectChangeWeapon ((int)sWeaponry.selectedWp, 2 );
		}
		if (keyboardLayout.GetWeapon4())
		{
			sWeaponry.selectedWp = (WeaponState) DirectChangeWeapon ((int)sWeaponry.selectedWp, 3 );
		}
		if (keyboardLayout.GetWeapon5())
		{
			sWeaponry.selectedWp = (WeaponState) DirectChangeWeapon ((int)sWeaponry.selectedWp, 4 );
		}

		
		// Runs on every frame the button is held. The shoot latch makes gatling, rocket and mine
		// fire once per press, while laser and plasma charging are called every frame.
		if (keyboardLayout.GetFireButton())
		{
			sShip.fired = true;
			// fire firecontrol
			switch (sWeaponry.selectedWp)
			{
			case WeaponState.gatling:
				if (!shoot)
				{
					shoot = true;
					sWeaponry.GatlingOn (2);
				}
				break;
					
			case WeaponState.rocket:
				if (!shoot)
				{
					sWeaponry.RocketFire ();
					shoot = true;
				}
				break;
					
			case WeaponState.laser:
				sWeaponry.LaserFire ();
				break;
				
			case WeaponState.plasma:
				sWeaponry.PlasmaCharging ();
				break;
				
			case WeaponState.mine:
				if (!shoot)
				{
					sWeaponry.MineDrop ();
					shoot = true;
				}
				break;
			}
		}
		
		// The press frame repeats the same dispatch, then lets the weaponry switch weapons
		// automatically.
		if (keyboardLayout.GetFireButtonDown())
		{
			switch (sWeaponry.selectedWp)
			{
			case WeaponState.gatling:
				if (!shoot)
				{
					shoot = true;
					sWeaponry.GatlingOn (2);
				}
				break;
				
			case WeaponState.rocket:
				if (!shoot)
				{
					shoot = true;
					sWeaponry.RocketFire ();
				}
				break;
				
			case WeaponState.laser:
				sWeaponry.LaserFire ();
				break;
				
			case WeaponState.plasma:
				sWeaponry.PlasmaCharging ();
				break;
				
			case WeaponState.mine:
				if (!shoot)
				{
					sWeaponry.MineDrop ();
					shoot = true;
				}
				break;
			}
			sWeaponry.AutomaticWeaponSwitch ();
		}
		
		// On release the gatling stops, a charged plasma shot fires, and the shoot latch is
		// cleared for the next press.
		if (keyboardLayout.GetFireButtonUp())
		{
			switch (sWeaponry.selectedWp)
			{
			case WeaponState.gatling:
				sWeaponry.GatlingOff ();
				break;
				
			case WeaponState.rocket:
				break;
				
			case WeaponState.laser:
				break;
				
			case WeaponState.plasma:
				sWeaponry.PlasmaFire ();
				break;
				
			case WeaponState.mine:
				break;
			}
			shoot = false;
			sWeaponry.AutomaticWeaponSwitch ();
		}
		
		float zoomDelta = keyboardLayout.GetZoom();
		if (zoomDelta != 0)
		{
			// A positive zoom delta lowers zoom: 0.5 with a delta of 0.2 gives 0.3.
			zoom = Mathf.Clamp (zoom - zoomDelta, 0, 1);
		}
	}
	
	/// <summary>
	/// Local x and z here hide the fields of the same name.
	/// </summary>
	public virtual void FixedUpdate ()
	{
		if (strafe == 0 && keyboardLayout.GetSteerAxis() == 0)
		{
			float z = 0;
			// Maps roll in [0,360) to a signed fraction that points back toward level: 350° gives
			// +0.028 (target velocity +0.56) and 10° gives -0.028.
			float rollAngle = transform.FindChild ("model").gameObject.transform.eulerAngles.z;
			if (rollAngle > 180f)
			{
				z = (360f - rollAngle) / 360f;
			}
			else
			{
				z = -(rollAngle / 360);
			}
			Vector3 targetVelocity = transform.FindChild ("model").gameObject.GetComponent<ConfigurableJoint>().
						targetAngularVelocity;
			
			JointDrive ad = transform.FindChild ("model").gameObject.GetComponent<ConfigurableJoint>().angularYZDrive;
			ad.mode = JointDriveMode.Velocity;
			transform.FindChild ("model").gameObject.GetComponent<ConfigurableJoint>().angularYZDrive = ad;
			
			transform.FindChild ("model").gameObject.GetComponent<ConfigurableJoint>().targetAngularVelocity =
			new Vector3 (targetVelocity.x, targetVelocity.y, z * 20);
		}
		else
		{
			JointDrive ad = transform.FindChild ("model").gameObject.GetComponent<ConfigurableJoint>().angularYZDrive;
			// Drive mode None releases the joint so that strafe or steer input can tilt the model
			// freely.
			ad.mode = JointDriveMode.None;
			transform.FindChild ("model").gameObject.GetComponent<ConfigurableJoint>().angularYZDrive = ad;
		}

		// The same levelling is applied to pitch while no forward input is held.
		if (keyboardLayout.GetForwardAxis() == 0)
		{
			float x = 0;
			float pitchAngle = transform.FindChild ("model").gameObject.transform.eulerAngles.x;
			Vector3 targetVelocity = transform.FindChild ("model").gameObject.GetComponent<ConfigurableJoint>().
								targetAngularVelocity;
			
			if (pitchAngle > 180f)
			{
				x = (360f - pitchAngle) / 360f;
			}
			else
			{
				x = -(pitchAngle / 360);
			}
			JointDrive ad = transform.FindChild ("model").gameObject.GetComponent<ConfigurableJoint>().angularXDrive;
			ad.mode = JointDriveMode.Velocity;
			transform.FindChild ("model").gameObject.GetComponent<ConfigurableJoint>().angularXDrive = ad;
		
			transform.FindChild ("model").gameObject.GetComponent<ConfigurableJoint>().targetAngularVelocity =
			new Vector3 (x * 20, targetVelocity.y, targetVelocity.z);
		}
		else
		{
			JointDrive ad = transform.FindChild ("model").gameObject.GetComponent<ConfigurableJoint>().angularXDrive;
			ad.mode = JointDriveMode.None;
			transform.FindChild ("model").gameObject.GetComponent<ConfigurableJoint>().angularXDrive = ad;
		}
	}
	
	public virtual void Update ()
	{
		if ( Mathf.Abs (keyboardLayout.GetSteerAxisMouseException()) >= 1)
		{
			// With a steer value of magnitude 1 or more, the model is rolled by -(sign + strafe) ×
			// deltaTime × 400.
			transform.FindChild ("model").gameObject.rigidbody.AddRelativeTorque (0, 0, -(Mathf.Sign (keyboardLayout.GetSteerAxisMouseException()) * 1 + strafe) * Time.deltaTime * 400);
		}

		StartCoroutine(ShipRotate());
		ShipMove ();
		
		if (dustParticle)
		{
			if (sShip.GetSpeed() < 5)
			{
				dustParticle.emit = false;
			}
			else
			{
				dustParticle.emit = true;
			}
		}
		
		// Engine pitch rises with speed: a speed of 50 gives a pitch of 1.0.
		audio.pitch = 0.5f + sShip.GetSpeed() / 100;
		sWeaponry.Initializing (sShip.transform.forward);
		Input4PC ();
	}
	
	public virtual void OnEnable ()
	{
		if (rotating)
			Screen.lockCursor = true;
	}

	public virtual void OnDisable ()
	{
		strafe = 0;
		Screen.lockCursor = false;
	}
	
	public virtual void OnApplicationFocus (bool focus)
	{
		if (focus)
		{
			if (rotating)
			{
				// The cursor stays unlocked while the menu is on exit-to-main-menu or help; losing
				// focus clears strafe and unlocks it.
				InGameMenu mMenu = GameObject.Find("Main Camera").GetComponentInChildren<InGameMenu>();
				if (mMenu.GetMenuState() != InGameMenuState.ExitToMainMenu && mMenu.GetMenuState() != InGameMenuState.Helps)
				{
					Screen.lockCursor = true;
				}
				else
				{
					Screen.lockCursor = false;
				}
			}
		}
		else
		{
			strafe = 0;
			Screen.lockCursor = false;
		}
	}
	
	// Play weapon change audio
	public virtual void PlayWeaponChangeSound ()
	{
		// Restarts the shared weapon-change sound so that quick changes each sound from the start.
		GameObject playerAudio = GameObject.Find ("sWeaponChange");
		if (playerAudio.audio.isPlaying)
		{
			playerAudio.audio.Stop();
		}
		playerAudio.audio.Play ();
	}

	// Direct change weapon
	public virtual int DirectChangeWeapon (int current, int weapon)
	{
		// A return of -1 keeps the current weapon; the sound plays only when the slot actually
		// changes.
		int weap = sWeaponry.ChangeWeapon (weapon);
		if (weap != -1)
		{
			if (current != weapon)
			{
				current = weapon;
				PlayWeaponChangeSound ();
			}
		}
		return current;
	}
	
	public virtual float GetZoom ()
	{
		return zoom;
	}
	
	public virtual float GetPan ()
	{
		return pan;
	}
}
