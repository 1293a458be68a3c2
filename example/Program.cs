// The example: does Unity's part for the game's scripts. It sets the game mode on GameMgr as the
// missing main menu would, builds the level (Level.cs), runs the engine's frames with optional timed
// input (InputScript.cs) and prints what happens: the level set-up, each ship once per game second,
// new GUI texts, the log, the end of the game and any level loaded afterwards.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	static float seconds = 60;
	static InputScript input;
	static bool setupPending, ended, stopped;
	static int lastSecond;
	static InGameMenuState lastMenuState;
	static int lastGuiSecond = -1;
	static readonly Dictionary<string, string> guiNow = new Dictionary<string, string>(), guiShown = new Dictionary<string, string>();
	static readonly Dictionary<string, int> repeats = new Dictionary<string, int>();

	public static int Main(string[] args)
	{
		try {
			Start(args);
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is System.IO.IOException) {
			Console.Error.WriteLine(e.Message);
			Console.Error.WriteLine("usage: Example [duel|campaign|specialEdition] [--level N] [--difficulty 0-2] [--camera 0|1] [--seconds S] [--seed N]\n"
				+ "  [--input FILE] [--prefs FILE] [--map 11|15|21] [--players 1|2] [--enemies 1-3] [--victory 0-3] [--limit 0-3] [--tech 0-2]");
			return 2;
		}
		while (!stopped && Time.unscaledTime < seconds - 1e-4f) {
			input?.Apply(Time.unscaledTime);
			Engine.Frame();
			Report();
		}
		foreach (var r in repeats.Where(r => r.Value > 3)) Console.WriteLine($"({r.Value - 3} more of: {r.Key})");
		Console.WriteLine(Invariant($"End of run at t={Time.time:0.00} ({Time.unscaledTime:0.00} s unscaled), {Debug.errorCount} errors"));
		return 0;
	}

	/// <summary>Reads the arguments, sets the game up as the main menu would and loads the level.</summary>
	public static void Start(string[] args)
	{
		seconds = 60;
		input = null;
		stopped = false;
		lastSecond = 0;
		string mode = "duel", prefs = null;
		int level = 1, difficulty = 0, camera = 0, seed = 1, map = 15, players = 1, enemies = 2, victory = 1, limit = 0, tech = 2;
		for (int i = 0; i < args.Length; i++) {
			if (!args[i].StartsWith("--")) { mode = args[i]; continue; }
			string option = args[i], value = args[++i];
			int n = option == "--seconds" || option == "--input" || option == "--prefs" ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
			switch (option) {
				case "--level": level = n; break;
				case "--difficulty": difficulty = n; break;
				case "--camera": camera = n; break;
				case "--seconds": seconds = float.Parse(value, CultureInfo.InvariantCulture); break;
				case "--seed": seed = n; break;
				case "--input": input = new InputScript(value); break;
				case "--prefs": prefs = value; break;
				case "--map": map = n; break;
				case "--players": players = n; break;
				case "--enemies": enemies = n; break;
				case "--victory": victory = n; break;
				case "--limit": limit = n; break;
				case "--tech": tech = n; break;
				default: throw new ArgumentException("unknown option " + option);
			}
		}
		var gameTypes = new Dictionary<string, string> { { "duel", "duel" }, { "campaign", "new" }, { "specialEdition", "specialEdition" } };
		if (!gameTypes.ContainsKey(mode)) throw new ArgumentException("unknown mode " + mode);

		UnityEngine.Random.seed = seed;
		if (prefs != null) PlayerPrefs.UseFile(prefs);
		GameMgr.Instance.GameType = gameTypes[mode];
		GameMgr.Instance.CurrentLevel = level;
		GameMgr.Instance.Difficulty = difficulty;
		GameMgr.Instance.CameraDynamic = camera;
		GameSettingsMgr.GetInstance().SetDuelSettings(new DuelGUISettings(difficulty, map == 11 ? 0 : map == 21 ? 2 : 1, players - 1,
			enemies, victory, limit, tech, new[] { 2, 3 }, new[] { 1, 2 }));

		Debug.output = Log;
		Application.levelLoaded = name => {
			Console.WriteLine(Invariant($"t={Time.time:0.00} level loaded: {name}"));
			setupPending = true;
			ended = false;
			guiShown.Clear();
			guiNow.Clear();
			Effects.Reset();
			lastMenuState = InGameMenuState.Started;
			if (name != Level.Name) stopped = true;
		};
		Level.Register();
		Application.LoadLevelNow(Level.Name);
	}

	static void Log(string kind, string message)
	{
		// An exception prints its message and where it was thrown; the same one repeated is counted.
		var lines = message.Split('\n');
		string text = kind == "Exception" ? lines[0].Trim() + " " + lines.Skip(1).FirstOrDefault()?.Trim() : message;
		repeats[text] = repeats.TryGetValue(text, out int n) ? n + 1 : 1;
		if (n < 3) Console.WriteLine(Invariant($"t={Time.time:0.00} {(kind == "Log" ? "log" : kind)}: {text}"));
	}

	static void Report()
	{
		var terrObject = GameObject.Find("Terr");
		var terr = terrObject ? terrObject.GetComponent<T_Terrain>() : null;
		if (terr == null || terr.ships.Count == 0) return;
		if (setupPending) {
			setupPending = false;
			PrintSetup(terr);
		}
		ReportGui();
		Effects.Report(terr);
		var menu = GameObject.Find("Main Camera").GetComponent<InGameMenu>();
		if (menu.GetMenuState() != lastMenuState) {
			lastMenuState = menu.GetMenuState();
			Console.WriteLine(Invariant($"t={Time.time:0.00} menu: {lastMenuState}, timeScale {Time.timeScale}"));
		}
		if (!ended && terr.GetSortedWinnersList() != null && terr.GetSortedWinnersList().Count > 0) {
			ended = true;
			PrintResult(terr, menu);
		}
		if ((int)Time.time > lastSecond) {
			lastSecond = (int)Time.time;
			foreach (var ship in terr.ships) Console.WriteLine(ShipLine(terr, ship));
			foreach (var g in terr.generators) Console.WriteLine(Invariant($"t={Time.time:0} generator health {g.Health}/{g.MaxHealth}"));
		}
	}

	internal static string ShipName(T_Terrain terr, GameObject ship)
	{
		int i = terr.computer_ships.IndexOf(ship);
		return i < 0 ? ship.name : "Computer" + (i + 1);
	}

	static void PrintSetup(T_Terrain terr)
	{
		var t = terr.GetTournament();
		int size = terr.GettLenght();
		string rule = t.GetEogType() + (t.GetEogType() == Eog.TimeLimit ? " " + t.GetTimeLimit() + " s" : t.GetEogType() == Eog.Generator ? "" : " limit " + t.GetConditionLimit());
		Console.WriteLine($"Level {Application.loadedLevelName}: {GameMgr.Instance.GameType} (campaign level {t.level}), difficulty {GameMgr.Instance.Difficulty}, "
			+ $"map {terr.cnt} x {terr.cnt} blocks ({size} x {size} units), end of game: {rule}");
		foreach (var b in terr.playerBases.Concat(terr.computerBases)) {
			var homes = terr.ships.Where(s => s.GetComponent<Ship>().homeBase == b).Select(s => ShipName(terr, s));
			Console.WriteLine(Invariant($"  base {b.tag} at ({b.transform.position.x:0}, {b.transform.position.z:0}), home of {string.Join(", ", homes)}"));
		}
		foreach (var g in terr.generators)
			Console.WriteLine(Invariant($"  generator at ({g.transform.position.x:0}, {g.transform.position.z:0}), health {g.Health}"));
		foreach (var s in terr.ships) {
			var ship = s.GetComponent<Ship>();
			string team = GameMgr.Instance.IsCampaign ? "team " + ship.computerDefaultStats.Team : ship.myShip ? "player" : "computer";
			Console.WriteLine(Invariant($"  ship {ShipName(terr, s)}: {ship.GetModelType()} {ship.GetTextureType()}, {team}, at ({s.transform.position.x:0.0}, {s.transform.position.z:0.0})"));
		}
	}

	static string ShipLine(T_Terrain terr, GameObject s)
	{
		var ship = s.GetComponent<Ship>();
		var weaponry = s.GetComponent<T_Weaponry>();
		var bot = s.GetComponent<T_EntityControl>();
		string weapon = weaponry.GetCurrentWeapon();
		string ammo = weaponry.ammo.ContainsKey(weapon) ? " " + weaponry.GetAmmo(weapon) : "";
		var p = s.transform.position;
		return Invariant($"t={Time.time:0} {ShipName(terr, s),-11} ({p.x,5:0.0}, {p.z,5:0.0}) hdg {s.transform.eulerAngles.y,3:0}  ")
			+ Invariant($"str {ship.structure:0}/{ship.GetMaxStructure():0} sh {ship.shield}/{ship.GetMaxShield()} en {ship.energy}/{ship.GetMaxEnergy()}  ")
			+ $"{weapon}{ammo}  {ship.GetFSM().CurrentState.GetType().Name}{(bot != null ? " bot " + bot.GetBotState() : "")}  "
			+ $"frags {ship.GetFrags()} pts {ship.GetPoints()} deaths {ship.GetDeaths()}/{ship.GetLifes()}";
	}

	// What the GUI labels, boxes, buttons and GUITexts show, by place: a change is printed once a second.
	static void ReportGui()
	{
		foreach (var r in GUI.Drawn)
			if (r.kind != "Texture" && (r.kind != "Label" || !string.IsNullOrEmpty(r.text)))
				guiNow[Invariant($"{r.kind} at ({r.screenRect.x:0}, {r.screenRect.y:0}, {r.screenRect.width:0} x {r.screenRect.height:0})")] = !string.IsNullOrEmpty(r.text) ? "\"" + r.text + "\"" : "[" + r.texture?.name + "]";
		foreach (GUIText g in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
			if (g.enabled && !string.IsNullOrEmpty(g.text)) guiNow["GUIText " + g.name] = "\"" + g.text + "\"";
		if ((int)Time.unscaledTime == lastGuiSecond) return;
		lastGuiSecond = (int)Time.unscaledTime;
		foreach (var shown in guiNow.Where(g => !guiShown.TryGetValue(g.Key, out var old) || old != g.Value).ToList()) {
			guiShown[shown.Key] = shown.Value;
			Console.WriteLine(Invariant($"t={Time.time:0.00} gui: {shown.Key}: {shown.Value}"));
		}
		guiNow.Clear();
	}

	static void PrintResult(T_Terrain terr, InGameMenu menu)
	{
		var winner = terr.GetWinner();
		Console.WriteLine(Invariant($"t={Time.time:0.00} GAME OVER: winner {(winner ? ShipName(terr, winner) : "none")}, menu {menu.GetMenuState()}, XP total {menu.GetGameData().XpPoints}"));
		int place = 1;
		foreach (var s in terr.GetSortedWinnersList()) {
			var stats = s.GetComponent<Ship>().GetStats();
			Console.WriteLine(Invariant($"  {place++}. {ShipName(terr, s),-11} frags {stats.GetFrags()} points {s.GetComponent<Ship>().GetPoints()} deaths {s.GetComponent<Ship>().GetDeaths()} ")
				+ Invariant($"bonuses {stats.GetBonusesCollected()} damage done {stats.GetDamageDone():0} taken {stats.GetDamageTaken():0} accuracy {stats.GetAccuracy():0.00} XP {stats.GetXP()} rank {stats.GetRank()}"));
		}
	}

	static string Invariant(FormattableString s) => s.ToString(CultureInfo.InvariantCulture);
}
