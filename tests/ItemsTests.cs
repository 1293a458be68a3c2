/*
 * Runs the example's level through the test engine harness and checks items, airdrops, base
 * recharging, ion storms and generators by what they do to ships, scene objects and the drawn GUI.
 * Each test starts a fresh level with Play.Start and a fixed seed, then steps time with
 * Engine.Frame or Engine.Run while Input values stay held between frames. Helpers search the whole
 * scene, so they see items placed by the level and by the test alike, and tests compare snapshots
 * with Except to isolate new ones. Storms are pinned by shrinking their Area to a point.
 */
using System.Collections.Generic;
using System.Linq;
using ItemConstants;
using UnityEngine;
using Xunit;

/// <summary>Items, airdrops, recharging at bases, storms and the generator, through the example's level.</summary>
[Collection("engine")]
public class ItemsTests
{
	/// <summary>
	/// Each call searches the live scene again, so destroyed items drop out and freshly placed ones
	/// appear; callers keep an earlier result and use Except to find what a step added.
	/// </summary>
	static T_Items[] Items() => Object.FindObjectsOfType(typeof(T_Items)).Cast<T_Items>().ToArray();

	/// <summary>
	/// Index 0 of player_ships is the ship steered by the Input values these tests set.
	/// </summary>
	static Ship Player(T_Terrain terrain) => terrain.player_ships[0].GetComponent<Ship>();

	// An item of the level's prefab placed as T_Terrain places them, at a point of choice.
	static T_Items Place(T_Terrain terrain, Vector3 at, int type, ItemStyle style)
	{
		// Instantiate returns a plain Object, so it is cast to GameObject before the component
		// lookup. The type is set before the style, as the level's own placement does.
		var item = ((GameObject)Object.Instantiate(terrain.pItems, at, Quaternion.identity)).GetComponent<T_Items>();
		item.SetType(type);
		item.SetStyle((int)style);
		return item;
	}

	// Storm1 held at a point by its area, storm2 sent to the far corner.
	static void HoldStorms(float x, float z)
	{
		// A zero-size Rect pins storm1's wandering to the given x and z. Storm2 is parked at (140,
		// 140), inside the default area of 2 to 148, so only storm1 reaches the player's ship.
		GameObject.Find("storm1").GetComponent<T_Storm>().Area = new Rect(x, z, 0, 0);
		GameObject.Find("storm2").GetComponent<T_Storm>().Area = new Rect(140, 140, 0, 0);
	}

	[Fact]
	public void TheLevelPlacesItsConcreteItems()
	{
		// Seed 3 makes the scatter repeatable, so the count and spacing checks below see the same
		// layout on every run.
		var terrain = Play.Start("duel", "--seed", "3");
		var items = Items();
		// Each of the ten concrete entries of the Future technological level scatters 7 items.
		Assert.Equal(70, items.Length);
		Assert.All(items.GroupBy(i => i.GetItemType()), g => Assert.Equal(7, g.Count()));
		// Besides the count per type, the distinct types must be exactly 0 through 9, so no
		// concrete entry is skipped or replaced.
		Assert.Equal(Enumerable.Range(0, 10), items.Select(i => i.GetItemType()).Distinct().OrderBy(t => t));
		foreach (var item in items) {
			var p = item.transform.position;
			// Items sit on whole-unit x and z, at least 2 from the low edges and strictly inside
			// the terrain length.
			Assert.True(p.x == Mathf.Round(p.x) && p.z == Mathf.Round(p.z) && p.x >= 2 && p.z >= 2 && p.x < terrain.GetTerrainLength() && p.z < terrain.GetTerrainLength());
			// Every pair of items must be at least 7 apart. Each item is checked against all 69
			// others, so every pair is tested twice.
			Assert.All(items.Where(o => o != item), o => Assert.True(Vector3.Distance(o.transform.position, p) >= 7));
			// The Model holder keeps exactly one child, the look picked for the item's type.
			Assert.Equal(1, item.transform.Find("Model").childCount);
		}
	}

	[Fact]
	public void ThePlayersShipFliesIntoAnItemAndTakesIt()
	{
		var terrain = Play.Start("duel", "--seed", "1");
		var ship = Player(terrain);
		// The shield item is placed 6 units west of the ship. The inputs set here stay held until
		// the pickup. The loop stops at 5 s of game time, so a miss fails on the assertions and
		// does not hang.
		var item = Place(terrain, ship.transform.position + new Vector3(-6, 0, 0), (int)ItemType.shield, ItemStyle.constanting);
		Input.mousePosition = new Vector3(312, 384, 0);
		Input.SetAxis("Horizontal", -1);
		Input.SetButton("Fire2", true);
		while (Time.time < 5 && ship.GetStats().GetBonusesCollected() == 0) Engine.Frame();
		Assert.Equal(1, ship.GetStats().GetBonusesCollected());
		// Taking the shield item raises both the cap and the current value from 100 to 150, as the
		// next test's table also shows.
		Assert.Equal(150, ship.GetMaxShield());
		Assert.Equal(150, ship.shield);
		Assert.Contains(GameObject.Find("sBonusPickUp").GetComponentsInChildren<AudioSource>(), s => s.isPlaying);
		Assert.Contains(GUI.Drawn, r => r.texture != null && r.texture.name == "GUI/Upgrades/Shield");
		// After the pickup the item is not removed at once: within 0.3 s it rises more than 5
		// units, and by 0.9 s it is destroyed. Unity's overloaded equality makes a destroyed
		// object compare equal to null.
		float y = item.transform.position.y;
		Engine.Run(0.3f);
		Assert.True(item.transform.position.y > y + 5);
		Engine.Run(0.6f);
		Assert.True(item == null);
	}

	[Fact]
	public void EachTypeOfItemImprovesTheShipThatTakesIt()
	{
		var terrain = Play.Start("duel", "--seed", "1");
		var ship = Player(terrain);
		var weaponry = ship.GetComponent<T_Weaponry>();
		var changes = new List<string>();
		// Types run from 0 to 9 and each item is placed on the ship itself, so it is taken within
		// 0.1 s. The bonus count then equals type + 1.
		for (int type = 0; type < 10; type++) {
			// The ammo item comes last. Before it, all three ammo counts are set to 1, so its
			// refill to 960, 24 and 24 shows as a change.
			if (type == (int)ItemType.ammo) weaponry.ammo["gatling"] = weaponry.ammo["rocket"] = weaponry.ammo["mine"] = 1;
			var before = State();
			Place(terrain, ship.transform.position, type, ItemStyle.constanting);
			Engine.Run(0.1f);
			Assert.Equal(type + 1, ship.GetStats().GetBonusesCollected());
			var after = State();
			// Only keys whose value changed are listed, in the order State declares them. A type
			// that changed nothing would give an empty string.
			changes.Add(string.Join(", ", before.Keys.Where(k => before[k] != after[k]).Select(k => $"{k} {before[k]}->{after[k]}")));
		}
		// Row k is the change made by type k. A weapon's first level also lifts its ammo, for
		// example gatling 400 to 960. The laser and plasma rows change only the level.
		Assert.Equal(new[] {
			"energy 17500->20000", "structure 140->160", "shield 100->150", "force 39600->42900",
			"gatling 0->1, gatling ammo 400->960", "rocket 0->1, rocket ammo 20->24", "mine 0->1, mine ammo 20->24", "laser 0->1", "plasma 0->1",
			"gatling ammo 1->960, rocket ammo 1->24, mine ammo 1->24" }, changes);

		// The local function captures ship and weaponry. It stores every value as a float, so
		// level and ammo counts compare the same way as energy.
		Dictionary<string, float> State() => new Dictionary<string, float> {
			{ "energy", ship.energy }, { "structure", ship.structure }, { "shield", ship.shield }, { "force", ship.s_force },
			{ "gatling", weaponry.GetGatlingLevel() }, { "gatling ammo", weaponry.ammo["gatling"] }, { "rocket", weaponry.GetRocketLevel() },
			{ "rocket ammo", weaponry.ammo["rocket"] }, { "mine", weaponry.GetMineLevel() }, { "mine ammo", weaponry.ammo["mine"] },
			{ "laser", weaponry.GetLaserLevel() }, { "plasma", weaponry.GetPlasmaLevel() } };
	}

	[Fact]
	public void ASpecialItemDroppedOnPlayerOneIsKeptAndUsedLater()
	{
		var terrain = Play.Start("duel", "--seed", "1");
		var ship = Player(terrain);
		int placed = Items().Length;
		// One special item (usignes style) is dropped on player one. Exactly one such item must
		// then exist, and the scene gains exactly one item.
		terrain.ConcreteItems(1, ItemType.laser, ItemStyle.usignes);
		var item = Items().Single(i => i.GetStyle() == (int)ItemStyle.usignes);
		Assert.Equal(placed + 1, Items().Length);
		Engine.Run(0.5f);
		Assert.True(item != null);
		// The item is not collected as a bonus. It is kept by moving it to y = -1000, out of play.
		Assert.Equal(-1000, item.transform.position.y);
		Assert.Equal(0, ship.GetStats().GetBonusesCollected());
		// Pressing Fire3 uses the kept item, and it is destroyed by the next frame without any
		// logged error.
		Input.SetButton("Fire3", true);
		Engine.Frame();
		Assert.True(item == null);
		Assert.Equal(0, Debug.errorCount);
	}

	[Fact]
	public void RandomItemsPickTheirTypeByStyleAndLevel()
	{
		// "--tech 0" picks the technological level whose random tables the rows below describe.
		var terrain = Play.Start("duel", "--seed", "2", "--tech", "0");
		// style, level, lowest and highest type, tag
		foreach (var (style, level, lowest, highest, tag) in new[] {
			(ItemStyle.constanting, 1, 0, 2, "ItemImprove"), (ItemStyle.constanting, 4, 0, 8, "ItemImprove"), (ItemStyle.usignes, -1, 29, 40, "ItemSpec"),
			(ItemStyle.imediatly, 1, 20, 20, "ItemHelper"), (ItemStyle.imediatly, 5, 20, 28, "ItemHelper"), (ItemStyle.ammo, 1, 15, 15, "ItemAmmo"),
			(ItemStyle.airdrop, 1, 0, 12, "ItemImprove") }) {
			var before = Items();
			// Whatever the arguments are, each row expects seven new items whose types fall in the
			// row's inclusive range and whose tag matches. The usignes row passes level -1.
			terrain.RandomItems(3, level, style);
			// A frame passes before the scene is searched and the items are read.
			Engine.Frame();
			var placed = Items().Except(before).ToArray();
			Assert.Equal(7, placed.Length);
			Assert.All(placed, i => Assert.InRange(i.GetItemType(), lowest, highest));
			Assert.All(placed, i => Assert.Equal(tag, i.tag));
			// Spacing is checked against every item in the scene, so items from earlier rows and
			// from the level also count.
			Assert.All(placed, i => Assert.All(Items().Where(o => o != i), o => Assert.True(Vector3.Distance(o.transform.position, i.transform.position) >= 7)));
		}
	}

	// The new items of a run of the given seconds, with when they came and the point between the lead ships then.
	static List<(float time, T_Items item, Vector3 between)> Drops(T_Terrain terrain, float seconds, bool close)
	{
		// Drops records the time and the midpoint between the lead player and the lead computer
		// ship for each item that first appears during the run.
		var player = terrain.player_ships[0].transform;
		var computer = terrain.computer_ships[0].transform;
		var before = Items();
		var drops = new List<(float, T_Items, Vector3)>();
		// The loop runs on game time. With close set, the computer is put 2 units east and 2 north
		// of the player before every frame, about 2.83 apart.
		for (float end = Time.time + seconds; Time.time < end; ) {
			if (close) computer.position = player.position + new Vector3(2, 0, 2);
			Engine.Frame();
			// Items already recorded are excluded, so each drop is logged once, with the time and
			// midpoint of the frame in which it appeared.
			foreach (var item in Items().Except(before).Except(drops.Select(d => d.Item2)))
				drops.Add((Time.time, item, (player.position + computer.position) / 2));
		}
		return drops;
	}

	[Fact]
	public void AnItemIsDroppedBetweenTheLeadShipsEveryFiveSecondsWhileTheyAreClose()
	{
		var terrain = Play.Start("duel", "--seed", "1", "--drop", "1");
		Assert.True(terrain.dropItem);
		// While the ships stay apart for 1 s, no item is dropped.
		Assert.Empty(Drops(terrain, 1f, false));
		float close = Time.time;
		var drop = Assert.Single(Drops(terrain, 5.5f, true));
		// The drop comes about 5 s after the ships were first held close. The window of 4.95 to
		// 5.15 allows for frame granularity.
		Assert.InRange(drop.time - close, 4.95f, 5.15f);
		Assert.Equal((int)ItemStyle.airdrop, drop.item.GetStyle());
		Assert.InRange(drop.item.GetItemType(), 0, 12);
		var at = drop.item.transform.position;
		// The drop lands within 5.1 units of the midpoint, measured on x and z only.
		Assert.InRange(Vector2.Distance(new Vector2(at.x, at.z), new Vector2(drop.between.x, drop.between.z)), 0, 5.1f);
	}

	[Fact]
	public void NoItemIsDroppedWithoutTheFlag()
	{
		var terrain = Play.Start("duel", "--seed", "1");
		Assert.False(terrain.dropItem);
		// The same close run with the flag off drops nothing.
		Assert.Empty(Drops(terrain, 5.5f, true));
	}

	[Fact]
	public void TheHomeShipIsRechargedAtItsBase()
	{
		var terrain = Play.Start("duel", "--seed", "1");
		var ship = Player(terrain);
		var station = terrain.playerBases[0].GetComponentInChildren<T_Recharging>();
		// The player's base holds a recharging station whose homeShip is the player's ship
		// GameObject.
		Assert.Equal(terrain.player_ships[0], station.homeShip);
		Engine.Run(1f);
		// At full energy the station stays idle: no particles and no sound.
		Assert.False(station.particleEnergy_1.emit);
		Assert.False(station.audio.isPlaying);
		ship.energy = 10000;
		Engine.Run(1f);
		// From 10000, one second at the station adds 2300 to 2600, about the home rate of 2500 per
		// second in the theory below.
		Assert.InRange(ship.energy, 12300, 12600);
		Assert.True(station.particleEnergy_1.emit && station.particleEnergy_2.emit && station.particleEnergy_3.emit);
		Assert.True(station.audio.isPlaying);
	}

	[Theory]
	[InlineData(false, false, 2500)]
	[InlineData(false, true, 825)]
	[InlineData(true, true, 0)]
	public void AStationRechargesItsHomeShipFasterAndStopsWhenItsTeamIsDestroyed(bool teamDestroyed, bool visitor, int perSecond)
	{
		// "--victory 0" selects the lives rule, under which the computer team can be destroyed for
		// good.
		var terrain = Play.Start("duel", "--seed", "1", "--victory", "0");
		var home = terrain.computer_ships[0].GetComponent<Ship>();
		// The computer side may have several bases, so the station is chosen by matching its
		// homeShip to the lead computer ship.
		var station = terrain.computerBases.Select(b => b.GetComponentInChildren<T_Recharging>()).Single(r => r.homeShip == home.gameObject);
		var ship = visitor ? Player(terrain) : home;
		// Zeroing the home ship's structure and waiting 0.5 s must leave its team destroyed. After
		// that, even a visitor gets 0 per second.
		if (teamDestroyed) {
			home.structure = 0;
			Engine.Run(0.5f);
			Assert.True(home.IsTeamDestroyed());
		}
		ship.transform.position = station.transform.position;
		ship.energy = 5000;
		// One frame passes after the ship is moved so that recharging has begun before the
		// starting energy is read.
		Engine.Frame();
		int start = ship.energy;
		float time = Time.fixedTime;
		Engine.Run(0.5f);
		// The rate is energy gained per fixed-time second. The -1 in the lower bound lets the zero
		// row pass: its range is -1 to 0. For 825, the range is about 782.75 to 866.25.
		Assert.InRange((ship.energy - start) / (Time.fixedTime - time), perSecond * 0.95f - 1, perSecond * 1.05f);
	}

	[Fact]
	public void TheStormsWanderAndHurtThePlayersShipInside()
	{
		var terrain = Play.Start("duel", "--seed", "1");
		var storms = new[] { "storm1", "storm2" }.Select(n => GameObject.Find(n).GetComponent<T_Storm>()).ToArray();
		var start = storms.Select(s => s.transform.position).ToArray();
		Engine.Run(2f);
		foreach (var (storm, from) in storms.Zip(start)) {
			// In 2 s each storm moves more than 0.01 and at most 7.5 units.
			Assert.InRange(Vector3.Distance(storm.transform.position, from), 0.01f, 2.5f * 1.5f * 2);
			Assert.InRange(storm.speed, 0.5f, 2.5f);
			Assert.InRange(storm.moveTime, -0.1f, 24);
			// Both storms keep the default wandering area, x and z from 2 to 148.
			Assert.Equal(new Rect(2, 2, 146, 146), storm.Area);
		}
		var ship = Player(terrain);
		float health = ship.structure + ship.shield;
		// Storm1 is pinned 3 units east of the ship.
		HoldStorms(ship.transform.position.x + 3, ship.transform.position.z);
		Engine.Run(1f);
		Assert.True(ship.GetIonStormWarning());
		// One second in the storm raises the warning and costs more than 50 of structure plus
		// shield.
		Assert.True(ship.structure + ship.shield < health - 50);
	}

	[Fact]
	public void StormDamageFallsWithDistanceFromTheCentre()
	{
		var terrain = Play.Start("duel", "--seed", "1");
		var ship = Player(terrain);
		var losses = new List<float>();
		// Before each distance the ship is restored to full, and the storms are pinned again 1, 4
		// and 7 units east. The losses must fall strictly and stay above zero at 7.
		foreach (float distance in new[] { 1f, 4f, 7f }) {
			ship.StructureToMax();
			ship.ShieldToMax();
			float health = ship.structure + ship.shield;
			HoldStorms(ship.transform.position.x + distance, ship.transform.position.z);
			Engine.Run(1f);
			losses.Add(health - ship.structure - ship.shield);
			Assert.True(ship.GetIonStormWarning());
		}
		Assert.True(losses[0] > losses[1] && losses[1] > losses[2] && losses[2] > 0, string.Join(", ", losses));
	}

	[Fact]
	public void StormsStayInsideTheirArea()
	{
		Play.Start("duel", "--seed", "1");
		var storm = GameObject.Find("storm1").GetComponent<T_Storm>();
		// The area is x 70 to 74 and z 70 to 74. Moving along (1, 0, -1) at 2.5 for 3 s would
		// reach x 77.5 and z 62.5 without limits, so the expected (74, 0, 70) is that path clamped
		// to the area's corner.
		storm.Area = new Rect(70, 70, 4, 4);
		storm.moveTime = 10;
		storm.moveVect = new Vector3(1, 0, -1);
		storm.speed = 2.5f;
		Engine.Run(3f);
		Assert.Equal(new Vector3(74, 0, 70), storm.transform.position);
	}

	[Fact]
	public void TheGeneratorTakesShotsAndItsFallEndsTheGame()
	{
		// The specialEdition mode with seed 3 has a single generator and uses the generator
		// end-of-game rule.
		var terrain = Play.Start("specialEdition", "--seed", "3");
		var generator = Assert.Single(terrain.generators);
		// The recharging station is a child of the base, so its parent is the player's base. The
		// generator stands 10 units east of it.
		var home = Object.FindObjectsOfType(typeof(T_Recharging)).Cast<T_Recharging>().Single(r => r.homeShip == terrain.player_ships[0]).transform.parent;
		Assert.Equal(new Vector2(home.position.x + 10, home.position.z), new Vector2(generator.transform.position.x, generator.transform.position.z));
		Assert.All(terrain.computer_ships, s => Assert.Contains(generator.gameObject, s.GetComponent<T_EntityControl>().destroyTargets));
		Assert.Equal(Eog.Generator, terrain.GetTournament().GetEogType());
		Assert.Equal(250, generator.Health);
		// The mouse is turned to the right side of the screen, then Fire1 is held for 1 s. Health
		// must drop from 250 but stay at 100 or more.
		Input.mousePosition = new Vector3(900, 384, 0);
		Engine.Run(0.5f);
		Input.SetButton("Fire1", true);
		Engine.Run(1f);
		Assert.InRange(generator.Health, 100, 249);
		var frame = GUI.Drawn.Single(r => r.texture == generator.barTexture).screenRect;
		var fill = GUI.Drawn.Single(r => r.texture == generator.barFillTexture).screenRect;
		// The fill width over the frame width is 0.19 + 0.785 × health / max. At 125 of 250 that
		// gives 0.5825.
		Assert.Equal(0.19f + 0.785f * generator.Health / generator.MaxHealth, fill.width / frame.width, 3);
		Assert.Empty(terrain.GetSortedWinnersList());
		int explosions = Object.FindObjectsOfType(typeof(T_ShipExplosion)).Length;
		generator.Health = 20;
		while (Time.time < 3 && !generator.IsDestroyed()) Engine.Frame();
		Engine.Frame();
		Assert.Equal(0, generator.Health);
		Assert.False(generator.Model.renderer.enabled);
		Assert.DoesNotContain(GUI.Drawn, r => r.texture == generator.barTexture);
		Assert.True(Object.FindObjectsOfType(typeof(T_ShipExplosion)).Length > explosions);
		// Once the last generator falls, every ship appears in the winners list.
		Assert.Equal(terrain.ships.Count, terrain.GetSortedWinnersList().Count);
	}

	[Fact]
	public void TheGameGoesOnUntilEveryGeneratorIsDownAndAHitTakesNoMoreThanIsLeft()
	{
		var terrain = Play.Start("specialEdition", "--seed", "3");
		// A second generator is added, so the game must not end until both are down.
		terrain.CreateGenerator();
		Assert.Equal(2, terrain.generators.Count);
		var bullet = terrain.player_ships[0].GetComponent<T_Weaponry>().g_bullet;
		foreach (var generator in terrain.generators) {
			generator.Health = 5;
			// Each shot is spawned on a generator at 5 health and credited to the player ship. One
			// frame of contact leaves health at 0, not below it.
			var shot = (GameObject)Object.Instantiate(bullet, generator.transform.position, Quaternion.identity);
			shot.GetComponent<T_Bullet>().SetFiringEntity(terrain.player_ships[0]);
			Engine.Frame();
			Assert.Equal(0, generator.Health);
			// The winners list stays empty after the first generator falls and fills only after
			// the second.
			Assert.Equal(generator == terrain.generators[1], terrain.GetSortedWinnersList().Count > 0);
		}
	}
}
