// The example's level scene, as Unity would load it from the scene file: the objects the scripts
// look up by name and the prefabs their inspector fields hold, with the tags, layers, colliders
// and bodies the scripts compare and use. Missing art and sounds are blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Builds the Arena level's objects from code: Register hands Build to Application under Name, and
/// each load of that name runs Build, which makes the prefabs first, then the inactive scene
/// objects that point at them, and activates the scene objects last.
/// </summary>
public static class Level
{
	/// <summary>
	/// Program.Start loads this name by default, and Program's level-loaded handler keeps the run
	/// going only for this name, Scene1's or Vehicles'.
	/// </summary>
	public const string Name = "Arena";
	/// <summary>
	/// Layer numbers as the scripts compare them; Build names only TerrainLayer and BaseLayer and
	/// sets the collision matrix from the others.
	/// </summary>
	const int IgnoreRaycast = 2, PlayerLayer = 8, ComputerLayer = 9, BulletLayer = 10, RocketLayer = 11, LaserLayer = 12,
		PlasmaLayer = 13, MineLayer = 14, ItemLayer = 15, TerrainLayer = 23, DrillLayer = 25, DetectorLayer = 26, BaseLayer = 29;
	// Structure, shield, energy and engine steps of the three ship models (as DuelGUISettings gives them).
	static readonly int[,] amounts = { { 25, 50, 2500, 3000 }, { 20, 50, 2500, 3300 }, { 30, 60, 2000, 2700 } };
	// Sizes of the placeholder textures that frame GUI groups (the rest are 64 x 64).
	static readonly Dictionary<string, (int w, int h)> sizes = new Dictionary<string, (int, int)> {
		{ "baseMenuBackground", (400, 420) }, { "fsBackgrounds", (1000, 600) }, { "achievedBackground", (256, 256) },
		{ "currentBackground", (256, 128) }, { "helpControls", (900, 830) }, { "helpShips", (900, 830) }, { "helpWeapons", (900, 830) } };
	/// <summary>
	/// Build destroys everything in prefabs on a rebuild, runs Placeholders over both lists, and
	/// activates only the scene list.
	/// </summary>
	static readonly List<GameObject> prefabs = new List<GameObject>(), scene = new List<GameObject>();
	/// <summary>
	/// Proxy copies this into every SoundProxy it makes, so Build must create it before its first
	/// Proxy or Effect call.
	/// </summary>
	static GameObject soundTemplate;
	/// <summary>The terrain's dropItem flag (airdrops between the lead ships), as the scene sets it.</summary>
	public static bool dropItem;

	/// <summary>
	/// Program.Start calls this for all three levels before loading one, so the name must be
	/// registered before LoadLevelNow.
	/// </summary>
	public static void Register() => Application.RegisterLevel(Name, Build);

	/// <summary>Builds the prefabs and the scene; the scene's objects wake in the order they are made.</summary>
	public static void Build()
	{
		// Removes the previous build's prefabs so a reload does not keep a second set; the old
		// scene objects are only dropped from the list, not destroyed.
		foreach (var p in prefabs) Object.DestroyImmediate(p);
		prefabs.Clear();
		scene.Clear();
		// Gives TerrainLayer and BaseLayer the names "Wall" and "Spawns", so a lookup by those
		// names finds layers 23 and 29.
		LayerMask.SetName(TerrainLayer, "Wall");
		LayerMask.SetName(BaseLayer, "Spawns");
		// The project's layer collision matrix: items only meet ships and detectors, the laser passes through
		// triggers that are not ships, a detector only meets items, a drill only meets rock and ships.
		for (int layer = BulletLayer; layer <= MineLayer; layer++) Physics.IgnoreLayerCollision(ItemLayer, layer);
		// The laser layer stops meeting IgnoreRaycast, ItemLayer and DetectorLayer, but still
		// meets every other layer.
		foreach (int layer in new[] { IgnoreRaycast, ItemLayer, DetectorLayer }) Physics.IgnoreLayerCollision(LaserLayer, layer);
		// The third argument is "ignore", so only layer 15 gets false: for example layer 8 gives
		// true (ignored) and 15 gives false (collides). The detector even ignores its own layer.
		for (int layer = 0; layer < 32; layer++) Physics.IgnoreLayerCollision(DetectorLayer, layer, layer != ItemLayer);
		// Same pattern: only TerrainLayer, PlayerLayer and ComputerLayer get false, so a drill
		// meets rock and both kinds of ship and nothing else.
		for (int layer = 0; layer < 32; layer++) Physics.IgnoreLayerCollision(DrillLayer, layer, layer != TerrainLayer && layer != PlayerLayer && layer != ComputerLayer);

		// PREFABS
		soundTemplate = Prefab("SoundTemplate");
		soundTemplate.AddComponent<AudioSource>();
		// One NumericSet prefab serves every digit field of the HUD, weapons, status and menu
		// scripts.
		var numericSet = Prefab("NumericSet");
		numericSet.AddComponent<NumericSet>();
		var sShipFire = Prefab("sShipFire");
		sShipFire.AddComponent<AudioSource>();
		// Lets a Resources lookup of "Sounds/sShipFire" return this prefab.
		Resources.Register("Sounds/sShipFire", sShipFire);

		// T_Terrain gets this one prefab three times in terrain_types.
		var terrain = Prefab("Terrain");
		terrain.AddComponent<MeshFilter>();
		terrain.AddComponent<MeshRenderer>();
		var dust = Effect("Dust");
		// The dust effect is given a one-second life.
		dust.AddComponent<T_LiveTime>().liveTime = 1;
		var block = Prefab("Block", TerrainLayer);
		block.AddComponent<MeshFilter>();
		block.AddComponent<MeshRenderer>();
		// The collider mesh holds 121 points on an 11 by 11 grid at y 0, with x = i / 11 and z = i
		// % 11; for example i = 23 gives (2, 0, 1), and both axes run from 0 to 10.
		block.AddComponent<MeshCollider>().sharedMesh = new Mesh { vertices = Enumerable.Range(0, 121).Select(i => new Vector3(i / 11, 0, i % 11)).ToArray() };
		var mesh = block.AddComponent<T_Mesh>();
		mesh.num = 10;
		mesh.collidSize = 5;
		// The block's dust effect is the Dust prefab made above.
		mesh.dadParticles = new[] { dust };

		var basePrefab = Prefab("Base", BaseLayer);
		basePrefab.AddComponent<T_Base>();
		Render(Child(basePrefab, "base"));
		// The recharging pad sits 1.45 units above the base on IgnoreRaycast, which the laser
		// ignores.
		var pad = Child(basePrefab, "Recharging", IgnoreRaycast, 1.45f);
		pad.tag = "Recharging";
		Trigger(pad.AddComponent<SphereCollider>()).radius = 3;
		// Proxy adds the pad's AudioSource; Program.ReportItemsAndBases reads it through r.audio
		// to tell whether the station's sound played.
		Proxy(pad);
		var recharging = pad.AddComponent<T_Recharging>();
		// Three separate emitters; Program treats particleEnergy_1.emit alone as the sign that a
		// station is recharging.
		recharging.particleEnergy_1 = pad.AddComponent<ParticleEmitter>();
		recharging.particleEnergy_2 = pad.AddComponent<ParticleEmitter>();
		recharging.particleEnergy_3 = pad.AddComponent<ParticleEmitter>();
		recharging.centerPoint = pad.transform;

		var itemModel = Render(Prefab("ItemModel"));
		var item = Render(Prefab("Item", ItemLayer, "ItemImprove"));
		Trigger(item.AddComponent<SphereCollider>()).radius = 1;
		Child(item, "Model");
		var items = item.AddComponent<T_Items>();
		// Program.Placed skips items whose type is -1, so the prefab and any clone that has not
		// yet picked a type are never printed.
		items.type = -1;
		// All ten model slots hold the same ItemModel prefab.
		items.models = Enumerable.Repeat(itemModel, 10).ToArray();
		items.pickupSoundProxy = Proxy(item);

		var shipExplosion = Effect("ShipExplosion");
		var explosion = shipExplosion.AddComponent<T_ShipExplosion>();
		explosion.liveTime = 2;
		// Effect already put a SoundProxy on the explosion, so this fetches that one instead of
		// adding another.
		explosion.soundProxy = shipExplosion.GetComponent<SoundProxy>();
		var generator = Prefab("Generator", PlayerLayer);
		generator.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		// A heavy body: plasma shots stop on it (they delete bodies of mass 10 or less).
		Body(generator, 1000).isKinematic = true;
		// The generator's explosion is the same prefab the ships use.
		var tGenerator = generator.AddComponent<T_Generator>();
		tGenerator.Explosion = shipExplosion;
		tGenerator.Model = Render(Child(generator, "Model"));

		// At mass 0.1 a bullet is far under the generator's 1000 and the ships' 20.
		var bullet = Prefab("Bullet", BulletLayer);
		Body(bullet, 0.1f);
		bullet.AddComponent<SphereCollider>().radius = 0.15f;
		// Emission starts off.
		bullet.AddComponent<ParticleEmitter>().emit = false;
		Render(Child(bullet, "Plane"));
		var tBullet = bullet.AddComponent<T_Bullet>();
		tBullet.liveTime = 2;
		tBullet.afterTime = 0.3f;
		// The hit and the shot sound share one proxy.
		tBullet.soundProxy = tBullet.shotSoundProxy = Proxy(bullet);

		var rocket = Prefab("Rocket", RocketLayer);
		Body(rocket, 1);
		rocket.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.6f);
		// T_AOE gets radius 3 and power 100 on rockets; the mine gets 4 and 200.
		Aoe(rocket, 3, 100);
		Render(Child(rocket, "rocket"));
		Child(rocket, "Particle System").AddComponent<ParticleEmitter>();
		var tRocket = rocket.AddComponent<T_Rocket>();
		tRocket.liveTime = 5;
		tRocket.accelTime = 2;
		tRocket.afterTime = 1;
		// The rocket's explosion is its own effect prefab with a sound.
		tRocket.explode = Effect("RocketExplosion");

		// A kinematic trigger body: the laser reports overlaps but is not moved by physics.
		var laser = Render(Prefab("Laser", LaserLayer));
		laser.AddComponent<Rigidbody>().isKinematic = true;
		Trigger(laser.AddComponent<BoxCollider>());
		// Both children are tagged so they can be found by tag.
		Child(laser, "Particle System", tag: "LaserEffect").AddComponent<ParticleEmitter>();
		Child(laser, "impact", tag: "LaserImpact").AddComponent<ParticleEmitter>().emit = false;
		var tLaser = laser.AddComponent<T_Laser>();
		tLaser.liveTime = 0.5f;
		tLaser.HitSoundProxy = Proxy(Child(laser, "hit"));

		// Plasma is mass 1, while ships are built at 20, above the mass-10 limit given for the
		// generator.
		var plasma = Prefab("Plasma", PlasmaLayer);
		Body(plasma, 1);
		plasma.AddComponent<SphereCollider>();
		var glow = Child(plasma, "glow");
		var ocas = Child(plasma, "ocas");
		var impact = Child(plasma, "impact");
		Child(plasma, "kulicky");
		Child(plasma, "paprsky");
		Render(Child(plasma, "Plane"));
		var tPlasma = plasma.AddComponent<T_Plasma>();
		tPlasma.liveTime = 3;
		tPlasma.effectGlow = glow.AddComponent<ParticleEmitter>();
		// Glow carries the flash renderer next to its emitter.
		tPlasma.effectFlash = glow.AddComponent<ParticleRenderer>();
		tPlasma.effectOcas_1 = ocas.AddComponent<ParticleEmitter>();
		tPlasma.effectOcas_2 = ocas.AddComponent<ParticleEmitter>();
		tPlasma.impact = impact;
		tPlasma.effectImpact = impact.AddComponent<ParticleEmitter>();
		// The impact emitter starts off.
		tPlasma.effectImpact.emit = false;
		tPlasma.shotSoundProxy = Proxy(plasma);
		tPlasma.hit = Proxy(Child(plasma, "hit"));
		tPlasma.charging = Proxy(Child(plasma, "charging"));

		var mineExplosion = Effect("MineExplosion");
		var tMineExplosion = mineExplosion.AddComponent<T_MineExplosion>();
		tMineExplosion.liveTime = 1;
		tMineExplosion.soundProxy = mineExplosion.GetComponent<SoundProxy>();
		// The mine prefab is tagged "pMine"; a drag of 3 slows it soon after it is dropped.
		var mine = Render(Prefab("pMine", MineLayer, "pMine"));
		Body(mine, 1).drag = 3;
		mine.AddComponent<SphereCollider>().radius = 0.3f;
		Aoe(mine, 4, 200);
		// T_Mine and its 1.2-radius trigger live on the Fuse child, not on the mine's root, which
		// keeps the solid 0.3-radius collider.
		var fuse = Child(mine, "Fuse");
		Trigger(fuse.AddComponent<SphereCollider>()).radius = 1.2f;
		var tMine = fuse.AddComponent<T_Mine>();
		// A mine arms after 1 second and lasts 60 seconds.
		tMine.liveTime = 60;
		tMine.activateTime = 1;
		tMine.particle = mineExplosion;
		tMine.plantSoundProxy = Proxy(fuse);

		// Effects.Report reads the TextMesh text of each live T_DmgInfo object as it first sees
		// it.
		var dmgInfo = Prefab("DmgInfo");
		dmgInfo.AddComponent<TextMesh>();
		dmgInfo.AddComponent<T_DmgInfo>().liveTime = 1;
		var drill = Render(Prefab("Drill", DrillLayer, "Drill"));
		// The drill's trigger starts disabled; Program.BotDoing prints "drilling" while a ship's
		// rDrill collider is enabled.
		Trigger(drill.AddComponent<BoxCollider>()).enabled = false;
		Proxy(drill);
		var tDrill = drill.AddComponent<T_Drill>();
		tDrill.speed = 4;
		tDrill.liveTime = 0.4f;
		// Ten child sources each, named SoundHits0 to SoundHits9 and SoundExplodes0 to
		// SoundExplodes9.
		var soundHits = Sources(Prefab("SoundHits"), 10);
		var soundExplodes = Sources(Prefab("SoundExplodes"), 10);

		// Model 0, 1 or 2 picks the row of amounts and the ShipModelType value, whose name becomes
		// the prefab's name; player picks the layer and the control scripts.
		GameObject ShipPrefab(bool player, int model)
		{
			var g = Prefab(((ShipModelType)model).ToString(), player ? PlayerLayer : ComputerLayer, "Ship");
			// Ships weigh 20, with drag 2 and angular drag 4.
			var body = Body(g, 20);
			body.drag = 2;
			body.angularDrag = 4;
			g.AddComponent<BoxCollider>().size = new Vector3(1, 0.8f, 1.2f);
			g.AddComponent<AudioSource>();
			// The visible model has its own body, linked to the ship's body by a
			// ConfigurableJoint.
			var model3d = Render(Child(g, "model"));
			Body(model3d, 1);
			model3d.AddComponent<ConfigurableJoint>().connectedBody = body;
			var ship = g.AddComponent<Ship>();
			ship.myShip = player;
			ship.editorModelType = (ShipModelType)model;
			ship.shipRender = model3d.GetComponent<MeshRenderer>();
			// Row model of amounts gives structure, shield, energy and engine in that column
			// order.
			ship.amountStructure = amounts[model, 0];
			ship.amountShield = amounts[model, 1];
			ship.amountEnergy = amounts[model, 2];
			ship.amountEngine = amounts[model, 3];
			ship.s_enviroment = 2;
			ship.s_rotate = 15;
			ship.s_break = 8;
			ship.s_forsage = 40000;
			// Wires the ship to the shared damage-number, explosion, drill and sound prefabs made
			// above, which must exist before ShipPrefab runs.
			ship.pg_DmgInfo = dmgInfo;
			ship.particle = shipExplosion;
			ship.pDrill = drill;
			ship.soundHit = soundHits;
			ship.soundExplode = soundExplodes;
			ship.rShield = Render(Child(g, "shield"));
			ship.respawnShield = Render(Child(g, "respawnShield"));
			ship.impact = Proxy(Child(g, "impact"));
			var weaponry = g.AddComponent<T_Weaponry>();
			weaponry.g_bullet = bullet;
			weaponry.g_rocket = rocket;
			weaponry.g_laser = laser;
			weaponry.g_plasma = plasma;
			weaponry.g_mine = mine;
			g.AddComponent<T_AOE>();
			// Only player ships get the player control, HUD and marker scripts; all of their digit
			// sets point to the one NumericSet prefab.
			if (player) {
				Render(Child(g, "EnemyArrow"));
				g.AddComponent<T_PlayerControl>();
				var hud = g.AddComponent<Hud>();
				hud.numericSetStructure = hud.numericSetEnergy = hud.numericSetShield = hud.numericSetGlow = numericSet;
				hud.numericSetStats = hud.numericSetStatsGlow = numericSet;
				var weapons = g.AddComponent<Weapons>();
				weapons.numericSetAmmo = weapons.numericSetAmmoGlow = numericSet;
				var status = g.AddComponent<ShipsStatus>();
				status.numericSet = status.numericSetGlow = numericSet;
				g.AddComponent<NoiseGenerator>();
				// The end-of-game HUD is added disabled.
				g.AddComponent<EogHud>().enabled = false;
				g.AddComponent<Markers>();
			} else {
				// Program.ShipLine prints bot details only for ships that have T_EntityControl,
				// which is every computer ship built here.
				g.AddComponent<T_EntityControl>();
				// The item detector has its own kinematic body, so what enters it is not the ship's contact.
				var detector = Render(Child(g, "Detector", DetectorLayer));
				detector.AddComponent<Rigidbody>().isKinematic = true;
				// A 15-unit trigger on DetectorLayer, which by the matrix above meets only items.
				Trigger(detector.AddComponent<SphereCollider>()).radius = 15;
				detector.AddComponent<T_Detecting>();
			}
			return g;
		}

		// SCENE
		foreach (var n in new[] { "gWeapon", "gAmmo", "gLevel", "gSpecItem", "mtShoot", "mtSwitch", "mtDrilling" })
			Scene(n).AddComponent<GUIText>();
		// The GUI objects are found by name, so each name must match what the scripts look up.
		foreach (var n in new[] { "Texture", "mbShooting", "mbSwitch", "mbDrilling" })
			Scene(n).AddComponent<GUITexture>();
		// Effects.Report finds sLowBatery, sCriticalBatery and sWeaponChange by these names and
		// prints each new play.
		foreach (var n in new[] { "sWin", "sLoose", "sLowBatery", "sCriticalBatery", "sWeaponChange", "sNoise", "sLevelUp" })
			Scene(n).AddComponent<AudioSource>();
		// The pickup sound object gets ten sources, sBonusPickUp0 to sBonusPickUp9.
		Sources(Scene("sBonusPickUp"), 10);
		Scene("Main").AddComponent<T_Main>();
		// An empty object, present only so it can be found by name.
		Scene("Player");
		// Split screen: player 1 views the right half through the main camera, player 2 the left half
		// (one player gets the whole screen from T_Terrain).
		var camera = Scene("Main Camera", "MainCamera");
		// The scene's cameras look straight down.
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);
		// The viewport rect is in screen fractions: x from 0.5 with width 0.5 covers the right
		// half.
		camera.AddComponent<Camera>().rect = new Rect(0.5f, 0, 0.5f, 1);
		// Only the main camera gets an AudioListener.
		camera.AddComponent<AudioListener>();
		camera.AddComponent<AudioSource>();
		camera.AddComponent<InGameMenuButtons>();
		camera.AddComponent<FocusControl>();
		camera.AddComponent<MainMenuButtons>();
		camera.AddComponent<MainMenuBoxes>();
		var menu = camera.AddComponent<InGameMenu>();
		// Uses the AudioSource added two lines above, so that line must come first; mouseOverSound
		// takes the camera object itself.
		menu.clickSound = camera.audio;
		menu.mouseOverSound = camera;
		menu.fsNumset = menu.fsStatusNumset = menu.fsStatusNumsetGlow = numericSet;
		// Program measures shake as the distance from T_TopCamera.GetCameraPosition(), while
		// Effects reads the sideways local x.
		camera.AddComponent<T_TopCamera>();
		camera.AddComponent<CameraShaker>();
		var camera2 = Scene("Secondary Camera");
		// Copies the main camera's downward rotation, so it must follow the line that sets it.
		camera2.transform.rotation = camera.transform.rotation;
		camera2.AddComponent<Camera>().rect = new Rect(0, 0, 0.5f, 1);
		camera2.AddComponent<T_TopCamera>();
		camera2.AddComponent<CameraShaker>();
		// The storm effector is a prefab, so it stays inactive and both storms share it.
		var effector = Prefab("StormEffector");
		effector.AddComponent<ParticleEmitter>();
		// Program looks up storm1 and storm2 by name every second to print their positions.
		foreach (var n in new[] { "storm1", "storm2" }) {
			var storm = Scene(n);
			Proxy(storm);
			storm.AddComponent<T_Storm>().effectors = new[] { effector };
			// Each storm's 10-radius trigger is on IgnoreRaycast, which the laser ignores.
			var stormCollider = Child(storm, "StormCollider", IgnoreRaycast);
			Trigger(stormCollider.AddComponent<SphereCollider>()).radius = 10;
			Proxy(stormCollider);
		}
		Scene("Campaign").AddComponent<T_Tournament>();
		// Program finds this object by the name "Terr" each frame.
		var terr = Scene("Terr").AddComponent<T_Terrain>();
		terr.terrain_types = new[] { terrain, terrain, terrain };
		// Three prefabs each, indexed by model 0 to 2.
		terr.player_ships_types = Enumerable.Range(0, 3).Select(i => ShipPrefab(true, i)).ToArray();
		terr.computer_ships_types = Enumerable.Range(0, 3).Select(i => ShipPrefab(false, i)).ToArray();
		terr.pBase = basePrefab;
		terr.pmesh = block;
		terr.pGenerator = generator;
		terr.pItems = item;
		// Program sets Level.dropItem before loading, so this copy takes the command-line value.
		terr.dropItem = dropItem;
		// Four null entries each; Placeholders later fills every null entry with a blank texture.
		terr.base_markers_types = new List<Texture>(new Texture[4]);
		terr.ship_markers_types = new List<Texture>(new Texture[4]);
		var groups = Child(terr.gameObject, "TextureGroups");
		groups.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		groups.AddComponent<TextureGroups>().terrainTextureGroup = groups;
		// Fifteen texture groups, each with a 64 by 64 wall texture named "group1 wall" to
		// "group15 wall".
		for (int i = 0; i < 15; i++) groups.AddComponent<TerrainTextureGroup>().textureWall = new Texture2D(64, 64) { name = "group" + (i + 1) + " wall" };

		// Runs after every field is set, so only fields still empty get placeholders.
		foreach (var g in prefabs.Concat(scene)) Placeholders(g);
		// Activation is last and in creation order, so each object's fields are set before it
		// wakes.
		foreach (var g in scene) g.SetActive(true);
	}

	static GameObject Prefab(string name, int layer = 0, string tag = "Untagged")
	{
		// Prefabs are marked isPrefab and kept in the prefabs list; layer defaults to 0 and tag to
		// "Untagged".
		var g = new GameObject(name) { isPrefab = true, layer = layer, tag = tag };
		prefabs.Add(g);
		return g;
	}

	// A scene object stays inactive until its fields are set, as the scene file gives them before Awake.
	static GameObject Scene(string name, string tag = "Untagged")
	{
		var g = new GameObject(name) { tag = tag };
		g.SetActive(false);
		scene.Add(g);
		return g;
	}

	/// <summary>
	/// A layer of -1 means the child takes its parent's layer; y is the local height above the
	/// parent.
	/// </summary>
	static GameObject Child(GameObject parent, string name, int layer = -1, float y = 0, string tag = "Untagged")
	{
		var g = new GameObject(name) { layer = layer < 0 ? parent.layer : layer, tag = tag };
		g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(0, y, 0);
		return g;
	}

	static GameObject Render(GameObject g)
	{
		g.AddComponent<MeshRenderer>();
		return g;
	}

	/// <summary>
	/// Gravity is always off; callers set drag or kinematic on the returned body.
	/// </summary>
	internal static Rigidbody Body(GameObject g, float mass)
	{
		var body = g.AddComponent<Rigidbody>();
		body.mass = mass;
		body.useGravity = false;
		return body;
	}

	/// <summary>
	/// Returns the same collider so a call can chain .radius or .enabled.
	/// </summary>
	static T Trigger<T>(T collider) where T : Collider
	{
		collider.isTrigger = true;
		return collider;
	}

	static void Aoe(GameObject g, float radius, float power)
	{
		var aoe = g.AddComponent<T_AOE>();
		aoe.radius = radius;
		aoe.power = power;
	}

	static SoundProxy Proxy(GameObject g)
	{
		// An object that already has an AudioSource keeps it; each call still adds a new
		// SoundProxy.
		if (g.GetComponent<AudioSource>() == null) g.AddComponent<AudioSource>();
		var proxy = g.AddComponent<SoundProxy>();
		proxy.soundTemplate = soundTemplate;
		return proxy;
	}

	// A particle effect with its sound.
	static GameObject Effect(string name)
	{
		var g = Prefab(name);
		Proxy(g);
		g.AddComponent<ParticleEmitter>();
		return g;
	}

	/// <summary>
	/// Children are named after the parent with an index, 0 to count - 1.
	/// </summary>
	static GameObject Sources(GameObject g, int count)
	{
		for (int i = 0; i < count; i++) Child(g, g.name + i).AddComponent<AudioSource>();
		return g;
	}

	// What the missing art and sounds would have filled: every texture, clip and skin field of the
	// scripts, the elements of their texture arrays (an empty one gets 12) and lists, every source's clip.
	static void Placeholders(GameObject root)
	{
		// Passing true includes inactive objects, which every scene object still is when this
		// runs.
		foreach (var c in root.GetComponentsInChildren<Component>(true)) {
			// Any source without a clip gets a one-second clip named after its object.
			if (c is AudioSource source && source.clip == null) source.clip = new AudioClip { name = c.name, length = 1 };
			if (!(c is MonoBehaviour)) continue;
			foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				// element is an array's element type or a generic type's first argument, for
				// example Texture for List<Texture>; it stays null for any other field type.
				Type t = f.FieldType, element = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
				object value = f.GetValue(c);
				if (value == null && typeof(Texture).IsAssignableFrom(t)) f.SetValue(c, Blank(f.Name, f.Name));
				else if (value == null && t == typeof(AudioClip)) f.SetValue(c, new AudioClip { name = f.Name, length = 1 });
				else if (value == null && t == typeof(GUISkin)) f.SetValue(c, new GUISkin());
				else if (value is IList list && element != null && typeof(Texture).IsAssignableFrom(element)) {
					// Only an empty array is replaced, with 12 blanks; a list keeps its count, so
					// four null markers become base_markers_types0 to base_markers_types3.
					if (list is Array && list.Count == 0) f.SetValue(c, list = Array.CreateInstance(element, 12));
					for (int i = 0; i < list.Count; i++)
						if (list[i] == null) list[i] = Blank(f.Name, f.Name + i);
				}
			}
		}
	}

	/// <summary>
	/// The size is looked up by field name, not element name, so element 3 of fsBackgrounds is
	/// named "fsBackgrounds3" but is still 1000 by 600; a field not in sizes gets 64 by 64.
	/// </summary>
	static Texture2D Blank(string field, string name)
	{
		(int w, int h) size = sizes.TryGetValue(field, out var s) ? s : (64, 64);
		return new Texture2D(size.w, size.h) { name = name };
	}
}
