/*
 * Serializable record of a computer ship's nine equipment levels and its team, with in-place
 * difficulty scaling that raises only levels already above zero.
 */
using UnityEngine;

[System.Serializable]
public class CampaignComputerShip
{
    public int Engine;
    public int Energy;
    public int Armor;
    public int Shield;
    public int Gatling;
    public int Rockets;
    public int Mines;
    public int Plasma;
    public int Laser;
    public int Team;

    public CampaignComputerShip()
    {

    }

    public CampaignComputerShip(int engine, int energy, int armor, int shield, int gatling, int rockets, int mines, int plasma, int laser, int team)
    {
        Engine = engine;
        Energy = energy;
        Armor = armor;
        Shield = shield;
        Gatling = gatling;
        Rockets = rockets;
        Mines = mines;
        Laser = laser;
        Plasma = plasma;
        Team = team;
    }

    /// <summary>
    /// Each nonzero level gains one and a zero level stays zero, so absent equipment is never
    /// added; Team is untouched. Example: Engine 2, Mines 0 becomes Engine 3, Mines 0.
    /// </summary>
    public virtual void NormalDifficulty()
    {
        if (Engine > 0) Engine++;
        if (Armor > 0) Armor++;
        if (Shield > 0) Shield++;
        if (Energy > 0) Energy++;
        if (Gatling > 0) Gatling++;
        if (Rockets > 0) Rockets++;
        if (Mines > 0) Mines++;
        if (Plasma > 0) Plasma++;
        if (Laser > 0) Laser++;
    }

    /// <summary>
    /// Three passes add three to each nonzero level, so 1 becomes 4; the changes are in place, so
    /// repeated calls keep stacking.
    /// </summary>
    public virtual void HardDifficulty()
    {
        NormalDifficulty();
        NormalDifficulty();
        NormalDifficulty();
    }
}
