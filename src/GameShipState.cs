/*
 * Runs a ship in play and branches on myShip. The local ship gets player control, energy
 * processing and the arrow blink, and any other ship gets entity control. Unlike the player and
 * computer states, Execute never checks for an explosion, so this state makes no transitions of
 * its own.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class GameShipState : IState<Ship>
{
    public virtual void Enter(Ship ship) {
        ship.GetComponent<T_Weaponry>().enabled = true;
        if (ship.myShip)
            ship.GetComponent<T_PlayerControl>().enabled = true;
        else
            ship.GetComponent<T_EntityControl>().enabled = true;
    }

    public virtual void Execute(Ship ship) {

        if (ship.HasShield())
            ship.Shield();

        ship.Teleport();

        if (ship.myShip)
            ship.ProcessCurrentEnergy();

        if (ship.GetEffect())
            ship.ApplyEffect();

        if (ship.myShip)
            ship.BlinkArrow();
    }

    public virtual void Exit(Ship ship) {
        ship.GetComponent<T_Weaponry>().enabled = false;

        if (ship.myShip)
            ship.GetComponent<T_PlayerControl>().enabled = false;
        else
            ship.GetComponent<T_EntityControl>().enabled = false;
    }
} // class GameShipState
