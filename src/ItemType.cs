/*
 * Serializable enum of ten item types in the ItemConstants namespace.
 */
namespace ItemConstants;
[System.Serializable]
public enum ItemType
{
    energy,
    health,
    shield,
    engine,
    gatling,
    missile,
    mine,
    laser,
    plasma,
    ammo
}
