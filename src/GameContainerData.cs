/*
 * Immutable bundle of one side's parsed settings: mode, standard sections, base, ship, weapons and
 * items, plus a campaign team that only the 13-argument constructor sets. ItemsData holds the
 * concrete and random item lists as name-to-count dictionaries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public sealed class GameContainerData {
    public readonly GamePlayType gamePlayType;
    public readonly StandardData eog;
    public readonly BaseData @base;
    public readonly StandardData terrain;
    public readonly ShipData ship;
    public readonly StandardData structure;
    public readonly StandardData shield;
    public readonly StandardData energy;
    public readonly StandardData engine;
    public readonly StandardData respawn;
    public readonly WeaponsData weapons;
    public readonly ItemsData items;
    /// <summary>
    /// Stays null when the 12-argument constructor is used, and ParseSettings always passes null
    /// here as well.
    /// </summary>
    public readonly StandardData campaignTeam;

    public GameContainerData(GamePlayType gamePlayType, StandardData eog, BaseData @base, StandardData terrain, ShipData ship, StandardData structure, StandardData shield, StandardData energy, StandardData engine, StandardData respawn, WeaponsData weapons, ItemsData items) {
        this.gamePlayType = gamePlayType;
        this.eog = eog;
        this.@base = @base;
        this.terrain = terrain;
        this.ship = ship;
        this.structure = structure;
        this.shield = shield;
        this.energy = energy;
        this.engine = engine;
        this.respawn = respawn;
        this.weapons = weapons;
        this.items = items;
    }

    public GameContainerData(GamePlayType gamePlayType, StandardData eog, BaseData @base, StandardData terrain, ShipData ship, StandardData structure, StandardData shield, StandardData energy, StandardData engine, StandardData respawn, WeaponsData weapons, ItemsData items, StandardData CampaignTeam) {
        this.gamePlayType = gamePlayType;
        this.eog = eog;
        this.@base = @base;
        this.terrain = terrain;
        this.ship = ship;
        this.structure = structure;
        this.shield = shield;
        this.energy = energy;
        this.engine = engine;
        this.respawn = respawn;
        this.weapons = weapons;
        this.items = items;
        campaignTeam = CampaignTeam;
    }
}

/// <summary>
/// Each array element maps item names to integer counts; the parameterless constructor gives
/// zero-length arrays, which ParseSettings keeps when the items section is absent.
/// </summary>
[Serializable]
public class ItemsData {
    public readonly Dictionary<string, int>[] concrete;
    public readonly Dictionary<string, int>[] random;

    public ItemsData() {
        concrete = new Dictionary<string, int>[0];
        random = new Dictionary<string, int>[0];
    }

    /// <summary>
    /// Arrays are stored as passed, and an element may be null when its source entry was missing.
    /// </summary>
    public ItemsData(Dictionary<string, int>[] concrete, Dictionary<string, int>[] random) {
        this.concrete = concrete;
        this.random = random;
    }
}
