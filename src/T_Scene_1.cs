/*
 * Sets up the scene's computer opponent. Awake looks up scene objects by name and takes the
 * T_Terrain from the "Terr" object. Start then reads the terrain's computer bases and player ship
 * list to place and configure the bot. Start depends on Awake having found "Terr" and "Computer".
 */
using System;
using UnityEngine;

[Serializable]
public class T_Scene_1 : MonoBehaviour
{
	GameObject terrain;
	T_Terrain tterr;
	
	GameObject player;
	GameObject computer;
	GameObject spaceLight;
	GameObject spawn_1;
	GameObject spawn_2;
	
	GameObject fps;
	GameObject gWeapon;
	GameObject gSpeed;
	GameObject gAmmo;
	GameObject gEnergy;
	GameObject gLive;
	GameObject gShield;
	GameObject mbDrilling;
	GameObject mbShooting;
	GameObject mbSwitch;
	
	public virtual void Awake()
	{
		// The scene must contain an active object named "Terr", since its T_Terrain is read at the
		// end of Awake.
		terrain = GameObject.Find("Terr");
		
		player = GameObject.Find("Player");
		computer = GameObject.Find("Computer");
		spaceLight = GameObject.Find("SpaceLight");
		
		spawn_1 = GameObject.Find("SpawnPoint_1");
		spawn_2 = GameObject.Find("SpawnPoint_2");
		
		fps = GameObject.Find("P_FPS");
		gWeapon = GameObject.Find("gWeapon");
		gSpeed = GameObject.Find("gSpeed");
		gAmmo = GameObject.Find("gAmmo");
		gEnergy = GameObject.Find("gEnergy");
		gLive = GameObject.Find("gLive");
		gShield = GameObject.Find("gShield");
		mbDrilling = GameObject.Find("mbDrilling");
		mbShooting = GameObject.Find("mbShooting");
		mbSwitch = GameObject.Find("mbSwitch");
		
		tterr = terrain.GetComponent<T_Terrain>();
	}
	
    public virtual void Start()
    {
		// The computer ship starts at the first entry of the first computer base, its home, knows the
		// entries of that base and of its target's, and goes for the closest player ship.
		T_BotControl bot = computer.GetComponent<T_BotControl>();
		GameObject home = tterr.computerBases[0];
		// The spot is the entryPoint_1 of the T_Recharging found under the base, and that same
		// point becomes the ship's home position.
		computer.transform.position = home.GetComponentInChildren<T_Recharging>().entryPoint_1.position;
		computer.GetComponent<Ship>().SetHomePosition(computer.transform.position);
		// The bool picks which set of entry points is being given: false for the bot's own base,
		// true for the base of the first player ship.
		bot.SetEntryPoints(false, home);
		bot.SetEntryPoints(true, tterr.player_ships[0].GetComponent<Ship>().homeBase);
		bot.RegisterTargets(tterr.player_ships);
		// OnStart comes last, after the entry points and targets are registered.
		bot.OnStart();
	}
	
    public virtual void Update()
    {
    }
	
	public virtual void Main()
	{
	}
}
