/*
 * Holds a found path's waypoints and its total cost, and walks the list from its last entry toward
 * its first. PathFinder puts the destination first, so stepping the index down heads toward it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class FoundedPath {
	
	private List<Vector3> wayPoints;
	private int gValue;
	
	/// <summary>
	/// -1 means no waypoint is left; the constructor starts at the last index, or at -1 for an
	/// empty list.
	/// </summary>
	private int currentWayPointIndex = -1;
	
	public FoundedPath(List<Vector3> wayPoints, int gValue) {
		this.wayPoints = wayPoints;
		this.gValue = gValue;
		this.currentWayPointIndex = this.wayPoints.Count - 1;
	}
	
	public virtual List<Vector3> GetWayPoints() {
		return wayPoints;
	}
	
	public virtual int GetGValue() {
		return gValue;
	}
	
	public virtual bool HasAnyWayPoint() {
		return currentWayPointIndex > -1;
	}
	
	public virtual int GetCurrentWayPointIndex() {
		return currentWayPointIndex;
	}
	
	public virtual Vector3 GetCurrentWayPoint() {
		return wayPoints[currentWayPointIndex];
	}
	
	public virtual void SwitchToNextWayPoint() {
		if(currentWayPointIndex > -1) {
			currentWayPointIndex--;
		}
	}
	
	public virtual void SwitchToPreviousWayPoint() {
		if(currentWayPointIndex < wayPoints.Count - 1) {
			currentWayPointIndex++;
		}
	}
	
}
