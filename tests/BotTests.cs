/*
 * Tests the computer-controlled ships. Each test starts a level with Play.Start or builds a small
 * grid with Terrain, then places ships and objects by hand. It advances the engine with Engine.Run
 * or Engine.Frame and asserts on the bot's state, its behaviour, its planned way, its shots in
 * flight or the path costs. Several private fields (botBehavior, currentWay, and the scene bot's
 * way, routeWp, entrySet and stance) are read by reflection by name, so renaming them breaks these
 * tests at run time, not at compile time. All tests sit in the "engine" xUnit collection, so xUnit
 * never runs them in parallel with each other.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using AllEnums;
using UnityEngine;
using Xunit;

/// <summary>Computer ships: perception and state, behaviours, path finding, auto-drill and steering.</summary>
[Collection("engine")]
public class BotTests
{
	/// <summary>
	/// Every caller uses the default index 0, and each level here starts with one enemy.
	/// </summary>
	static T_EntityControl Bot(T_Terrain terrain, int i = 0) => terrain.computer_ships[i].GetComponent<T_EntityControl>();

	// What the bot holds privately and shows only through its behaviour's description and its way.
	static IBotBehavior Behaviour(T_EntityControl bot) =>
		(IBotBehavior)typeof(T_EntityControl).GetField("botBehavior", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bot);

	/// <summary>
	/// A null field value casts to null, so callers that index GetWayPoints() rely on a path having
	/// been set first.
	/// </summary>
	static FoundedPath Way(T_EntityControl bot) =>
		(FoundedPath)typeof(T_EntityControl).GetField("currentWay", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bot);

	/// <summary>
	/// Drops the height so that comparisons ignore y; for example, (3, -1, 7) becomes (3, 0, 7).
	/// </summary>
	static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0, v.z);

	/// <summary>
	/// Distance on the ground plane: a ship at (0, 5, 0) and the point (3, 0, 4) are 5 apart,
	/// whatever their heights.
	/// </summary>
	static float Distance(GameObject a, Vector3 b) => Vector3.Distance(Flat(a.transform.position), Flat(b));

	/// <summary>The player's ship put down next to the bot, inside the bot's dug-out base.</summary>
	static GameObject PlayerBeside(T_Terrain terrain, T_EntityControl bot, float distance)
	{
		var player = terrain.player_ships[0];
		player.transform.position = bot.GetBotBase().centerPoint.position + new Vector3(distance, 0, 0);
		// Both positions are taken from the same centre, so the two ships end up exactly distance
		// apart along x; with distance 0 they share a spot, and callers then move the player
		// elsewhere.
		bot.transform.position = bot.GetBotBase().centerPoint.position;
		return player;
	}

	/// <summary>The weapons whose shots from the ship are in flight.</summary>
	static HashSet<string> Shots(GameObject ship) => new HashSet<string>(
		new System.Type[] { typeof(T_Bullet), typeof(T_Rocket), typeof(T_Laser), typeof(T_Plasma), typeof(T_Mine) }
			.SelectMany(t => Object.FindObjectsOfType(t).Cast<Component>())
			.Where(c => ((IFired)c).GetFiringEntity() == ship)
			.Select(c => c.GetType().Name));

	/// <summary>A pocket dug out of the rock around the point, as the terrain digs its tunnels.</summary>
	static Vector3 Pocket(T_Terrain terrain, Vector3 at)
	{
		// Digs the 3 by 3 points around the given point. The block index is the truncated
		// coordinate divided by 10, so x 24.5 with dx 1 gives block 2 and local coordinate 25.5.
		for (int dx = -1; dx <= 1; dx++)
			for (int dz = -1; dz <= 1; dz++)
				terrain.GetMBlock((int)(at.x + dx) / 10, (int)(at.z + dz) / 10).MeshUpdate(at.x + dx, at.z + dz, false);
		return at;
	}

	/// <summary>The bot held still at a point of its base, facing the way given.</summary>
	static void Freeze(T_EntityControl bot, Vector3 at, Vector3 facing)
	{
		var body = bot.GetComponent<Rigidbody>();
		// A kinematic body with zero velocity keeps physics from moving the bot off the point it
		// is given.
		body.isKinematic = true;
		body.velocity = Vector3.zero;
		bot.transform.position = at;
		bot.transform.rotation = Quaternion.LookRotation(facing);
	}

	/// <summary>A terrain of dug cells (1) inside a border blockade two cells wide (as the level has), with the given rock (0) cells, on an
	/// object kept out of the scene.</summary>
	static T_Terrain Terrain(int size, params (int x, int y)[] rock)
	{
		// The reset comes first, so nothing from an earlier test stays in the engine.
		Engine.Reset();
		var terrain = new GameObject("Terr") { isPrefab = true }.AddComponent<T_Terrain>();
		terrain.grid = new int[size, size];
		for (int x = 0; x < size; x++)
			for (int y = 0; y < size; y++)
				terrain.grid[x, y] = x < 2 || y < 2 || x >= size - 2 || y >= size - 2 ? (int)T_Blocks.blockade : 1;
		// Rock is written after the border, so a rock coordinate inside the border replaces the
		// blockade there.
		foreach (var (x, y) in rock) terrain.grid[x, y] = 0;
		PathFinder.CreateInstance(size, size);
		return terrain;
	}

	/// <summary>
	/// Gives a column of cells at x from y = from to y = to inclusive; Wall(5, 2, 7) gives the six
	/// cells (5,2) through (5,7).
	/// </summary>
	static (int x, int y)[] Wall(int x, int from, int to)
	{
		var cells = new List<(int, int)>();
		for (int y = from; y <= to; y++) cells.Add((x, y));
		return cells.ToArray();
	}

	// ---- the jobs, through the example's level ----

	[Fact]
	public void BotSeesAnEnemyBesideItAndItsTemplateTurnsItToAttack()
	{
		var terrain = Play.Start("duel", "--seed", "3", "--enemies", "1");
		var bot = Bot(terrain);
		// Before any enemy is near, the bot starts with the FindItems behaviour.
		Assert.Equal(BotBehaviorTypeEnum.FindItems, Behaviour(bot).GetBotBehaviorType());
		var player = PlayerBeside(terrain, bot, 3);
		Engine.Run(1.2f);
		Assert.Contains(player, bot.GetEnemiesInVisibleRange());
		Assert.Contains(player, bot.GetSeeEnemies());
		Assert.Equal(BotStateEnum.SeeEnemy, bot.GetBotState());
		Assert.Equal(BotBehaviorTypeEnum.Attack, Behaviour(bot).GetBotBehaviorType());
		// The description is matched exactly, leading space included, so any change to the format
		// of this text fails the test.
		Assert.Equal(" eta True", Behaviour(bot).GetStateDescription());
	}

	/// <summary>
	/// At difficulty 0, a player 25 units away is outside the visible range and the attack-move
	/// interval is 4 seconds; at difficulty 1, the same player is in range and the interval is 2.
	/// </summary>
	[Theory]
	[InlineData(0, false, 4f)]
	[InlineData(1, true, 2f)]
	public void EachDifficultyStepWidensWhatTheBotSeesAndQuickensItsAttackMoves(int difficulty, bool inRange, float attackMoveInterval)
	{
		var terrain = Play.Start("duel", "--seed", "3", "--enemies", "1", "--difficulty", difficulty.ToString());
		var bot = Bot(terrain);
		var player = PlayerBeside(terrain, bot, 0);
		// PlayerBeside puts the bot on its base centre; the player is then moved 25 units along z
		// into a pocket dug there, so it does not sit inside rock.
		player.transform.position = Pocket(terrain, bot.transform.position + new Vector3(0, 0, 25));
		Engine.Run(0.2f);
		Assert.Equal(inRange, bot.GetEnemiesInVisibleRange().Contains(player));
		Assert.Equal(attackMoveInterval, bot.GetAttackSettings().AttackMoveInterval);
	}

	[Fact]
	public void BotAttacksASeenEnemyAndHitsIt()
	{
		var terrain = Play.Start("duel", "--seed", "3", "--enemies", "1");
		var bot = Bot(terrain);
		var player = PlayerBeside(terrain, bot, 5);
		var ship = player.GetComponent<Ship>();
		var shots = new HashSet<string>();
		// The union over eight half-second checks keeps every weapon seen in flight at any check,
		// not only those still flying at the end.
		for (int i = 0; i < 8; i++) { Engine.Run(0.5f); shots.UnionWith(Shots(bot.gameObject)); }
		Assert.Same(player, bot.GetTargetEnemy());
		Assert.NotEmpty(shots);
		Assert.DoesNotContain("T_Mine", shots);
		// The sum of structure and shield below their maxima shows damage landed, without
		// requiring which pool took it.
		Assert.True(ship.structure + ship.shield < ship.GetMaxStructure() + ship.GetMaxShield(), "the player's ship is hit");
	}

	[Fact]
	public void BotChasesAnEnemyInRangeThatItCannotSee()
	{
		var terrain = Play.Start("duel", "--seed", "3", "--enemies", "1");
		var bot = Bot(terrain);
		terrain.DestroyAllItems();
		// The pocket lies 14 units along z from the base centre; as asserted below, a player there
		// is in visible range but not seen.
		Vector3 pocket = Pocket(terrain, bot.GetBotBase().centerPoint.position + new Vector3(0, 0, 14));
		var player = PlayerBeside(terrain, bot, 0);
		player.transform.position = pocket;
		// The path it follows is dropped until its state turns, so the new behaviour plans afresh.
		for (int i = 0; i < 40 && bot.GetBotState() != BotStateEnum.EnemyInVisibleRange; i++) { bot.StopMoving(); Engine.Frame(); }
		Assert.Contains(player, bot.GetEnemiesInVisibleRange());
		Assert.DoesNotContain(player, bot.GetSeeEnemies());
		Assert.Equal(BotStateEnum.EnemyInVisibleRange, bot.GetBotState());
		// Waypoint 0 is the path's goal (see the grid path test), so the bot is planning toward
		// the pocket.
		Assert.Equal(Flat(pocket), Flat(Way(bot).GetWayPoints()[0]), new ApproxVector());
	}

	[Fact]
	public void HurtBotRetreatsHomeAndStaysThereWhileItMends()
	{
		var terrain = Play.Start("duel", "--seed", "3", "--enemies", "1");
		var bot = Bot(terrain);
		var ship = bot.GetShip();
		// Five seconds of play take the bot out of its base first, so its return home can be
		// observed.
		Engine.Run(5f);
		Assert.False(bot.IsInBase());
		// Applies one negative change equal to the full shield plus 80% of the full structure; the
		// next assertions expect this to give LowHealth.
		ship.UpdatePoints(-ship.GetMaxShield() - 0.8f * ship.GetMaxStructure());
		Engine.Run(1.1f);
		Assert.Equal(BotStateEnum.LowHealth, bot.GetBotState());
		Assert.Equal(BotBehaviorTypeEnum.Retreat, Behaviour(bot).GetBotBehaviorType());
		// Allows up to 20 half-second steps, ten seconds in all, to reach home.
		for (int i = 0; i < 20 && !bot.IsInBase(); i++) Engine.Run(0.5f);
		Assert.True(bot.IsInBase(), "home");
		// Structure is sampled once the bot is home; a higher value a second later, with the bot
		// still in base, shows it is mending there.
		float structure = ship.structure;
		Engine.Run(1f);
		Assert.True(bot.IsInBase() && ship.structure > structure, "stays and mends");
	}

	[Fact]
	public void BotPicksUpTheItemItsDetectorFoundAndNeverAgainOffersOneItCannotReach()
	{
		var terrain = Play.Start("duel", "--seed", "3", "--enemies", "1");
		var bot = Bot(terrain);
		var detector = bot.GetItemsDetector();
		Vector3 center = bot.GetBotBase().centerPoint.position;
		bot.transform.position = center;
		terrain.DestroyAllItems();
		Engine.Run(1.5f);
		// One item inside the blockade square that closes a corner of the base: found, tried, given up.
		var walled = ((GameObject)Object.Instantiate(terrain.pItems, center + new Vector3(-4.5f, -1, -4.5f), Quaternion.identity)).GetComponent<T_Items>();
		Engine.Run(0.5f);
		Assert.True(detector.GetNearestItem() == null, "the walled item is not offered");
		// One on the base's floor: reached and picked up.
		var free = ((GameObject)Object.Instantiate(terrain.pItems, center + new Vector3(3, -1, 0), Quaternion.identity)).GetComponent<T_Items>();
		// The count is read just before the free item can be reached, so the later +1 means
		// exactly one pickup.
		int bonuses = bot.GetShip().GetStats().GetBonusesCollected();
		Engine.Run(0.3f);
		Assert.Same(free, detector.GetNearestItem());
		Engine.Run(3f);
		Assert.Equal(bonuses + 1, bot.GetShip().GetStats().GetBonusesCollected());
		// Passing the walled item's collider back through OnTriggerEnter checks that the item
		// stays rejected instead of being offered again.
		detector.OnTriggerEnter(walled.collider);
		Assert.NotSame(walled, detector.GetNearestItem());
	}

	[Fact]
	public void DestroyerGoesForTheGeneratorAndShootsIt()
	{
		var terrain = Play.Start("specialEdition", "--seed", "3");
		var generator = terrain.generators[0];
		// Every computer ship on this level lists the first generator among its destroy targets.
		Assert.All(terrain.computer_ships, s => Assert.Contains(generator.gameObject, s.GetComponent<T_EntityControl>().destroyTargets));
		var bot = Bot(terrain);
		Assert.Equal(BotBehaviorTypeEnum.Destroy, Behaviour(bot).GetBotBehaviorType());
		// Waypoint 0 is the goal, so the bot's way ends at the generator.
		Assert.Equal(Flat(generator.transform.position), Flat(Way(bot).GetWayPoints()[0]), new ApproxVector());
		// Puts the bot 4 units west of the generator, so the test does not wait for the trip
		// there.
		bot.transform.position = generator.transform.position + new Vector3(-4, 0, 0);
		float health = generator.Health;
		// The loop stops at the first change in Health, after at most five seconds.
		for (int i = 0; i < 10 && generator.Health == health; i++) Engine.Run(0.5f);
		Assert.Same(generator.gameObject, bot.GetTargetEnemy());
		Assert.True(generator.Health < health, "the generator is hit");
	}

	[Fact]
	public void PathOnTheLevelsGridRunsFromTheBotToThePlayersBase()
	{
		var terrain = Play.Start("duel", "--seed", "3", "--enemies", "1");
		var start = Bot(terrain).transform.position;
		var goal = terrain.playerBases[0].GetComponentInChildren<T_Recharging>().centerPoint.position;
		// Calls FindPath directly on the level's grid, with no bot involved.
		var path = PathFinder.GetInstance().FindPath(terrain, start, goal, PathFindingTypeEnum.TimeCost);
		// Waypoints are stored goal first: index 0 is the goal, and the last entry lies nearest
		// the start.
		Assert.Equal(goal, path.GetWayPoints()[0]);
		Assert.True(Vector3.Distance(start, path.GetWayPoints().Last()) < Vector3.Distance(start, goal), "the last waypoint is the first to go to");
		// The current index starts at the last entry, so following the path walks the list
		// backward toward index 0.
		Assert.Equal(path.GetWayPoints().Count - 1, path.GetCurrentWayPointIndex());
	}

	[Fact]
	public void BotDrillsItsWayThroughRockAlongItsPath()
	{
		var terrain = Play.Start("duel", "--seed", "3", "--enemies", "1");
		var bot = Bot(terrain);
		Vector3 center = bot.GetBotBase().centerPoint.position;
		bot.transform.position = center;
		// The identity rotation faces +z, toward the target.
		bot.transform.rotation = Quaternion.identity;
		terrain.DestroyAllItems();
		// Straight on along +z, out of the base through the rock beside its entry.
		int x = Mathf.RoundToInt(center.x) + 2, z0 = Mathf.RoundToInt(center.z) + 7;
		// The cell just past z0 must start as rock (0), or there is nothing to drill.
		Assert.Equal(0, terrain.grid[x, z0 + 1]);
		bot.MoveToPosition(new Vector3(x, center.y, z0 + 6), PathFindingTypeEnum.TimeCost);
		bool drilled = false;
		// The drill collider is sampled every step and the results are ORed, so the drill counts
		// as having run if it was enabled at any point in the six seconds.
		for (int i = 0; i < 60; i++) { Engine.Run(0.1f); drilled |= bot.GetShip().rDrill.collider.enabled; }
		Assert.True(drilled, "the drill ran");
		// The same cell now reads 1, dug.
		Assert.Equal(1, terrain.grid[x, z0 + 1]);
		Assert.True(bot.transform.position.z > z0, "through the rock");
	}

	[Fact]
	public void BotSteersToEachWaypointAndReplansHomeWhenStuck()
	{
		var terrain = Play.Start("duel", "--seed", "3", "--enemies", "1");
		var bot = Bot(terrain);
		Vector3 center = bot.GetBotBase().centerPoint.position;
		bot.transform.position = center;
		terrain.DestroyAllItems();
		Vector3 goal = center + new Vector3(3, 0, 0);
		bot.MoveToPosition(goal, PathFindingTypeEnum.NoDrill);
		var way = Way(bot);
		// Runs frames until no waypoint is left, at most 100 frames.
		for (int i = 0; i < 100 && way.HasAnyWayPoint(); i++) Engine.Frame();
		// Within 0.6 units on the ground plane counts as arrived.
		Assert.True(Distance(bot.gameObject, goal) < 0.6f, "at the goal");

		bot.MoveToPosition(center + new Vector3(-3, 0, 0), PathFindingTypeEnum.NoDrill);
		// The body is frozen right after the second order, so the bot cannot advance; this is what
		// makes it stuck.
		bot.GetComponent<Rigidbody>().isKinematic = true;
		bot.GetComponent<Rigidbody>().velocity = Vector3.zero;
		Engine.Run(2.8f);
		// After 2.8 seconds stuck, the goal of its new way is the base centre, not the point it
		// was sent to.
		Assert.Equal(Flat(center), Flat(Way(bot).GetWayPoints()[0]), new ApproxVector());
	}

	[Fact]
	public void ExploringBotPicksGoalsAllRoundIt()
	{
		var terrain = Play.Start("duel", "--seed", "3", "--enemies", "1");
		var bot = Bot(terrain);
		Vector3 at = bot.transform.position;
		var sides = new HashSet<(bool, bool)>();
		for (int i = 0; i < 40; i++) {
			// Explore may leave no goal set, which is why HasPositionToMove guards the read.
			bot.Explore();
			// Records each goal's quadrant relative to the bot's start as two flags; 40 tries must
			// reach all four quadrants.
			if (bot.HasPositionToMove()) sides.Add((Way(bot).GetWayPoints()[0].x > at.x, Way(bot).GetWayPoints()[0].z > at.z));
		}
		Assert.Equal(4, sides.Count);
	}

	[Fact]
	public void BotBesideTheMapsEdgeLooksForAnAttackMoveWithinTheGrid()
	{
		var terrain = Play.Start("duel", "--seed", "3", "--enemies", "1");
		var bot = Bot(terrain);
		// x 2.5 lies at the map's left edge, halfway along its length.
		bot.transform.position = new Vector3(2.5f, bot.transform.position.y, terrain.GetTerrainLength() / 2);
		// Passes as long as AttackMove throws nothing; its result is not checked.
		Assert.Null(Record.Exception(() => bot.AttackMove()));
	}

	[Fact]
	public void SearchThatFailsAtTheGridsEdgeLeavesNothingToTheNext()
	{
		// A tunnel along the grid's edge, inside the border, and a goal in the border that no way reaches.
		var terrain = Terrain(9);
		// Column 1 is border; these cells open it from y 2 to 6, beside the dug field.
		for (int y = 2; y < 7; y++) terrain.grid[1, y] = 1;
		// Places a prohibited area on the later goal (5, 4).
		var areas = new List<ProhibitedArea> { new ProhibitedArea(new Vector2(5, 4), 0.5f, 50) };
		// This search aims at (0, 0), in the border; its outcome and any exception are ignored,
		// because only what it leaves behind matters.
		Record.Exception(() => PathFinder.GetInstance().FindPath(terrain, new Vector3(4, 0, 4), new Vector3(0, 0, 0), PathFindingTypeEnum.TimeCost, areas));
		// A fresh search, one cell over on open ground, must cost 10, the same as the plain step
		// in the cost theory, which shows no cost or node carried over from the failed search.
		Assert.Equal(10, PathFinder.GetInstance().FindPath(terrain, new Vector3(4, 0, 4), new Vector3(5, 0, 4), PathFindingTypeEnum.TimeCost).GetGValue());
	}

	// ---- the first scene's bot (T_BotControl) ----

	static T_BotControl SceneBot() => GameObject.Find("Computer").GetComponent<T_BotControl>();

	/// <summary>
	/// A wrong name makes GetField return null, so the GetValue call then throws a
	/// NullReferenceException.
	/// </summary>
	static object Field(T_BotControl bot, string name) =>
		typeof(T_BotControl).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(bot);

	/// <summary>
	/// The recharging pad of the first computer base.
	/// </summary>
	static T_Recharging SceneBotBase(T_Terrain terrain) => terrain.computerBases[0].GetComponentInChildren<T_Recharging>();

	/// <summary>The scene's bot put down at a point of its base, still, facing the heading given, with its goal cleared, recharging.</summary>
	static T_BotControl Dock(Vector3 at, float heading)
	{
		var bot = SceneBot();
		bot.transform.position = at;
		bot.transform.rotation = Quaternion.Euler(0, heading, 0);
		// The chained assignment sets both the linear and the angular velocity to zero.
		bot.rigidbody.velocity = bot.rigidbody.angularVelocity = Vector3.zero;
		bot.SetStance(StanceState.recharging);
		bot.enabled = false;
		// The component is toggled off and on after SetStance, so the re-enable already sees the
		// recharging stance.
		bot.enabled = true;
		return bot;
	}

	[Fact]
	public void SceneBotLeavingItsBaseTurnsToItsExitGoal()
	{
		var terrain = Play.Start("scene1", "--map", "15", "--seed", "4", "--enemies", "1");
		var pad = SceneBotBase(terrain);
		// Half a unit off the centre in both x and z, about 0.7 units away.
		Vector3 at = pad.centerPoint.position + new Vector3(0.5f, 0, 0.5f);
		// Within about 2.2 units of the centre it makes for its first entry.
		Vector3 goal = pad.entryPoint_1.position;
		// Heading 90 faces +x, so the bot has to turn to face the entry.
		var bot = Dock(at, 90);
		Engine.Run(1);
		float wanted = Quaternion.LookRotation(Flat(goal - at)).eulerAngles.y;
		// DeltaAngle gives the signed shortest difference, so 359 against 2 counts as 3 degrees;
		// anything within 5 degrees passes.
		Assert.InRange(Mathf.DeltaAngle(bot.transform.eulerAngles.y, wanted), -5, 5);
		// The bot must be at least one unit nearer the entry, on the ground plane, than where it
		// started.
		Assert.True(Distance(bot.gameObject, goal) < Vector3.Distance(Flat(at), Flat(goal)) - 1, "it drives toward it");
	}

	[Fact]
	public void SceneBotBackHomeLowOnEnergyStaysAtItsStationUntilRestored()
	{
		var terrain = Play.Start("scene1", "--map", "15", "--seed", "4", "--enemies", "1");
		Vector3 station = SceneBotBase(terrain).centerPoint.position;
		var ship = SceneBot().GetComponent<Ship>();
		// Runs half a second of play before the bot is docked.
		Engine.Run(0.5f);
		var bot = Dock(station, 0);
		ship.energy = 1000;
		// Energy 1000 and structure 50 leave the ship low on both; after four seconds, energy must
		// exceed 2500 while structure is still below full.
		ship.structure = 50;
		Engine.Run(4);
		Assert.True(ship.energy > 2500 && ship.structure < ship.GetMaxStructure(), "recharged past low power, not yet mended");
		// Within one unit of the station: the bot did not leave while recharging.
		Assert.True(Distance(bot.gameObject, station) < 1, "still at its station");
	}

	[Fact]
	public void SceneBotNearHomeCutsTheRestOfItsRouteAndMakesForItsOwnBaseEntry()
	{
		var terrain = Play.Start("scene1", "--map", "15", "--seed", "4", "--enemies", "1");
		var bot = SceneBot();
		var pad = SceneBotBase(terrain);
		// It drills out and records its route; a goal at the map's edge turns it back along that route, and once near home
		// it drops the rest of the way and makes for the nearest entry.
		var before = new List<object>();
		int wp = 0;
		// Each frame stores the way and index before stepping, capped at 45 seconds of game time,
		// so once entrySet turns true, before and wp hold the values from the frame before the
		// switch.
		while (!(bool)Field(bot, "entrySet") && Time.time < 45) {
			before = ((UnityScript.Lang.Array)Field(bot, "way")).Cast<object>().ToList();
			wp = (int)Field(bot, "routeWp");
			Engine.Frame();
		}
		var way = ((UnityScript.Lang.Array)Field(bot, "way")).Cast<object>().ToList();
		// The stance field is compared by its int value.
		Assert.Equal(1, (int)Field(bot, "stance"));
		// The new first waypoint lies within 5.5 units of the pad's object on the ground plane.
		Assert.True(Distance(pad.gameObject, (Vector3)way[0]) < 5.5f, "an entry of its own base");
		// The rest of the way must equal the old route past index wp: with wp 3, old entries from
		// index 4 on become new entries from index 1 on.
		Assert.Equal(before.Skip(wp + 1), way.Skip(1));
		// Runs frames for up to ten more seconds, until stance reads 3.
		for (float end = Time.time + 10; (int)Field(bot, "stance") != 3 && Time.time < end; ) Engine.Frame();
		Assert.True(Distance(bot.gameObject, pad.centerPoint.position) < 8, "home");
	}

	[Fact]
	public void SceneBotFiresAtAPlayerWhoseDrillRunsBetweenThem()
	{
		var terrain = Play.Start("scene1", "--map", "15", "--seed", "4", "--enemies", "1");
		Vector3 center = SceneBotBase(terrain).centerPoint.position;
		var player = terrain.player_ships[0];
		player.transform.position = center + new Vector3(-4, 0, 0);
		player.transform.rotation = Quaternion.LookRotation(Vector3.right);
		// The player stands 4 units west facing +x, and the bot 4 units east at heading 270,
		// facing -x, so the two face each other across the centre.
		var bot = Dock(center + new Vector3(4, 0, 0), 270);
		bot.rigidbody.isKinematic = true;
		// Both bodies are kinematic, so neither ship moves during the test.
		player.rigidbody.isKinematic = true;
		// The player's drill runs before the bot looks.
		bot.enabled = false;
		// The Fire2 button is set and never released in this test.
		Input.SetButton("Fire2", true);
		Engine.Run(0.1f);
		Assert.True(player.GetComponent<Ship>().rDrill.collider.enabled, "the player drills");
		bot.enabled = true;
		bool fired = false;
		// Checks up to 30 frames for a laser fired by the bot and stops at the first one found.
		for (int i = 0; i < 30 && !fired; i++) {
			Engine.Frame();
			fired = Object.FindObjectsOfType(typeof(T_Laser)).Cast<T_Laser>().Any(l => l.GetFiringEntity() == bot.gameObject);
		}
		Assert.True(fired);
	}

	class ApproxVector : IEqualityComparer<Vector3>
	{
		public bool Equals(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 0.01f;
		/// <summary>
		/// The constant hash stays consistent with the distance-based Equals, which is not
		/// transitive and so allows no finer hash; Equals treats vectors within 0.01 units as the
		/// same.
		/// </summary>
		public int GetHashCode(Vector3 v) => 0;
	}

	// ---- state resolution ----

	[Theory]
	[InlineData(1f, 1f, false, BotStateEnum.Idle)]
	[InlineData(1f, 1f, true, BotStateEnum.SeeEnemy)]
	[InlineData(1f, 0.05f, true, BotStateEnum.LowHealth)]
	[InlineData(0.05f, 0.05f, true, BotStateEnum.LowEnergy)]
	public void StateIsResolvedInItsOrderOfPriority(float energy, float structure, bool enemyInSight, BotStateEnum state)
	{
		var terrain = Play.Start("duel", "--seed", "3", "--enemies", "1");
		var bot = Bot(terrain);
		var ship = bot.GetShip();
		Vector3 center = bot.GetBotBase().centerPoint.position;
		// The bot is frozen 4 units west, facing +x; when the enemy flag is set, the player goes 4
		// units east, 8 units ahead.
		Freeze(bot, center + new Vector3(-4, 0, 0), Vector3.right);
		if (enemyInSight) terrain.player_ships[0].transform.position = center + new Vector3(4, 0, 0);
		// The cast truncates: 0.05 of a maximum of 3000 gives 150.
		ship.energy = (int)(energy * ship.GetMaxEnergy());
		ship.structure = structure * ship.GetMaxStructure();
		Engine.Run(1.1f);
		// The rows give the order: low structure with an enemy in sight gives LowHealth, and low
		// energy as well gives LowEnergy, so energy outranks health, which outranks a seen enemy.
		Assert.Equal(state, bot.GetBotState());
	}

	// ---- weapon choice ----

	[Theory]
	[InlineData(20, 50, 8f, false, "T_Rocket")]
	[InlineData(20, 50, 8f, true, "T_Bullet")]
	[InlineData(10, 10, 4f, false, "T_Bullet")]
	public void BotFiresThePreferredUsableWeaponForTheRangeAndNeverMines(int gatling, int rocket, float distance, bool noRockets, string shot)
	{
		var terrain = Play.Start("duel", "--seed", "3", "--enemies", "1");
		var bot = Bot(terrain);
		var weapons = bot.GetWeapons();
		// The template is shared by every bot of its type, so its preferences are put back afterwards.
		Hashtable preferences = bot.GetBotConfig().WeaponPreferences, kept = (Hashtable)preferences.Clone();
		// Mine gets the highest preference, 100, yet no row expects a mine, so a mine is never
		// chosen; laser and plasma get 0.
		foreach (var (weapon, preference) in new[] { (WeaponState.mine, 100), (WeaponState.gatling, gatling), (WeaponState.rocket, rocket),
			(WeaponState.laser, 0), (WeaponState.plasma, 0) })
			preferences[weapon] = preference;
		while (weapons.GetGatlingLevel() < weapons.GetRocketLevel()) weapons.GatlingLevelUp();
		while (weapons.GetRocketLevel() < weapons.GetGatlingLevel()) weapons.RocketLevelUp();
		// With no rocket ammo, the bot falls back to the gatling even though rocket is preferred
		// 50 to 20.
		if (noRockets) weapons.SetAmmo("rocket", 0);
		Vector3 center = bot.GetBotBase().centerPoint.position;
		Freeze(bot, center + new Vector3(-4, 0, 0), Vector3.right);
		// The player sits distance minus 4 past the centre and the bot 4 before it, so the gap is
		// exactly distance: 8 or 4 units.
		terrain.player_ships[0].transform.position = center + new Vector3(distance - 4, 0, 0);
		Engine.Run(2.5f);
		// The preferences are restored before the assertion, so a failing test still leaves the
		// shared template as it found it.
		foreach (DictionaryEntry kept1 in kept) preferences[kept1.Key] = kept1.Value;
		// Exactly one weapon type may be in flight after 2.5 seconds.
		Assert.Equal(new[] { shot }, Shots(bot.gameObject));
	}

	// ---- path costs ----

	[Theory]
	[InlineData(false, PathFindingTypeEnum.TimeCost, 0f, 10)]
	[InlineData(true, PathFindingTypeEnum.TimeCost, 0f, 25)]
	[InlineData(true, PathFindingTypeEnum.EnergyCost, 0f, 460)]
	[InlineData(false, PathFindingTypeEnum.EnergyCost, 0.5f, 60)]
	public void AStepCostsWhatItsCellAndTheCellsBesideItAsk(bool rock, PathFindingTypeEnum type, float prohibitedRadius, int cost)
	{
		// With rock, each column from x 2 to 6 gets a wall from y 2 to 6, which fills the whole 5
		// by 5 field.
		var terrain = rock ? Terrain(9, Enumerable.Range(2, 5).SelectMany(x => Wall(x, 2, 6)).ToArray()) : Terrain(9);
		var areas = new List<ProhibitedArea> { new ProhibitedArea(new Vector2(5, 4), prohibitedRadius, 50) };
		// One step from (4,4) to (5,4) costs 10 on open ground in time cost, 25 through rock, 460
		// through rock in energy cost, and 60 in energy cost when the prohibited area sits on the
		// goal; the areas list is passed only when the radius is above 0.
		var path = PathFinder.GetInstance().FindPath(terrain, new Vector3(4, 0, 4), new Vector3(5, 0, 4), type, prohibitedRadius > 0 ? areas : null);
		Assert.Equal(cost, path.GetGValue());
	}

	[Fact]
	public void PathCostsFollowTheDrillingRule()
	{
		// The rock wall stands at x 5 from y 2 to 7, which leaves y 8 to 11 open beside it in a
		// size-14 grid.
		var terrain = Terrain(14, Wall(5, 2, 7));
		var start = new Vector3(2, 0, 4);
		var goal = new Vector3(9, 0, 4);
		var around = PathFinder.GetInstance().FindPath(terrain, start, goal, PathFindingTypeEnum.NoDrill);
		var through = PathFinder.GetInstance().FindPath(terrain, start, goal, PathFindingTypeEnum.TimeCost);
		Assert.NotNull(around);
		Assert.NotNull(through);
		// NoDrill still reaches the goal by going around the end of the wall.
		Assert.Equal(goal, around.GetWayPoints()[0]);
		Assert.True(through.GetGValue() < around.GetGValue(), "drilling through is cheaper in time");
		// A start equal to the goal gives null, not an empty path.
		Assert.Null(PathFinder.GetInstance().FindPath(terrain, start, start, PathFindingTypeEnum.TimeCost));
	}

	[Theory]
	[InlineData(0, PathFindingTypeEnum.NoDrill)]
	[InlineData((int)T_Blocks.blockade, PathFindingTypeEnum.EnergyCost)]
	public void NoPathThroughAWallThatClosesTheWay(int wall, PathFindingTypeEnum type)
	{
		// In a size-12 grid, open cells run from 2 to 9, so this wall spans the whole field and no
		// way goes around it.
		var terrain = Terrain(12, Wall(5, 2, 9));
		// Overwrites the wall cells with the row's value: rock for NoDrill, blockade for
		// EnergyCost.
		foreach (var (x, y) in Wall(5, 2, 9)) terrain.grid[x, y] = wall;
		Assert.Null(PathFinder.GetInstance().FindPath(terrain, new Vector3(2, 0, 4), new Vector3(9, 0, 4), type));
	}

	[Fact]
	public void FoundPathIsNeverDearerThanAWayThroughAnotherCell()
	{
		// A node whose cost drops while it waits in the open list must move up the heap, or a dearer way is returned.
		var terrain = Terrain(9, (2, 6), (6, 6), (5, 5), (6, 5), (3, 3), (4, 3), (6, 3), (3, 2), (5, 2));
		var finder = PathFinder.GetInstance();
		Vector3 a = new Vector3(3, 0, 3), b = new Vector3(5, 0, 3), c = new Vector3(3, 0, 4);
		int direct = finder.FindPath(terrain, a, b, PathFindingTypeEnum.EnergyCost).GetGValue();
		// Adds the cost from a to c and from c to b; the direct search must not cost more than
		// this sum.
		int viaC = finder.FindPath(terrain, a, c, PathFindingTypeEnum.EnergyCost).GetGValue() + finder.FindPath(terrain, c, b, PathFindingTypeEnum.EnergyCost).GetGValue();
		Assert.True(direct <= viaC, $"direct {direct}, through the other cell {viaC}");
	}
}
