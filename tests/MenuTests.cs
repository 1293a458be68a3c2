/*
 * Checks the in-game menu, help pages, results screens, HUD and cameras through what the GUI drew
 * and the menu's state. Input is scripted: Press and Click set a key or mouse button for one frame
 * and release it on the next. Watch steps frames while gathering GUI.Drawn after each one. Drawn
 * and Shows look only at the records read after the latest frame. Watch uses unscaled time, so it
 * still works while the game is paused.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The in-game menu, help, end-of-game screens, HUD and cameras, through the example's level.</summary>
[Collection("engine")]
public class MenuTests
{
	static InGameMenu Menu => GameObject.Find("Main Camera").GetComponent<InGameMenu>();
	static Ship Player => Play.Terrain.player_ships[0].GetComponent<Ship>();
	static Transform Camera => GameObject.Find("Main Camera").transform;

	/// <summary>
	/// The key is held for one frame and released on the next, so it is pressed once and not held.
	/// </summary>
	static void Press(KeyCode key)
	{
		Input.SetKey(key, true);
		Engine.Frame();
		Input.SetKey(key, false);
		Engine.Frame();
	}

	/// <summary>
	/// Records without a texture get an empty name, so name matching never fails on null.
	/// </summary>
	static string Name(GUIRecord r) => r.texture != null ? r.texture.name : "";

	static GUIRecord Drawn(string texture) => GUI.Drawn.LastOrDefault(r => Name(r) == texture);

	static bool Shows(string texture) => Drawn(texture) != null;

	/// <summary>Clicks the middle of the button last drawn with this texture (normal or hover look) or text.</summary>
	static void Click(string button)
	{
		// A button matches by text, or by texture name prefix so "helpNext" finds both
		// helpNextNormal and helpNextHover. GUI rectangles count y from the top and the mouse from
		// the bottom: with a screen 600 high, y = 100 and height 40, the mouse y is 480.
		var r = GUI.Drawn.Last(d => d.kind == "Button" && (d.text == button || Name(d).StartsWith(button))).screenRect;
		Input.mousePosition = new Vector3(r.x + r.width / 2, Screen.height - r.y - r.height / 2, 0);
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}

	/// <summary>What the GUI drew in the frames of the given time (unscaled), acting before each frame.</summary>
	static List<GUIRecord> Watch(float seconds, System.Action everyFrame = null)
	{
		var seen = new List<GUIRecord>();
		float end = Time.unscaledTime + seconds;
		// The 1e-4 margin stops float rounding from adding one extra frame. Unscaled time keeps
		// the loop running while timeScale is 0.
		while (Time.unscaledTime < end - 1e-4f) {
			everyFrame?.Invoke();
			Engine.Frame();
			seen.AddRange(GUI.Drawn);
		}
		return seen;
	}

	static bool AllShipsIn(System.Type state) => Play.Terrain.ships.All(s => s.GetComponent<Ship>().GetFSM().IsInState(state));

	// JOBS

	[Fact]
	public void EscapePausesTheGameWithFourButtonsAndResumesIt()
	{
		Play.Start("duel");
		Engine.Run(1f);
		Press(KeyCode.Escape);
		// Escape pauses by setting timeScale to 0, and every ship goes into the menu state.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(InGameMenuState.ExitToMainMenu, Menu.GetMenuState());
		Assert.True(AllShipsIn(typeof(MenuShipState)));
		// The buttons are listed in draw order with "Normal" removed from their names, so the
		// hovered one keeps its Hover suffix.
		Assert.Equal(new[] { "continue", "restart", "help", "endMap" }, GUI.Drawn.Where(r => r.kind == "Button").Select(r => Name(r).Replace("Normal", "")));
		Press(KeyCode.Escape);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(InGameMenuState.Started, Menu.GetMenuState());
		Assert.True(Play.Terrain.ships.All(s => !s.GetComponent<Ship>().GetFSM().IsInState(typeof(MenuShipState))));
	}

	[Fact]
	public void F1ShowsTheHelpPagesAndTheButtonsTurnThem()
	{
		Play.Start("duel");
		Engine.Run(0.5f);
		Press(KeyCode.F1);
		Assert.Equal(InGameMenuState.Helps, Menu.GetMenuState());
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shows("helpControls"));
		Click("helpNext");
		Assert.True(Shows("helpShips"));
		Click("helpNext");
		Assert.True(Shows("helpWeapons"));
		// The last help page draws no next button.
		Assert.DoesNotContain(GUI.Drawn, r => Name(r).StartsWith("helpNext"));
		Click("helpBack");
		Assert.True(Shows("helpShips"));
		// The menu button leads back to the pause menu, and its help button opens the help pages
		// again.
		Click("helpMenu");
		Assert.Equal(InGameMenuState.ExitToMainMenu, Menu.GetMenuState());
		Click("help");
		Assert.Equal(InGameMenuState.Helps, Menu.GetMenuState());
	}

	[Fact]
	public void EndOfGameShowsTheResultsTableWithItsButtons()
	{
		var terrain = Play.Start("duel", "--enemies", "2");
		Engine.Run(1f);
		terrain.EndGame(terrain.player_ships[0]);
		Engine.Frame();
		Assert.Equal(InGameMenuState.Winning, Menu.GetMenuState());
		// Three ships: the first background, a cup, a model icon and a rank icon per row, the player's label.
		Assert.True(Shows("fsBackgrounds1"));
		foreach (var name in new[] { "fsCups0", "fsCups1", "fsCups2", "fsPlayerLabels0", "fsCpuLabels0", "fsCpuLabels1" })
			Assert.True(Shows(name), name);
		Assert.Equal(3, GUI.Drawn.Count(r => Name(r).StartsWith("fsRankIcons")));
		// Results show tryAgain normal and quit hovered, in that order.
		Assert.Equal(new[] { "tryAgainNormal", "quitHover" }, GUI.Drawn.Where(r => r.kind == "Button").Select(r => Name(r)));
	}

	[Fact]
	public void HudShowsThePlayersBarsWeaponsScoresAndMarkers()
	{
		Play.Start("duel", "--enemies", "2");
		Engine.Run(2.5f);
		var ship = Player;
		// Energy shows in hundreds, rounded up, over the max in hundreds. Structure shows rounded;
		// shield shows as it is.
		Assert.Contains(GUI.Drawn, r => r.kind == "Label" && r.text == Mathf.Ceil(ship.energy / 100f) + "/" + Mathf.Ceil(ship.GetMaxEnergy() / 100f));
		Assert.Contains(GUI.Drawn, r => r.kind == "Label" && r.text == Mathf.Round(ship.structure) + "/" + ship.GetMaxStructure());
		Assert.Contains(GUI.Drawn, r => r.kind == "Label" && r.text == ship.shield + "/" + ship.GetMaxShield());
		foreach (var name in new[] { "progressBarFull_Energy", "progressBarFull_Struct", "progressBarFull_Shield", "upgradeBar", "currentBackground",
			"currentRanks" + ship.GetStats().GetRank(), "gatlingActive", "gatlingPicture", "speedLevelBackground", "GUI/EnemyStatus/BG_3_FRAGS" })
			Assert.True(Shows(name), name);
		Assert.Equal(3, GUI.Drawn.Count(r => Name(r).StartsWith("symbolsFrags")));
		// The two enemy bases are far: their markers are drawn at the screen's edges.
		Assert.Equal(2, GUI.Drawn.Count(r => Name(r).StartsWith("base_markers_types")));
	}

	[Fact]
	public void MainCameraLooksDownOnThePlayersShipAndFollowsIt()
	{
		Play.Start("duel");
		Engine.Run(1f);
		var ship = Player.transform;
		// The main camera is parented to the player's ship and pitched 90°, looking straight down.
		Assert.Same(ship, Camera.parent);
		Assert.Equal(90f, Camera.eulerAngles.x, 0);
		ship.position = ship.position + new Vector3(0, 0, 3);
		Engine.Run(0.2f);
		Assert.Equal(ship.position.x, Camera.position.x, 1);
		Assert.Equal(ship.position.z, Camera.position.z, 1);
		// After the ship moves 3 units north, the camera stays over it on x and z and more than 8
		// units above.
		Assert.True(Camera.position.y > ship.position.y + 8);
	}

	// RULES: the in-game menu

	[Theory]
	[InlineData("continue", "Arena", false)]
	[InlineData("restart", "Arena", true)]
	[InlineData("endMap", "Menu", true)]
	public void PauseMenuButtonsResumeRestartOrEnd(string button, string level, bool terrainGone)
	{
		// The terrain object is kept to see whether the level was reloaded. Continue keeps it,
		// restart reloads Arena with a new "Terr", and endMap goes to Menu.
		var terrain = Play.Start("duel").gameObject;
		Engine.Run(0.3f);
		Press(KeyCode.Escape);
		Click(button);
		Assert.Equal(level, Application.loadedLevelName);
		Assert.Equal(terrainGone, !ReferenceEquals(GameObject.Find("Terr"), terrain));
		Assert.Equal(1f, Time.timeScale);
		// The game counts as initialized only in Arena. Every button leaves timeScale at 1.
		Assert.Equal(level == "Arena", GameMgr.Instance.GameInitialized);
	}

	[Fact]
	public void ArrowsWalkTheDrawnButtonsAndReturnPressesTheFocusedOne()
	{
		Play.Start("duel");
		Engine.Run(0.3f);
		Press(KeyCode.F1);
		Assert.True(Shows("helpMenuHover"));
		// The focus list is menu, previous, next; the first page draws no previous, so it is skipped.
		Press(KeyCode.DownArrow);
		Assert.True(Shows("helpNextHover"));
		Assert.True(Shows("helpMenuNormal"));
		Press(KeyCode.DownArrow);
		Assert.True(Shows("helpMenuHover"));
		Press(KeyCode.UpArrow);
		// Up moves focus back to next, and Return presses it, turning to the ships page.
		Press(KeyCode.Return);
		Assert.True(Shows("helpShips"));
	}

	[Fact]
	public void EscapeOnTheResultsScreenQuitsInsteadOfResumingPlay()
	{
		var terrain = Play.Start("duel");
		Engine.Run(0.3f);
		terrain.EndGame(null);
		Engine.Frame();
		Assert.Equal(InGameMenuState.Destroyed, Menu.GetMenuState());
		// On the Destroyed results screen, Escape leaves for Menu and does not resume play.
		Press(KeyCode.Escape);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(GameMgr.Instance.GameInitialized);
	}

	[Theory]
	[InlineData("duel", true, "tryAgain", "Arena", 1)]
	[InlineData("campaign", true, "nextMission", "Arena", 2)]
	[InlineData("campaign", false, "results", "Menu", 1)]
	public void ResultsButtonsPlayAgainGoOnOrLeave(string mode, bool playerWins, string button, string level, int levelAfter)
	{
		var terrain = Play.Start(mode, "--level", "1");
		// ReturnToTournamentMenu is cleared first, so only the results button can set it.
		GameMgr.Instance.ReturnToTournamentMenu = false;
		Engine.Run(0.3f);
		terrain.EndGame(playerWins ? terrain.player_ships[0] : null);
		Engine.Frame();
		Click(button);
		Assert.Equal(level, Application.loadedLevelName);
		// A campaign win with nextMission raises CurrentLevel to 2. A duel keeps 1.
		Assert.Equal(levelAfter, GameMgr.Instance.CurrentLevel);
		Assert.Equal(button == "results", GameMgr.Instance.ReturnToTournamentMenu);
		if (level == "Arena")
			Assert.Equal(mode == "campaign" ? levelAfter : 0, Play.Terrain.GetTournament().level);
	}

	[Fact]
	public void WinningTheLastMissionShowsTheCampaignCompleteScreen()
	{
		var terrain = Play.Start("campaign", "--level", "4");
		Engine.Run(0.3f);
		terrain.EndGame(terrain.player_ships[0]);
		Engine.Frame();
		var labels = GUI.Drawn.Where(r => r.kind == "Label" && r.text != null).Select(r => r.text).ToList();
		// The label is matched as the game draws it.
		Assert.Contains("CAMPAIGN SUCCESFULLY FINISHED", labels);
		Assert.Contains("Mission 4", labels);
		Assert.Contains("Player 1", labels);
		Assert.Contains(labels, l => l.StartsWith("Damage Done: "));
		Assert.Contains(labels, l => l.StartsWith("XP Earned: "));
		Click("Main Menu");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void SpecialEditionResultsShowTheTimePlayed()
	{
		var terrain = Play.Start("specialEdition");
		Engine.Run(1.2f);
		terrain.EndGame(null);
		Engine.Run(0.5f);
		Assert.True(Shows("fsBackgrounds3"));
		// The time is frozen when the screen first shows: 1 s as m:ss, right of the table (ShipsStatus draws its own on the left).
		var time = GUI.Drawn.Where(r => r.screenRect.x > 500 && Name(r).StartsWith("GUI/TimeLeft/") && !Name(r).Contains("normal"));
		// Substring(13) drops the "GUI/TimeLeft/" prefix, which is 13 characters. The remaining
		// digit names read 0:01.
		Assert.Equal(new[] { "0", "colon", "0", "1" }, time.Select(r => Name(r).Substring(13)));
	}

	// RULES: the HUD

	[Fact]
	public void HudTurnsBarsCriticalAndGreysWhatTheShipCannotUse()
	{
		Play.Start("duel");
		Engine.Run(0.3f);
		var ship = Player;
		var weaponry = ship.GetComponent<T_Weaponry>();
		weaponry.ammo["gatling"] = 0;
		Watch(0.2f, () => { ship.energy = 1000; ship.structure = 20; });
		// Held at 1000 energy, the label reads "10/175". With 20 structure, both bars turn
		// critical.
		Assert.Contains(GUI.Drawn, r => r.kind == "Label" && r.text == Mathf.Ceil(ship.energy / 100f) + "/175");
		foreach (var name in new[] { "progressBarCritical_Energy", "progressBarCritical_Struct", "progressBarFillCritical", "gatlingDisabled", "laserDisabled", "plasmaEnabled" })
			Assert.True(Shows(name), name);
		Assert.False(Shows("progressBarFull_Energy"));
	}

	[Fact]
	public void LevelStripsGrowWithTheShipsUpgrades()
	{
		Play.Start("duel");
		Engine.Run(0.3f);
		var ship = Player;
		for (int i = 0; i < 3; i++) ship.EnergyLevelUp();
		ship.StructureLevelUp();
		ship.EngineLevelUp();
		Engine.Frame();
		// A strip is as wide as the scaled texture times level/9, on the row of its bar (energy, structure, shield).
		float Strip(float y) => GUI.Drawn.Single(r => Name(r) == "upgradeBar" && r.screenRect.y == y).screenRect.width;
		float full = Drawn("upgradeBar").texture.width * ship.GetComponent<Hud>().scale;
		// Three energy upgrades fill 3/9 of the strip, one structure upgrade fills 1/9, and shield
		// stays empty. A speed strip is also drawn.
		Assert.Equal(full * 3 / 9, Strip(35), 2);
		Assert.Equal(full * 1 / 9, Strip(65), 2);
		Assert.Equal(0, Strip(95), 2);
		Assert.True(Drawn("speedUpgradeBar").screenRect.width > 0);
	}

	[Fact]
	public void NoiseGrowsStrongerAsHealthFalls()
	{
		Play.Start("duel");
		Engine.Run(0.3f);
		var ship = Player;
		float Noise(float health)
		{
			// Structure is held at a fraction of max for 1.2 s, and the strongest noise alpha seen
			// is taken. At 5% it is 0.4, at 25% it is 0.25, and at 60% no noise is drawn.
			var noise = Watch(1.2f, () => ship.structure = health * ship.GetMaxStructure()).Where(r => Name(r).StartsWith("textures"));
			return noise.Select(r => r.color.a).DefaultIfEmpty(0).Max();
		}
		Assert.Equal(0.4f, Noise(0.05f), 3);
		Assert.Equal(0.25f, Noise(0.25f), 3);
		Assert.Equal(0f, Noise(0.6f));
	}

	[Fact]
	public void RespawnCountdownCountsTheSecondsDown()
	{
		Play.Start("duel");
		Engine.Run(0.3f);
		var ship = Player;
		ship.structure = 0;
		var seen = Watch(ship.GetRespawnTime() + 0.5f);
		Assert.Contains(seen, r => Name(r) == "GUI/Hud/rewspawn");
		// "GUI/Hud/" is 8 characters, so index 8 is the first digit. Distinct keeps first-seen
		// order, which must count down from the respawn time to 1.
		var digits = seen.Where(r => Name(r).StartsWith("GUI/Hud/") && char.IsDigit(Name(r)[8])).Select(r => Name(r).Substring(8)).Distinct();
		Assert.Equal(Enumerable.Range(1, ship.GetRespawnTime()).Reverse().Select(i => i.ToString()), digits);
		Assert.True(ship.GetFSM().IsInState(typeof(PlayerGameShipState)));
	}

	[Fact]
	public void AShipDestroyedForGoodDimsItsScreen()
	{
		Play.Start("duel", "--victory", "0", "--limit", "0");
		Engine.Run(0.3f);
		Assert.False(Shows("blackTexture"));
		Player.structure = 0;
		Engine.Run(0.2f);
		Assert.True(Player.IsDestroyed());
		// A black texture at alpha 0.5 covers the whole screen.
		Assert.Equal(0.5f, Drawn("blackTexture").color.a);
		Assert.Equal(new Rect(0, 0, Screen.width, Screen.height), Drawn("blackTexture").screenRect);
	}

	[Fact]
	public void RankUpPanelShowsWhenTheXpReachesTheNextRank()
	{
		// 1990 saved XP sits just under the 2000 bound for rank 1. The finally block deletes the
		// key so later tests start without it.
		PlayerPrefs.SetInt("XpPoints", 1990);
		try {
			Play.Start("duel");
			Engine.Run(0.3f);
			Assert.True(Shows("currentRanks0"));
			Assert.False(Shows("achievedBackground"));
			// One bonus pushes XP past 2000: the rank icon changes, the achieved panel appears and
			// the level-up sound plays.
			Player.GetStats().IncreaseBonusesCollected();
			Engine.Frame();
			Assert.True(Shows("currentRanks1"));
			Assert.True(Shows("achievedBackground"));
			Assert.True(GameObject.Find("sLevelUp").audio.isPlaying);
		} finally {
			PlayerPrefs.DeleteKey("XpPoints");
		}
	}

	[Fact]
	public void IonStormWarningBlinksWhileTheShipIsInAStorm()
	{
		Play.Start("duel");
		Engine.Run(0.3f);
		// Storm1 is held 6 units east of the ship every frame for 2.5 s. A warning drawn in 10 to
		// 60 frames shows it blinks rather than staying on.
		var seen = Watch(2.5f, () => GameObject.Find("storm1").transform.position = Player.transform.position + new Vector3(6, 0, 0));
		Assert.True(Player.GetIonStormWarning());
		var frames = seen.Count(r => Name(r) == "GUI/Hud/ionstrom");
		Assert.InRange(frames, 10, 60);
	}

	[Fact]
	public void ShipsStatusCountsTheTimeLimitDown()
	{
		Play.Start("duel", "--victory", "3", "--limit", "0");
		Engine.Run(1.2f);
		var time = GUI.Drawn.Where(r => Name(r).StartsWith("GUI/TimeLeft/") && !Name(r).Contains("normal") && Name(r) != "GUI/TimeLeft/time_left_ico");
		// The time-limit rule with limit 0 allows 240 s. After 1.2 s, the digits read 3:58.
		Assert.Equal(new[] { "3", "colon", "5", "8" }, time.Select(r => Name(r).Substring(13)));
	}

	[Fact]
	public void ABaseMarkerSitsOnTheScreenEdgeTowardTheBase()
	{
		var terrain = Play.Start("duel", "--enemies", "1");
		var enemy = terrain.computer_ships[0].GetComponent<Ship>();
		var marker = "base_markers_types" + (int)enemy.GetTextureType();
		Engine.Run(2.2f);
		Rect Seen(Vector3 offset)
		{
			Watch(0.1f, () => Player.transform.position = enemy.homeBase.transform.position - offset);
			return Drawn(marker).screenRect;
		}
		// Placed 20 west of the base, the ship sees it to the east: about halfway down the right edge (the marker is
		// 16 wide, the edges run 1024 by 600).
		var east = Seen(new Vector3(20, 0, 0));
		// The marker is 16 wide, so on the right edge of a 1024-wide screen its x is 1008.
		Assert.Equal(1008, east.x, 1);
		Assert.InRange(east.y, 200, 400);
		// South of the base: about halfway along the top edge.
		var north = Seen(new Vector3(0, 0, 20));
		// GUI y counts from the top, so y = 0 is the top edge.
		Assert.Equal(0, north.y, 1);
		Assert.InRange(north.x, 350, 650);
	}

	// RULES: the cameras

	[Fact]
	public void ZoomRaisesAndLowersTheCamera()
	{
		Play.Start("duel");
		Engine.Run(0.5f);
		float Height(float zoomAxis)
		{
			Input.SetAxis("Zoom1", zoomAxis);
			Engine.Frame();
			Input.SetAxis("Zoom1", 0);
			Engine.Run(1f);
			return Camera.localPosition.y;
		}
		// Zooming out for one frame settles at height 18, and zooming in settles at 9.
		Assert.Equal(18f, Height(-1), 1);
		Assert.Equal(9f, Height(1), 1);
	}

	[Fact]
	public void DynamicCameraTiltsBehindTheShipAndTurnsWithIt()
	{
		Play.Start("duel", "--camera", "1");
		Engine.Run(1f);
		var ship = Player.transform;
		// The dynamic camera pitches 60° and takes the ship's heading. At heading 90° (east), it
		// sits more than 5 units west of the ship.
		Assert.Equal(60f, Camera.eulerAngles.x, 0);
		ship.rotation = Quaternion.Euler(0, 90, 0);
		Engine.Run(0.2f);
		Assert.Equal(ship.eulerAngles.y, Camera.eulerAngles.y, 0);
		// Behind the ship: to the west of it when it heads east.
		Assert.True(Camera.position.x < ship.position.x - 5);
	}

	[Fact]
	public void CameraShakesWhenTheShipIsHitAndSettlesBack()
	{
		Play.Start("duel");
		Engine.Run(1f);
		var top = Camera.GetComponent<T_TopCamera>();
		// The offset is measured from the position T_TopCamera aims for, so zero means no shake.
		float Offset() => (Camera.localPosition - top.GetCameraPosition()).magnitude;
		Assert.True(Offset() < 0.01f);
		// A 30-point hit shakes the camera by more than 0.05 within 0.3 s. One second later it has
		// settled to under 0.01.
		Player.UpdatePoints(-30);
		float shake = 0;
		Watch(0.3f, () => shake = Mathf.Max(shake, Offset()));
		Assert.True(shake > 0.05f, "shake " + shake);
		Engine.Run(1f);
		Assert.True(Offset() < 0.01f);
	}
}
