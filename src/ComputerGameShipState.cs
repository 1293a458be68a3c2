/*
 * Drives a computer ship during play. Enter and Exit switch weaponry, area effect and the control
 * component on and off, using entity control if present and bot control otherwise; Exit also drops
 * the shield and ends the drill. Execute runs shield, teleport and effects each tick, then handles
 * an explosion.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class ComputerGameShipState : IState<Ship>
{
    public virtual void Enter(Ship ship) {
        ship.GetComponent<T_Weaponry>().enabled = true;
        ((Behaviour)ship.GetComponent<T_EntityControl>() ?? ship.GetComponent<T_BotControl>()).enabled = true;
        ship.GetComponent<T_AOE>().enabled = true;

        ship.DamageEffect(false);
    }


    public virtual void Execute(Ship ship) {

        if (ship.HasShield())
            ship.Shield();

        ship.Teleport();

        if (ship.GetEffect())
            ship.ApplyEffect();

        if (ship.CheckForExplosion())
        {
            ship.IncreaseDeaths();

            // While EOGCondition holds, the death is counted but no transition is made, so the
            // ship stays in this state.
            if (!ship.EOGCondition())
                if (!ship.IsDestroyed())
                    ship.GetFSM().ChangeState(new RespawnComputerShipState());
                else
                    ship.GetFSM().ChangeState(new DestroyedShipState());
        }
    }


    public virtual void Exit(Ship ship) {
        ship.GetComponent<T_Weaponry>().enabled = false;
        ((Behaviour)ship.GetComponent<T_EntityControl>() ?? ship.GetComponent<T_BotControl>()).enabled = false;
        ship.GetComponent<T_AOE>().enabled = false;

        ship.DisableShield();
        ship.EndDrill();
    }
}
