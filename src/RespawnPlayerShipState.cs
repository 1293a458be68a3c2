/*
 * Respawn for the local player. The HUD, weapons panel and status display are turned on after the
 * base Enter, so they stay visible during the wait, and are turned off again on Exit.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class RespawnPlayerShipState : RespawnShipState
{
    public override void Enter(Ship ship) {
        base.Enter(ship);

        ship.GetComponent<Hud>().enabled = true;
        ship.GetComponent<Weapons>().enabled = true;
        ship.GetComponent<ShipsStatus>().enabled = true;
    }

    public override void Exit(Ship ship) {
        base.Exit(ship);

        ship.GetComponent<Hud>().enabled = false;
        ship.GetComponent<Weapons>().enabled = false;
        ship.GetComponent<ShipsStatus>().enabled = false;
    }
}
