// The first scene (scene1), as Unity would load it: the level scene of Level.cs plus what T_Scene_1 looks up
// that the level lacks, and "Computer", a computer ship of the level's first model driven by T_BotControl
// instead of the level's bots, with its widget prefab. Missing art is a blank placeholder.
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scene1
{
	public const string Name = "scene1";

	public static void Register() => Application.RegisterLevel(Name, Build);

	public static void Build()
	{
		Level.Build();
		var terr = GameObject.Find("Terr").GetComponent<T_Terrain>();
		// The widget prefab: one 3D text line that T_BotControl writes through G_Widget.
		var widget = new GameObject("Widget") { isPrefab = true };
		widget.AddComponent<G_Widget>();
		var line = new GameObject("Line0");
		line.transform.parent = widget.transform;
		line.AddComponent<TextMesh>();
		line.AddComponent<MeshRenderer>();

		// The computer ship goes out of and back into its base through the base's four entries.
		var pad = terr.pBase.GetComponentInChildren<T_Recharging>();
		(pad.entryPoint_1, pad.entryPoint_2, pad.entryPoint_3, pad.entryPoint_4) = (Entry(pad, 5, 0), Entry(pad, 0, 5), Entry(pad, -5, 0), Entry(pad, 0, -5));
		// The computer ship: the level's model 0 with its drill and weaponry; it stays inactive until its fields
		// are set, as the scene file gives them before Awake.
		var model = terr.computer_ships_types[0];
		model.SetActive(false);
		var computer = (GameObject)Object.Instantiate(model);
		model.SetActive(true);
		computer.name = "Computer";
		Object.DestroyImmediate(computer.GetComponent<T_EntityControl>());
		Object.DestroyImmediate(computer.transform.Find("Detector").gameObject);
		var bot = computer.AddComponent<T_BotControl>();
		bot.goWidget = widget;
		var ship = computer.GetComponent<Ship>();
		ship.structure = 125;
		ship.shield = 100;
		ship.energy = 17500;
		ship.s_force = 30000;
		var weaponry = computer.GetComponent<T_Weaponry>();
		weaponry.haveGatling = weaponry.haveLaser = weaponry.havePlasma = true;

		var scene = new[] { computer, new GameObject("SpaceLight"), new GameObject("SpawnPoint_1"), new GameObject("SpawnPoint_2") }.ToList();
		scene[1].AddComponent<Light>();
		foreach (var n in new[] { "P_FPS", "gSpeed", "gEnergy", "gLive", "gShield" }) {
			var text = new GameObject(n);
			text.SetActive(false);
			text.AddComponent<GUIText>();
			scene.Add(text);
		}
		scene.Find(g => g.name == "P_FPS").AddComponent<G_FPS>();
		var holder = new GameObject("Scene");
		holder.SetActive(false);
		holder.AddComponent<T_Scene_1>();
		scene.Add(holder);
		foreach (var g in scene) g.SetActive(true);
	}

	static Transform Entry(T_Recharging pad, float x, float z)
	{
		var entry = new GameObject("Entry");
		entry.transform.parent = pad.transform;
		entry.transform.localPosition = new Vector3(x, 0, z);
		return entry.transform;
	}
}
