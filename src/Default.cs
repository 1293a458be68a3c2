/*
 * Holds one shared tree of default level settings as nested Boo Hash tables keyed by strings. The
 * tree is built once by a static initializer, and every user reads the same mutable object, so a
 * change made through the field is seen everywhere. Leaves mix int, float, bool and string values,
 * and colors are r/g/b sub-Hashes.
 */
using UnityEngine;
using System;
using JsonFx.Json;
using Boo.Lang;

/// <summary>
/// The class declares no instance fields, so an attached component carries no settings of its own
/// and all data lives in the static field.
/// </summary>
[Serializable]
public class Default : MonoBehaviour
{
	/// <summary>
	/// Readers must cast each leaf to its stored type, for example "sector" as string but "size" as
	/// int. "concrete" holds seven Hashes of count 10 with types 0, 1, 3, 4, 5, 6 and 9, while
	/// "random" is an empty object array.
	/// </summary>
	[NonSerialized]
	public static Hash levelSettings = new Hash {
		{ "terrain", new Hash {
			{ "size", 15 },
			{ "players", 1 },
			{ "enemies", 1 },
			{ "difficulty", 0 }
		} }, // "terrain"
		
		{ "base", new Hash {
			{ "name", "defaultBase" },
			{ "sector", "1" },
			{ "color", new Hash { { "r", 255 }, { "g", 255 }, { "b", 255 } } }
		} }, // "base"
		
		{ "ship", new Hash {
			{ "type", 0 },
			{ "color", new Hash { { "r", 255 }, { "g", 255 }, { "b", 255 } } }
		} }, // "ship"
		
		{ "structure", new Hash {
			{ "level", 1 },
			{ "start", 1 },
			{ "amount", 100 },
			{ "upgrades", 0 }
		} }, // "structure"
		{ "shield", new Hash {
			{ "level", 0 },
			{ "start", 0 },
			{ "amount", 50 },
			{ "regen", 3 },
			{ "upgrades", 0 }
		} }, // "shield"
		{ "energy", new Hash {
			{ "level", 4 },
			{ "start", 4 },
			{ "amount", 5000 },
			{ "upgrades", 0 }
		} }, // "energy"
		{ "engine", new Hash {
			{ "level", 10 },
			{ "start", 10 },
			{ "amount", 3000 },
			{ "upgrades", 0 }
		} }, // "engine"
		{ "respawn", new Hash {
			{ "lifes", 3 },
			{ "time", 3 }
		} },
		
		{ "weapons", new Hash {
			{ "gatling", new Hash {
				{ "enabled", true },
				{ "ammo", 500 },
				{ "type", 1 }
			} },
			{ "rocket", new Hash {
				{ "enabled", true },
				{ "ammo", 8 }
			} },
			{ "laser", new Hash {
				{ "enabled", false },
				{ "fireRate", 1.5f },
				{ "class", 2 }
			} },
			{ "plasma", new Hash {
				{ "enabled", false }
			} },
			{ "mine", new Hash {
				{ "enabled", false },
				{ "ammo", 25 },
				{ "color", new Hash { { "r", 100 }, { "g", 255 }, { "b", 100 } } }
			} }
		} }, // "weapons"
		
		{ "items", new Hash {
			{ "concrete", new Hash[] {
				new Hash {
					{ "type", 0 },
					{ "count", 10 },
					{ "style", 0 }
				},
				new Hash {
					{ "type", 1 },
					{ "count", 10 },
					{ "style", 0 }
				},
				new Hash {
					{ "type", 3 },
					{ "count", 10 },
					{ "style", 0 }
				},
				new Hash {
					{ "type", 4 },
					{ "count", 10 },
					{ "style", 0 }
				},
				new Hash {
					{ "type", 5 },
					{ "count", 10 },
					{ "style", 0 }
				},
				new Hash {
					{ "type", 6 },
					{ "count", 10 },
					{ "style", 0 }
				},
				new Hash {
					{ "type", 9 },
					{ "count", 10 },
					{ "style", 0 }
				}
			} },
			
			{ "random", new object[0] } // "random"
		} } // "items"
	}; // levelSettings
}
