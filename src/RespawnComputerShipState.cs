/*
 * Respawn for computer ships, with no behaviour beyond the base respawn state.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class RespawnComputerShipState : RespawnShipState
{
} // class RespawnComputerShipState
