/// <summary>
/// Serializable enum of three ship models, implicitly numbered from zero.
/// </summary>
[System.Serializable]
public enum ShipModelType
{
    Jacknife,
    Rockheater,
    Stanislav
}
