using System;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class TargetSwitcher
{
	/// <summary>
	/// Requires a non-empty list: the first entry becomes the target until the first refresh.
	/// </summary>
	public TargetSwitcher (UnityEngine.GameObject shipObject, System.Collections.Generic.List<UnityEngine.GameObject> targets) 
	{
		this.targets = targets;
		this.shipObject = shipObject;
		actualTarget = targets[0];
	}
	
	public virtual UnityEngine.GameObject GetTarget () 
	{
		// The current target is kept only while it is in PlayerGameShipState, for up to about 500
		// calls; after that, once it leaves that state or when there was none, the closest one is
		// chosen again.
		if (actualTarget && actualTarget.GetComponent<Ship>().GetFSM().IsInState(typeof(PlayerGameShipState))) {
			if (callsSinceTargetUpdate++  <= 500) {
				return actualTarget;
			} 
		} 
		
		// May return null when no target is in PlayerGameShipState.
		actualTarget = DetermineClosestTarget();
		callsSinceTargetUpdate = 0;
		return actualTarget;
	}
	
	private UnityEngine.GameObject DetermineClosestTarget () 
	{
		UnityEngine.GameObject closestTarget = null;
		// A negative value marks "nothing found yet", so the first qualifying target always wins.
		float closestDistance = -1;
		foreach (UnityEngine.GameObject target in this.targets)
		{
			if (!target.GetComponent<Ship>().GetFSM().IsInState(typeof(PlayerGameShipState))) {
				continue;
			}
			
			float distanceToTarget = UnityEngine.Vector3.Distance(target.transform.position, shipObject.transform.position);

			if (distanceToTarget < closestDistance || closestDistance < 0) {
				closestTarget = target;
				closestDistance = distanceToTarget;										
			}
		}
		return closestTarget;
	}
	
	private readonly UnityEngine.GameObject shipObject = null;
		
	private readonly System.Collections.Generic.List<UnityEngine.GameObject> targets = null;
		
	private UnityEngine.GameObject actualTarget = null;
		
	private int callsSinceTargetUpdate = 0;
}
