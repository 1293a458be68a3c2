/*
 * Multiplayer settings that extend the single-player settings; construction sets the second
 * player's ship color index to 1.
 */
using System;

[Serializable]
public class DefaultMenuSettingsMultiPlayer : DefaultMenuSettingsSinglePlayer {

  public readonly int selGridPlayer2ShipColor;
  public readonly int shipTypePlayer2;


  private bool initialized;

  public DefaultMenuSettingsMultiPlayer() {
    if (initialized) return;
    selGridPlayer2ShipColor = 1;
    initialized = true;
  }

}
