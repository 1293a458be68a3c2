/*
 * Drives the local player's ship during play. Enter sets every computer ship playing and turns on
 * weaponry, player control, area effect, HUD, weapons panel, status display and noise generator.
 * Exit turns the same set off and drops the shield and drill. Execute runs shield, teleport,
 * energy, effects and arrow blink each tick, then handles an explosion.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class PlayerGameShipState : IState<Ship>
{
    public virtual void Enter(Ship ship) {

        ship.GetTerrain().AllComputersPlay();

        ship.GetComponent<T_Weaponry>().enabled = true;
        ship.GetComponent<T_PlayerControl>().enabled = true;
        ship.GetComponent<T_AOE>().enabled = true;
        ship.GetComponent<Hud>().enabled = true;
        ship.GetComponent<Weapons>().enabled = true;
        ship.GetComponent<ShipsStatus>().enabled = true;
        ship.GetComponent<NoiseGenerator>().enabled = true;

        ship.DamageEffect(false);
    }

    public virtual void Execute(Ship ship) {

        if (ship.HasShield())
            ship.Shield();

        ship.Teleport();

        ship.ProcessCurrentEnergy();

        if (ship.GetEffect())
            ship.ApplyEffect();

        ship.BlinkArrow();

        if (ship.CheckForExplosion())
        {
            ship.IncreaseDeaths();

            // Under the end-of-game condition no transition happens, but the check below still
            // runs.
            if (!ship.EOGCondition())
                if (!ship.IsDestroyed())
                    ship.GetFSM().ChangeState(new RespawnPlayerShipState());
                else
                    ship.GetFSM().ChangeState(new DestroyedShipState());



            // Once every player is respawning or dead, the terrain sets the computer ships waiting
            // for respawn.
            if (ship.GetTerrain().AllPlayersRespawnOrDead())
                ship.GetTerrain().AllComputersWaitForRespawn();


        }
    }

    public virtual void Exit(Ship ship) {
        ship.GetComponent<T_Weaponry>().enabled = false;
        ship.GetComponent<T_PlayerControl>().enabled = false;
        ship.GetComponent<T_AOE>().enabled = false;
        ship.GetComponent<Hud>().enabled = false;
        ship.GetComponent<Weapons>().enabled = false;
        ship.GetComponent<ShipsStatus>().enabled = false;
        ship.GetComponent<NoiseGenerator>().enabled = false;

        ship.DisableShield();
        ship.EndDrill();
    }
} // class PlayerGameShipState
