/*
 * Serializable enum of four game play types, implicitly numbered from zero.
 */
using UnityEngine;

[System.Serializable]
public enum GamePlayType
{
    Campaign,
    Duel,
    Default,
    SpecialEdition
}
