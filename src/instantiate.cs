/*
 * Unity component exposing a SpaceCraft transform field that the Inspector can assign.
 */
using UnityEngine;
using System;
using System.Security;
[System.Serializable]
public class Instantiate : MonoBehaviour {
	public Transform SpaceCraft;
	
	public virtual void Main() {
	}
	
}
