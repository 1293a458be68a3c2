/// <summary>
/// Contract for GUI elements that can be placed into a numbered screen sector.
/// </summary>
public interface IGUISplitScreen
{
    void PlaceToScreenSector(int sector);
}
