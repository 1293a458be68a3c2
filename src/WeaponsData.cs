/*
 * Immutable weapon loadout in which WeaponsData holds one record per weapon, each with an enabled
 * flag plus whatever ammo, type, fire rate, class or color that weapon carries. ParseSettings
 * builds them from the weapons section and reads missing numbers as 0.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public sealed class WeaponsData {
    public readonly GatlingData gatling;
    public readonly RocketData rocket;
    public readonly LaserData laser;
    public readonly PlasmaData plasma;
    public readonly MineData mine;

    public WeaponsData(GatlingData gatling, RocketData rocket, LaserData laser, PlasmaData plasma, MineData mine) {
        this.gatling = gatling;
        this.rocket = rocket;
        this.laser = laser;
        this.plasma = plasma;
        this.mine = mine;
    }
}

/// <summary>
/// Built from the gatling entry's "enabled", "ammo" and "type" keys.
/// </summary>
[Serializable]
public sealed class GatlingData {
    public readonly bool enabled;
    public readonly int ammo;
    public readonly int type;

    public GatlingData(bool enabled, int ammo, int type) {
        this.enabled = enabled;
        this.ammo = ammo;
        this.type = type;
    }
}

[Serializable]
public sealed class RocketData {
    public readonly bool enabled;
    public readonly int ammo;

    public RocketData(bool enabled, int ammo) {
        this.enabled = enabled;
        this.ammo = ammo;
    }
}

[Serializable]
public sealed class LaserData {
    public readonly bool enabled;
    /// <summary>
    /// Read from "fireRate" with parseFloat, while laserclass comes from the "class" key.
    /// </summary>
    public readonly float firerate;
    public readonly int laserclass;

    public LaserData(bool enabled, float firerate, int laserclass) {
        this.enabled = enabled;
        this.firerate = firerate;
        this.laserclass = laserclass;
    }
}

/// <summary>
/// Carries only the enabled flag, and no other plasma setting is read.
/// </summary>
[Serializable]
public sealed class PlasmaData {
    public readonly bool enabled;
    public PlasmaData(bool enabled) => this.enabled = enabled;
}

[Serializable]
public sealed class MineData {
    public readonly bool enabled;
    public readonly int ammo;
    /// <summary>
    /// Channels lie in 0 to 1 with alpha 1, scaled by ParseColor from 0 to 255 integers.
    /// </summary>
    public readonly Color color;

    public MineData(bool enabled, int ammo, Color color) {
        this.enabled = enabled;
        this.ammo = ammo;
        this.color = color;
    }
}
