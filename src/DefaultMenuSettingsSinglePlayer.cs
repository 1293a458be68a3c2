/// <summary>
/// Holds single-player menu choices as integers that cannot change after construction. The
/// parameterless constructor supplies fixed defaults, and the other constructor takes every value
/// from the caller.
/// </summary>
[System.Serializable]
public class DefaultMenuSettingsSinglePlayer
{
	public readonly int selGridDifficulty;
	public readonly int selGridMapSize;
	public readonly int selGridEnemiesCount;
	public readonly int selGridVictoryCondition;
	public readonly int victoryConditionType;
	public readonly int selGridTechnologicalLevel;
	public readonly int selGridPlayer1ShipColor;
	public readonly int shipTypePlayer1;
	public readonly int terrainType;
	
	/// <summary>
	/// Difficulty, victory-condition selection, player 1 ship color and ship type are not assigned
	/// here, so they stay at the int default of zero.
	/// </summary>
	public DefaultMenuSettingsSinglePlayer()
	{
		selGridMapSize = 1;
		selGridEnemiesCount = 1;

		victoryConditionType = 1;
		// Stores the enum's underlying integer, so reordering or renumbering TechnologicalLevels
		// changes this default.
		selGridTechnologicalLevel = (int)TechnologicalLevels.Future;
		terrainType = 16;
	}
	
	/// <summary>
	/// Values are stored exactly as given, with no range checks.
	/// </summary>
	public DefaultMenuSettingsSinglePlayer(int selGridDifficulty, int selGridMapSize, int selGridEnemiesCount, int selGridVictoryCondition, int victoryConditionType, 
	                                       int selGridTechnologicalLevel, int selGridPlayer1ShipColor, int shipTypePlayer1, int terrainType)
	{
		this.selGridDifficulty = selGridDifficulty;
		this.selGridMapSize = selGridMapSize;
		this.selGridEnemiesCount = selGridEnemiesCount;
		this.selGridVictoryCondition = selGridVictoryCondition;
		this.victoryConditionType = victoryConditionType;
		this.selGridTechnologicalLevel = selGridTechnologicalLevel;
		this.selGridPlayer1ShipColor = selGridPlayer1ShipColor;
		this.shipTypePlayer1 = shipTypePlayer1;
		this.terrainType = terrainType;
	}
}
