/*
 * Caches scene objects by name and tag in Awake and copies the screen size into static fields in
 * Start, so other scripts read g_Player, g_Computer, width and height without a reference.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class T_Main : MonoBehaviour
{
	[NonSerialized]
	public static int width;

	[NonSerialized]
	public static int height;

	[NonSerialized]
	public static GameObject g_Player;

	[NonSerialized]
	public static GameObject g_Computer;

	private GameObject ship;

	private GameObject shipEnemy;

	private GameObject drone;

	private GameObject sounds;

	public GameObject spaceLight;

	public int currentLevel;

	public T_Main()
	{
	}

	public virtual void Awake()
	{
		Logger.Info("Stand Alone Windows");
		g_Player = GameObject.Find("Player");
		g_Computer = GameObject.Find("Computer");
		ship = GameObject.FindWithTag("Ship");
		drone = GameObject.Find("Drone");
		sounds = GameObject.Find("Sounds");
	}

	public virtual void Start()
	{
		// Sampled once, so a later resolution change is not seen.
		width = Screen.width;
		height = Screen.height;
	}

	public virtual void OnGUI()
	{
	}

	public virtual void Update()
	{
	}

	public virtual void Main()
	{
	}

}
