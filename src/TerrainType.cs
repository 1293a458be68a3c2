/// <summary>
/// Terrain grid values as path finding reads them: Rock is the undug value and Water (the blockade
/// value) cannot be passed.
/// </summary>
[System.Serializable]
public enum TerrainType
{
    Rock = 0,
    Ground = 1,
    Road = 2,
    Snow = 3,
    Water = 5
}
