/*
 * A Unity component whose public Main method has an empty body.
 */
using UnityEngine;
using System;

[Serializable]
public class Way : MonoBehaviour {

	public virtual void Main () {
	
	}
	

}
