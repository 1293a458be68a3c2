// What the player sees and hears that the ship lines and the GUI do not print: the damage numbers
// (T_DmgInfo) over hit ships, from where they appear to how high they rise before they go; the
// main camera shaken sideways (CameraShaker), once a second; the player's warning and weapon
// sounds as they start; and rock cells of the terrain grid dug out (0 -> 1) by the nearest ship, once
// a second.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Effects
{
	static readonly string[] sounds = { "sLowBatery", "sCriticalBatery", "sWeaponChange" };
	static readonly Dictionary<int, (string text, Vector3 from, float y)> numbers = new Dictionary<int, (string, Vector3, float)>();
	static readonly Dictionary<string, int> plays = new Dictionary<string, int>();
	static int[,] grid;
	static float shake;
	static int lastSecond;

	public static void Report(T_Terrain terr)
	{
		var live = new HashSet<int>();
		foreach (T_DmgInfo d in Object.FindObjectsOfType(typeof(T_DmgInfo))) {
			int id = d.GetInstanceID();
			live.Add(id);
			Vector3 p = d.transform.position;
			numbers[id] = numbers.TryGetValue(id, out var n) ? (n.text, n.from, p.y) : (d.GetComponent<TextMesh>().text, p, p.y);
		}
		foreach (int id in numbers.Keys.Where(k => !live.Contains(k)).ToList()) {
			var n = numbers[id];
			numbers.Remove(id);
			Print($"damage number \"{n.text}\" at ({n.from.x:0.0}, {n.from.z:0.0}) rose from y {n.from.y:0.0} to {n.y:0.0}");
		}
		foreach (string name in sounds) {
			var g = GameObject.Find(name);
			int count = g ? g.GetComponent<AudioSource>().playCount : 0;
			if (plays.TryGetValue(name, out int before) && count > before) Print($"sound {name}");
			plays[name] = count;
		}
		// Sideways (local x): the one axis along which the camera's own placement over the ship never moves it.
		shake = Mathf.Max(shake, Mathf.Abs(GameObject.Find("Main Camera").transform.localPosition.x));
		if ((int)Time.time <= lastSecond) return;
		lastSecond = (int)Time.time;
		if (shake > 0.0005f) Print($"Main Camera shaken up to {shake:0.000} sideways");
		shake = 0;
		if (grid != null && grid.Length == terr.grid.Length) {
			var dug = new List<(int x, int z)>();
			for (int x = 0; x < grid.GetLength(0); x++)
				for (int z = 0; z < grid.GetLength(1); z++)
					if (grid[x, z] == 0 && terr.grid[x, z] == 1) dug.Add((x, z));
			foreach (var near in dug.GroupBy(c => GameObject.FindGameObjectsWithTag("Ship").OrderBy(s => Vector2.Distance(new Vector2(c.x, c.z), new Vector2(s.transform.position.x, s.transform.position.z))).First()))
				Print($"terrain: {near.Count()} rock cells dug near {Program.ShipName(terr, near.Key)}, x {near.Min(c => c.x)}..{near.Max(c => c.x)}, z {near.Min(c => c.z)}..{near.Max(c => c.z)}");
		}
		grid = (int[,])terr.grid.Clone();
	}

	/// <summary>Forgets the last level's state, when a level is loaded.</summary>
	public static void Reset()
	{
		numbers.Clear();
		plays.Clear();
		grid = null;
		shake = 0;
		lastSecond = 0;
	}

	static void Print(FormattableString text) => Console.WriteLine(FormattableString.Invariant($"t={Time.time:0.00} ") + text.ToString(CultureInfo.InvariantCulture));
}
