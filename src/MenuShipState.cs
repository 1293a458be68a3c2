/*
 * Enter and Exit switch the main camera's FocusControl on and off, finding the camera by name each
 * time. Each tick, once the terrain reports the in-game menu state, the machine reverts to the
 * state in use before the menu.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class MenuShipState : IState<Ship>
{
    public virtual void Enter(Ship ship) {
        GameObject.Find("Main Camera").GetComponent<FocusControl>().enabled = true;
    }

    public virtual void Execute(Ship ship) {

        if (ship.GetTerrain().IsInGameMenuStateStarted())
            ship.GetFSM().RevertToPreviousState();

    }

    public virtual void Exit(Ship ship) {
        GameObject.Find("Main Camera").GetComponent<FocusControl>().enabled = false;
    }
} // class MenuShipState
