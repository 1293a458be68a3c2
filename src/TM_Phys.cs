/*
 * Moves a Rigidbody ship with force and torque, steered by device tilt or by mouse and keyboard,
 * and writes a speed reading into a GUI text object named GUI_SPEED. Start finds that object,
 * records the starting position and can load preset tuning values. Each control method measures
 * the distance moved since lastPosition, applies torque and force scaled by s_force and the speed
 * curves, then stores the new position for the next call. FixedUpdate runs only TiltingControlAlfa
 * and counts down the boost timer; TiltingControlBeta and PCControl are not called inside this
 * class.
 */
using UnityEngine;

[System.Serializable]
public class TM_Phys : MonoBehaviour
{
	public bool	s_preset;
	public float	s_enviroment;
	public float	s_rotate;
	public float	s_break;
	public int	s_force;
	public int	s_forsage;
	
	private GameObject gui_speed;
	private Vector3 lastPosition;
	
	private bool backward;
	
	/// <summary>
	/// Seconds of boost left; while it is above 0, forsageGraf is used in place of speedGraf.
	/// </summary>
	private float forsage;
	
	/// <summary>
	/// Turns a signed speed into a thrust factor: 1 from -90 up to 0, then easing down to 0 at 90
	/// (0.5 at 45). Thrust therefore fades as forward speed rises, while reverse input, which is
	/// evaluated at a negative speed, keeps full strength.
	/// </summary>
	public AnimationCurve speedGraf = new AnimationCurve( new Keyframe[]{		new Keyframe(-90,1),
											new Keyframe(0,1),
											new Keyframe(90,0) } );
	
	public AnimationCurve forsageGraf = new AnimationCurve( new Keyframe[]{	 	new Keyframe(-90,1),
											new Keyframe(0,1),
											new Keyframe(90,0) } );
	
	public virtual void Start(){
		forsage=0;
		backward=false;
		gui_speed=GameObject.Find("GUI_SPEED");
		gui_speed.guiText.text="0 m/s";
		
		lastPosition = this.GetComponent<Rigidbody>().position;
		
		// With the preset flag set, these fixed values replace whatever the inspector held.
		if(s_preset){
			s_enviroment=1.2f;
			s_rotate=4;
			s_break=3;
			s_force=200;
			s_forsage=3;
		}
		// This runs after the preset block, so the preset s_rotate of 4 is the one that becomes
		// the angular speed cap.
		this.GetComponent<Rigidbody>().maxAngularVelocity=s_rotate;
	}
	
	public virtual void Update () {
		
	}
	
	
	public virtual void TiltingControlAlfa(){
		
		
		// The squared distance moved since the last call, divided by the frame time and scaled by
		// 100; for example, 0.1 units in 0.02 s gives 0.01 / 0.02 * 100 = 50.
		var  speed =(this.GetComponent<Rigidbody>().position - lastPosition).sqrMagnitude/Time.deltaTime*100;
		gui_speed.guiText.text=Mathf.Round(speed)+" m/s";
		
		var forward=this.transform.forward;
		var right=this.transform.right;
		var up=this.transform.up;
		
		//старое управление rigidbody
		var move=Input.acceleration;
		// Moves the neutral point of the forward tilt, so a raw x of -0.2 reads as level.
		move.x+=0.2f;
		var absAX=Mathf.Abs(move.x);
		var absAY=Mathf.Abs(move.y);
		var absAZ=Mathf.Abs(move.z);
		
		// Below 0.15 tilt there is no turning torque and angular drag is high, which stops the
		// spin; up to 0.25 applies a quarter of the torque, and beyond that the full torque.
		if(absAY<=0.15f){
			this.GetComponent<Rigidbody>().angularDrag=s_enviroment*3;
		}
		else{
			
			if(absAY<=0.25f){
				this.GetComponent<Rigidbody>().AddTorque(-move.y*up*Time.deltaTime*s_force/4);
				this.GetComponent<Rigidbody>().angularDrag=s_enviroment/3;
			}
			else{
				this.GetComponent<Rigidbody>().AddTorque(-move.y*up*Time.deltaTime*s_force);
				this.GetComponent<Rigidbody>().angularDrag=s_enviroment/3;
			}	
		}
		
		float K;
		// Thrust starts past 0.15 tilt. Between 0.15 and 0.2 it scales with tilt (0.18 gives 0.9
		// of full), and above 0.2 it is full in the tilt's direction.
		if(absAX>0.15f){
			if(forsage<=0){
				this.GetComponent<Rigidbody>().drag=s_enviroment;
				K= speedGraf.Evaluate( Mathf.Sign(move.x)*speed)*s_force;
			}
			else{
				K= forsageGraf.Evaluate( Mathf.Sign(move.x)*speed)*s_force;
				
			}
			if(absAX>0.2f){
				this.GetComponent<Rigidbody>().AddForce(Mathf.Sign(move.x)*Time.deltaTime*K*forward);
			}
			else{
				this.GetComponent<Rigidbody>().AddForce(move.x*5*Time.deltaTime*K*forward);
			}
		}
		// Kept for the next call's speed measurement.
		lastPosition = this.GetComponent<Rigidbody>().position;
	}
	
	
	public virtual void TiltingControlBeta(){
		var  speed =(this.transform.position - lastPosition).sqrMagnitude/Time.deltaTime*100;
		gui_speed.guiText.text=Mathf.Round(speed)+" m/s";
		
		var forward=this.transform.forward;
		var right=this.transform.right;
		var up=this.transform.up;
		
		//старое управление rigidbody
		var move=Input.acceleration;
		var absAX=Mathf.Abs(move.x);
		var absAY=Mathf.Abs(move.y);
		var absAZ=Mathf.Abs(move.z);
		
		// Tilt sets a target heading: the vector (-y, x) is measured against (0, 1), and the angle
		// is mirrored onto 180 to 360 when it points left.
		var inpX=-move.y;
		var inpY=move.x;
		
		
		var angle=Vector2.Angle(new Vector2(0,1),new Vector2(inpX,inpY));
		if (inpX<0) angle=360-angle;
		
		var curAngle=this.transform.rotation.eulerAngles.y;
		
		
		// Torque grows with the heading error: a tenth of s_force under 5 degrees, with extra drag
		// to settle, a third under 10 degrees, and full torque beyond that.
		var delta=Mathf.Abs(angle-curAngle);
		
		int d;
		if(Mathf.Abs(delta)<5.0f){
			this.GetComponent<Rigidbody>().angularDrag=s_enviroment*2;
			d=s_force/10;
		}
		
		
		else{
			if (Mathf.Abs(delta)<10){
				d=s_force/3;
			}
			else{
				d=s_force;
			}
			this.GetComponent<Rigidbody>().angularDrag=s_enviroment/3;
		}
		
		
		// A gap over 180 degrees is shorter the other way round, so the torque sign flips; for
		// example, a target of 350 against a heading of 10 gives a gap of 340, and the ship turns
		// negatively through 0.
		if(delta<=180.0f){
			if(angle-curAngle>0)
				this.GetComponent<Rigidbody>().AddTorque(up*Time.deltaTime*d);
			else
				this.GetComponent<Rigidbody>().AddTorque(-up*Time.deltaTime*d);
		}
		else{
			if(angle-curAngle>0)
				this.GetComponent<Rigidbody>().AddTorque(-up*Time.deltaTime*d);
			else
				this.GetComponent<Rigidbody>().AddTorque(up*Time.deltaTime*d);
		}
		
		lastPosition = this.GetComponent<Rigidbody>().position;
	}
	
	
	
	public virtual void PCControl(){
		
		Vector3 forward = this.transform.forward;
		Vector3 right = this.transform.right;
		Vector3 up = this.transform.up;
		
		var speed=(this.transform.position - lastPosition).sqrMagnitude/Time.deltaTime*100;
		gui_speed.guiText.text=Mathf.Round(speed)+" m/s";
		
		
		// The target heading comes from the mouse's offset from the screen centre, mirrored onto
		// 180 to 360 when the mouse is left of centre.
		var angle=Vector2.Angle(new Vector2(0,1),new Vector2(Input.mousePosition.x-Screen.width/2,Input.mousePosition.y-Screen.height/2));
		if (Input.mousePosition.x-Screen.width/2<0) angle=360-angle;
		
		var curAngle=this.transform.rotation.eulerAngles.y;
		
		
		var delta=Mathf.Abs(angle-curAngle);
		
		int d;
		if(Mathf.Abs(delta)<5.0f){
			// Near the target, angular drag here is taken from s_rotate, not from s_enviroment as
			// in the tilt scheme.
			this.GetComponent<Rigidbody>().angularDrag=s_rotate*2;
			d=s_force/10;
		}
		
		
		else{
			if (Mathf.Abs(delta)<10){
				d=s_force/3;
			}
			else{
				d=s_force;
			}
			this.GetComponent<Rigidbody>().angularDrag=s_enviroment/3;
		}
		
		
		if(delta<=180.0f){
			if(angle-curAngle>0)
				this.GetComponent<Rigidbody>().AddTorque(up*Time.deltaTime*d);
			else
				this.GetComponent<Rigidbody>().AddTorque(-up*Time.deltaTime*d);
		}
		else{
			if(angle-curAngle>0)
				this.GetComponent<Rigidbody>().AddTorque(-up*Time.deltaTime*d);
			else
				this.GetComponent<Rigidbody>().AddTorque(up*Time.deltaTime*d);
		}
		
		
		
		float K = 0;
		// Right Control starts a boost lasting s_forsage seconds.
		if(Input.GetKeyDown(KeyCode.RightControl)){
			forsage=s_forsage;
		}
		if(forsage>0){
			forsage-=Time.deltaTime;
		}
		
		// Back input reverses only when already reversing or when speed is under 3; otherwise it
		// brakes by raising drag and angular drag to the s_break values.
		if(Input.GetAxis("Vertical")<0){
			if(backward || speed<3){
				if(forsage<=0){
					K= speedGraf.Evaluate( -speed)*s_force;
				}
				else{
					K= forsageGraf.Evaluate( -speed)*s_force;
				}
				backward=true;
				this.GetComponent<Rigidbody>().drag=s_enviroment;
				this.GetComponent<Rigidbody>().AddForce(-Time.deltaTime*K*forward);
			}
			else{
				this.GetComponent<Rigidbody>().drag=s_break;
				this.GetComponent<Rigidbody>().angularDrag=s_break*2;
			}
		}
		else{
			this.GetComponent<Rigidbody>().drag=s_enviroment;
		}
		
		
		if(Input.GetAxis("Vertical")>0){
			// Clearing the flag means the next back press first brakes before the ship can
			// reverse.
			backward=false;
			
			if(forsage<=0){
				K= speedGraf.Evaluate( speed)*s_force;
			}
			else{
				K= forsageGraf.Evaluate( speed)*s_force;
			}
			
			this.GetComponent<Rigidbody>().AddForce(Time.deltaTime*K*forward);
		}
		
		// Strafing uses the same speed curve as forward thrust, applied along the ship's right
		// axis.
		if(Input.GetAxis("Horizontal")>0){
			if(forsage<=0){
				K= speedGraf.Evaluate( speed)*s_force;
			}
			else{
				K= forsageGraf.Evaluate( speed)*s_force;
			}
			this.GetComponent<Rigidbody>().AddForce(Time.deltaTime*K*right);
		}
		
		if(Input.GetAxis("Horizontal")<0){
			if(forsage<=0){
				K= speedGraf.Evaluate( speed)*s_force;
			}
			else{
				K= forsageGraf.Evaluate( speed)*s_force;
			}
			this.GetComponent<Rigidbody>().AddForce(-Time.deltaTime*K*right);
		}
		lastPosition = this.GetComponent<Rigidbody>().position;
	}
	
	public virtual void FixedUpdate(){
		
		// Time.deltaTime inside FixedUpdate is the fixed step, so the tilt scheme's scaling stays
		// consistent.
		TiltingControlAlfa();
		
		if(forsage>0)
			forsage-=Time.fixedDeltaTime;
	}	
}
