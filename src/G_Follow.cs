/*
 * Each frame moves the object to its parent's x and the player's z while keeping its own height.
 */
using UnityEngine;

[System.Serializable]
public class G_Follow : MonoBehaviour
{
    public GameObject player;
	
	public G_Follow()
	{
	}
	
	public virtual void Update() 
	{
    transform.position = new Vector3(transform.parent.position.x, transform.position.y, player.transform.position.z);
	}
}
