/*
 * Final state for a ship that is out of play; only Enter does anything, while Execute and Exit are
 * empty.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class DestroyedShipState : IState<Ship>
{

    public virtual void Enter(Ship ship) {
        ship.DamageEffect(false);
        ship.collider.enabled = false;
        if (ship.myShip)
            ship.GetComponent<EogHud>().enabled = true;
        ship.RemoveMarkerFromTerrain();
        // Once the whole team is gone, its home base is greyed and its base marker is taken off
        // the terrain.
        if (ship.IsTeamDestroyed()) {
            MWUtils.ChangeTextureColor(ship.homeBase.transform.Find("base"), new Color(0.4f, 0.4f, 0.4f, 1), new Color(1, 1, 1, 1), true);
            ship.GetTerrain().RemoveMarker(ship.homeBase.GetComponent<T_Base>().baseMarker);
        }
    }


    public virtual void Execute(Ship ship) {
    }


    public virtual void Exit(Ship ship) {
    }
} // class DestroyedShipState
