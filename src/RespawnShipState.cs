/*
 * Times a ship's respawn from a stored start time. One second after the start the ship moves to
 * its home point. Once its respawn time has passed, it is shown, restored to full values, made
 * indestructible and sent to the play state that matches myShip.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class RespawnShipState : IState<Ship>
{
    /// <summary>
    /// Belongs to one state instance; every transition creates a new instance, so the move home
    /// happens once per respawn.
    /// </summary>
    private bool returnedHome;

    public virtual void Enter(Ship ship) {

        // An already-respawning ship keeps its earlier start time and collider setting, so
        // re-entering does not restart the timer.
        if (!ship.IsRespawning()) {
            ship.SetActualRespawnTime(Time.time);

            ship.collider.enabled = false;
        }

    }

    public virtual void Execute(Ship ship) {


        if ((!returnedHome) && (Time.time > ship.GetActualRespawnTime() + 1)) {
            ship.gameObject.transform.position = ship.GetHome();
            returnedHome = true;
        }

        // With a start of 10 and a respawn time of 3, the ship moves home after 11 and returns to
        // play after 13.
        if (Time.time > ship.GetActualRespawnTime() + ship.GetRespawnTime())
        {
            ship.ShowShip();

            ship.collider.enabled = true;
            ship.energy = ship.GetMaxEnergy();
            ship.structure = ship.GetMaxStructure();
            ship.shield = ship.GetMaxShield();

            ParticleEmitter[] emitters = ship.gameObject.GetComponentsInChildren<ParticleEmitter>();
            foreach (ParticleEmitter emitter in emitters)
                emitter.emit = true;

            ship.Indestructible();

            if (ship.myShip)
                ship.GetFSM().ChangeState(new PlayerGameShipState());
            else
                ship.GetFSM().ChangeState(new ComputerGameShipState());
        }




    }

    public virtual void Exit(Ship ship) {

    }
} // class RespawnShipState
