/*! \cond PRIVATE */

using System;
using Boo.Lang;
using UnityEngine;

/// <summary>
/// The component declares no instance fields or Unity message methods, so all it carries is the
/// static settings table below, which code reads as DuelGame.duelSettings whether or not any
/// DuelGame component exists in a scene. Because that table is static and its hashes are mutable, a
/// change made through it persists for the rest of the run and is seen by every reader, across
/// scene loads, unless something replaces or rebuilds it.
/// </summary>
[Serializable]
public class DuelGame : MonoBehaviour {
	/// <summary>
	/// The nested Boo.Lang.Hash tables hold values as boxed objects, so each lookup must be cast to
	/// its stored type: counts are int and fireRate is float. For example,
	/// ((Hash)((Hash[])duelSettings["player"])[0]["structure"])["amount"] yields the int 25.
	/// "player" holds two entries and "computer" three, and index order selects the entry. The
	/// player "sector" values are strings, while the computer ones are ints, so readers of that key
	/// must handle both types. Computer entries have no "respawn" or "weapons" keys, and a
	/// Hashtable lookup of a missing key returns null.
	/// </summary>
	[NonSerialized]
	public static Hash duelSettings = new Hash {
		{"map", new Hash {

			{"terrain", new Hash {
				{"size", 15}
			}},
			{"base", new Hash {
				{"color", new Hash {
					{"r", 255},
					{"g", 100},
					{"b", 100}
				}}
			}},
			{"ship", new Hash {
				{"type", 1},
				{"texture", 0}
			}},
			{"structure", new Hash {
				{"level", 1},
				{"start", 1}
			}},
			{"shield", new Hash {
				{"level", 0},
				{"start", 0}
			}},
			{"energy", new Hash {
				{"level", 4},
				{"start", 4}
			}},
			{"respawn", new Hash {
				{"lifes", 1},
				{"time", 3}
			}},
			{"weapons", new Hash {
				{"gatling", new Hash {
					{"enabled", true},
					{"ammo", 600},
					{"type", 1}
				}},
				{"rocket", new Hash {
					{"enabled", true},
					{"ammo", 50}
				}},
				{"laser", new Hash {
					{"enabled", true},
					{"fireRate", 1.5f},
					{"class", 2}
				}},
				{"plasma", new Hash {
					{"enabled", true}
				}},
				{"mine", new Hash {
					{"enabled", true},
					{"ammo", 25},
					{"color", new Hash {
						{"r", 255},
						{"g", 100},
						{"b", 100}
					}}
				}}
			}}
		}},
		{"player", new Hash[] {
			new Hash {     //player1
				{"base", new Hash {
					{"name", "playerBase1"},
					{"sector", "1"},
					{"texture", 0},
					{"color", new Hash {
						{"r", 200},
						{"g", 255},
						{"b", 200}
					}}
				}},
				{"ship", new Hash {
					{"type", 0},
					{"texture", 0},
					{"color", new Hash {
						{"r", 200},
						{"g", 255},
						{"b", 200}
					}}
				}},
				{"structure", new Hash {
					{"level", 5},
					{"start", 5},
					{"amount", 25}
				}},
				{"shield", new Hash {
					{"level", 0},
					{"start", 0},
					{"amount", 50},
					{"regen", 3}
				}},
				{"energy", new Hash {
					{"level", 5},
					{"start", 5},
					{"amount", 2500}
				}},
				{"engine", new Hash {
					{"level", 10},
					{"start", 10},
					{"amount", 3000},
					{"upgrades", 0}
				}},
				{"respawn", new Hash {
					{"lifes", 1},
					{"time", 5}
				}},
				{"weapons", new Hash {
					{"gatling", new Hash {
						{"enabled", true},
						{"ammo", 652},
						{"type", 1}
					}},
					{"rocket", new Hash {
						{"enabled", true},
						{"ammo", 50}
					}},
					{"laser", new Hash {
						{"enabled", true},
						{"fireRate", 1.5f},
						{"class", 2}
					}},
					{"plasma", new Hash {
						{"enabled", true}
					}},
					{"mine", new Hash {
						{"enabled", true},
						{"ammo", 25},
						{"color", new Hash {
							{"r", 100},
							{"g", 255},
							{"b", 100}
						}}
					}}
				}}
			},
			new Hash {     //player2
				{"base", new Hash {
					{"name", "playerBase2"},
					{"sector", "4"},
					{"texture", 1},
					{"color", new Hash {
						{"r", 500},
						{"g", 500},
						{"b", 0}
					}}
				}},
				{"ship", new Hash {
					{"type", 0},
					{"texture", 1},
					{"color", new Hash {
						{"r", 250},
						{"g", 250},
						{"b", 100}
					}}
				}},
				{"structure", new Hash {
					{"level", 5},
					{"start", 5},
					{"amount", 25}
				}},
				{"shield", new Hash {
					{"level", 0},
					{"start", 0},
					{"amount", 50},
					{"regen", 3}
				}},
				{"energy", new Hash {
					{"level", 5},
					{"start", 5},
					{"amount", 2500}
				}},
				{"engine", new Hash {
					{"level", 10},
					{"start", 10},
					{"amount", 3000},
					{"upgrades", 0}
				}},
				{"respawn", new Hash {
					{"lifes", 1},
					{"time", 5}
				}},
				{"weapons", new Hash {
					{"gatling", new Hash {
						{"enabled", true},
						{"ammo", 652},
						{"type", 1}
					}},
					{"rocket", new Hash {
						{"enabled", true},
						{"ammo", 50}
					}},
					{"laser", new Hash {
						{"enabled", true},
						{"fireRate", 1.5f},
						{"class", 2}
					}},
					{"plasma", new Hash {
						{"enabled", true}
					}},
					{"mine", new Hash {
						{"enabled", true},
						{"ammo", 25},
						{"color", new Hash {
							{"r", 100},
							{"g", 255},
							{"b", 100}
						}}
					}}
				}}
			}
		}},
		{"computer", new Hash[] {
			new Hash { 		//computer1
				{"base", new Hash {
					{"name", "computerBase1"},
					{"sector", 2},
					{"texture", 2},
					{"color", new Hash {
						{"r", 255},
						{"g", 150},
						{"b", 150}
					}}
				}},
				{"ship", new Hash {
					{"type", 1},
					{"texture", 2},
					{"color", new Hash {
						{"r", 555},
						{"g", 555},
						{"b", 555}
					}}
				}},
				{"structure", new Hash {
					{"level", 5},
					{"start", 5},
					{"amount", 20}
				}},
				{"shield", new Hash {
					{"level", 0},
					{"start", 0},
					{"amount", 50},
					{"regen", 3}
				}},
				{"energy", new Hash {
					{"level", 5},
					{"start", 5},
					{"amount", 2500}
				}},
				{"engine", new Hash {
					{"level", 10},
					{"start", 10},
					{"amount", 3300},
					{"upgrades", 0}
				}}
			},
			new Hash { 		//computer2
				{"base", new Hash {
					{"name", "computerBase2"},
					{"sector", 3},
					{"texture", 3},
					{"color", new Hash {
						{"r", 200},
						{"g", 200},
						{"b", 255}
					}}
				}},
				{"ship", new Hash {
					{"type", 2},
					{"texture", 3},
					{"color", new Hash {
						{"r", 555},
						{"g", 555},
						{"b", 555}
					}}
				}},
				{"structure", new Hash {
					{"level", 5},
					{"start", 5},
					{"amount", 30}
				}},
				{"shield", new Hash {
					{"level", 0},
					{"start", 0},
					{"amount", 60},
					{"regen", 3}
				}},
				{"energy", new Hash {
					{"level", 5},
					{"start", 5},
					{"amount", 2000}
				}},
				{"engine", new Hash {
					{"level", 10},
					{"start", 10},
					{"amount", 2700},
					{"upgrades", 0}
				}}
			},
			new Hash { 		//computer3
				{"base", new Hash {
					{"name", "computerBase3"},
					{"sector", 4},
					{"texture", 1},
					{"color", new Hash {
						{"r", 500},
						{"g", 500},
						{"b", 0}
					}}
				}},
				{"ship", new Hash {
					{"type", 0},
					{"texture", 1},
					{"color", new Hash {
						{"r", 250},
						{"g", 250},
						{"b", 100}
					}}
				}},
				{"structure", new Hash {
					{"level", 5},
					{"start", 5},
					{"amount", 25}
				}},
				{"shield", new Hash {
					{"level", 0},
					{"start", 0},
					{"amount", 50},
					{"regen", 3}
				}},
				{"energy", new Hash {
					{"level", 5},
					{"start", 5},
					{"amount", 2500}
				}},
				{"engine", new Hash {
					{"level", 10},
					{"start", 10},
					{"amount", 3000},
					{"upgrades", 0}
				}}
			}
		}}
	};
}

/*! \endcond */
