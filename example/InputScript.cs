// Timed host input for the example, one event a line ('#' starts a comment):
//   <seconds> key <name> down|up      hold or release a key (KeyCode name such as Escape, or Unity's name such as "q", "1")
//   <seconds> press <name>            a key down for one frame
//   <seconds> button <name> down|up   an input-manager button such as Fire1
//   <seconds> axis <name> <value>     an axis such as Vertical or "Mouse X", kept until set again
//   <seconds> mouse <x> <y>           move the mouse to a screen point (pixels, y from the top)
//   <seconds> click <x> <y>           move there and press the left button for one frame
//   <seconds> tilt <x> <y> <z>        the device's tilt (Input.acceleration), kept until set again
//   <seconds> touch <x> <y> ...|up    fingers held at screen points (pixels, y from the top) until touch again or up
//   <seconds> aim <ship>|off          keep the mouse on a computer ship's screen point (Camera.main), such as
//                                     Computer1 or scene1's Computer, until off, mouse or click, as a player aims
// Times are unscaled seconds since the start, so a paused game still gets its input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class InputScript
{
	List<(float time, string line)> events = new List<(float, string)>();
	readonly List<Action> releases = new List<Action>();
	string aimed;
	int next;

	public InputScript(string path)
	{
		foreach (var raw in File.ReadAllLines(path)) {
			string line = raw.Split('#')[0].Trim();
			if (line.Length == 0) continue;
			events.Add((Number(line.Split(' ', 2)[0]), line));
		}
		events = events.OrderBy(e => e.time).ToList();
	}

	/// <summary>Feeds the events due by this time into Input; call before each frame.</summary>
	public void Apply(float now)
	{
		foreach (var release in releases) release();
		releases.Clear();
		for (; next < events.Count && events[next].time <= now + 1e-4f; next++) {
			Console.WriteLine(FormattableString.Invariant($"t={Time.time:0.00} input: {events[next].line}"));
			Do(events[next].line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
		}
		if (aimed == null || !Camera.main) return;
		var terr = (T_Terrain)UnityEngine.Object.FindObjectsOfType(typeof(T_Terrain)).FirstOrDefault();
		GameObject target = terr?.computer_ships.FirstOrDefault(s => Program.ShipName(terr, s) == aimed) ?? GameObject.Find(aimed);
		if (target) Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
	}

	void Do(string[] w)
	{
		// Names may hold spaces ("Mouse X", "left shift"): they run from the third word to the last argument.
		string Name(int last) => string.Join(" ", w.Skip(2).Take(w.Length - 2 - last));
		bool down = w[w.Length - 1] == "down";
		switch (w[1]) {
			case "key": Key(Name(1), down); break;
			case "press":
				Key(Name(0), true);
				releases.Add(() => Key(Name(0), false));
				break;
			case "button": Input.SetButton(Name(1), down); break;
			case "axis": Input.SetAxis(Name(1), Number(w[w.Length - 1])); break;
			case "mouse":
			case "click":
				aimed = null;
				Input.mousePosition = new Vector3(Number(w[2]), Screen.height - Number(w[3]), 0);
				if (w[1] == "mouse") break;
				Input.SetMouseButton(0, true);
				releases.Add(() => Input.SetMouseButton(0, false));
				break;
			case "tilt": Input.acceleration = new Vector3(Number(w[2]), Number(w[3]), Number(w[4])); break;
			case "touch":
				Input.SetTouches(Enumerable.Range(0, (w.Length - 2) / 2).Select(i => new Vector2(Number(w[2 + 2 * i]), Screen.height - Number(w[3 + 2 * i]))).ToArray());
				break;
			case "aim": aimed = Name(0); break;
			default: throw new FormatException("unknown input event: " + string.Join(" ", w));
		}
	}

	static void Key(string name, bool down)
	{
		if (!char.IsDigit(name[0]) && Enum.TryParse(name, true, out KeyCode code)) Input.SetKey(code, down);
		else Input.SetKey(name, down);
	}

	static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
}
