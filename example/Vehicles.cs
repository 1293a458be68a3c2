// The vehicles scene, as Unity would load it: a small scene of its own for the vehicle and effect scripts
// that no level holds, as they take the same mouse, keys and fire button as the level's player ship. On a
// ground plane: the T_Phys vehicle with its bullet prefab and on-screen controls, a T_Hit target north of it,
// a G_Test spinner north-east, the T_Control ship west, the TM_Phys vehicle east, a light on a rail that
// G_Follow keeps beside the vehicle, the main camera that G_LookAt turns to it, RandomMusic and T_Welcome.
// The output: the scene's objects once per game second and what changes between (the target's count, the
// scheme's on-screen controls, the music), besides the GUI. Missing art and sounds are blank placeholders.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Vehicles
{
	public const string Name = "vehicles";
	static readonly List<GameObject> scene = new List<GameObject>();
	static readonly Dictionary<string, string> shown = new Dictionary<string, string>();
	static int lastSecond;

	public static void Register() => Application.RegisterLevel(Name, Build);

	/// <summary>Builds the prefab and the scene; the scene's objects wake in the order they are made.</summary>
	public static void Build()
	{
		scene.Clear();
		shown.Clear();
		lastSecond = 0;
		var bullet = new GameObject("Bullet") { isPrefab = true };
		Level.Body(bullet, 0.5f);
		bullet.AddComponent<SphereCollider>().radius = 0.2f;
		bullet.AddComponent<T_LiveTime>().liveTime = 2;

		var ground = Scene("Ground");
		ground.AddComponent<BoxCollider>().size = new Vector3(200, 1, 200);
		ground.transform.position = new Vector3(0, -0.5f, 0);

		var vehicle = Scene("Vehicle");
		vehicle.transform.position = new Vector3(0, 1.5f, 0);
		vehicle.AddComponent<CharacterController>();
		Level.Body(vehicle, 100);
		var phys = vehicle.AddComponent<T_Phys>();
		phys.s_enviroment = 1.2f;
		phys.s_rotate = 4;
		phys.s_break = 3;
		phys.s_force = 25000;
		phys.s_forsage = 3;
		phys.g_bullet = bullet;
		phys.gt_speed = Text("gSpeed", 0.1f, 0.95f);
		phys.gb_forsage = Button("Forsage", 0.9f, 0.15f);
		phys.gt_forsage = Text("ForsageText", 0.9f, 0.15f);
		phys.gb_shoot = Button("Shoot", 0.9f, 0.35f);
		phys.gt_shoot = Text("ShootText", 0.9f, 0.35f);
		phys.gb_drive = Button("Drive", 0.1f, 0.15f);
		phys.gt_drive = Text("DriveText", 0.1f, 0.15f);
		phys.g_joystick = Button("Joystick", 0.6f, 0.2f).gameObject;
		phys.gt_joystick = Text("JoystickText", 0.6f, 0.2f);

		var target = Scene("Target");
		target.transform.position = new Vector3(0, 1.5f, 20);
		target.AddComponent<BoxCollider>().size = new Vector3(4, 2, 1);
		Level.Body(target, 10).isKinematic = true;
		var hit = target.AddComponent<T_Hit>();
		hit.e_live = 100;
		hit.text = Child(target, "Count").AddComponent<TextMesh>();
		hit.text.text = "100";

		var spinner = Scene("Spinner");
		spinner.transform.position = new Vector3(10, 1.5f, 10);
		spinner.AddComponent<BoxCollider>().size = new Vector3(3, 2, 3);
		spinner.AddComponent<G_Test>();

		var ship = Scene("Ship");
		ship.transform.position = new Vector3(-20, 1.5f, 0);
		ship.AddComponent<CharacterController>();
		var control = ship.AddComponent<T_Control>();
		control.ship = ship;
		control.s_forwardSpeed = 0.5f;
		control.s_backwardSpeed = 0.2f;
		control.s_accel = 1.5f;
		control.s_stoping = 0.9f;
		control.s_kStrafe = 0.5f;
		control.s_maxRotate = 90;
		control.s_forsageTime = 3;
		control.s_forsageForce = 2;
		control.s_kDecelerate = 1;

		Text("GUI_SPEED", 0.9f, 0.95f);
		var tilted = Scene("TiltVehicle");
		tilted.transform.position = new Vector3(20, 1.5f, 0);
		Level.Body(tilted, 1);
		tilted.AddComponent<BoxCollider>();
		tilted.AddComponent<TM_Phys>().s_preset = true;

		var rail = Scene("Rail");
		rail.transform.position = new Vector3(-5, 0, 0);
		var light = Child(rail, "Light");
		light.transform.localPosition = new Vector3(0, 8, 0);
		light.AddComponent<Light>();
		light.AddComponent<G_Follow>().player = vehicle;

		var camera = Scene("Main Camera", "MainCamera");
		camera.transform.position = new Vector3(0, 40, -20);
		camera.AddComponent<Camera>();
		camera.AddComponent<G_LookAt>().target = vehicle.transform;

		var music = Scene("Music");
		music.AddComponent<AudioSource>();
		music.AddComponent<RandomMusic>().clips = Clips("song", 4, 5, 6);
		var welcome = Scene("Welcome");
		welcome.AddComponent<AudioSource>();
		welcome.AddComponent<T_Welcome>().clips = Clips("welcome", 2, 3);

		foreach (var g in scene) g.SetActive(true);
	}

	static GameObject Scene(string name, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		g.SetActive(false);
		scene.Add(g);
		return g;
	}

	static GameObject Child(GameObject parent, string name)
	{
		var g = new GameObject(name);
		g.transform.parent = parent.transform;
		g.transform.localPosition = Vector3.zero;
		return g;
	}

	// A GUIText or GUITexture at a screen point (viewport 0..1); a button is a tenth of the screen wide and high.
	static GUIText Text(string name, float x, float y)
	{
		var g = Scene(name);
		g.transform.position = new Vector3(x, y, 0);
		return g.AddComponent<GUIText>();
	}

	static GUITexture Button(string name, float x, float y)
	{
		var g = Scene(name);
		g.transform.position = new Vector3(x, y, 0);
		g.transform.localScale = new Vector3(0.1f, 0.1f, 1);
		return g.AddComponent<GUITexture>();
	}

	static AudioClip[] Clips(string name, params float[] lengths) =>
		lengths.Select((length, i) => new AudioClip { name = name + (i + 1), length = length }).ToArray();

	/// <summary>Prints the scene's objects once per game second and what changed between.</summary>
	public static void Report()
	{
		var vehicle = GameObject.Find("Vehicle");
		var phys = vehicle.GetComponent<T_Phys>();
		var flags = BindingFlags.NonPublic | BindingFlags.Instance;
		string scheme = new[] { "preAlfa", "alfa", "preBeta", "beta" }.First(f => (bool)typeof(T_Phys).GetField(f, flags).GetValue(phys));
		var controls = new[] { phys.gb_forsage, phys.gb_drive, phys.gb_shoot, phys.g_joystick.GetComponent<GUITexture>() }.Where(b => b.enabled).Select(b => b.name);
		Changed("T_Phys scheme", $"{scheme}, on-screen controls: {string.Join(" ", controls.DefaultIfEmpty("none"))}");
		var target = GameObject.Find("Target");
		Changed("Target", target ? Invariant($"e_live {target.GetComponent<T_Hit>().e_live}, text \"{target.GetComponent<T_Hit>().text.text}\"") : "destroyed");
		foreach (var source in new[] { "Music", "Welcome" }.Select(n => GameObject.Find(n).audio))
			Changed(source.name, source.isPlaying ? "plays " + source.clip.name : "silent");
		if ((int)Time.time <= lastSecond) return;
		lastSecond = (int)Time.time;
		float boost = (float)typeof(T_Phys).GetField("forsage", flags).GetValue(phys);
		Console.WriteLine(Line(vehicle) + $"  speed \"{phys.gt_speed.text}\"{(T_Phys.drilling ? ", drilling" : "")}{(boost > 0 ? Invariant($", boost {boost:0.0} s") : "")}"
			+ $", bullets {Object.FindObjectsOfType(typeof(T_LiveTime)).Length}");
		Console.WriteLine(Line(GameObject.Find("Ship")));
		Console.WriteLine(Line(GameObject.Find("TiltVehicle")) + $"  speed \"{GameObject.Find("GUI_SPEED").guiText.text}\"");
		Console.WriteLine(Line(GameObject.Find("Spinner")));
		var light = GameObject.Find("Light").transform.position;
		var camera = GameObject.Find("Main Camera").transform.eulerAngles;
		Console.WriteLine(Invariant($"t={Time.time:0} Light at ({light.x:0.0}, {light.y:0.0}, {light.z:0.0}), Main Camera pitch {camera.x:0} hdg {camera.y:0}"));
	}

	static string Line(GameObject g)
	{
		var p = g.transform.position;
		return Invariant($"t={Time.time:0} {g.name,-11} ({p.x,5:0.0}, {p.y,4:0.0}, {p.z,5:0.0}) hdg {g.transform.eulerAngles.y,3:0}");
	}

	static void Changed(string what, string now)
	{
		if (shown.TryGetValue(what, out var old) && old == now) return;
		shown[what] = now;
		Console.WriteLine(Invariant($"t={Time.time:0.00} {what}: {now}"));
	}

	static string Invariant(FormattableString s) => s.ToString(CultureInfo.InvariantCulture);
}
