/*
 * Contract for entities that report whether they can be recharged, take energy and structure
 * amounts, and expose their GameObject.
 */
using UnityEngine;

public interface IRechargable
{
    bool CanBeRecharged();

    void Recharge(float amountEnergy, float amountStructure);

    GameObject GetEntity();
}
