/*
 * Turns the object every frame so its forward axis points at target.
 */
using UnityEngine;

[System.Serializable]
public class G_LookAt : MonoBehaviour
{
    public Transform target;
	
	public G_LookAt()
	{
	}
	
	public virtual void Update() 
	{
		transform.LookAt(target);
	}
}
