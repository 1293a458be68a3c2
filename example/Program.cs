// The example: does Unity's part for the game's scripts. It sets the game mode on GameMgr as the
// missing main menu would, builds the level (Level.cs), runs the engine's frames with optional timed
// input (InputScript.cs) and prints what happens: the level set-up, each ship once per game second,
// new GUI texts, the log, the end of the game and any level loaded afterwards.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Drives the game from the console: Start sets up GameMgr and loads a level, Main loops over
/// frames, and Report turns each frame's state into printed lines.
/// </summary>
public static class Program
{
	/// <summary>
	/// Run length in unscaled seconds; Start resets it to 60 before --seconds can change it.
	/// </summary>
	static float seconds = 60;
	static InputScript input;
	/// <summary>
	/// setupPending is set on each level load and cleared once PrintSetup has run, ended latches
	/// the game-over print once per level, and stopped ends Main's loop.
	/// </summary>
	static bool setupPending, ended, stopped;
	static int lastSecond;
	static InGameMenuState lastMenuState;
	/// <summary>
	/// Starts at -1 so ReportGui reports in second 0.
	/// </summary>
	static int lastGuiSecond = -1;
	/// <summary>
	/// guiNow collects one sampled frame's GUI by place; guiShown keeps what was last printed for
	/// each place.
	/// </summary>
	static readonly Dictionary<string, string> guiNow = new Dictionary<string, string>(), guiShown = new Dictionary<string, string>();
	/// <summary>
	/// Counts each distinct log text for Log's three-print limit and the summary at the end.
	/// </summary>
	static readonly Dictionary<string, int> repeats = new Dictionary<string, int>();
	/// <summary>
	/// Captured at class load, so a run without --data falls back to the original path.
	/// </summary>
	static readonly string defaultDataPath = Application.dataPath;
	/// <summary>
	/// Each item's taken flag from the previous frame, so a pickup is printed once.
	/// </summary>
	static readonly Dictionary<T_Items, bool> items = new Dictionary<T_Items, bool>();
	/// <summary>
	/// Last printed text per object; it holds both G_Widget texts and player ships' ion-storm
	/// warnings.
	/// </summary>
	static readonly Dictionary<object, string> shown = new Dictionary<object, string>();
	/// <summary>
	/// Stations seen recharging in the current second, each with whether its sound played at any
	/// point in that second.
	/// </summary>
	static readonly Dictionary<T_Recharging, bool> recharging = new Dictionary<T_Recharging, bool>();
	static bool itemsListed;
	static readonly Dictionary<GameObject, string> shipStates = new Dictionary<GameObject, string>();
	/// <summary>
	/// Largest camera offset in the current second; it is printed and zeroed once per second.
	/// </summary>
	static float cameraShake;

	/// <summary>
	/// Returns 2 after an argument error and 0 after a full run.
	/// </summary>
	public static int Main(string[] args)
	{
		try {
			Start(args);
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is System.IO.IOException) {
			Console.Error.WriteLine(e.Message);
			Console.Error.WriteLine("usage: Example [duel|campaign|prepare|specialEdition|scene1|vehicles] [--level N] [--difficulty 0-2] [--camera 0|1] [--seconds S] [--seed N]\n"
				+ "  [--input FILE] [--prefs FILE] [--data DIR] [--map 11|15|21] [--players 1|2] [--enemies 0-3] [--victory 0-3] [--limit 0-3] [--tech 0-2] [--drop 0|1]");
			return 2;
		}
		// Each pass applies the due input, runs one engine frame, then reports; it stops when
		// unscaled time reaches seconds (within 1e-4) or a level outside the known three loads.
		while (!stopped && Time.unscaledTime < seconds - 1e-4f) {
			input?.Apply(Time.unscaledTime);
			Engine.Frame();
			Report();
		}
		// Log prints a text three times, so five identical messages end with "(2 more of: ...)".
		foreach (var r in repeats.Where(r => r.Value > 3)) Console.WriteLine($"({r.Value - 3} more of: {r.Key})");
		Console.WriteLine(Invariant($"End of run at t={Time.time:0.00} ({Time.unscaledTime:0.00} s unscaled), {Debug.errorCount} errors"));
		return 0;
	}

	/// <summary>Reads the arguments, sets the game up as the main menu would and loads the level.</summary>
	public static void Start(string[] args)
	{
		// Static state is reset here, so a second Start does not inherit the last run's length,
		// input or stop flag.
		seconds = 60;
		input = null;
		stopped = false;
		lastSecond = 0;
		string mode = "duel", prefs = null, data = null;
		// Defaults: duel, level 1, 15 by 15 map, one player, two enemies, tech 2, no airdrops.
		int level = 1, difficulty = 0, camera = 0, seed = 1, map = 15, players = 1, enemies = 2, victory = 1, limit = 0, tech = 2, drop = 0;
		for (int i = 0; i < args.Length; i++) {
			// Any word without "--" is the mode, so the last such word wins.
			if (!args[i].StartsWith("--")) { mode = args[i]; continue; }
			// Each option takes the next word; an option given last with no value throws
			// IndexOutOfRangeException, which Main reports with the usage.
			string option = args[i], value = args[++i];
			// Every other option is read as an integer, so "--level x" throws FormatException; an
			// unknown option's value is parsed before the default case rejects it.
			int n = option == "--seconds" || option == "--input" || option == "--prefs" || option == "--data" ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
			switch (option) {
				case "--level": level = n; break;
				case "--difficulty": difficulty = n; break;
				case "--camera": camera = n; break;
				case "--seconds": seconds = float.Parse(value, CultureInfo.InvariantCulture); break;
				case "--seed": seed = n; break;
				case "--input": input = new InputScript(value); break;
				case "--prefs": prefs = value; break;
				case "--data": data = value; break;
				case "--map": map = n; break;
				case "--players": players = n; break;
				case "--enemies": enemies = n; break;
				case "--victory": victory = n; break;
				case "--limit": limit = n; break;
				case "--tech": tech = n; break;
				case "--drop": drop = n; break;
				default: throw new ArgumentException("unknown option " + option);
			}
		}
		// Maps the mode to GameMgr's game type: "campaign" becomes "new", and scene1 and vehicles
		// both run as "duel".
		var gameTypes = new Dictionary<string, string> { { "duel", "duel" }, { "campaign", "new" }, { "prepare", "prepare" }, { "specialEdition", "specialEdition" }, { "scene1", "duel" }, { "vehicles", "duel" } };
		if (!gameTypes.ContainsKey(mode)) throw new ArgumentException("unknown mode " + mode);

		UnityEngine.Random.seed = seed;
		if (prefs != null) PlayerPrefs.UseFile(prefs);
		Application.dataPath = data ?? defaultDataPath;
		GameMgr.Instance.GameType = gameTypes[mode];
		GameMgr.Instance.CurrentLevel = level;
		GameMgr.Instance.Difficulty = difficulty;
		GameMgr.Instance.CameraDynamic = camera;
		// The map size becomes an index: 11 gives 0, 21 gives 2, and 15 or any other number gives
		// 1; players is passed zero-based.
		GameSettingsMgr.GetInstance().SetDuelSettings(new DuelGUISettings(difficulty, map == 11 ? 0 : map == 21 ? 2 : 1, players - 1,
			enemies, victory, limit, tech, new[] { 2, 3 }, new[] { 1, 2 }));

		Debug.output = Log;
		// Every load resets the per-level report state, so each level prints its own setup, items,
		// states and result.
		Application.levelLoaded = name => {
			Console.WriteLine(Invariant($"t={Time.time:0.00} level loaded: {name}"));
			setupPending = true;
			ended = false;
			guiShown.Clear();
			guiNow.Clear();
			items.Clear();
			shown.Clear();
			recharging.Clear();
			itemsListed = false;
			shipStates.Clear();
			Effects.Reset();
			lastMenuState = InGameMenuState.Started;
			// Loading a level other than the three registered ones ends the run after the current
			// frame.
			if (name != Level.Name && name != Scene1.Name && name != Vehicles.Name) stopped = true;
		};
		// Must be set before LoadLevelNow, because Build copies it into T_Terrain.
		Level.dropItem = drop != 0;
		Level.Register();
		Scene1.Register();
		Vehicles.Register();
		Application.LoadLevelNow(mode == "scene1" ? Scene1.Name : mode == "vehicles" ? Vehicles.Name : Level.Name);
	}

	static void Log(string kind, string message)
	{
		// An exception prints its message and where it was thrown; the same one repeated is counted.
		var lines = message.Split('\n');
		// An exception prints its first line and the next one, for example "NullReferenceException
		// at Ship.Update"; other kinds print the whole message.
		string text = kind == "Exception" ? lines[0].Trim() + " " + lines.Skip(1).FirstOrDefault()?.Trim() : message;
		// n is the count before this message (0 when new), so the text prints only on its first
		// three occurrences.
		repeats[text] = repeats.TryGetValue(text, out int n) ? n + 1 : 1;
		// Kind "Log" prints as "log"; other kinds print unchanged.
		if (n < 3) Console.WriteLine(Invariant($"t={Time.time:0.00} {(kind == "Log" ? "log" : kind)}: {text}"));
	}

	static void Report()
	{
		// The Vehicles level has no terrain, so only the GUI and Vehicles' own report run there.
		if (Application.loadedLevelName == Vehicles.Name) {
			ReportGui();
			Vehicles.Report();
			return;
		}
		var terrObject = GameObject.Find("Terr");
		var terr = terrObject ? terrObject.GetComponent<T_Terrain>() : null;
		// Nothing is reported until Terr exists, has ships and its first ship has stats, so
		// PrintSetup sees a level that is fully set up.
		if (terr == null || terr.ships.Count == 0 || terr.ships[0].GetComponent<Ship>().GetStats() == null) return;
		if (setupPending) {
			setupPending = false;
			PrintSetup(terr);
		}
		ReportGui();
		ReportItemsAndBases(terr);
		// Effects.Report runs every frame, because it tracks damage numbers and sounds frame by
		// frame.
		Effects.Report(terr);
		var menu = GameObject.Find("Main Camera").GetComponent<InGameMenu>();
		if (menu.GetMenuState() != lastMenuState) {
			lastMenuState = menu.GetMenuState();
			Console.WriteLine(Invariant($"t={Time.time:0.00} menu: {lastMenuState}, timeScale {Time.timeScale}"));
		}
		// What the scene1 computer ship's widget shows, when it changes.
		foreach (G_Widget widget in UnityEngine.Object.FindObjectsOfType(typeof(G_Widget))) {
			string text = widget.GetComponentInChildren<TextMesh>().text;
			// A widget prints on first sight and on each text change; a null text is not printed
			// but is still stored.
			if (text != null && (!shown.TryGetValue(widget, out var old) || old != text)) Console.WriteLine(Invariant($"t={Time.time:0.00} Computer widget: {text}"));
			shown[widget] = text;
		}
		// A ship's state is printed when it changes (also while the game is paused).
		foreach (var ship in terr.ships) {
			// A ship seen for the first time is only recorded; later frames print it when its
			// state type name changes.
			string state = ship.GetComponent<Ship>().GetFSM().CurrentState?.GetType().Name;
			if (shipStates.TryGetValue(ship, out var old) && old != state) Console.WriteLine(Invariant($"t={Time.time:0.00} {ShipName(terr, ship)} state: {state}"));
			shipStates[ship] = state;
		}
		// The main camera's greatest distance from the pose T_TopCamera gives it, within the second.
		var cam = GameObject.Find("Main Camera");
		var top = cam.GetComponent<T_TopCamera>();
		// Shake is measured only while T_TopCamera has a playerControl.
		if (top.playerControl) cameraShake = Math.Max(cameraShake, (cam.transform.localPosition - top.GetCameraPosition()).magnitude);
		// The result prints once, on the first frame with a non-empty winners list.
		if (!ended && terr.GetSortedWinnersList() != null && terr.GetSortedWinnersList().Count > 0) {
			ended = true;
			PrintResult(terr, menu);
		}
		// Once per whole second of scaled game time, so while the game is paused these lines stop.
		if ((int)Time.time > lastSecond) {
			lastSecond = (int)Time.time;
			foreach (var ship in terr.ships) Console.WriteLine(ShipLine(terr, ship));
			var computer = GameObject.Find("Computer");
			// Scene1's ship named "Computer" is printed as well as the terrain's ships.
			if (computer) Console.WriteLine(ShipLine(terr, computer));
			var c = cam.transform;
			Console.WriteLine(Invariant($"t={Time.time:0} Main Camera ({c.position.x,5:0.0}, {c.position.y,5:0.0}, {c.position.z,5:0.0}) pitch {c.eulerAngles.x,3:0} hdg {c.eulerAngles.y,3:0}  ")
				+ Invariant($"above {(c.parent ? ShipName(terr, c.parent.gameObject) : "none")}, off its pose up to {cameraShake:0.00}"));
			cameraShake = 0;
			foreach (var g in terr.generators) Console.WriteLine(Invariant($"t={Time.time:0} generator health {g.Health}/{g.MaxHealth}"));
			// Counts the playing sound instances by clip name, for example two playing fire sounds
			// print as "sShipFire x2".
			var mirrored = UnityEngine.Object.FindObjectsOfType(typeof(SoundProxy)).Cast<SoundProxy>().Where(p => p.soundInstance && p.soundInstance.audio.isPlaying)
				.GroupBy(p => p.audio.clip.name).Select(g => g.Key + " x" + g.Count()).ToList();
			if (mirrored.Count > 0) Console.WriteLine($"t={Time.time:0} mirrored sounds: {string.Join(", ", mirrored)}");
			Console.WriteLine(Invariant($"t={Time.time:0} storms: ") + string.Join(", ", new[] { "storm1", "storm2" }.Select(n => GameObject.Find(n).transform.position)
				.Select((p, i) => Invariant($"storm{i + 1} ({p.x:0.0}, {p.z:0.0})"))));
			// Stations found during this second print once, then the set starts empty for the next
			// second.
			foreach (var r in recharging) Console.WriteLine($"t={lastSecond} station of {ShipName(terr, r.Key.homeShip)} recharging: particles on, sound {(r.Value ? "on" : "off")}");
			recharging.Clear();
		}
	}

	internal static string ShipName(T_Terrain terr, GameObject ship)
	{
		// Computer ships are named by their position in computer_ships, so index 0 prints as
		// "Computer1"; any other ship keeps its object name.
		int i = terr.computer_ships.IndexOf(ship);
		return i < 0 ? ship.name : "Computer" + (i + 1);
	}

	static void PrintSetup(T_Terrain terr)
	{
		var t = terr.GetTournament();
		int size = terr.GetTerrainLength();
		// A time limit prints as, say, "TimeLimit 300 s", the Generator rule prints its name
		// alone, and any other rule adds " limit " and its condition limit.
		string rule = t.GetEogType() + (t.GetEogType() == Eog.TimeLimit ? " " + t.GetTimeLimit() + " s" : t.GetEogType() == Eog.Generator ? "" : " limit " + t.GetConditionLimit());
		Console.WriteLine($"Level {Application.loadedLevelName}: {GameMgr.Instance.GameType} (campaign level {t.level}), difficulty {GameMgr.Instance.Difficulty}, "
			+ $"map {terr.cnt} x {terr.cnt} blocks ({size} x {size} units), end of game: {rule}, textures {terr.GetComponentInChildren<TextureGroups>().renderer.sharedMaterial.mainTexture?.name}");
		if (GameMgr.Instance.IsCampaign) {
			var pi = PlayerInformation.Load();
			// A mission counts as done if any of its three difficulties is done, and prints with
			// the ones completed, for example "2 easy hard".
			var done = pi.Missions.Where(m => m.First || m.Second || m.Third).Select(m => m.missionNumber + (m.First ? " easy" : "") + (m.Second ? " medium" : "") + (m.Third ? " hard" : ""));
			Console.WriteLine($"  profile: engine {pi.Engine} armor {pi.Armor} shield {pi.Shield} energy {pi.Energy} gatling {pi.Gatling} rockets {pi.Rockets} "
				+ $"mines {pi.Mines} plasma {pi.Plasma} laser {pi.Laser}, missions done: {(done.Any() ? string.Join(", ", done) : "none")} of {pi.Missions.Length}");
		}
		foreach (var b in terr.playerBases.Concat(terr.computerBases)) {
			// Lists the ships whose homeBase is this base.
			var homes = terr.ships.Where(s => s.GetComponent<Ship>().homeBase == b).Select(s => ShipName(terr, s));
			Console.WriteLine(Invariant($"  base {b.tag} at ({b.transform.position.x:0}, {b.transform.position.z:0}), home of {string.Join(", ", homes)}"));
		}
		foreach (var g in terr.generators)
			Console.WriteLine(Invariant($"  generator at ({g.transform.position.x:0}, {g.transform.position.z:0}), health {g.Health}"));
		var placed = Placed().ToList();
		// Items are counted in groups by type and style.
		Console.WriteLine($"  items: {placed.Count}" + string.Concat(placed.GroupBy(i => (i.GetItemType(), i.GetStyle())).Select(g => $", {g.Count()} of type {g.Key.Item1} style {g.Key.Item2}")));
		foreach (var s in terr.ships) {
			var ship = s.GetComponent<Ship>();
			// In a campaign the team comes from the ship's default stats; otherwise the ship is
			// just "player" or "computer".
			string team = GameMgr.Instance.IsCampaign ? "team " + ship.computerDefaultStats.Team : ship.myShip ? "player" : "computer";
			var w = s.GetComponent<T_Weaponry>();
			// Lists only the weapons the ship has, each with its ammo when the ammo dictionary
			// tracks it.
			var weapons = new[] { ("gatling", w.haveGatling), ("rocket", w.haveRocket), ("mine", w.haveMine), ("laser", w.haveLaser), ("plasma", w.havePlasma) }
				.Where(x => x.Item2).Select(x => x.Item1 + (w.ammo.ContainsKey(x.Item1) ? " " + w.ammo[x.Item1] : ""));
			var cam = ship.myCamera;
			Console.WriteLine(Invariant($"  ship {ShipName(terr, s)}: {ship.GetModelType()} {ship.GetTextureType()}, {team}, at ({s.transform.position.x:0.0}, {s.transform.position.z:0.0}), ")
				+ $"weapons {string.Join(", ", weapons)}" + (cam ? Invariant($", camera {cam.name} ({cam.rect.x}, {cam.rect.y}, {cam.rect.width}, {cam.rect.height})") : ""));
		}
	}

	static string ShipLine(T_Terrain terr, GameObject s)
	{
		var ship = s.GetComponent<Ship>();
		var weaponry = s.GetComponent<T_Weaponry>();
		var bot = s.GetComponent<T_EntityControl>();
		// T_BotControl is present only on scene1's computer ship; a ship with neither control
		// script prints no bot details.
		var control = s.GetComponent<T_BotControl>();
		string weapon = weaponry.GetCurrentWeapon();
		// A weapon without an ammo entry prints with no count.
		string ammo = weaponry.ammo.ContainsKey(weapon) ? " " + weaponry.GetAmmo(weapon) : "";
		var p = s.transform.position;
		return Invariant($"t={Time.time:0} {ShipName(terr, s),-11} ({p.x,5:0.0}, {p.z,5:0.0}) hdg {s.transform.eulerAngles.y,3:0}  ")
			+ Invariant($"str {ship.structure:0}/{ship.GetMaxStructure():0} sh {ship.shield}/{ship.GetMaxShield()} en {ship.energy}/{ship.GetMaxEnergy()}  ")
			+ $"{weapon}{ammo}  {ship.GetFSM().CurrentState.GetType().Name}{(bot != null ? " bot " + bot.GetBotState() + BotDoing(bot) : "")}{(control != null ? BotControlDoing(control) : "")}  "
			+ $"frags {ship.GetFrags()} pts {ship.GetPoints()} deaths {ship.GetDeaths()}/{ship.GetLifes()}";
	}

	// The scene1 computer ship's T_BotControl: its stance, the target it aims at and whether it drills.
	static string BotControlDoing(T_BotControl bot)
	{
		var flags = BindingFlags.NonPublic | BindingFlags.Instance;
		// Reads the private fields "targetShip" and "stance" by name, so renaming either in
		// T_BotControl breaks this line.
		var target = (GameObject)typeof(T_BotControl).GetField("targetShip", flags).GetValue(bot);
		return $" stance {(StanceState)(int)typeof(T_BotControl).GetField("stance", flags).GetValue(bot)}{(target ? ", aims at " + target.name : "")}{(bot.drill ? ", drilling" : "")}";
	}

	// Items that have picked their type: new ones after the set-up and each pickup are printed, and a player
	// ship's ion-storm warning when it changes; the stations whose particles ran are printed once a second.
	static IEnumerable<T_Items> Placed() => UnityEngine.Object.FindObjectsOfType(typeof(T_Items)).Cast<T_Items>().Where(i => i.GetItemType() != -1);

	static void ReportItemsAndBases(T_Terrain terr)
	{
		var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		foreach (var item in Placed()) {
			bool taken = (bool)typeof(T_Items).GetField("isTaken", flags).GetValue(item);
			var p = item.transform.position;
			string what = Invariant($"type {item.GetItemType()} style {item.GetStyle()} at ({p.x:0.0}, {p.z:0.0})");
			// itemsListed is false on the first call after a load, so items already there are
			// listed by PrintSetup rather than printed as placed.
			if (!items.TryGetValue(item, out bool was) && itemsListed) Console.WriteLine(Invariant($"t={Time.time:0.00} item placed: {what}"));
			// was is false for an item not seen before, so an item placed and taken in the same
			// frame prints both lines.
			if (taken && !was) {
				// The taker is read from the private field sEntity; "?" stands in when it is
				// empty.
				var ship = (Ship)typeof(T_Items).GetField("sEntity", flags).GetValue(item);
				Console.WriteLine(Invariant($"t={Time.time:0.00} item taken by {(ship ? ShipName(terr, ship.gameObject) : "?")}: {what}"));
			}
			items[item] = taken;
		}
		itemsListed = true;
		foreach (var r in terr.playerBases.Concat(terr.computerBases).Select(b => b.GetComponentInChildren<T_Recharging>()))
			if (r.particleEnergy_1.emit) recharging[r] = r.audio.isPlaying || recharging.TryGetValue(r, out bool sound) && sound;
		foreach (var s in terr.player_ships) {
			string warning = s.GetComponent<Ship>().GetIonStormWarning() ? "on" : "off";
			// On first sight a warning prints only if it is on; after that it prints on every
			// change.
			if (shown.TryGetValue(s, out var old) ? old != warning : warning == "on") Console.WriteLine(Invariant($"t={Time.time:0.00} {s.name} ion-storm warning {warning}"));
			shown[s] = warning;
		}
	}

	// A computer ship's behaviour (the one its template gives for the state) with what the behaviour tells of itself, the
	// enemy it aims at and whether its drill runs.
	static string BotDoing(T_EntityControl bot)
	{
		// Reads the private botBehavior field by name through reflection.
		var behavior = (IBotBehavior)typeof(T_EntityControl).GetField("botBehavior", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bot);
		var target = bot.GetTargetEnemy();
		// The clone suffix is stripped so the target prints as its prefab name.
		return $" ({behavior.GetBotBehaviorType()}{behavior.GetStateDescription()}{(target ? ", aims at " + target.name.Replace("(Clone)", "") : "")}"
			+ $"{(bot.GetShip().rDrill.collider.enabled ? ", drilling" : "")})";
	}

	// What the GUI labels, boxes, buttons, textures and GUITexts show, by place, in the first frame of each
	// second: what changed since is printed. What the frame draws at one place is joined with " + "; a
	// texture drawn see-through tells its alpha; NumericSet digits in a row (placeholders "digits0" to
	// "digits9") read as a number.
	static void ReportGui()
	{
		// Samples one frame per unscaled second, so the GUI is still reported while the game is
		// paused.
		if ((int)Time.unscaledTime == lastGuiSecond) return;
		lastGuiSecond = (int)Time.unscaledTime;
		string numberAt = null, number = "";
		Rect last = new Rect();
		// A place drawn twice in one frame with different values gets both joined with " + "; an
		// identical repeat is not doubled.
		void Add(string key, string value) => guiNow[key] = guiNow.TryGetValue(key, out var was) && was != value ? was + " + " + value : value;
		void EndNumber() { if (numberAt != null) Add(numberAt, "\"" + number + "\""); numberAt = null; number = ""; }
		foreach (var r in GUI.Drawn) {
			// Only textures count as digits: "digits" plus one character gives that character,
			// "minusSign" gives "-", and anything else gives null.
			string name = r.texture?.name ?? "", digit = r.kind != "Texture" ? null : name.Length == 7 && name.StartsWith("digits") ? name.Substring(6) : name == "minusSign" ? "-" : null;
			// A number continues only on the same y, moving right, starting no more than 0.5 past
			// the previous glyph's end: after a glyph at x 100 and width 10, x 110 continues and x
			// 111 starts a new number.
			if (digit == null || r.screenRect.y != last.y || r.screenRect.x <= last.x || r.screenRect.x > last.x + last.width + 0.5f) EndNumber();
			last = r.screenRect;
			if (digit != null) {
				// The number is keyed by its first digit's place.
				numberAt ??= Invariant($"Number at ({r.screenRect.x:0}, {r.screenRect.y:0}, {r.screenRect.height:0} high)");
				number += digit;
			} else if (r.kind != "Label" || !string.IsNullOrEmpty(r.text))
				Add(Invariant($"{r.kind} at ({r.screenRect.x:0}, {r.screenRect.y:0}, {r.screenRect.width:0} x {r.screenRect.height:0})"),
					(!string.IsNullOrEmpty(r.text) ? "\"" + r.text + "\"" : "[" + name + "]") + (r.color.a < 1 ? Invariant($" alpha {r.color.a:0.00}") : ""));
		}
		// Flushes a number that ends the frame's draw list.
		EndNumber();
		foreach (GUIText g in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
			if (g.enabled && !string.IsNullOrEmpty(g.text)) guiNow["GUIText " + g.name] = "\"" + g.text + "\"";
		// Only places whose value changed print; a place that disappears prints nothing and keeps
		// its old value in guiShown.
		foreach (var shown in guiNow.Where(g => !guiShown.TryGetValue(g.Key, out var old) || old != g.Value).ToList()) {
			guiShown[shown.Key] = shown.Value;
			Console.WriteLine(Invariant($"t={Time.time:0.00} gui: {shown.Key}: {shown.Value}"));
		}
		// Cleared so the next sampled second starts empty.
		guiNow.Clear();
	}

	static void PrintResult(T_Terrain terr, InGameMenu menu)
	{
		var winner = terr.GetWinner();
		Console.WriteLine(Invariant($"t={Time.time:0.00} GAME OVER: winner {(winner ? ShipName(terr, winner) : "none")}, menu {menu.GetMenuState()}, XP total {menu.GetGameData().XpPoints}"));
		// Places are numbered from 1 in the order GetSortedWinnersList gives.
		int place = 1;
		foreach (var s in terr.GetSortedWinnersList()) {
			var stats = s.GetComponent<Ship>().GetStats();
			Console.WriteLine(Invariant($"  {place++}. {ShipName(terr, s),-11} frags {stats.GetFrags()} points {s.GetComponent<Ship>().GetPoints()} deaths {s.GetComponent<Ship>().GetDeaths()} ")
				+ Invariant($"bonuses {stats.GetBonusesCollected()} damage done {stats.GetDamageDone():0} taken {stats.GetDamageTaken():0} accuracy {stats.GetAccuracy():0.00} XP {stats.GetXP()} rank {stats.GetRank()}"));
		}
	}

	/// <summary>
	/// Formats numbers with the invariant culture, so decimals always print with a point.
	/// </summary>
	static string Invariant(FormattableString s) => s.ToString(CultureInfo.InvariantCulture);
}
