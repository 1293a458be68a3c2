/*
 * Serializable enum of five bot behaviour kinds, explicitly numbered one to five.
 */
using UnityEngine;
namespace AllEnums;

[System.Serializable]
public enum BotBehaviorTypeEnum
{
    FindItems = 1,
    Attack = 2,
    Retreat = 3,
    None = 4,
    Destroy = 5
}
