/*
 * Counts liveTime down by frame time and destroys its GameObject once it reaches zero or below.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class T_LiveTime : MonoBehaviour
{
	public float liveTime;

	public T_LiveTime()
	{
	}

	public virtual void Update()
	{
		liveTime -= Time.deltaTime;
		if (liveTime <= 0.0f)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	public virtual void Main()
	{
	}

}
