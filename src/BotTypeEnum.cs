/*
 * Serializable enum of five bot kinds, numbered implicitly from zero.
 */
using UnityEngine;
namespace AllEnums;

[System.Serializable]
public enum BotTypeEnum
{
    Aggressor,
    Normal,
    Defender,
    ItemsFinder,
    Destroyer
}
