/*
 * Checks a ship's life cycle and the end of a game: deaths and frags, respawn timing, final
 * destruction, the end-of-game rules, XP and rank, and saved campaign progress. Start clears
 * PlayerPrefs so saved XP or missions never carry over between tests. It then waits 2 s so ships
 * are in their game states. Kill fakes the drill contact, empties the victim and steps time, so
 * the ship state machines react as in play.
 */
using UnityEngine;
using Xunit;

/// <summary>Ship life cycle and the end of a game: death, frags, respawn, destroyed for good, the win rules, XP,
/// campaign progress.</summary>
[Collection("engine")]
public class LifeCycleTests
{
	static Ship Player(T_Terrain terrain, int i = 0) => terrain.player_ships[i].GetComponent<Ship>();
	static Ship Computer(T_Terrain terrain, int i) => terrain.computer_ships[i].GetComponent<Ship>();
	static InGameMenu Menu => GameObject.Find("Main Camera").GetComponent<InGameMenu>();
	/// <summary>
	/// The check is true when the ship's state machine is currently in state T.
	/// </summary>
	static bool In<T>(Ship ship) => ship.GetFSM().IsInState(typeof(T));

	/// <summary>The attacker's drill touches the victim (as the physics reports it), then the victim's structure
	/// (a player's energy) runs out; one fixed step lets the victim's state see it.</summary>
	static void Kill(Ship victim, Ship attacker)
	{
		// With a null attacker nothing touches the victim, so the death has no killer, as in the
		// respawn test.
		if (attacker != null) victim.OnTriggerStay(attacker.rDrill.collider);
		if (victim.myShip) victim.energy = 0; else victim.structure = 0;
		Engine.Run(0.1f);
	}

	static T_Terrain Start(params string[] args)
	{
		// Clearing PlayerPrefs first removes saved XP and campaign progress from earlier tests.
		// The 2 s run lets ships leave their start states.
		PlayerPrefs.DeleteAll();
		var terrain = Play.Start(args);
		Engine.Run(2f);
		return terrain;
	}

	[Fact]
	public void DeathCountsAndTheAttackerGetsTheFrag()
	{
		var terrain = Start("duel", "--seed", "3");
		Ship player = Player(terrain), computer = Computer(terrain, 0);
		Kill(computer, player);
		Assert.Equal(1, computer.GetDeaths());
		// The victim gains no points. The attacker gets one frag and one point.
		Assert.Equal(0, computer.GetPoints());
		Assert.Equal(1, player.GetFrags());
		Assert.Equal(1, player.GetPoints());
		Assert.True(In<RespawnComputerShipState>(computer));
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void OwnDrillGivesNoFrag()
	{
		var terrain = Start("duel", "--seed", "3");
		Ship computer = Computer(terrain, 0);
		// Being killed by its own drill still counts a death but gives no frag.
		Kill(computer, computer);
		Assert.Equal(1, computer.GetDeaths());
		Assert.Equal(0, computer.GetFrags());
	}

	/// <summary>
	/// Team 0 on both ships still frags; teams 2 and 1 frag; teams 2 and 2 do not.
	/// </summary>
	[Theory]
	[InlineData(0, 0, 1)]
	[InlineData(2, 1, 1)]
	[InlineData(2, 2, 0)]
	public void FragOnlyAcrossTeamsOrWithoutThem(int victimTeam, int attackerTeam, int frags)
	{
		var terrain = Start("duel", "--seed", "3");
		Ship attacker = Computer(terrain, 1), victim = Computer(terrain, 0);
		victim.computerDefaultStats.Team = victimTeam;
		attacker.computerDefaultStats.Team = attackerTeam;
		Kill(victim, attacker);
		Assert.Equal(frags, attacker.GetFrags());
	}

	[Fact]
	public void PlayerRespawnsHomeRestoredAndInvulnerableWhileComputersWait()
	{
		var terrain = Start("duel", "--seed", "3");
		Ship player = Player(terrain);
		// Holding Vertical for 1 s moves the player more than 1 unit from home before it dies.
		Input.SetAxis("Vertical", 1);
		Engine.Run(1f);
		Input.SetAxis("Vertical", 0);
		Assert.True(Vector3.Distance(player.GetHome(), player.transform.position) > 1f);
		Kill(player, null);
		Assert.Equal(1, player.GetDeaths());
		Assert.True(In<RespawnPlayerShipState>(player));
		// While the player respawns, every computer ship waits.
		Assert.All(terrain.computer_ships, c => Assert.True(In<WaitForRespawnShipState>(c.GetComponent<Ship>())));
		Engine.Run(1.2f);
		// After 1.2 s the player is back within 0.1 of home. After 2 s more it is playing again,
		// with full structure and energy.
		Assert.True(Vector3.Distance(player.GetHome(), player.transform.position) < 0.1f);
		Engine.Run(2f);
		Assert.True(In<PlayerGameShipState>(player));
		Assert.Equal(player.GetMaxStructure(), player.structure);
		Assert.Equal(player.GetMaxEnergy(), player.energy);
		Assert.All(terrain.computer_ships, c => Assert.True(In<ComputerGameShipState>(c.GetComponent<Ship>())));
		float structure = player.structure;
		// Damage of 1000 right after respawn leaves structure unchanged. After another 5 s the
		// ship is no longer respawning.
		player.UpdatePoints(-1000);
		Assert.Equal(structure, player.structure);
		Engine.Run(5f);
		Assert.False(player.IsRespawning());
	}

	[Fact]
	public void ComputerRespawnsAfterItsRespawnTime()
	{
		var terrain = Start("duel", "--seed", "3");
		Ship computer = Computer(terrain, 0);
		Kill(computer, Player(terrain));
		// The computer is checked 0.3 s before its respawn time and again 0.1 s after it.
		Engine.Run(computer.GetRespawnTime() - 0.3f);
		Assert.True(In<RespawnComputerShipState>(computer));
		Engine.Run(0.4f);
		Assert.True(In<ComputerGameShipState>(computer));
		Assert.Equal(computer.GetMaxStructure(), computer.structure);
	}

	[Fact]
	public void LastLifeDestroysTheShipForGoodAndGreysItsBase()
	{
		// The lives rule with "--limit 0" gives each ship one life, as asserted below, so one kill
		// ends that ship.
		var terrain = Start("duel", "--seed", "3", "--victory", "0", "--limit", "0");
		Ship player = Player(terrain), computer = Computer(terrain, 0);
		Assert.Equal(1, computer.GetLifes());
		Kill(computer, player);
		Assert.True(computer.IsDestroyed());
		Assert.True(In<DestroyedShipState>(computer));
		Assert.False(computer.collider.enabled);
		// The destroyed ship's base turns grey at 0.4. After 4 s the ship is still destroyed and
		// the game goes on.
		Assert.Equal(new Color(0.4f, 0.4f, 0.4f, 1), computer.homeBase.transform.Find("base").renderer.material.color);
		Engine.Run(4f);
		Assert.True(In<DestroyedShipState>(computer));
		Assert.Equal(InGameMenuState.Started, Menu.GetMenuState());
	}

	[Theory]
	[InlineData("duel", "0", "1", Eog.Lifes, 3)]
	[InlineData("duel", "1", "0", Eog.Frags, 3)]
	[InlineData("duel", "2", "2", Eog.Points, 10)]
	[InlineData("duel", "3", "0", Eog.TimeLimit, 240)]
	[InlineData("specialEdition", "1", "0", Eog.Generator, 0)]
	public void LevelDataSetsTheEndOfGameRule(string mode, string victory, string limit, Eog eog, int value)
	{
		var terrain = Start(mode, "--seed", "3", "--victory", victory, "--limit", limit);
		var tournament = terrain.GetTournament();
		Assert.Equal(eog, tournament.GetEogType());
		// The time-limit rule stores its value apart from the other rules' condition limit.
		Assert.Equal(value, eog == Eog.TimeLimit ? tournament.GetTimeLimit() : tournament.GetConditionLimit());
		if (eog == Eog.Lifes) Assert.All(terrain.ships, s => Assert.Equal(value, s.GetComponent<Ship>().GetLifes()));
	}

	[Theory]
	[InlineData("1", 1, 0, InGameMenuState.Winning)]
	[InlineData("2", 1, 0, InGameMenuState.Winning)]
	[InlineData("1", 2, 1, InGameMenuState.WinningPlayer2)]
	public void FirstShipToReachTheLimitWins(string victory, int players, int winner, InGameMenuState menu)
	{
		// With three enemies, the chosen player kills them all. In the two-player row, the winner
		// is player index 1, which shows WinningPlayer2.
		var terrain = Start("duel", "--seed", "3", "--victory", victory, "--enemies", "3", "--players", players.ToString());
		Ship player = Player(terrain, winner);
		foreach (var c in terrain.computer_ships) Kill(c.GetComponent<Ship>(), player);
		Assert.Equal(player.gameObject, terrain.GetWinner());
		Assert.Equal(player.gameObject, terrain.GetSortedWinnersList()[0]);
		Assert.Equal(menu, Menu.GetMenuState());
		Assert.All(terrain.ships, s => Assert.True(In<MenuShipState>(s.GetComponent<Ship>())));
		// The win sound is checked only when one player is playing.
		if (players == 1) Assert.True(GameObject.Find("sWin").audio.isPlaying);
	}

	[Fact]
	public void LastShipStandingWinsTheLifesRule()
	{
		var terrain = Start("duel", "--seed", "3", "--victory", "0", "--limit", "0");
		Ship player = Player(terrain);
		Kill(Computer(terrain, 0), player);
		Assert.Equal(InGameMenuState.Started, Menu.GetMenuState());
		Kill(Computer(terrain, 1), player);
		Assert.Equal(player.gameObject, terrain.GetWinner());
		Assert.Equal(InGameMenuState.Winning, Menu.GetMenuState());
	}

	[Fact]
	public void NoPlayerLeftEndsTheGameOnce()
	{
		var terrain = Start("duel", "--seed", "3", "--victory", "0", "--limit", "0");
		Kill(Player(terrain), Computer(terrain, 1));
		// The player is killed by computer 1, yet the winner returned is computer_ships[0]. The
		// menu shows Destroyed with the loss sound.
		Assert.Equal(terrain.computer_ships[0], terrain.GetWinner());
		Assert.Equal(InGameMenuState.Destroyed, Menu.GetMenuState());
		Assert.True(GameObject.Find("sLoose").audio.isPlaying);
		Assert.All(terrain.ships, s => Assert.True(In<MenuShipState>(s.GetComponent<Ship>())));
	}

	[Fact]
	public void WhenTheTimeIsUpTheShipWithMostPointsWins()
	{
		var terrain = Start("duel", "--seed", "3", "--victory", "3");
		var players = JsonParser.DuelDataPlayer();
		// The limit in the parsed player data is set to 4 and the level is parsed again. Computer
		// 1 then wins with its single frag once 2.5 s more have passed.
		players[0].eog.data["limit"] = 4;
		terrain.GetTournament().ParseLevel(players, JsonParser.DuelDataComputer());
		Kill(Computer(terrain, 0), Computer(terrain, 1));
		Assert.Equal(InGameMenuState.Started, Menu.GetMenuState());
		Engine.Run(2.5f);
		Assert.Equal(terrain.computer_ships[1], terrain.GetWinner());
		Assert.Equal(InGameMenuState.Destroyed, Menu.GetMenuState());
	}

	[Fact]
	public void LastGeneratorDownEndsTheSpecialEditionWithoutWinner()
	{
		var terrain = Start("specialEdition", "--seed", "3");
		var generator = terrain.generators[0];
		var bullet = (GameObject)Object.Instantiate(Player(terrain).GetComponent<T_Weaponry>().g_bullet);
		bullet.GetComponent<T_Bullet>().SetFiringEntity(terrain.computer_ships[0]);
		while (!generator.IsDestroyed()) generator.OnTriggerEnter(bullet.collider);
		Assert.Null(terrain.GetWinner());
		Assert.Equal(InGameMenuState.Destroyed, Menu.GetMenuState());
		Assert.All(terrain.ships, s => Assert.True(In<MenuShipState>(s.GetComponent<Ship>())));
	}

	[Fact]
	public void APlasmaShotStopsOnTheGeneratorAndHurtsIt()
	{
		var terrain = Start("specialEdition", "--seed", "3");
		var generator = terrain.generators[0];
		float health = generator.Health;
		var ball = (GameObject)Object.Instantiate(Player(terrain).GetComponent<T_Weaponry>().g_plasma,
			generator.transform.position + new Vector3(-3, 0, 0), Quaternion.identity);
		ball.GetComponent<T_Plasma>().SetFiringEntity(terrain.computer_ships[0]);
		// The plasma ball starts 3 units west at 8 units per second. It stops on the generator,
		// which stays and loses 19.2 health.
		ball.rigidbody.velocity = new Vector3(8, 0, 0);
		Engine.Run(1f);
		Assert.True(generator.gameObject, "still there");
		Assert.Equal(health - 19.2f, generator.Health, 2);
	}

	[Theory]
	[InlineData(1000, 200, 4, 2, 3, 2, 1, 1395)]
	[InlineData(0, 900, 0, 0, 0, 0, 1, 0)]
	public void XpFollowsTheMatch(float done, float taken, int shots, int hits, int bonuses, int frags, int deaths, int xp)
	{
		var terrain = Start("duel", "--seed", "3");
		Ship player = Player(terrain);
		// The counters are raised directly, without play. The second row (damage taken and one
		// death, nothing done) must give 0 XP.
		var stats = player.GetStats();
		stats.IncreaseDamageDone(done);
		stats.IncreaseDamageTaken(taken);
		stats.IncreaseShotsFired(shots);
		for (int i = 0; i < hits; i++) stats.IncreaseShotsSuccessHits();
		for (int i = 0; i < bonuses; i++) stats.IncreaseBonusesCollected();
		for (int i = 0; i < frags; i++) player.FragUp();
		for (int i = 0; i < deaths; i++) player.IncreaseDeaths();
		Assert.Equal(xp, stats.GetXP());
	}

	[Fact]
	public void WonXpIsSavedAndCarriedIntoTheNextLevelsRank()
	{
		var terrain = Start("duel", "--seed", "3", "--enemies", "3");
		// The 1000 XP is written after the level starts. Killing every enemy must then save at
		// least 2500 in total.
		PlayerPrefs.SetInt("XpPoints", 1000);
		Ship player = Player(terrain);
		Assert.Equal(0, player.GetStats().GetRank());
		foreach (var c in terrain.computer_ships) Kill(c.GetComponent<Ship>(), player);
		int total = Menu.GetGameData().XpPoints;
		Assert.True(total >= 1000 + 1500);
		GameMgr.Instance.RestartGame();
		Engine.Run(2f);
		// After restart, the new level's stats carry the saved total, which puts the ship at rank
		// 1.
		Assert.Equal(total, Player(Play.Terrain).GetStats().GetXPSum());
		Assert.Equal(1, Player(Play.Terrain).GetStats().GetRank());
	}

	[Theory]
	[InlineData("duel", false, true)]
	[InlineData("campaign", false, false)]
	[InlineData("campaign", true, true)]
	[InlineData("specialEdition", false, true)]
	public void SaveXpAddsAsTheModeSays(string mode, bool winning, bool added)
	{
		var terrain = Start(mode, "--seed", "3");
		Ship player = Player(terrain);
		player.FragUp();
		terrain.winner = player.gameObject;
		terrain.SaveXp(winning);
		// One frag is worth at least 500 XP. Only a duel, a special edition or a won campaign adds
		// it to the saved XpPoints.
		Assert.True(player.GetStats().GetXP() >= 500);
		Assert.Equal(added ? player.GetStats().GetXP() : 0, Menu.GetGameData().XpPoints);
	}

	[Theory]
	[InlineData(1999, 0)]
	[InlineData(2000, 1)]
	[InlineData(5000, 2)]
	[InlineData(2000000, 11)]
	public void RankFollowsTheXpBounds(int xp, int rank)
	{
		Assert.Equal(rank, PlayerStats.GetRank(xp));
	}

	[Fact]
	public void CampaignWinMarksTheMissionAndTheNextLevelStartsWithItsUpgrade()
	{
		// A fresh campaign level 2 with no progress gives the baseline max structure.
		float plainStructure = Player(Start("campaign", "--level", "2", "--seed", "3")).GetMaxStructure();
		var terrain = Start("campaign", "--level", "1", "--seed", "3");
		Ship computer = Computer(terrain, 0);
		// With one life, a single kill wins mission 1. That marks it done and grants 1 armor.
		computer.SetLifes(1);
		Kill(computer, Player(terrain));
		Assert.Equal(InGameMenuState.Winning, Menu.GetMenuState());
		var profile = PlayerInformation.Load();
		Assert.True(profile.GetByMissionNumber(1).First);
		Assert.Equal(1, profile.Armor);
		Assert.True(Menu.GetGameData().XpPoints > 0);

		GameMgr.Instance.CurrentLevel = 2;
		GameMgr.Instance.RestartGame();
		Engine.Run(2f);
		Ship player = Player(Play.Terrain);
		// Level 2 started after the win adds one structure upgrade's amount to the baseline.
		Assert.Equal(plainStructure + player.GetAmountStructure(), player.GetMaxStructure());
		Assert.Equal(1, player.GetInitialUpgradesStructure());
	}

	[Theory]
	[InlineData(1, 0, 1, 0)]
	[InlineData(1, 1, 1, 0)]
	[InlineData(3, 0, 0, 1)]
	public void MissionRewardIsGrantedOncePerDifficulty(int mission, int difficulty, int armor, int rockets)
	{
		PlayerPrefs.DeleteAll();
		// For difficulty 1, mission 1 is first done at difficulty 0. Then the same difficulty is
		// completed twice, and only the first counts. For example, mission 1 at difficulty 1 gives
		// 1 × 2 = 2 armor.
		if (difficulty > 0) PlayerInformation.Load().CompleteMission(mission, 0);
		PlayerInformation.Load().CompleteMission(mission, difficulty);
		PlayerInformation.Load().CompleteMission(mission, difficulty);
		var profile = PlayerInformation.Load();
		Assert.Equal(armor * (difficulty + 1), profile.Armor);
		Assert.Equal(rockets * (difficulty + 1), profile.Rockets);
	}

	[Theory]
	[InlineData("0", 1)]
	[InlineData("1", 2)]
	[InlineData("2", 4)]
	public void EnemyCampaignShipsAreScaledByDifficulty(string difficulty, int weaponLevel)
	{
		// Difficulties 0, 1 and 2 give enemy weapon levels of 1, 2 and 4. Team and armor stay
		// fixed, and rockets are always fitted.
		var terrain = Start("campaign", "--level", "1", "--seed", "3", "--difficulty", difficulty);
		var stats = Computer(terrain, 0).computerDefaultStats;
		Assert.Equal(2, stats.Team);
		Assert.Equal(weaponLevel, stats.Gatling);
		Assert.Equal(weaponLevel, stats.Rockets);
		Assert.Equal(0, stats.Armor);
		Assert.True(Computer(terrain, 0).GetComponent<T_Weaponry>().haveRocket);
	}
}
