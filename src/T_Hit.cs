using System;
using Boo.Lang.Runtime;
using UnityEngine;

/// <summary>
/// Hit-point counter. Damage is relative speed times the other body's mass, and the object is
/// removed when the count reaches zero.
/// </summary>
[Serializable]
public class T_Hit : MonoBehaviour
{
	public int e_live;

	public TextMesh text;

	public T_Hit()
	{
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		ContactPoint[] contacts = collision.contacts;
		foreach (ContactPoint contactPoint in contacts)
		{
			Debug.DrawRay(contactPoint.point, contactPoint.normal, Color.blue);
		}
		// Truncating to int drops fractions. collision.rigidbody is null against static colliders,
		// which have no mass and so do no damage.
		if (collision.rigidbody != null)
			e_live = (int)(e_live - collision.relativeVelocity.magnitude * collision.rigidbody.mass);
		text.text = e_live.ToString();
		if (e_live <= 0)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public virtual void Main()
	{
	}

}
