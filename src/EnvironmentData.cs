/*
 * Groups the base and ship records for the player and computer sides into one immutable holder.
 * The arrays are stored as passed, not copied, so later changes to their elements show through.
 */
using System;

[Serializable]
public sealed class EnvironmentData {
    public readonly BaseData[] basesDataPlayer;
    public readonly BaseData[] basesDataComputer;
    public readonly ShipData[] shipsDataPlayer;
    public readonly ShipData[] shipsDataComputer;

    public EnvironmentData(BaseData[] basesDataPlayer, BaseData[] basesDataComputer, ShipData[] shipsDataPlayer, ShipData[] shipsDataComputer) {
        this.basesDataPlayer = basesDataPlayer;
        this.basesDataComputer = basesDataComputer;
        this.shipsDataPlayer = shipsDataPlayer;
        this.shipsDataComputer = shipsDataComputer;
    }
}
