/*
 * A circle whose cost is added to path steps through the cells it covers; points exactly on the
 * edge count as inside.
 */
using UnityEngine;
using System;

[Serializable]
public class ProhibitedArea {
	
	private Vector2 center;
	private float radius;
	private int prohibitedValue;
	
	public ProhibitedArea(Vector2 center, float radius, int prohibitedValue) {
		this.center = center;
		this.radius = radius;
		this.prohibitedValue = prohibitedValue;
	}
	
	public virtual int GetProhibitedValue() {
		return this.prohibitedValue;
	}
	
	public virtual bool Intersect(Vector2 point) {
		
		float distance = Vector2.Distance(center, point);
		
		return (!(distance > radius));
		
	}
	
	public virtual bool Intersect(WayLine wayLine) {
		
		Vector2 AB = wayLine.end - wayLine.start;
		Vector2 AC = center - wayLine.start;
		
		float k = Vector2.Dot(AC, AB) / AB.sqrMagnitude;
		
		// The center is projected onto the segment and clamped. The negated tests also send the
		// NaN from a zero-length segment to k 0, so the start point is tested.
		if (!(k >= 0)) k = 0; 
		else if (!(k <= 1)) k = 1;
		
		Vector2 D = wayLine.start + k * AB;
		
		return this.Intersect(D);
		
	}
	
}
