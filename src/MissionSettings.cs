using UnityEngine;

/// <summary>
/// Campaign mission facts: the enemy ships of a level and the colour of each team.
/// </summary>
public static class MissionSettings
{
    /// <summary>
    /// Base colours of the texture slots Green, Yellow, Red and Blue (0-255 values over 255).
    /// </summary>
    private static readonly Color[] teamColors = new Color[] {
        new Color(200 / 255f, 255 / 255f, 200 / 255f),
        new Color(500 / 255f, 500 / 255f, 0 / 255f),
        new Color(255 / 255f, 150 / 255f, 150 / 255f),
        new Color(200 / 255f, 200 / 255f, 255 / 255f)
    };

    /// <summary>
    /// One new ship per "computer" entry of the level, on team 2: each weapon the entry enables at
    /// 1, no other upgrades.
    /// </summary>
    public static CampaignComputerShip[] GetComputerShips(int level) {
        GameContainerData[] computers = JsonParser.CampaignDataComputer(level);
        CampaignComputerShip[] ships = new CampaignComputerShip[computers.Length];
        for (int i = 0; i < computers.Length; i++) {
            WeaponsData weapons = computers[i].weapons;
            ships[i] = new CampaignComputerShip(0, 0, 0, 0, weapons.gatling.enabled ? 1 : 0, weapons.rocket.enabled ? 1 : 0,
                weapons.mine.enabled ? 1 : 0, weapons.plasma.enabled ? 1 : 0, weapons.laser.enabled ? 1 : 0, 2);
        }
        return ships;
    }

    /// <summary>
    /// Team N has the colour of texture slot N-1.
    /// </summary>
    public static Color GetColorByTeam(int team) {
        return teamColors[team - 1];
    }
}
