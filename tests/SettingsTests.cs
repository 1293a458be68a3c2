/*
 * Checks duel, campaign and profile settings, both by starting scenes with Play.Start and
 * command-line style options and by calling Engine.Reset, storing DuelGUISettings in
 * GameSettingsMgr and reading the ship tables JsonParser builds from them. Data files are written
 * to fresh temporary folders, and tests that redirect Application.dataPath or PlayerPrefs put them
 * back in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using AllEnums;
using UnityEngine;
using Xunit;

/// <summary>Game settings and data: duel options, data files, campaign levels, two players, the saved profile.</summary>
[Collection("engine")]
public class SettingsTests
{
	/// <summary>A fresh folder holding the given files, to serve as Application.dataPath.</summary>
	static string DataDir(params (string name, string text)[] files)
	{
		string dir = Path.Combine(Path.GetTempPath(), "settings-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		foreach (var (name, text) in files) File.WriteAllText(Path.Combine(dir, name), text);
		return dir;
	}

	static DuelGUISettings Options(int mapSize = 1, int players = 0, int enemies = 2, int victory = 1, int limit = 0, int tech = 2, int[] colors = null, int[] models = null)
	{
		return new DuelGUISettings(0, mapSize, players, enemies, victory, limit, tech, colors ?? new[] { 2, 3 }, models ?? new[] { 1, 2 });
	}

	// JOBS

	[Fact]
	public void DuelOptionsGiveTheMapShipsRuleAndWeapons()
	{
		var terrain = Play.Start("duel", "--map", "21", "--enemies", "3", "--victory", "1", "--limit", "1", "--tech", "0");
		Engine.Run(1f);
		Assert.Equal(21, terrain.cnt);
		Assert.Equal(3, terrain.computer_ships.Count);
		Assert.Equal(Eog.Frags, terrain.GetTournament().GetEogType());
		// Victory 1 with limit 1 is a frag match to 5, as in the (1, 15, 1, 1, 5, 0) rule row
		// below; tech 0 gives gatling, rockets and mines with 10 rockets and 5 mines.
		Assert.Equal(5, terrain.GetTournament().GetConditionLimit());
		Assert.All(terrain.ships.Select(s => s.GetComponent<T_Weaponry>()), w => {
			Assert.True(w.haveGatling && w.haveRocket && w.haveMine);
			Assert.False(w.haveLaser || w.havePlasma);
			Assert.Equal(10, w.GetAmmo("rocket"));
			Assert.Equal(5, w.GetAmmo("mine"));
		});
	}

	[Fact]
	public void DuelGameFileInTheDataPathReplacesTheBuiltInTable()
	{
		// The player's sector is the string "4" and the computers' the number 1; two computer
		// entries in sector 1 share a single base, and a colour component of 255 comes out as 1.
		string dir = DataDir(("DuelGame.txt", "{ \"map\": {}, \"player\": [ { \"base\": { \"name\": \"p\", \"sector\": \"4\", \"color\": { \"r\": 0, \"g\": 0, \"b\": 255 } } } ],"
			+ " \"computer\": [ { \"base\": { \"name\": \"c\", \"sector\": 1 } }, { \"base\": { \"name\": \"c\", \"sector\": 1 } } ] }"));
		var terrain = Play.Start("duel", "--data", dir);
		Engine.Run(0.5f);
		Vector3 home = terrain.playerBases[0].transform.position;
		Assert.True(home.x > 75 && home.z > 75, "the player's base is in sector 4: " + home);
		Assert.Equal(new Color(0, 0, 1), terrain.playerBases[0].transform.Find("base").renderer.material.color);
		Assert.Equal(2, terrain.computer_ships.Count);
		Assert.Single(terrain.computerBases);
		Assert.Equal(0, Debug.errorCount);
	}

	[Theory]
	[InlineData("campaign", 2, 0, 50000)]
	[InlineData("campaign", 3, 2, 80000)]
	[InlineData("prepare", 1, 1, 60000)]
	[InlineData("prepare", 4, 1, 60000)]
	public void CampaignLevelLoadsItsDataLabelTexturesAndScaledEnemies(string mode, int level, int difficulty, int enemyGatlingAmmo)
	{
		// Each row pairs a level and difficulty with the enemy gatling ammo it expects, e.g.
		// campaign level 3 at difficulty 2 gives 80000, and the wall texture is named from the
		// level, "group3 wall" for level 3.
		var terrain = Play.Start(mode, "--level", level.ToString(), "--difficulty", difficulty.ToString());
		Engine.Run(0.5f);
		Assert.Equal(level, terrain.GetTournament().level);
		Assert.Equal("Level: " + level, GameObject.Find("gLevel").guiText.text);
		Assert.Equal("group" + level + " wall", terrain.GetComponentInChildren<TextureGroups>().renderer.sharedMaterial.mainTexture.name);
		Assert.Equal(enemyGatlingAmmo, terrain.computer_ships[0].GetComponent<T_Weaponry>().GetAmmo("gatling"));
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void TwoPlayersGetTheirLayoutsCamerasAndScreenHalves()
	{
		var terrain = Play.Start("duel", "--players", "2", "--enemies", "0");
		Engine.Run(0.5f);
		Ship one = terrain.player_ships[0].GetComponent<Ship>(), two = terrain.player_ships[1].GetComponent<Ship>();
		// Player one is drawn on the right half, its camera rect starting at x 0.5, player two on
		// the left at 0; labels must appear on both halves.
		Assert.Equal(("PlayerShip1", "Main Camera", 0.5f), (one.name, one.myCamera.name, one.myCamera.rect.x));
		Assert.Equal(("PlayerShip2", "Secondary Camera", 0f), (two.name, two.myCamera.name, two.myCamera.rect.x));
		Assert.Contains(GUI.Drawn, r => r.kind == "Label" && r.screenRect.x > Screen.width / 2);
		Assert.Contains(GUI.Drawn, r => r.kind == "Label" && r.screenRect.x < Screen.width / 2);
		Vector3 oneAt = one.transform.position, twoAt = two.transform.position;
		Input.SetAxis("VerticalB", 1);
		Engine.Run(1f);
		Assert.True(Vector3.Distance(twoAt, two.transform.position) > 1, "player 2 drives on VerticalB");
		Assert.True(Vector3.Distance(oneAt, one.transform.position) < 0.1f, "player 1 does not");
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void SavedProfileCarriesItsUpgradesIntoTheNextRun(bool missionDone)
	{
		string file = Path.Combine(Path.GetTempPath(), "profile-" + Guid.NewGuid().ToString("N") + ".json");
		try {
			// PlayerPrefs is redirected to a temporary file that is also passed with --prefs; the
			// finally block restores the default store and deletes the file so other tests never
			// see this profile.
			PlayerPrefs.UseFile(file);
			var profile = PlayerInformation.Load();
			if (missionDone) profile.CompleteMission(3, 0);
			var terrain = Play.Start("campaign", "--level", "1", "--prefs", file);
			Engine.Run(0.5f);
			Assert.Equal(missionDone, terrain.player_ships[0].GetComponent<T_Weaponry>().haveRocket);
			Assert.Equal(missionDone, PlayerInformation.Load().GetByMissionNumber(3).First);
		} finally {
			PlayerPrefs.UseFile(null);
			File.Delete(file);
		}
	}

	// RULES

	[Theory]
	[InlineData(0, 11, 0, 2, 10, 10)]
	[InlineData(1, 15, 1, 1, 5, 0)]
	[InlineData(2, 21, 2, 3, 15, 0)]
	[InlineData(7, 15, 3, 0, 240, 0)]
	public void DuelOptionsGiveEachShipTheMapSizeRuleAndLives(int mapSize, int size, int victory, int limit, int limitValue, int lifes)
	{
		Engine.Reset();
		GameSettingsMgr.GetInstance().SetDuelSettings(Options(mapSize: mapSize, players: 1, victory: victory, limit: limit));
		// As in the colour test, players 1 yields two player entries, and with two computer
		// entries that makes four ships.
		var ships = JsonParser.DuelDataPlayer().Concat(JsonParser.DuelDataComputer()).ToArray();
		Assert.Equal(4, ships.Length);
		Assert.All(ships, s => {
			// Map index 0, 1 and 2 give sizes 11, 15 and 21 and index 7 gives 15; only victory 0
			// with limit 2 grants lives, 10, and every row keeps a respawn time of 3.
			Assert.Equal(size, s.terrain.data["size"]);
			Assert.Equal((victory, limitValue), (s.eog.data["type"], s.eog.data["limit"]));
			Assert.Equal((lifes, 3), (s.respawn.data["lifes"], s.respawn.data["time"]));
		});
	}

	[Theory]
	[InlineData(0, false, false, 10, 5, 0)]
	[InlineData(1, true, false, 15, 10, 1)]
	[InlineData(2, true, true, 20, 20, 2)]
	public void TechLevelGivesItsWeaponsAmmoAndUpgrades(int tech, bool laser, bool plasma, int rockets, int mines, int upgrades)
	{
		Engine.Reset();
		GameSettingsMgr.GetInstance().SetDuelSettings(Options(tech: tech));
		// Entry 1 is the second computer ship; each tech step adds a weapon and an upgrade,
		// rockets go 10, 15, 20 and mines 5, 10, 20, while gatling ammo stays 800.
		var ship = JsonParser.DuelDataComputer()[1];
		Assert.Equal((laser, plasma, rockets, mines), (ship.weapons.laser.enabled, ship.weapons.plasma.enabled, ship.weapons.rocket.ammo, ship.weapons.mine.ammo));
		Assert.Equal(upgrades, ship.structure.data["upgrades"]);
		Assert.Equal(800, ship.weapons.gatling.ammo);
	}

	[Fact]
	public void UnknownTechLevelStopsTheDuelData()
	{
		Engine.Reset();
		GameSettingsMgr.GetInstance().SetDuelSettings(Options(tech: 3));
		Assert.Throws<UnityException>(() => JsonParser.DuelDataPlayer());
	}

	[Fact]
	public void ComputerShipsTakeTheColoursThePlayersLeft()
	{
		Engine.Reset();
		GameSettingsMgr.GetInstance().SetDuelSettings(Options(players: 1, enemies: 3, colors: new[] { 0, 3 }, models: new[] { 2, 0 }));
		var players = JsonParser.DuelDataPlayer();
		var computers = JsonParser.DuelDataComputer();
		// Tuples are (ship.type, ship.texture): players keep their chosen model and colour, and
		// the three computers get textures 1 and 2, the ones the players did not take, then 1
		// again.
		Assert.Equal(new[] { (2, 0), (0, 3) }, players.Select(p => (p.ship.type, p.ship.texture)));
		Assert.Equal(new[] { (1, 1), (2, 2), (0, 1) }, computers.Select(c => (c.ship.type, c.ship.texture)));
	}

	[Theory]
	[InlineData(GamePlayType.Default, "Default.txt")]
	[InlineData(GamePlayType.Duel, "DuelGame.txt")]
	[InlineData(GamePlayType.SpecialEdition, "SpecialEdition.txt")]
	public void DataFileReplacesItsTableOnlyWhenPresent(GamePlayType type, string name)
	{
		Engine.Reset();
		string dataPath = Application.dataPath;
		try {
			// An empty folder leaves the built-in table, recognised by its weapons or map key; a
			// file holding only "mark" then replaces that table whole, as the single key shows.
			Application.dataPath = DataDir();
			var builtIn = GamePlayDataFactory.Initialize(type).ReadData(0);
			Assert.True(builtIn.Contains(type == GamePlayType.Default ? "weapons" : "map"));
			Application.dataPath = DataDir((name, "{ \"mark\": 7 }"));
			var read = GamePlayDataFactory.Initialize(type).ReadData(0);
			Assert.Equal(7, read["mark"]);
			Assert.Single(read.Keys.Cast<object>());
		} finally {
			Application.dataPath = dataPath;
		}
	}

	[Theory]
	[InlineData(0, 2)]
	[InlineData(2, 1)]
	[InlineData(3, -1)]
	public void DataFileLevelPicksThatLevelsEntry(int level, int count)
	{
		string path = Path.Combine(DataDir(("Levels.txt", "{ \"1\": { \"a\": 1 }, \"2\": { \"b\": 2 } }")), "Levels.txt");
		// Levels.txt is keyed by level number: level 0 returns the whole two-entry table, level 2
		// returns entry "2" with its one key, and level 3, absent from the file, returns null.
		var read = new GamePlayData().ReadFromFile(null, level, path);
		Assert.Equal(count, read == null ? -1 : read.Count);
		if (level == 2) Assert.Equal(2, read["b"]);
		var settings = new Boo.Lang.Hash();
		Assert.Same(settings, new GamePlayData().ReadFromFile(settings, level, path + ".absent"));
	}

	[Fact]
	public void DifficultyRaisesOnlyTheShipsParts()
	{
		var normal = new CampaignComputerShip(0, 2, 1, 0, 1, 1, 0, 0, 0, 2);
		normal.NormalDifficulty();
		// Read in argument order, each nonzero part rises by 1 for normal and by 3 for hard, e.g.
		// energy 2 to 3 or 5, while zero parts and team 2 stay as they are.
		Assert.Equal((0, 3, 2, 0, 2, 2, 0, 0, 0, 2), (normal.Engine, normal.Energy, normal.Armor, normal.Shield, normal.Gatling, normal.Rockets, normal.Mines, normal.Plasma, normal.Laser, normal.Team));
		var hard = new CampaignComputerShip(0, 2, 1, 0, 1, 1, 0, 0, 0, 2);
		hard.HardDifficulty();
		Assert.Equal((0, 5, 4, 0, 4, 4, 0, 0, 0, 2), (hard.Engine, hard.Energy, hard.Armor, hard.Shield, hard.Gatling, hard.Rockets, hard.Mines, hard.Plasma, hard.Laser, hard.Team));
	}

	[Theory]
	[InlineData("Player1", "Vertical", 1, true)]
	[InlineData("Player1", "VerticalB", 0, true)]
	[InlineData("Player2", "VerticalB", 1, true)]
	[InlineData("Player2", "Vertical", 0, true)]
	[InlineData("Player", "VerticalB", 1, false)]
	public void KeyboardLayoutReadsItsPlayersControls(string layout, string axis, float forward, bool multi)
	{
		Engine.Reset();
		// The axis is set before the layout is built; Player1 reads Vertical, Player2 and the
		// plain layout read VerticalB, and only the numbered layouts count as multi.
		Input.SetAxis(axis, 1);
		var keys = KeyboardLayout.NewInstance(layout);
		Assert.Equal((forward, multi), (keys.GetForwardAxis(), keys.IsMulti()));
	}

	[Theory]
	[InlineData("[+]", WeaponState.rocket)]
	[InlineData("[-]", WeaponState.mine)]
	public void KeypadPlusAndMinusCycleTheWeaponsForwardAndBack(string key, WeaponState chosen)
	{
		var terrain = Play.Start("duel", "--tech", "0");
		Engine.Run(0.5f);
		// With tech 0 the ship holds gatling, rockets and mines, so one press of plus lands on
		// rocket and one of minus on mine.
		Input.SetKey(key, true);
		Engine.Frame();
		Input.SetKey(key, false);
		Assert.Equal(chosen, terrain.player_ships[0].GetComponent<T_Weaponry>().selectedWp);
	}

	[Theory]
	[InlineData(2)]
	[InlineData(1)]
	public void SoundNearTheLastPlayerIsMirroredToPlayerOneOnlyWithTwoPlayers(int players)
	{
		var terrain = Play.Start("duel", "--players", players.ToString(), "--enemies", "1");
		Engine.Run(0.5f);
		Transform one = terrain.player_ships[0].transform, last = terrain.player_ships[players - 1].transform;
		var impact = last.GetComponent<Ship>().impact;
		impact.PlayProxy(impact.audio, impact.transform);
		Assert.True(impact.audio.isPlaying);
		if (players == 1) {
			Assert.Null(impact.soundInstance);
			return;
		}
		Assert.True(impact.soundInstance.audio.isPlaying);
		// The mirrored sound must sit at the same offset from player one as the impact has from
		// the last player, within 0.001 units; with one player no copy is made.
		Vector3 expected = one.TransformPoint(last.InverseTransformPoint(impact.transform.position));
		Assert.True(Vector3.Distance(expected, impact.soundInstance.transform.position) < 1e-3f);
	}

	[Theory]
	[InlineData(2, 0, InGameMenuState.WinningPlayer1)]
	[InlineData(2, 1, InGameMenuState.WinningPlayer2)]
	[InlineData(1, 0, InGameMenuState.Winning)]
	public void ResultsNameTheWinningPlayer(int players, int winner, InGameMenuState state)
	{
		var terrain = Play.Start("duel", "--players", players.ToString(), "--enemies", "1");
		Engine.Run(0.5f);
		terrain.EndGame(terrain.player_ships[winner]);
		Engine.Run(0.1f);
		Assert.Equal(state, GameObject.Find("Main Camera").GetComponent<InGameMenu>().GetMenuState());
	}

	[Fact]
	public void FreshProfileIsSavedAsXmlWithGatlingAndFifteenOpenMissions()
	{
		Engine.Reset();
		// Deleting the key makes Load build a fresh profile, and it stores that profile as XML at
		// once, since the string is checked before any Save.
		PlayerPrefs.DeleteKey(PlayerInformation.keyWord);
		var fresh = PlayerInformation.Load();
		Assert.Equal((1, 0, 0, 0, 0, 0), (fresh.Gatling, fresh.Rockets, fresh.Armor, fresh.Engine, fresh.Plasma, fresh.Laser));
		Assert.Equal(Enumerable.Range(1, 15), fresh.Missions.Select(m => m.missionNumber));
		Assert.DoesNotContain(fresh.Missions, m => m.First || m.Second || m.Third);
		Assert.StartsWith("<?xml", PlayerPrefs.GetString(PlayerInformation.keyWord));
		fresh.Plasma = 2;
		fresh.Missions[14].Third = true;
		fresh.Save();
		var loaded = PlayerInformation.Load();
		Assert.Equal((2, 1), (loaded.Plasma, loaded.Gatling));
		Assert.True(loaded.GetByMissionNumber(15).Third);
		PlayerPrefs.DeleteKey(PlayerInformation.keyWord);
	}
}
