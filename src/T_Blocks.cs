/// <summary>
/// Special values of the terrain grid; blockade marks a cell no one can dig or pass.
/// </summary>
[System.Serializable]
public enum T_Blocks
{
    blockade = 5
}
