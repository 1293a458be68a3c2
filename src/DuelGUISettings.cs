/*
 * Turns duel menu choices into per-ship settings dictionaries. A constructor stores the choices
 * and builds the lookup tables, and the object is not changed after that. GetOutputStructurePlayer
 * and GetOutputStructureComputer deep-copy a caller-supplied dictionary and merge into it newly
 * built sections for terrain, end of game, technology level, ship look and ship stats. Human ships
 * take their color and model from the player arrays at the given index. Computer ships take the
 * colors the players left unused and their models from a fixed four-entry table.
 */
using System;
using Boo.Lang;

[Serializable]
public class DuelGUISettings
{
	private readonly int difficulty;
	private readonly int mapSize;
	private readonly int playersCount;
	private readonly int enemiesCount;
	private readonly int victoryCondition;
	private readonly int victoryConditionType;
	private readonly int technologicalLevel;
	private readonly int[,] victoryConditionTypes;
	private readonly int[] playerShipColors;
	private readonly int[] playerShipTypes;
	/// <summary>
	/// Colors from 0 to 3 that no player uses. Computer ships draw their colors from this list.
	/// </summary>
	private System.Collections.Generic.List<int> possibleComputerShipsColors;
	/// <summary>
	/// Computer ship models by computer index. It always has four entries, so computer indexes
	/// above 3 go out of range.
	/// </summary>
	private int[] computerShipModels;
	private bool initialized;

	/// <summary>
	/// Default menu state: one human player, two enemies, medium map, frags victory with the first
	/// limit column, and the Future technology level.
	/// </summary>
	public DuelGUISettings() {
		difficulty = 0;
		mapSize = 1;
		playersCount = 0;	// 0: 1 Player, 1: 2 Player
		enemiesCount = 2;
		victoryCondition = (int)Eog.Frags;
		victoryConditionType = 0;
		technologicalLevel = (int)TechnologicalLevels.Future; //0: Primitive, 1: MachineAge, 2: Future
		victoryConditionTypes = SetUpVictoryConditionTypes();
		
		playerShipColors = new int[] { 2, 3 }; // player colors
		playerShipTypes = new int[] { 1, 2 }; // player models
		
		// The starting list holds all four colors. Removing the player colors {2, 3} leaves {0, 1}
		// for the computers.
		possibleComputerShipsColors = new System.Collections.Generic.List<int>(new int[] { 0, 1, 2, 3 }); // computer colors
		// List.Remove drops only the first match and ignores values not in the list. So duplicate
		// or out-of-range player colors take away at most one entry each.
		for (int i = 0; i < playerShipColors.Length; i++)
			possibleComputerShipsColors.Remove(playerShipColors[i]);
		
		if (!initialized) {
			computerShipModels = new int[]{1, 2, 0, 1}; // computer models
			initialized = true;
		}
	}
	
	/// <summary>
	/// The caller's color and type arrays are kept as references, not copied. Both arrays are later
	/// read with the same player index. playerShipColors must not be null, because its Length is
	/// read below.
	/// </summary>
	public DuelGUISettings(int difficulty, int mapSize, int playersCount, int enemiesCount, int victoryCondition, int victoryConditionType, int technologicalLevel, int[] playerShipColors, int[] playerShipTypes) {
		this.difficulty = difficulty;
		this.mapSize = mapSize;
		this.playersCount = playersCount;
		this.enemiesCount = enemiesCount;
		this.victoryCondition = victoryCondition;
		this.victoryConditionType = victoryConditionType;
		this.technologicalLevel = technologicalLevel;
		victoryConditionTypes = SetUpVictoryConditionTypes();
		
		this.playerShipColors = playerShipColors;
		this.playerShipTypes = playerShipTypes;
		
		// Same color filtering as the default constructor. If the players use all four colors, the
		// list ends up empty.
		possibleComputerShipsColors = new System.Collections.Generic.List<int>(new int[] { 0, 1, 2, 3 });
		for (int i = 0; i < playerShipColors.Length; i++)
			possibleComputerShipsColors.Remove(playerShipColors[i]);
		
		if (!initialized) {
			computerShipModels = new int[]{1, 2, 0, 1}; // computer models
			initialized = true;
		}
	}
	
	/// <summary>
	/// Builds the limit table, indexed as [victoryCondition, victoryConditionType]. Both indexes
	/// must be 0 to 3, or the lookups in GetVictoryConditionStructure throw
	/// IndexOutOfRangeException. For example, victoryCondition 1 with victoryConditionType 2 gives
	/// a limit of 10.
	/// </summary>
	int[,] SetUpVictoryConditionTypes() {
		int[,] conditionTypesArray = new int[4,4];
		conditionTypesArray[0, 0] = 1;
		conditionTypesArray[0, 1] = 3;
		conditionTypesArray[0, 2] = 10;
		conditionTypesArray[0, 3] = 15;
		
		conditionTypesArray[1, 0] = 3;
		conditionTypesArray[1, 1] = 5;
		conditionTypesArray[1, 2] = 10;
		conditionTypesArray[1, 3] = 15;
		
		conditionTypesArray[2, 0] = 3;
		conditionTypesArray[2, 1] = 5;
		conditionTypesArray[2, 2] = 10;
		conditionTypesArray[2, 3] = 15;
		
		// Row 3 uses a different scale from rows 0 to 2. Each row still keeps four ascending
		// choices.
		conditionTypesArray[3, 0] = 240;
		conditionTypesArray[3, 1] = 360;
		conditionTypesArray[3, 2] = 540;
		conditionTypesArray[3, 3] = 720;
		
		return conditionTypesArray;
	}
	
	/// <summary>
	/// The input is deep-copied first, so the caller's dictionary is not passed straight to Merge.
	/// The five sections are built fresh on every call. index must be valid for both
	/// playerShipColors and playerShipTypes.
	/// </summary>
	public virtual Hash GetOutputStructurePlayer(System.Collections.IDictionary input, int index) {
		System.Collections.IDictionary output = JSON.Merge(JSON.DeepCopyHash(input), 
			GetTerrainStructure(),
			GetVictoryConditionStructure(),
			GetTechnologicalLevelStructure(),
			GetShipType(playerShipColors[index], playerShipTypes[index]),
			GetShipSettings(playerShipTypes[index])
			);
		return new Hash(output);
	}

	/// <summary>
	/// The computer color wraps with modulo over the remaining colors. With {0, 1} left, indexes 0,
	/// 1, 2 and 3 get colors 0, 1, 0 and 1. If no colors remain, Count is zero and the modulo
	/// throws DivideByZeroException. The model index does not wrap.
	/// </summary>
	public virtual Hash GetOutputStructureComputer(System.Collections.IDictionary input, int index) {
		System.Collections.IDictionary output = JSON.Merge(JSON.DeepCopyHash(input), 
			GetTerrainStructure(),
			GetVictoryConditionStructure(),
			GetTechnologicalLevelStructure(),
			GetShipType(possibleComputerShipsColors[index % possibleComputerShipsColors.Count], computerShipModels[index]),
			GetShipSettings(computerShipModels[index])
			);  
		return new Hash(output);
	}
    
    /// <summary>
    /// Returns the structure, shield, energy and engine stats for model 0, 1 or 2. Any other model
    /// gives null.
    /// </summary>
    Hash GetShipSettings(int modelType) {
        Hash settingsHash = null;       
        // Model 0 sits between the other two: structure 25, engine 3000.
        if (modelType  == 0) { 
            settingsHash = new Hash {
                    { "structure", new Hash { { "level", 5 }, { "start", 5 }, { "amount", 25 } } },
                    { "shield", new Hash { { "level", 0 }, { "start", 0 }, { "amount", 50 }, { "regen", 3 } } },
                    { "energy", new Hash { { "level", 5 }, { "start", 5 }, { "amount", 2500 } } },
                    { "engine",	new Hash { { "level", 10 }, { "start", 10 }, { "amount", 3000 } } },
                
            };  
        }
        else if (modelType  == 1) {
            // Model 1 has the least structure (20) and the largest engine amount (3300).
            settingsHash = new Hash {
                    { "structure", new Hash { { "level", 5 }, { "start", 5 }, { "amount", 20 } } },
                    { "shield", new Hash { { "level", 0 }, { "start", 0 }, { "amount", 50 }, { "regen", 3 } } },
                    { "energy", new Hash { { "level", 5 }, { "start", 5 }, { "amount", 2500 } } },
                    { "engine",	new Hash { { "level", 10 }, { "start", 10 }, { "amount", 3300 } } },
            };              
        }
        else if (modelType  == 2) {
            // Model 2 has the most structure (30) and shield (60) but less energy (2000) and
            // engine (2700).
            settingsHash = new Hash {
                    { "structure", new Hash { { "level", 5 }, { "start", 5 }, { "amount", 30 } } },
                    { "shield", new Hash { { "level", 0 }, { "start", 0 }, { "amount", 60 }, { "regen", 3 } } },
                    { "energy", new Hash { { "level", 5 }, { "start", 5 }, { "amount", 2000 } } },
                    { "engine",	new Hash { { "level", 10 }, { "start", 10 }, { "amount", 2700 } } },
            };              
        }
        return settingsHash;
    }
    
    /// <summary>
    /// The texture index matches the color index for colors 0 to 2. Every other value, including
    /// negatives, falls through to texture 3 with the blue-tinted color.
    /// </summary>
    Hash GetShipType(int colorType, int modelType) {
        if (colorType == 0) {
            return new Hash {
                { "ship", new Hash { { "type", modelType }, { "texture", 0 }, { "color", new Hash { { "r", 200 }, { "g", 255 }, { "b", 200 } } } } },
            };
        }
        else if (colorType == 1) {
            return new Hash {
                { "ship", new Hash { { "type", modelType }, { "texture", 1 }, { "color", new Hash { { "r", 500 }, { "g", 500 }, { "b", 0 } } } } },
            };
        }
        else if (colorType == 2) {
            return new Hash {
                { "ship", new Hash { { "type", modelType }, { "texture", 2 }, { "color", new Hash { { "r", 255 }, { "g", 150 }, { "b", 150 } } } } },
            };
        }
        
        // Reached for colorType 3 and for any value not handled above.
        return new Hash {
            { "ship", new Hash { { "type", modelType }, { "texture", 3 }, { "color", new Hash { { "r", 200 }, { "g", 200 }, { "b", 255 } } } } },
        };
    }

	/// <summary>
	/// The terrain section reports the map size, the number of humans and enemies, and the
	/// difficulty as stored.
	/// </summary>
	public virtual Hash GetTerrainStructure() {
        int enemies = enemiesCount;
        // playersCount is stored zero-based (0 means one player), so one is added here to get the
        // real count.
        int players = playersCount + 1;
        int size;
             
        size = 0;
        // Map sizes map to grid sizes: 0 gives 11, 1 gives 15, 2 gives 21. Any other value falls
        // back to the medium size of 15.
        switch (mapSize) {
            case 0:
                size = 11; //Small
                break;
            case 1:
                size = 15; //Medium
                break;
            case 2:
                size = 21; //Large
                break;
            default:
                size = 15; 
                break;
        }
        return new Hash {
            { "terrain", 
                new Hash { 
                    { "size", size }, 
                    { "players", players }, 
                    { "enemies", enemies }, 
                    { "difficulty", difficulty }
                }
            }
        };	
	}
	
	/// <summary>
	/// The limit is read from the table using the stored condition and column. An out-of-range
	/// value fails here, not in the constructor.
	/// </summary>
	public virtual Hash GetVictoryConditionStructure() {
		Hash victoryStructure = new Hash {
                { "eog", new Hash { { "type", victoryCondition }, 
                    { "limit", victoryConditionTypes[victoryCondition,victoryConditionType] } 
                } }
            };
        
        // Only the lifes condition gives ships spare lives, equal to the same limit. For example,
        // a limit of 5 means the "lifes" entry is 5. Every other condition sets lifes to 0. The
        // respawn time is 3 in both cases.
        if (victoryCondition == (int)Eog.Lifes) {
            victoryStructure["respawn"] = new Hash { 
                { "lifes", victoryConditionTypes[victoryCondition,victoryConditionType] }, 
                { "time", 3 }
            };
        } else {
            victoryStructure["respawn"] = new Hash { 
                { "lifes", 0 }, 
                { "time", 3 }
            };
        }
        return victoryStructure;
	}
	
	/// <summary>
	/// Returns upgrade counts, weapon availability and ammo, and starting item types for the chosen
	/// technology level. Higher levels add upgrades, weapons and item types.
	/// </summary>
	public virtual Hash GetTechnologicalLevelStructure() {
        Hash structure = null;
        
        // The cases compare against the enum values cast to int, so the stored value must match
        // one of those three.
        switch (technologicalLevel) {
            case (int)TechnologicalLevels.Primitive:
                // Primitive: no upgrades, laser and plasma disabled, and seven item types with a
                // count of 100 each.
                structure = new Hash {
                    { "structure", new Hash { { "upgrades", 0 } } },
                    { "shield", new Hash { { "upgrades", 0 } } },
                    { "energy", new Hash { { "upgrades", 0 } } },
                    { "engine",	new Hash { { "upgrades", 0 } } },
                    { "weapons", new Hash { 
                            { "gatling", new Hash { { "enabled", true }, { "ammo", 800 } } },
                            { "rocket", new Hash { { "enabled", true }, { "ammo", 10 } } },
                            { "laser", new Hash { { "enabled", false } } },
                            { "plasma", new Hash { { "enabled", false } } },
                            { "mine", new Hash { { "enabled", true }, { "ammo", 5 } } }
                        }
                    },
                    { "items", new Hash { 
                            { "concrete", new Hash[]{ 
                                    new Hash {{ "type", 0 }, { "count", 100 } , { "style", 0 } },
                                    new Hash {{ "type", 1 }, { "count", 100 } , { "style", 0 } },
                                    new Hash {{ "type", 3 }, { "count", 100 } , { "style", 0 } },
                                    new Hash {{ "type", 4 }, { "count", 100 } , { "style", 0 } },
                                    new Hash {{ "type", 5 }, { "count", 100 } , { "style", 0 } },
                                    new Hash {{ "type", 6 }, { "count", 100 } , { "style", 0 } },
                                    new Hash {{ "type", 9 }, { "count", 100 } , { "style", 0 } }
                                }
                            }
                        }
                    }
                };
                break;
            case (int)TechnologicalLevels.MachineAge:
                // MachineAge: one upgrade per system, laser enabled, more rocket and mine ammo,
                // and item types 2 and 7 added at a count of 10 each.
                structure = new Hash {
                    { "structure", new Hash { { "upgrades", 1 } } },
                    { "shield", new Hash { { "upgrades", 1 } } },
                    { "energy", new Hash { { "upgrades", 1 } } },
                    { "engine",	new Hash { { "upgrades", 1 } } },
                    { "weapons", new Hash { 
                            { "gatling", new Hash { { "enabled", true }, { "ammo", 800 } } },
                            { "rocket", new Hash { { "enabled", true }, { "ammo", 15 } } },
                            { "laser", new Hash { { "enabled", true } } },
                            { "plasma", new Hash { { "enabled", false } } },
                            { "mine", new Hash { { "enabled", true }, { "ammo", 10 } } }
                        }
                    },
                    { "items", new Hash { 
                            { "concrete", new Hash[]{ 
                                    new Hash {{ "type", 0 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 1 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 3 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 4 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 5 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 6 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 9 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 2 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 7 }, { "count", 10 } , { "style", 0 } }
                                }
                            }
                        }
                    }
                };
                break;
            case (int)TechnologicalLevels.Future:
                // Future: two upgrades per system, every weapon enabled, and item type 8 added,
                // making ten item types.
                structure = new Hash {
                    { "structure", new Hash { { "upgrades", 2 } } },
                    { "shield", new Hash { { "upgrades", 2 } } },
                    { "energy", new Hash { { "upgrades", 2 } } },
                    { "engine",	new Hash { { "upgrades", 2 } } },
                    { "weapons", new Hash { 
                            { "gatling", new Hash { { "enabled", true }, { "ammo", 800 } } },
                            { "rocket", new Hash { { "enabled", true }, { "ammo", 20 } } },
                            { "laser", new Hash { { "enabled", true } } },
                            { "plasma", new Hash { { "enabled", true } } },
                            { "mine", new Hash { { "enabled", true }, { "ammo", 20 } } }
                        }
                    },
                    { "items", new Hash { 
                            { "concrete", new Hash[]{ 
                                    new Hash {{ "type", 0 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 1 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 3 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 4 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 5 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 6 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 9 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 2 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 7 }, { "count", 10 } , { "style", 0 } },
                                    new Hash {{ "type", 8 }, { "count", 10 } , { "style", 0 } }
                                }
                            }
                        }
                    }
                };
                break;
            // A level outside the three cases only fails when this method runs, because the
            // constructors do not check it.
            default:
                throw new UnityEngine.UnityException("Tech level not defined");
        }
                                
        return structure;
	}
    
}
