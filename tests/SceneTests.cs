/*
 * Runs whole scenes frame by frame and checks what their scripts do. In scene1 the computer ship
 * under T_BotControl chases and shoots the player, drops its target while the player respawns, and
 * returns at home after its own destruction. In the vehicles scene the vehicles, target, spinner,
 * light, camera and music react to mouse, axis, tilt and touch input that is set before Engine.Run
 * or Engine.Frame advances time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The first scene: its computer ship driven by T_BotControl.</summary>
[Collection("engine")]
public class SceneTests
{
	[Fact]
	public void SceneBotGoesForThePlayerAndFiresAtIt()
	{
		var player = Play.Start("scene1", "--map", "15", "--seed", "4", "--enemies", "1").player_ships[0];
		var computer = GameObject.Find("Computer");
		float start = Vector3.Distance(computer.transform.position, player.transform.position);
		bool fired = false;
		// Steps one frame at a time until some T_Laser names the computer as its firing entity,
		// giving up at 70 seconds of game time so a bot that never fires fails the assertion
		// instead of looping.
		while (!fired && Time.time < 70) {
			Engine.Frame();
			fired = Object.FindObjectsOfType(typeof(T_Laser)).Cast<T_Laser>().Any(l => l.GetFiringEntity() == computer);
		}
		Assert.True(fired);
		// By the time it fires, the computer must have closed to under a quarter of its starting
		// distance.
		Assert.True(Vector3.Distance(computer.transform.position, player.transform.position) < start / 4);
		Assert.StartsWith("stc: watching", ((G_Widget)Object.FindObjectsOfType(typeof(G_Widget)).Single()).GetComponentInChildren<TextMesh>().text);
		var fps = GameObject.Find("P_FPS").guiText;
		Assert.Equal(("29", Color.green), (fps.text, fps.material.color));
	}

	[Fact]
	public void SceneBotWaitsOutItsTargetsRespawnAndIsRespawnedAtHomeWhenDestroyed()
	{
		var player = Play.Start("scene1", "--map", "15", "--seed", "4", "--enemies", "1").player_ships[0].GetComponent<Ship>();
		var computer = GameObject.Find("Computer").GetComponent<Ship>();
		var bot = computer.GetComponent<T_BotControl>();
		// target is a private instance field of T_BotControl, so it is read by reflection to see
		// whom the bot is chasing.
		var target = typeof(T_BotControl).GetField("target", BindingFlags.NonPublic | BindingFlags.Instance);
		Engine.Run(5);
		player.structure = 0;
		Engine.Run(1);
		Assert.True(player.GetFSM().IsInState(typeof(RespawnPlayerShipState)));
		// One second after its structure hits zero the player is respawning and the bot has
		// dropped it; three seconds later the bot holds the player's transform again.
		Assert.Null(target.GetValue(bot));
		Engine.Run(3);
		Assert.Equal(player.transform, target.GetValue(bot));

		computer.structure = 0;
		Engine.Run(0.5f);
		Assert.False(bot.enabled);
		// Waits frame by frame, up to six seconds, for the destroyed computer's bot to be enabled
		// again; the next check then needs the ship within 1 unit of GetHome().
		for (float end = Time.time + 6; !bot.enabled && Time.time < end; ) Engine.Frame();
		Assert.True(bot.enabled);
		Assert.True(Vector3.Distance(computer.GetHome(), computer.transform.position) < 1);
		Assert.Equal(0, Debug.errorCount);
	}
}

/// <summary>The vehicles scene: the vehicle and effect scripts that no level holds.</summary>
[Collection("engine")]
public class VehiclesTests
{
	static GameObject Start(string name)
	{
		Play.Start("vehicles");
		return GameObject.Find(name);
	}

	[Fact]
	public void VehicleDrivesToTheCursorAndItsBulletsWearTheTargetDown()
	{
		var vehicle = Start("Vehicle");
		var target = GameObject.Find("Target").GetComponent<T_Hit>();
		Input.mousePosition = new Vector3(512, 700, 0);
		Input.SetAxis("Vertical", 1);
		Engine.Run(1);
		Assert.True(vehicle.transform.position.z > 1);
		Assert.NotEqual("0 m/s", vehicle.GetComponent<T_Phys>().gt_speed.text);
		Input.SetAxis("Vertical", 0);
		Input.SetButton("Fire2", true);
		var counts = new List<int>();
		// target uses Unity's object truth test, which turns false once the object is destroyed;
		// until then, or until 4 seconds, each change of e_live is recorded.
		while (target && Time.time < 4) {
			Engine.Frame();
			if (target && (counts.Count == 0 || counts[counts.Count - 1] != target.e_live)) counts.Add(target.e_live);
		}
		Assert.False(target);
		Assert.Equal(new[] { 100, 75 }, counts.Take(2));
	}

	[Fact]
	public void ChosenSchemeShowsItsControlsAndDrivesFromTilt()
	{
		var phys = Start("Vehicle").GetComponent<T_Phys>();
		Assert.True(phys.gb_drive.enabled);
		Input.mousePosition = new Vector3(408, Screen.height - 15, 0);
		// The button is held for one frame and released in the next, so the scene sees one full
		// click.
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Frame();
		Assert.Equal((true, false), (phys.gb_forsage.enabled, phys.gb_drive.enabled));
		Input.acceleration = new Vector3(0, -0.6f, 0);
		Engine.Run(2);
		// After 2 seconds with the device tilted on y alone, the heading must lie between 62 and
		// 82 degrees and the vehicle must have moved along x.
		Assert.InRange(phys.transform.eulerAngles.y, 62, 82);
		Assert.True(phys.transform.position.x > 1);
	}

	[Fact]
	public void BettaChosenAfterPreBettaRanTiltedBackDrivesForwardOnceTheDeviceIsLevel()
	{
		var phys = Start("Vehicle").GetComponent<T_Phys>();
		Input.acceleration = new Vector3(-0.6f, 0, -0.8f);
		Input.mousePosition = new Vector3(664, Screen.height - 15, 0);
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Run(1);
		float z = phys.transform.position.z;
		Assert.True(z < -0.5f);
		Input.mousePosition = new Vector3(920, Screen.height - 15, 0);
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Input.acceleration = new Vector3(0, 0, -1);
		Input.SetTouches(new Vector2(100, 118));
		Engine.Run(1.5f);
		Assert.True(phys.transform.position.z > z + 0.5f);
	}

	[Fact]
	public void TargetSetOnTheGroundKeepsItsCount()
	{
		var target = Start("Target");
		target.transform.position = new Vector3(0, 0.9f, 20);
		Engine.Run(0.5f);
		Assert.Equal(0, Debug.errorCount);
		Assert.Equal("100", target.GetComponent<T_Hit>().text.text);
	}

	[Fact]
	public void TiltVehicleTurnsAndDrivesByTilt()
	{
		var tilted = Start("TiltVehicle");
		Input.acceleration = new Vector3(-0.2f, -0.5f, 0);
		Engine.Run(1);
		Assert.InRange(tilted.transform.eulerAngles.y, 90, 270);
		Input.acceleration = new Vector3(0.3f, 0, 0);
		var from = tilted.transform.position;
		Engine.Run(1);
		Assert.True(Vector3.Distance(from, tilted.transform.position) > 1);
		Assert.NotEqual("0 m/s", GameObject.Find("GUI_SPEED").guiText.text);
	}

	[Fact]
	public void ShipTurnsAtMostItsRateAndKeepsToItsSpeedCap()
	{
		var ship = Start("Ship");
		Input.mousePosition = new Vector3(1024, 384, 0);
		Engine.Run(0.5f);
		// After 0.5 s the heading lies between 40 and 50 degrees, about 90 degrees per second.
		Assert.InRange(ship.transform.eulerAngles.y, 40, 50);
		Engine.Run(0.5f);
		Input.SetAxis("Vertical", 1);
		Engine.Run(2);
		float x = ship.transform.position.x;
		Engine.Run(1);
		// Two seconds of full throttle come first so the measured second sees steady speed, 14 to
		// 15.5 units along x.
		Assert.InRange(ship.transform.position.x - x, 14, 15.5f);
	}

	[Fact]
	public void SpinnerTurnsAndPushesDownABodyThatHitsIt()
	{
		var spinner = Start("Spinner");
		var body = GameObject.Find("TiltVehicle").rigidbody;
		float heading = spinner.transform.eulerAngles.y;
		body.transform.position = new Vector3(10, 1.5f, 7.4f);
		body.velocity = new Vector3(0, 0, 5);
		Engine.Run(0.5f);
		Assert.NotEqual(heading, spinner.transform.eulerAngles.y);
		Assert.True(body.transform.position.y < 1.4f);
	}

	[Fact]
	public void LightKeepsItsRailAndTheVehiclesDepthAndTheCameraLooksAtTheVehicle()
	{
		var vehicle = Start("Vehicle");
		vehicle.transform.position = new Vector3(3, 1.5f, 12);
		Engine.Frame();
		// The light takes the vehicle's z of 12 while its x of -5 and y of 8 stay fixed.
		Assert.Equal(new Vector3(-5, 8, 12), GameObject.Find("Light").transform.position);
		var camera = GameObject.Find("Main Camera").transform;
		Assert.True(Vector3.Angle(camera.forward, vehicle.transform.position - camera.position) < 1);
	}

	[Fact]
	public void MusicPlaysOneRandomSongAfterAnotherAndTheWelcomeOnce()
	{
		var music = Start("Music").audio;
		var welcome = GameObject.Find("Welcome").audio;
		Assert.True(music.isPlaying && welcome.isPlaying);
		var songs = new HashSet<string>();
		for (int second = 1; second < 20; second++) {
			Engine.Run(1);
			// The clip name is sampled once a second for 19 seconds; more than one distinct name
			// means a new song was picked after one ended.
			songs.Add(music.clip.name);
		}
		Assert.True(songs.Count > 1);
		Assert.False(welcome.isPlaying);
	}
}
