/*
 * Serializable enum of five weapon states in the AllEnums namespace.
 */
using UnityEngine;
namespace AllEnums;


[System.Serializable]
public enum WeaponState
{
    gatling,
    rocket,
    mine,
    laser,
    plasma
}
