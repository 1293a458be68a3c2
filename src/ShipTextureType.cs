/// <summary>
/// Serializable enum of four ship texture colours: Green, Yellow, Red and Blue.
/// </summary>
[System.Serializable]
public enum ShipTextureType
{
    Green,
    Yellow,
    Red,
    Blue
}
