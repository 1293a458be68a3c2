/*
 * Component whose GetTransform returns its own transform, and which subclasses can override.
 */
using System;
using UnityEngine;

[Serializable]
public class Base : MonoBehaviour {
    public virtual Transform GetTransform() => transform;
}
