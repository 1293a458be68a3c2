/*
 * Moves a ship object directly through its transform every frame, without physics forces, using
 * mouse and keyboard input. The ship turns toward the mouse direction from screen centre at up to
 * s_maxRotate degrees per second. A velocity vector g_moveForce is built up from forward and
 * strafe input, damped, capped to a forward or backward speed limit, and applied as a world-space
 * translation. g_goBack and the boost state persist between frames and decide whether pressing
 * back brakes or reverses.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent (typeof(CharacterController))]
public class T_Control : MonoBehaviour {
	
	public GameObject ship;
	
	public float s_forwardSpeed;
	public float s_backwardSpeed;
	public float s_accel;
	public float s_stoping;
	public float s_kStrafe;
	public int s_maxRotate;
	public float s_forsageTime;
	public float s_forsageForce;
	
	public float s_kDecelerate;
	
	/// <summary>
	/// Translation applied each frame, carried over so speed builds up and decays.
	/// </summary>
	private Vector3 g_moveForce;
	
	private float g_rot;
	
	/// <summary>
	/// 1 while reversing; it is set only when back is pressed while nearly stopped.
	/// </summary>
	private int g_goBack;
	
	private float g_forsage;
	
	/// <summary>
	/// Multiplies the speed caps during a boost; it is 1 otherwise.
	/// </summary>
	private float g_forsageFactor;

	public virtual void Start(){
		g_goBack=0;
		g_moveForce=Vector3.zero;
	}
	
	public virtual void OnGUI () {

	}
	
	public virtual void NoPhysMove()
	{
		
		var angle=Vector2.Angle(new Vector2(0,1),new Vector2(Input.mousePosition.x-Screen.width/2,Input.mousePosition.y-Screen.height/2));		
		if (Input.mousePosition.x-Screen.width/2<0) angle=360-angle;		
		
		var curAngle=ship.transform.rotation.eulerAngles.y;		

		
		var delta=Mathf.Abs(angle-curAngle);
		
		
		// If the remaining turn is larger than this frame's step, rotate by the step the shorter
		// way; otherwise snap to the target. For example, s_maxRotate 180 at 0.02 s gives a step
		// of 3.6 degrees.
		if(delta>Time.deltaTime*s_maxRotate){
			if(delta<180){
				if(angle-curAngle>0){
					Quaternion qRot = ship.transform.rotation;
					Vector3 qEuler = qRot.eulerAngles;
					
					qEuler.y= ship.transform.rotation.eulerAngles.y + s_maxRotate*Time.deltaTime;
					
					qRot.eulerAngles = qEuler;
					
					ship.transform.rotation = qRot;
				}
				else{
					Quaternion qRot2 = ship.transform.rotation;
					Vector3 qEuler2 = qRot2.eulerAngles;
					
					qEuler2.y= ship.transform.rotation.eulerAngles.y - s_maxRotate*Time.deltaTime;
					qRot2.eulerAngles = qEuler2;
					
					ship.transform.rotation = qRot2;
				}
			}
			else{
				if(angle-curAngle>0){
					Quaternion qRot3 = ship.transform.rotation;
					Vector3 qEuler3 = qRot3.eulerAngles;
					
					qEuler3.y= ship.transform.rotation.eulerAngles.y - s_maxRotate*Time.deltaTime;
					qRot3.eulerAngles = qEuler3;
					
					ship.transform.rotation = qRot3;
				}
				else{
					Quaternion qRot4 = ship.transform.rotation;
					Vector3 qEuler4 = qRot4.eulerAngles;
					
					qEuler4.y= ship.transform.rotation.eulerAngles.y + s_maxRotate*Time.deltaTime;
					qRot4.eulerAngles = qEuler4;
					
					ship.transform.rotation = qRot4;
				}
			}
		}
		else{
			Quaternion qRot5 = ship.transform.rotation;
			Vector3 qEuler5 = qRot5.eulerAngles;
			
			qEuler5.y= angle;
			qRot5.eulerAngles = qEuler5;
			
			ship.transform.rotation = qRot5;
		}
		
		
		Vector3 move=Vector3.zero;
		Vector3 strafe=Vector3.zero;
		Vector3 dAccel=Vector3.zero;
		

		if(Input.GetAxis("Vertical")>0){
			move= ship.transform.forward * Input.GetAxis("Vertical");
			g_goBack=0;
		}
		
		// Reverse is armed only when speed is below 0.05 and back is newly pressed.
		if(!(g_moveForce.magnitude>=0.05f)){
			if(Input.GetButtonDown("Vertical")){
				if(Input.GetAxis("Vertical")<0){
					g_goBack=1;
				}
			}
		}
		
		
		// Back input while moving forward shrinks speed by s_stoping each frame and returns early,
		// skipping strafe, boost and the speed caps.
		if(Input.GetAxis("Vertical")<0){
			if(g_goBack==0){
				g_moveForce*=s_stoping;
				
				ship.transform.Translate(g_moveForce, Space.World);
				return;
			}
			else{
				move= ship.transform.forward * Input.GetAxis("Vertical");
			}
		}
		
		
		strafe= ship.transform.right *  Input.GetAxis("Horizontal");


		if(Input.GetKeyDown(KeyCode.RightControl)){
			g_forsage=s_forsageTime;
			g_forsageFactor=s_forsageForce;
		}
		
		if(g_forsage>0){
			g_forsage-=Time.deltaTime;
			// The boost factor starts at s_forsageForce and drops 0.5 per second once the
			// remaining time falls below (force - 1) * 2. For example, a force of 2 and a time of
			// 5 hold 2x for 3 s, then fall to 1x over the last 2 s.
			if(g_forsage<(s_forsageForce-1)*2)
				g_forsageFactor-=Time.deltaTime/2;
		}
		else{
			g_forsageFactor=1;
		}
		
		dAccel=s_accel*Time.deltaTime* ( move +s_kStrafe * strafe );	
			
	
		
		
		g_moveForce +=  dAccel;
	
		// Damping is a per-second fraction; for example, s_kDecelerate 2 at 0.02 s removes 4% of
		// speed.
		g_moveForce *= 1-Time.deltaTime*s_kDecelerate;
		
		if(g_goBack==1){
			// Over the cap, the direction is kept and the length is cut to the limit for the
			// current mode, scaled by the boost factor.
			if(g_moveForce.magnitude>s_backwardSpeed*g_forsageFactor){
				g_moveForce.Normalize();
				g_moveForce*=s_backwardSpeed*g_forsageFactor;
			}
		}
		else{
			if(g_moveForce.magnitude>s_forwardSpeed*g_forsageFactor){
				g_moveForce.Normalize();
				g_moveForce*=s_forwardSpeed*g_forsageFactor;
			}
		}
		
		
		ship.transform.Translate(g_moveForce,Space.World);
	
	}
	
	public virtual void Update () {
		NoPhysMove();
	}
}
