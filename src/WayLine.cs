/*
 * Plain segment with public endpoints, tested by ProhibitedArea.Intersect.
 */
using UnityEngine;
using System;

[Serializable]
public class WayLine {
	
	public Vector2 start;
	public Vector2 end;
	
	public WayLine(Vector2 start, Vector2 end) {
		this.start = start;
		this.end = end;
	}
	
}
