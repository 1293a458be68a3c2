/// <summary>
/// Common root of the game's script interfaces; it has no members.
/// </summary>
public interface IGlobal
{
}
