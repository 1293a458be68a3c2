/*
 * Serializable enum of five item styles in the ItemConstants namespace.
 */
namespace ItemConstants;
[System.Serializable]
public enum ItemStyle
{
    constanting,
    usignes,
    imediatly,
    ammo,
    airdrop
}
