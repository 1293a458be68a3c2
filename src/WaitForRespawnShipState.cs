/*
 * Holding state whose Enter, Execute and Exit are all empty, so a ship here changes state only
 * through an outside call to its state machine.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[System.Serializable]
public class WaitForRespawnShipState : IState<Ship>
{
    public virtual void Enter(Ship ship) {
    }

    public virtual void Execute(Ship ship) {
    }

    public virtual void Exit(Ship ship) {
    }
} // class WaitForRespawnShipState
