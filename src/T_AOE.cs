/*
 * Applies a blast around this object: each collider with a rigidbody inside radius gets a strength
 * that falls off with distance, and what happens next depends on its layer. Layer 10 objects are
 * destroyed, layer 11 rockets and layer 14 mines are pushed or set off, and other objects that
 * carry a Ship lose points. Rockets, mines and ships are skipped when the first raycast hit toward
 * them lies on layer 23 or 29. OnDisable zeroes radius and power, so both must be set again after
 * re-enabling, before AOE is called.
 */
using UnityEngine;

[System.Serializable]
public class T_AOE : MonoBehaviour
{
	public float radius;
	public float power;
	
	public virtual void Start(){}
	
	public virtual void OnDisable () 	{
		radius = 0;
		power = 0;
	}
	
	public virtual void AOE () {
		
		Collider[] colliders = null;
		
		colliders = Physics.OverlapSphere (this.transform.position, radius);
		
		foreach (Collider col in colliders) {
			if(col == null) continue;
			if(!col.rigidbody) continue;
			if(col.gameObject.layer == 12) continue;
			if(col.gameObject.layer == 13) continue;
			// Skips any body sitting at exactly this blast's rigidbody position, including its
			// own.
			if(col.rigidbody.position == this.rigidbody.position) continue;
			
			if(col.gameObject.layer == 10){
				Destroy(col.gameObject);
			}else{
				var dir=col.rigidbody.position-this.transform.position;
				
				var distance=dir.sqrMagnitude;
				// Strength falls with squared distance over squared radius; for example, radius
				// 10, distance 5 and power 200 give (1 - 25/100) * 200 = 150.
				var mForce=Mathf.Max(0, 1-distance/(radius*radius));
				
				
				mForce*=power;
				
				
				RaycastHit raycastHit;
				
				if(col.gameObject.layer == 11){
					// If the first thing hit along the line is on layer 23 or 29 this target is
					// shielded and skipped.
					if(Physics.Raycast ( this.transform.position, dir, out raycastHit, Mathf.Infinity ))
						if(raycastHit.collider.gameObject.layer ==  23 
							|| raycastHit.collider.gameObject.layer ==  29) continue;
					
					if (!col.transform.GetComponent<T_Rocket>().destroyed){
						// A strong blast sets the rocket's after flag and afterTime instead of
						// pushing it; a weaker one adds force along the direction from the blast.
						if(mForce>120){
							col.transform.GetComponent<T_Rocket>().after=true;
							col.transform.GetComponent<T_Rocket>().afterTime=0.05f;
						}
						else{
							dir.Normalize();
							dir*=mForce;
							col.rigidbody.AddForce(dir);
						}
					}
				}else{
					if(col.gameObject.layer == 14){
						if(Physics.Raycast ( this.transform.position, dir, out raycastHit, Mathf.Infinity ))
							if(raycastHit.collider.gameObject.layer ==  23 
								|| raycastHit.collider.gameObject.layer ==  29) continue;
						
						T_Mine mine = col.transform.GetComponentInChildren<T_Mine>();
						if (!mine.destroyed){
							// Mines explode above a strength of 100 and are pushed otherwise;
							// mines already marked destroyed are left alone.
							if(mForce>100){
								mine.Explode();
							}
							else{
								dir.Normalize();
								dir*=mForce;
								col.rigidbody.AddForce(dir);
							}
							
							mForce*=mine.GetDamageMultiplier();							
						}
					} else {
						var ship= col.transform.GetComponent<Ship>();
						if(ship){
							if(Physics.Raycast ( this.transform.position, dir, out raycastHit, Mathf.Infinity ))
								if(raycastHit.collider.gameObject.layer ==  23 
								|| raycastHit.collider.gameObject.layer ==  29) continue;
							
							
							dir.Normalize();
							dir*=mForce;
							// Ships lose a quarter of the strength in points, except the ship
							// recorded as this blast's firing entity.
							var firedEntity = MWGameObject.GetComponentWithInterfaceInChildren<IFired>(gameObject);
							if(firedEntity != null){
								 if(firedEntity.GetFiringEntity() != ship.gameObject)
								 	ship.UpdatePoints(-mForce/4);
							}
							else ship.UpdatePoints(-mForce/4);
						}
					}
				}
			}
		}
	}
	
	public virtual void Update () {}
}
