/*
 * Spins the object about its local up axis each physics step and pushes colliding rigid bodies
 * downward. Two helper methods reparent the main camera and reset the local orientation.
 */
using UnityEngine;

[System.Serializable]
public class G_Test : MonoBehaviour
{
    public Vector3 dir;
    public Vector3 dirI;
	
	public G_Test()
	{
	}
    
    public virtual void ParentCamera()
    {
      var cameraT= Camera.main.transform;
      cameraT.parent= transform;
      // Places the camera five units along the object's negative local z axis, behind it, before
      // aiming it back at the object.
      cameraT.localPosition= -Vector3.forward*5;
      cameraT.LookAt(transform);
    }
	
	public virtual void localchangedirection()
	{
      var angles= transform.localEulerAngles;
      angles.x = 90;
      transform.localEulerAngles= angles;
      // The angles are read back after the first write so the y change starts from what the
      // transform stored.
      angles= transform.localEulerAngles;
      angles.y = 0;
      transform.localEulerAngles= angles;
      // dir becomes the object's local up axis in world space, logged next to transform.forward
      // for comparison.
      dir= transform.TransformDirection(0, 1, 0);
      Logger.Info(dir.ToString());
      Logger.Info(transform.forward.ToString());
	}
	
	public virtual void Start () {}

  public virtual void OnCollisionEnter(Collision collision)
  {
    // Pushes a colliding body down with an impulse of 5000 on contact, then 500 each physics step
    // while touching; a collider without a body is left alone.
    if (collision.rigidbody != null)
      collision.rigidbody.AddForce(new Vector3(0, -5000, 0), ForceMode.Impulse);
  }

  public virtual void OnCollisionStay(Collision collision)
  {
    if (collision.rigidbody != null)
      collision.rigidbody.AddForce(new Vector3(0, -500, 0), ForceMode.Impulse);
  }
		
	public virtual void Update() {}
	
	public virtual void FixedUpdate()
	{
      gameObject.transform.RotateAroundLocal(Vector3.up, 5 * Time.deltaTime); 
	}
}
