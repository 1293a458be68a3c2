/*
 * Each test starts a seeded duel through Duel and Play.Start. It then drives the player's ship
 * only through Input (axes, buttons and keys) or through direct calls on its components, advances
 * time with Engine.Frame or Engine.Run, and checks positions, energy, ammo, the weapon chosen and
 * the floating damage numbers. The helpers keep no state of their own: Player, PlayerShip,
 * Weaponry and Park look everything up in the running level, so Duel must be called before any of
 * them. The xUnit "engine" collection keeps these tests from running in parallel with others in
 * that collection.
 */
using System.Collections.Generic;
using System.Linq;
using AllEnums;
using UnityEngine;
using Xunit;

/// <summary>The player's ship driven as a player does (layout "Player"): thrust, steering, drilling, the five weapons,
/// the weapon choice and the damage it takes.</summary>
[Collection("engine")]
public class PlayerShipTests
{
	// A duel with the player's ship at (29, 27) in its base, dug ground to the north, rock east of x 34; the cursor
	// straight above the ship, so it faces north. BotTemplates draws from Random once, when first used in the
	// process; it is run before the seed is set so that every test gets the same tunnels.
	static T_Terrain Duel(params string[] more)
	{
		// RunClassConstructor runs a static constructor at most once per process, so only the
		// first test to get here triggers the draw; this call and the later one inside Play.Start
		// then do nothing.
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BotTemplates).TypeHandle);
		// The extra arguments go after the fixed ones, so tests that pass "--enemies 2" repeat a
		// flag already given here.
		var terrain = Play.Start(new[] { "duel", "--map", "11", "--seed", "51", "--enemies", "1" }.Concat(more).ToArray());
		// This is the top middle of the 1024 by 768 screen the tests assume, since mouse y counts
		// up from the bottom.
		Input.mousePosition = new Vector3(512, 768, 0);
		// Half a second gives the ship time to swing round to the cursor before the test begins.
		Engine.Run(0.5f);
		return terrain;
	}

	/// <summary>
	/// Each of these reads Play.Terrain again on every access, so it always follows the duel the
	/// current test started.
	/// </summary>
	static GameObject Player => Play.Terrain.player_ships[0];
	static Ship PlayerShip => Player.GetComponent<Ship>();
	static T_Weaponry Weaponry => Player.GetComponent<T_Weaponry>();

	// Off the base's recharging pad, so energy spent stays spent.
	static void OffThePad() => Player.transform.position = new Vector3(29, -0.5f, 33);

	// A computer ship held where it is put (its bot and weapons off), facing along the heading.
	static Ship Park(float x, float z, float heading = 180, int which = 0)
	{
		// Index 1 exists only when the duel was started with two enemies.
		var computer = Play.Terrain.computer_ships[which];
		computer.GetComponent<T_EntityControl>().enabled = false;
		computer.GetComponent<T_Weaponry>().GatlingOff();
		computer.GetComponent<Ship>().EndDrill();
		computer.transform.position = new Vector3(x, -0.5f, z);
		computer.transform.rotation = Quaternion.Euler(0, heading, 0);
		// Velocities are zeroed so the ship stays where it was put and does not carry its old
		// motion.
		computer.rigidbody.velocity = Vector3.zero;
		computer.rigidbody.angularVelocity = Vector3.zero;
		return computer.GetComponent<Ship>();
	}

	/// <summary>
	/// The key is down for one frame and up for the next, so the game sees exactly one press.
	/// </summary>
	static void Press(string key)
	{
		Input.SetKey(key, true);
		Engine.Frame();
		Input.SetKey(key, false);
		Engine.Frame();
	}

	/// <summary>
	/// The frame after release lets the game register the button going up; otherwise the next Click
	/// or Press could run into a button still held.
	/// </summary>
	static void Click(float seconds = 0.1f)
	{
		Input.SetButton("Fire1", true);
		Engine.Run(seconds);
		Input.SetButton("Fire1", false);
		Engine.Frame();
	}

	// Runs on, noting each damage number (T_DmgInfo) shown with its text and the heights it rose through.
	static List<(string text, float from, float to)> RunNotingDamage(float seconds)
	{
		// Entries are keyed by instance id, so a number seen over many frames counts once: the
		// first sighting stores its text and height, and later ones only move "to".
		var seen = new Dictionary<int, (string text, float from, float to)>();
		float end = Time.unscaledTime + seconds;
		// The small margin stops rounding in the summed frame times from adding one frame past the
		// span.
		while (Time.unscaledTime < end - 1e-4f) {
			Engine.Frame();
			foreach (T_DmgInfo d in Object.FindObjectsOfType(typeof(T_DmgInfo))) {
				float y = d.transform.position.y;
				seen[d.GetInstanceID()] = seen.TryGetValue(d.GetInstanceID(), out var n) ? (n.text, n.from, y) : (d.GetComponent<TextMesh>().text, y, y);
			}
		}
		// A number created and destroyed between two scans would be missed; one that lasts at
		// least one frame is caught.
		return seen.Values.ToList();
	}

	static IEnumerable<T> All<T>() where T : Object => Object.FindObjectsOfType(typeof(T)).Cast<T>();

	// Runs on, counting the objects of that kind that appear.
	static int RunCounting<T>(float seconds) where T : Object
	{
		// The ids already present are seeded first and subtracted at the end, so only objects that
		// appear during the run are counted.
		var seen = new HashSet<int>(All<T>().Select(o => o.GetInstanceID()));
		int before = seen.Count;
		float end = Time.unscaledTime + seconds;
		while (Time.unscaledTime < end - 1e-4f) {
			Engine.Frame();
			seen.UnionWith(All<T>().Select(o => o.GetInstanceID()));
		}
		return seen.Count - before;
	}

	// JOBS

	[Fact]
	public void ThrustAndSteeringMoveAndTurnTheShipAndSpendEnergy()
	{
		// In this test the turning comes from the Steering and Mouse X axes, not from the cursor.
		Duel("--camera", "1");
		OffThePad();
		// One frame after the move, so the start position is read once it has taken effect.
		Engine.Frame();
		Vector3 start = Player.transform.position;
		Input.SetAxis("Vertical", 1);
		Engine.Run(1f);
		Input.SetAxis("Vertical", 0);
		// Forward is +z because Duel left the ship facing the cursor, north.
		Assert.True(Player.transform.position.z - start.z > 2f, "forward thrust moves it along its heading, north");
		Assert.InRange(Player.transform.position.x - start.x, -0.3f, 0.3f);
		Assert.True(PlayerShip.energy < PlayerShip.GetMaxEnergy(), "moving costs energy");

		Input.SetAxis("Steering", 1);
		Engine.Run(0.2f);
		Input.SetAxis("Steering", 0);
		Engine.Run(0.5f);
		float heading = Player.transform.eulerAngles.y;
		// eulerAngles.y lies in 0 to 360, so a right turn from 0 must land between 20 and 180
		// degrees.
		Assert.InRange(heading, 20f, 180f);
		Vector3 turned = Player.transform.position;
		Input.SetAxis("Vertical", 1);
		Engine.Run(0.4f);
		Input.SetAxis("Vertical", 0);
		Assert.True(Vector3.Angle(Player.transform.position - turned, Player.transform.forward) < 20f, "thrust follows the new heading");
		Input.SetAxis("Mouse X", -2);
		Engine.Run(0.2f);
		Input.SetAxis("Mouse X", 0);
		Engine.Run(0.5f);
		Assert.True(Player.transform.eulerAngles.y < heading - 5f, "the mouse turns it back");
	}

	/// <summary>
	/// A cursor right of the 512 centre should give heading 90 (east, +x) and one left of it 270;
	/// 384 is half the height.
	/// </summary>
	[Theory]
	[InlineData(900, 384, 90)]
	[InlineData(124, 384, 270)]
	public void WithTheCameraStraightDownTheShipTurnsTowardTheCursor(float x, float yFromTop, float heading)
	{
		Duel("--camera", "0");
		Input.mousePosition = new Vector3(x, 768 - yFromTop, 0);
		Engine.Run(1.5f);
		Assert.InRange(Player.transform.eulerAngles.y, heading - 3, heading + 3);
	}

	[Fact]
	public void TheDrillDigsTheRockAheadAndTheShipFollowsIntoIt()
	{
		var terrain = Duel();
		// Half the height is 384 whether it is counted from the top or the bottom, so this cursor
		// turns the ship east, toward the rock.
		Input.mousePosition = new Vector3(900, 384, 0);
		Engine.Run(1f);
		// A cell is 0 while it is rock and 1 once dug.
		Assert.Equal(0, terrain.grid[36, 27]);
		Input.SetButton("Fire2", true);
		Input.SetAxis("Horizontal", 1);
		Engine.Run(1.5f);
		Input.SetAxis("Horizontal", 0);
		Assert.Equal(1, terrain.grid[36, 27]);
		// GetMBlock(3, 2) is the tile that holds cell (36, 27). In its mesh a vertex's index is 11
		// times its x offset from the tile corner plus its z offset, and a dug cell sits at height
		// -2.
		T_Mesh tile = terrain.GetMBlock(3, 2);
		Vector3 corner = tile.GetPos();
		Assert.Equal(-2f, tile.GetComponent<MeshFilter>().mesh.vertices[11 * (36 - (int)corner.x) + 27 - (int)corner.z].y);
		Assert.True(Player.transform.position.x > 36f, "the ship moved into the dug rock");
		int energy = PlayerShip.energy;
		Engine.Run(1f);
		// One second of drilling costs between 500 and 530 energy.
		Assert.InRange(energy - PlayerShip.energy, 500, 530);

		Input.SetButton("Fire2", false);
		Engine.Frame();
		// Releasing Fire2 switches the drill's collider off, and the next half second then costs
		// no energy.
		Assert.False(PlayerShip.rDrill.collider.enabled);
		energy = PlayerShip.energy;
		Engine.Run(0.5f);
		Assert.Equal(energy, PlayerShip.energy);
	}

	[Fact]
	public void AShipThrustAtRockComesToRestTouchingIt()
	{
		Duel("--camera", "1");
		// Heading 100 points just south of east, toward the rock face.
		Player.transform.rotation = Quaternion.Euler(0, 100, 0);
		Input.SetAxis("Vertical", 1);
		Engine.Run(3f);
		Assert.True(Player.rigidbody.velocity.sqrMagnitude < 0.01f, "at rest");
		// The hull's east edge stops within 0.05 of x 34.5, against the face and not inside the
		// rock; z stays within half a unit of where it started.
		Assert.InRange(Player.collider.bounds.max.x, 34.45f, 34.55f);
		Assert.InRange(Player.transform.position.z, 26f, 26.5f);
	}

	[Fact]
	public void ATurnedShipPassesARockCornerItsShapeClears()
	{
		Duel();
		Player.transform.position = new Vector3(32.9f, -0.5f, 25.5f);
		// This cursor is up and to the right of centre, so the ship turns north-east before
		// thrusting past the corner.
		Input.mousePosition = new Vector3(812, 684, 0);
		Engine.Run(1f);
		Input.SetAxis("Vertical", 1);
		Engine.Run(1f);
		Assert.True(Player.transform.position.z > 27.2f, "past the corner of the rock at (33.5, 27.5)");
	}

	[Fact]
	public void GatlingFiresTenBulletsASecondThatHitTheComputerShip()
	{
		Duel();
		// The computer ship is 8 units straight ahead of the ship, which faces north.
		var computer = Park(29, 35);
		Engine.Frame();
		float shield = computer.shield;
		Input.SetButton("Fire1", true);
		Engine.Run(0.2f);
		var bullet = All<T_Bullet>().First();
		// Bullets leave at about 21 units a second, northward.
		Assert.InRange(bullet.rigidbody.velocity.z, 20.9f, 21.1f);
		Engine.Run(0.8f);
		Input.SetButton("Fire1", false);
		// One second held at ten shots a second leaves the ammo in a range one wide either side,
		// to allow for frame timing.
		Assert.InRange(Weaponry.GetAmmo("gatling"), 389, 391);
		var hits = RunNotingDamage(1f);
		Assert.True(hits.Count >= 5);
		Assert.All(hits, h => Assert.Equal("-8", h.text));
		Assert.True(computer.shield < shield - 30);
		// The damage stat equals 8 times the numbers shown, so each bullet that hit counted once.
		Assert.Equal(8 * hits.Count, PlayerShip.GetStats().GetDamageDone());
	}

	[Fact]
	public void OneRocketAPressFromAlternateSidesThatExplodesOnTheComputerShip()
	{
		Duel();
		// The target sits a little to one side, within reach of a rocket from either launch side.
		var computer = Park(29.3f, 32.5f);
		Press("2");
		Input.SetButton("Fire1", true);
		Engine.Run(0.2f);
		var first = All<T_Rocket>().Single();
		// The sign of the rocket's offset along the ship's right vector tells which side it left
		// from.
		float lateral = Vector3.Dot(first.transform.position - Player.transform.position, Player.transform.right);
		float launchSpeed = first.rigidbody.velocity.magnitude;
		Engine.Run(0.3f);
		Assert.InRange(launchSpeed, 4.9f, 5.1f);
		Assert.True(first.rigidbody.velocity.magnitude > 5.5f, "it accelerates after 0.3 s");
		Engine.Run(0.5f);
		// Holding Fire1 for a whole second spent just one rocket, so a held button does not fire
		// again.
		Assert.Equal(19, Weaponry.GetAmmo("rocket"));
		Input.SetButton("Fire1", false);
		Engine.Frame();
		Input.SetButton("Fire1", true);
		Engine.Frame();
		Input.SetButton("Fire1", false);
		var second = All<T_Rocket>().Single(r => r != first);
		Assert.True(lateral * Vector3.Dot(second.transform.position - Player.transform.position, Player.transform.right) < 0, "the other side");
		var hits = RunNotingDamage(1.5f);
		Assert.Equal(2, hits.Count(h => h.text == "-25"));
		// Two direct hits alone would leave the shield at exactly 50, so the strict "below 50"
		// needs blast damage on top.
		Assert.True(computer.shield < 100 - 50, "25 a hit and the blast around it");
	}

	[Fact]
	public void AMineDroppedBehindIsSetOffByAnotherShipNotByItsDropper()
	{
		Duel();
		OffThePad();
		var computer = Park(29, 39);
		Press("3");
		Click();
		var mine = All<T_Mine>().Single();
		// The ship is at z 33 facing north, so z near 32 puts the mine one unit behind it.
		Assert.InRange(mine.transform.position.z, 31.8f, 32.2f);
		var xs = new List<float>();
		// Right 0.6 s, left 1 s, right 0.8 s takes the ship off the mine, back across it and off
		// again.
		foreach (var (strafe, seconds) in new[] { (1f, 0.6f), (-1f, 1f), (1f, 0.8f) }) {
			Input.SetAxis("Horizontal", strafe);
			Engine.Run(seconds);
			xs.Add(Player.transform.position.x);
		}
		Input.SetAxis("Horizontal", 0);
		Engine.Run(0.5f);
		Assert.True(xs[0] > 30.5f && xs[1] < 29.5f && Player.transform.position.x > 31f, "off the mine, back over it, off again");
		Assert.False(mine.destroyed, "its dropper never sets it off");
		float structure = PlayerShip.structure, shield = PlayerShip.shield;

		for (int i = 0; i < 60 && !mine.destroyed; i++) {
			// The velocity is set again every frame because the ship's own physics would change
			// it; the 60-frame cap keeps the loop from running on if the mine never goes off.
			computer.rigidbody.velocity = new Vector3(0, 0, -4);
			Engine.Frame();
		}
		Assert.True(mine.destroyed, "another ship entering it sets it off");
		Engine.Frame();
		Assert.True(computer.shield < 100, "the blast damages that ship");
		// Shield is cast to float so the two tuples have the same types and compare by value.
		Assert.Equal((structure, shield), (PlayerShip.structure, (float)PlayerShip.shield));
	}

	[Fact]
	public void AMineGoesOffOnceWhenTwoShipsEnterItTogether()
	{
		Duel("--enemies", "2");
		Player.transform.position = new Vector3(38, -0.5f, 36);
		var left = Park(35.5f, 35, 90);
		// The two ships face each other, one on each side of where the mine will drop.
		var right = Park(40.5f, 35, 270, 1);
		Press("3");
		Click();
		Assert.InRange(All<T_Mine>().Single().transform.position.z, 34.8f, 35.2f);
		Player.transform.position = new Vector3(34, -0.5f, 38);
		Engine.Frame();
		// Both ships are moved onto the mine in the same frame, one unit either side of it, and
		// only one explosion may follow.
		left.transform.position = new Vector3(37, -0.5f, 35);
		right.transform.position = new Vector3(39, -0.5f, 35);
		Assert.Equal(1, RunCounting<T_MineExplosion>(0.3f));
	}

	[Fact]
	public void AMineBlastPassesOverAMineBehindRockAndHitsTheShipThatSetItOff()
	{
		Duel();
		Press("3");
		// A mine south-east of the rock at (42-44, 35), dropped facing south; then one west of the rock.
		Input.mousePosition = new Vector3(512, 0, 0);
		Player.transform.position = new Vector3(44, -0.5f, 33);
		Player.transform.rotation = Quaternion.Euler(0, 180, 0);
		Engine.Run(0.2f);
		Click();
		var behindRock = All<T_Mine>().Single();
		Input.mousePosition = new Vector3(512, 768, 0);
		Player.transform.position = new Vector3(41, -0.5f, 36);
		Player.transform.rotation = Quaternion.identity;
		Engine.Run(0.2f);
		Click();
		var mine = All<T_Mine>().Single(m => m != behindRock);
		Assert.Equal(new Vector2(41, 35), new Vector2(Mathf.Round(mine.transform.position.x), Mathf.Round(mine.transform.position.z)));
		Player.transform.position = new Vector3(34, -0.5f, 38);
		var computer = Park(38.5f, 35, 90);
		for (int i = 0; i < 60 && !mine.destroyed; i++) {
			computer.rigidbody.velocity = new Vector3(4, 0, 0);
			Engine.Frame();
		}
		// The extra frame lets the blast resolve before anything is checked.
		Engine.Frame();
		Assert.True(mine.destroyed);
		Assert.False(behindRock.destroyed, "the rock shields it");
		Assert.True(computer.shield < 100, "the blast damages the ship that set it off");
	}

	[Fact]
	public void ARocketExplodesOnAnObstacleWithoutABody()
	{
		Duel();
		OffThePad();
		var obstacle = new GameObject("Obstacle");
		// The obstacle has only a collider and no Rigidbody, and it stands 3 units ahead of the
		// ship off the pad.
		obstacle.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
		obstacle.transform.position = new Vector3(29, -0.5f, 36);
		Press("2");
		Click(0.05f);
		var rocket = All<T_Rocket>().Single();
		Engine.Run(1f);
		Assert.True(rocket.destroyed, "it exploded on the obstacle");
		// errorCount stays 0 only if nothing was logged as an error while the rocket hit.
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void TheLaserCosts2000AShotEvery15SecondsAndHitsTheFirstShipAhead()
	{
		Duel();
		var computer = Park(29, 35);
		Press("4");
		int energy = PlayerShip.energy;
		Input.SetButton("Fire1", true);
		Engine.Frame();
		// The whole 2000 goes in the first frame the button is held.
		Assert.Equal(energy - 2000, PlayerShip.energy);
		var hits = RunNotingDamage(1.3f);
		Assert.Equal("-56", hits.Single().text);
		// Worked timing: the shot goes at t = 0 and no new beam appears by about 1.4 s, but one
		// does by about 1.6 s, so with Fire1 held the next shot comes 1.5 s later.
		Assert.Equal(0, RunCounting<T_Laser>(0.1f));
		Assert.Equal(1, RunCounting<T_Laser>(0.2f));
	}

	[Fact]
	public void PlasmaChargesWhileHeldAndHitsWhenReleased()
	{
		Duel();
		OffThePad();
		var computer = Park(29, 41);
		computer.rDrill.GetComponent<T_Drill>().Go(computer.transform.forward); // its drill in the shot's way
		Press("5");
		int energy = PlayerShip.energy;
		Input.SetButton("Fire1", true);
		Engine.Frame();
		int charging = PlayerShip.energy;
		// The first frame of charging costs between 250 and 501 energy.
		Assert.InRange(energy - charging, 250, 501);
		Engine.Run(1f);
		var ball = All<T_Plasma>().Single();
		// While the button is held the ball stays still and keeps draining at least 100 energy a
		// second.
		Assert.Equal(0f, ball.rigidbody.velocity.magnitude);
		Assert.True(charging - PlayerShip.energy >= 100, "a drain while held");
		Input.SetButton("Fire1", false);
		Engine.Frame();
		Assert.True(ball.rigidbody.velocity.z > 5f, "released, it flies ahead");
		var hits = RunNotingDamage(1.5f);
		Assert.Equal("-19", hits.Single().text);
		Assert.True(computer.shield < 100);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void TheWeaponsKeysCycleThroughUsableWeaponsAndKeysChooseDirectly()
	{
		Duel("--tech", "0");
		var chosen = new List<WeaponState>();
		foreach (var key in new[] { "'", "'", "'", ";", "4", "2", "1" }) {
			Press(key);
			chosen.Add(Weaponry.selectedWp);
		}
		// The apostrophe steps forward (gatling, rocket, mine, back to gatling) and the semicolon
		// steps back. Key 4 leaves mine chosen because the laser is not usable here.
		Assert.Equal(new[] { WeaponState.rocket, WeaponState.mine, WeaponState.gatling, WeaponState.mine, WeaponState.mine, WeaponState.rocket, WeaponState.gatling }, chosen);
		Weaponry.SetAmmo("rocket", 0);
		Press("'");
		Assert.Equal(WeaponState.mine, Weaponry.selectedWp);
		// Eight presses change the choice seven times (key 4 changes nothing), so the sound plays
		// only on a change.
		Assert.Equal(7, GameObject.Find("sWeaponChange").audio.playCount);
	}

	[Theory]
	[InlineData(0, "-5")]
	[InlineData(1, "-8")]
	[InlineData(2, "-10")]
	public void DamageFromComputerShipsToThePlayerFollowsTheDifficulty(int difficulty, string number)
	{
		// Difficulty 0, 1 and 2 give 5, 8 and 10 damage for the same single bullet.
		Duel("--difficulty", difficulty.ToString());
		var computer = Park(29, 34);
		var guns = computer.GetComponent<T_Weaponry>();
		int ammo = guns.GetAmmo("gatling");
		Vector3 camera = GameObject.Find("Main Camera").transform.localPosition;
		// The computer ship faces south, toward the ship 7 units away, and fires exactly one
		// bullet.
		guns.Initializing(computer.transform.forward);
		guns.GatlingFire();
		var hits = RunNotingDamage(1.2f);
		Assert.Equal(number, hits.Single().text);
		Assert.True(hits.Single().to > hits.Single().from + 2f, "the number rises");
		// The computer's shot spends no gatling ammo, and the hit moves the camera sideways.
		Assert.Equal(ammo, guns.GetAmmo("gatling"));
		Assert.NotEqual(camera.x, GameObject.Find("Main Camera").transform.localPosition.x);
	}

	[Fact]
	public void LowEnergySoundsPlayOnceEachBelowAFifthAndATenth()
	{
		Duel();
		OffThePad();
		var low = GameObject.Find("sLowBatery").audio;
		var critical = GameObject.Find("sCriticalBatery").audio;
		// One below a fifth of the maximum sets off the low warning once over half a second, not
		// once a frame.
		PlayerShip.energy = PlayerShip.GetMaxEnergy() / 5 - 1;
		Engine.Run(0.5f);
		Assert.Equal((1, 0), (low.playCount, critical.playCount));
		PlayerShip.energy = PlayerShip.GetMaxEnergy() / 10;
		Engine.Run(0.5f);
		Assert.Equal((1, 1), (low.playCount, critical.playCount));
		// One frame at full energy re-arms the low warning, so dropping below a fifth again plays
		// it a second time.
		PlayerShip.energy = PlayerShip.GetMaxEnergy();
		Engine.Frame();
		PlayerShip.energy = PlayerShip.GetMaxEnergy() / 5 - 1;
		Engine.Frame();
		Assert.Equal((2, 1), (low.playCount, critical.playCount));
	}

	// RULES

	[Fact]
	public void ThrustAndStrafeTogetherRunEachAtHalfMotor()
	{
		// Each call starts a new duel, so both speeds are measured from the same state after 0.2 s
		// of thrust.
		float ForwardSpeed(bool strafe)
		{
			Duel("--camera", "1");
			OffThePad();
			Engine.Frame();
			Input.SetAxis("Vertical", 1);
			if (strafe) Input.SetAxis("Horizontal", 1);
			Engine.Run(0.2f);
			return Player.rigidbody.velocity.z;
		}
		float alone = ForwardSpeed(false);
		Assert.InRange(ForwardSpeed(true) / alone, 0.45f, 0.65f);
	}

	[Theory]
	[InlineData(99, false)]
	[InlineData(100, true)]
	public void TheDrillNeedsAHundredEnergy(int energy, bool runs)
	{
		// The limit includes 100: at 99 the drill stays off and at 100 it runs.
		Duel();
		OffThePad();
		PlayerShip.energy = energy;
		Input.SetButton("Fire2", true);
		Engine.Frame();
		Assert.Equal(runs, PlayerShip.rDrill.collider.enabled);
	}

	[Fact]
	public void GatlingDamageRisesAQuarterALevel()
	{
		Duel();
		Park(29, 35);
		// Worked number: two levels give 8 × (1 + 2 × 0.25) = 12.
		Weaponry.GatlingLevelUp();
		Weaponry.GatlingLevelUp();
		Click(0.05f);
		Assert.Equal("-12", RunNotingDamage(1f).Single().text);
	}

	[Fact]
	public void AnEmptyGatlingSwitchesItselfToTheNextWeapon()
	{
		Duel();
		Weaponry.SetAmmo("gatling", 3);
		Input.SetButton("Fire1", true);
		Engine.Run(1f);
		Assert.Equal(0, Weaponry.GetAmmo("gatling"));
		Assert.Equal(WeaponState.rocket, Weaponry.selectedWp);
		// The rocket count is still 20 even though Fire1 stayed held through the switch, so the
		// switch itself launches nothing.
		Assert.Equal(20, Weaponry.GetAmmo("rocket"));
	}

	[Fact]
	public void RocketDamageRisesAFifthALevelAndItsBlastSparesTheShipThatFiredIt()
	{
		Duel();
		OffThePad();
		Park(29, 35.5f);
		// Worked number: three levels give 25 × (1 + 3 × 0.2) = 40.
		for (int i = 0; i < 3; i++) Weaponry.RocketLevelUp();
		Press("2");
		float shield = PlayerShip.shield;
		Click(0.05f);
		var hits = RunNotingDamage(1f);
		Assert.Contains("-40", hits.Select(h => h.text));
		// The target is close enough for the blast to reach the ship, yet its shield is unchanged.
		Assert.Equal(shield, PlayerShip.shield);
	}

	/// <summary>
	/// At 2000 nothing fires; at 2001 it costs 2000; with a drain cut of 0.5 it costs 2000 × (1 −
	/// 0.5) = 1000.
	/// </summary>
	[Theory]
	[InlineData(2000, 0f, 0)]
	[InlineData(2001, 0f, 2000)]
	[InlineData(5000, 0.5f, 1000)]
	public void TheLaserNeedsMoreThan2000EnergyAndCosts2000TimesTheWeaponDrain(int energy, float drainCut, int cost)
	{
		Duel();
		OffThePad();
		PlayerShip.UpdateWeaponDrain(drainCut);
		Weaponry.ChangeWeapon((int)WeaponState.laser);
		PlayerShip.energy = energy;
		Weaponry.LaserFire();
		Assert.Equal(energy - cost, PlayerShip.energy);
		Assert.Equal(cost > 0, All<T_Laser>().Any());
	}

	[Fact]
	public void AGrowingBeamChargesFiveEnergyAtATimeAfterTheEnergyWasShort()
	{
		Duel();
		OffThePad();
		Weaponry.ChangeWeapon((int)WeaponState.laser);
		Weaponry.LaserFire();
		PlayerShip.energy = 0;
		// Energy stays at zero while the beam grows; at the next frame with energy, one step takes
		// exactly 5.
		Engine.Run(0.4f);
		PlayerShip.energy = 10000;
		Engine.Frame();
		Assert.Equal(10000 - 5, PlayerShip.energy);
	}

	[Theory]
	[InlineData(499, false)]
	[InlineData(500, true)]
	public void PlasmaNeeds500EnergyToStartChargingAndCountsAsEmptyBelow(int energy, bool charges)
	{
		Duel();
		OffThePad();
		Weaponry.ChangeWeapon((int)WeaponState.plasma);
		PlayerShip.energy = energy;
		// The player's weaponry and the computer's bot agree on the same 500 limit.
		Assert.Equal(!charges, Weaponry.IsPlasmaWithoutAmmo());
		var bot = Play.Terrain.computer_ships[0].GetComponent<T_EntityControl>();
		bot.GetShip().energy = energy;
		Assert.Equal(!charges, bot.HasNoAmmo(WeaponState.plasma));
		Weaponry.PlasmaCharging();
		Engine.Frame();
		Assert.Equal(charges, All<T_Plasma>().Any());
	}

	[Theory]
	[InlineData(2000, WeaponState.gatling)]
	[InlineData(2001, WeaponState.laser)]
	public void AnUnaffordableLaserIsNeitherChosenNorCycledTo(int energy, WeaponState expected)
	{
		Duel();
		OffThePad();
		// With rockets, mines and plasma gone, the laser is the only weapon besides the gatling,
		// so it is chosen only when energy affords it.
		Weaponry.SetAmmo("rocket", 0);
		Weaponry.SetAmmo("mine", 0);
		Weaponry.havePlasma = false;
		PlayerShip.energy = energy;
		Press("4");
		Assert.Equal(expected, Weaponry.selectedWp);
		Press("1");
		// Energy is set again so the cycle sees the same amount the key 4 press saw.
		PlayerShip.energy = energy;
		Press("'");
		Assert.Equal(expected, Weaponry.selectedWp);
	}

	[Fact]
	public void WithNoUsableWeaponTheWeaponsKeysKeepTheChoice()
	{
		Duel("--tech", "0");
		Weaponry.SetAmmo("rocket", 0);
		Weaponry.SetAmmo("mine", 0);
		Weaponry.SetAmmo("gatling", 0);
		// Both directions of the cycle find nothing usable and leave the gatling chosen, without
		// logging an error.
		Press("'");
		Press(";");
		Assert.Equal(WeaponState.gatling, Weaponry.selectedWp);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void AHitTakesTheShieldFirstAndTheRestFromTheStructure()
	{
		Duel();
		var computer = Park(29, 35);
		Engine.Frame();
		computer.shield = 3;
		float structure = computer.structure;
		Click(0.05f);
		RunNotingDamage(0.8f);
		Assert.Equal(0, computer.shield);
		// Worked number: an 8-point shot takes the 3 of shield and 8 − 3 = 5 from the structure.
		Assert.Equal(structure - 5, computer.structure);
	}
}
