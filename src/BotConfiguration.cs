/*
 * Holds a bot's tunable traits: weapon preferences, health and energy thresholds, and an
 * aggression value, all set from the constructor arguments.
 */
using System;
using System.Collections;

[Serializable]
public class BotConfiguration
{
    public Hashtable WeaponPreferences;
    public float LowHealthLevel;
    public float LowEnergyLevel;
    public float Aggression;

    public BotConfiguration(
        Hashtable weaponPreferences,
        float lowHealthLevel,
        float lowEnergyLevel,
        float aggression)
    {
        LowEnergyLevel = 0.3f;
        WeaponPreferences = weaponPreferences;
        LowHealthLevel = lowHealthLevel;
        LowEnergyLevel = lowEnergyLevel;
        Aggression = aggression;
    }
}
