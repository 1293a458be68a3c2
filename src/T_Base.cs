/*
 * Holds a marker reference for a base object and has no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class T_Base : MonoBehaviour
{
	public IMarker baseMarker;
}
