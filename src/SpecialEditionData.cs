/*
 * Holds the special-edition game configuration as one static tree of nested Boo.Lang.Hash tables.
 * Whenever ReadData is called, it passes that tree and a text file path in Unity's data folder to
 * the inherited ReadFromFile. The tree has three top-level keys: "map" for map-level values,
 * "player" holding an array with one entry, and "computer" holding an array with four entries.
 * GamePlayDataFactory creates this class for GamePlayType.SpecialEdition, and ReadData hands the
 * result back as an IDictionary. Because the tree is static, every instance gives ReadFromFile the
 * same object.
 */
using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Instances have no fields of their own. All configuration lives in the static settings tree
/// below, and behaviour other than ReadData comes from GamePlayData.
/// </summary>
[System.Serializable]
public class SpecialEditionData : GamePlayData {

	/// <summary>
	/// Values are boxed objects under string keys, so readers must cast each one to its stored
	/// type: most are int, "enabled" flags are bool, "fireRate" is float and "name" is string.
	/// Player and computer entries share the base, ship, structure, shield, energy and engine
	/// sections, and the last four each give "level", "start" and "amount". Only the player entry
	/// adds respawn and weapons. Entries keep array order, so computer[0] to computer[3] hold
	/// computerBase1 to computerBase4, while key order inside a Hash is not defined. Because the
	/// field is static and mutable, an edit to any nested table is seen by every instance until the
	/// process ends.
	/// </summary>
	[System.NonSerialized]
	public static Boo.Lang.Hash settings = new Boo.Lang.Hash {
		{ "map", new Boo.Lang.Hash {
			{ "terrain", new Boo.Lang.Hash {
				{ "size", 15 },
			} },
			{ "base", new Boo.Lang.Hash {
				{ "color", new Boo.Lang.Hash {
					{ "r", 255 },
					{ "g", 100 },
					{ "b", 100 },
				} },
			} },
			{ "ship", new Boo.Lang.Hash {
				{ "type", 1 },
				{ "texture", 0 },
			} },
			{ "structure", new Boo.Lang.Hash {
				{ "level", 1 },
				{ "start", 1 },
			} },
			{ "shield", new Boo.Lang.Hash {
				{ "level", 0 },
				{ "start", 0 },
			} },
			{ "energy", new Boo.Lang.Hash {
				{ "level", 4 },
				{ "start", 4 },
			} },
			{ "respawn", new Boo.Lang.Hash {
				{ "lifes", 1 },
				{ "time", 3 },
			} },
			{ "weapons", new Boo.Lang.Hash {
				{ "gatling", new Boo.Lang.Hash {
					{ "enabled", true },
					{ "ammo", 600 },
					{ "type", 1 },
				} },
				{ "rocket", new Boo.Lang.Hash {
					{ "enabled", true },
					{ "ammo", 50 },
				} },
				{ "laser", new Boo.Lang.Hash {
					{ "enabled", true },
					{ "fireRate", 1.5f },
					{ "class", 2 },
				} },
				{ "plasma", new Boo.Lang.Hash {
					{ "enabled", true },
				} },
				{ "mine", new Boo.Lang.Hash {
					{ "enabled", true },
					{ "ammo", 25 },
					{ "color", new Boo.Lang.Hash {
						{ "r", 255 },
						{ "g", 100 },
						{ "b", 100 },
					} },
				} },
			} },
		} },

		{ "player", new Boo.Lang.Hash[] {
			new Boo.Lang.Hash {
				{ "base", new Boo.Lang.Hash {
					{ "name", "playerBase1" },
					{ "sector", "5" },
					{ "texture", 0 },
					{ "color", new Boo.Lang.Hash {
						{ "r", 200 },
						{ "g", 255 },
						{ "b", 200 },
					} },
				} },
				{ "ship", new Boo.Lang.Hash {
					{ "type", 0 },
					{ "texture", 0 },
					{ "color", new Boo.Lang.Hash {
						{ "r", 200 },
						{ "g", 255 },
						{ "b", 200 },
					} },
				} },
				{ "structure", new Boo.Lang.Hash {
					{ "level", 5 },
					{ "start", 5 },
					{ "amount", 25 },
				} },
				{ "shield", new Boo.Lang.Hash {
					{ "level", 0 },
					{ "start", 0 },
					{ "amount", 50 },
					{ "regen", 3 },
				} },
				{ "energy", new Boo.Lang.Hash {
					{ "level", 5 },
					{ "start", 5 },
					{ "amount", 2500 },
				} },
				{ "engine", new Boo.Lang.Hash {
					{ "level", 10 },
					{ "start", 10 },
					{ "amount", 3000 },
					{ "upgrades", 0 },
				} },
				{ "respawn", new Boo.Lang.Hash {
					{ "lifes", 1 },
					{ "time", 5 },
				} },
				{ "weapons", new Boo.Lang.Hash {
					{ "gatling", new Boo.Lang.Hash {
						{ "enabled", true },
						{ "ammo", 652 },
						{ "type", 1 },
					} },
					{ "rocket", new Boo.Lang.Hash {
						{ "enabled", true },
						{ "ammo", 50 },
					} },
					{ "laser", new Boo.Lang.Hash {
						{ "enabled", true },
						{ "fireRate", 1.5f },
						{ "class", 2 },
					} },
					{ "plasma", new Boo.Lang.Hash {
						{ "enabled", true },
					} },
					{ "mine", new Boo.Lang.Hash {
						{ "enabled", true },
						{ "ammo", 25 },
						{ "color", new Boo.Lang.Hash {
							{ "r", 100 },
							{ "g", 255 },
							{ "b", 100 },
						} },
					} },
				} },
			},
		} },

		{ "computer", new Boo.Lang.Hash[] {
			new Boo.Lang.Hash {
				{ "base", new Boo.Lang.Hash {
					{ "name", "computerBase1" },
					{ "sector", 2 },
					{ "texture", 2 },
					{ "color", new Boo.Lang.Hash {
						{ "r", 255 },
						{ "g", 150 },
						{ "b", 150 },
					} },
				} },
				{ "ship", new Boo.Lang.Hash {
					{ "type", 1 },
					{ "texture", 2 },
					{ "color", new Boo.Lang.Hash {
						{ "r", 555 },
						{ "g", 555 },
						{ "b", 555 },
					} },
				} },
				{ "structure", new Boo.Lang.Hash {
					{ "level", 5 },
					{ "start", 5 },
					{ "amount", 20 },
				} },
				{ "shield", new Boo.Lang.Hash {
					{ "level", 0 },
					{ "start", 0 },
					{ "amount", 0 },
					{ "regen", 3 },
				} },
				{ "energy", new Boo.Lang.Hash {
					{ "level", 5 },
					{ "start", 5 },
					{ "amount", 2500 },
				} },
				{ "engine", new Boo.Lang.Hash {
					{ "level", 10 },
					{ "start", 10 },
					{ "amount", 3300 },
					{ "upgrades", 0 },
				} },
			},
			new Boo.Lang.Hash {
				{ "base", new Boo.Lang.Hash {
					{ "name", "computerBase2" },
					{ "sector", 3 },
					{ "texture", 3 },
					{ "color", new Boo.Lang.Hash {
						{ "r", 200 },
						{ "g", 200 },
						{ "b", 255 },
					} },
				} },
				{ "ship", new Boo.Lang.Hash {
					{ "type", 2 },
					{ "texture", 3 },
					{ "color", new Boo.Lang.Hash {
						{ "r", 555 },
						{ "g", 555 },
						{ "b", 555 },
					} },
				} },
				{ "structure", new Boo.Lang.Hash {
					{ "level", 5 },
					{ "start", 5 },
					{ "amount", 30 },
				} },
				{ "shield", new Boo.Lang.Hash {
					{ "level", 0 },
					{ "start", 0 },
					{ "amount", 0 },
					{ "regen", 3 },
				} },
				{ "energy", new Boo.Lang.Hash {
					{ "level", 5 },
					{ "start", 5 },
					{ "amount", 2000 },
				} },
				{ "engine", new Boo.Lang.Hash {
					{ "level", 10 },
					{ "start", 10 },
					{ "amount", 2700 },
					{ "upgrades", 0 },
				} },
			},
			new Boo.Lang.Hash {
				{ "base", new Boo.Lang.Hash {
					{ "name", "computerBase3" },
					{ "sector", 4 },
					{ "texture", 1 },
					{ "color", new Boo.Lang.Hash {
						{ "r", 500 },
						{ "g", 500 },
						{ "b", 0 },
					} },
				} },
				{ "ship", new Boo.Lang.Hash {
					{ "type", 0 },
					{ "texture", 1 },
					{ "color", new Boo.Lang.Hash {
						{ "r", 250 },
						{ "g", 250 },
						{ "b", 100 },
					} },
				} },
				{ "structure", new Boo.Lang.Hash {
					{ "level", 5 },
					{ "start", 5 },
					{ "amount", 25 },
				} },
				{ "shield", new Boo.Lang.Hash {
					{ "level", 0 },
					{ "start", 0 },
					{ "amount", 0 },
					{ "regen", 3 },
				} },
				{ "energy", new Boo.Lang.Hash {
					{ "level", 5 },
					{ "start", 5 },
					{ "amount", 2500 },
				} },
				{ "engine", new Boo.Lang.Hash {
					{ "level", 10 },
					{ "start", 10 },
					{ "amount", 3000 },
					{ "upgrades", 0 },
				} },
			},
			new Boo.Lang.Hash {
				{ "base", new Boo.Lang.Hash {
					{ "name", "computerBase4" },
					{ "sector", 1 },
					{ "texture", 1 },
					{ "color", new Boo.Lang.Hash {
						{ "r", 500 },
						{ "g", 500 },
						{ "b", 0 },
					} },
				} },
				{ "ship", new Boo.Lang.Hash {
					{ "type", 0 },
					{ "texture", 1 },
					{ "color", new Boo.Lang.Hash {
						{ "r", 250 },
						{ "g", 250 },
						{ "b", 100 },
					} },
				} },
				{ "structure", new Boo.Lang.Hash {
					{ "level", 5 },
					{ "start", 5 },
					{ "amount", 25 },
				} },
				{ "shield", new Boo.Lang.Hash {
					{ "level", 0 },
					{ "start", 0 },
					{ "amount", 0 },
					{ "regen", 3 },
				} },
				{ "energy", new Boo.Lang.Hash {
					{ "level", 5 },
					{ "start", 5 },
					{ "amount", 2500 },
				} },
				{ "engine", new Boo.Lang.Hash {
					{ "level", 10 },
					{ "start", 10 },
					{ "amount", 3000 },
					{ "upgrades", 0 },
				} },
			},
		} },
	};

	/// <summary>
	/// Overrides the GamePlayData hook. The returned IDictionary is whatever ReadFromFile yields
	/// for the shared settings tree, the constant 0 and the file path. Nothing here catches
	/// exceptions, so a failure inside ReadFromFile reaches the caller unchanged.
	/// </summary>
	public override IDictionary ReadData(int level) {
		// The path is rebuilt on every call from Application.dataPath, Unity's data folder, joined
		// with a forward slash to the exact name SpecialEdition.txt. For example, a dataPath of
		// /Game/Assets gives /Game/Assets/SpecialEdition.txt, so the file must sit directly at
		// that folder's root under that name.
		return ReadFromFile(settings, 0, Application.dataPath + "/" + "SpecialEdition.txt");
	}
}
