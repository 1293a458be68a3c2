/*
 * Keeps one lazily created, shared pair of menu settings objects, one single-player and one
 * multiplayer. GetInstance builds the holder on first use, and the private constructor fills both
 * slots with freshly constructed defaults. The setters replace a slot with the caller's object, so
 * later getters return that same object to every caller.
 */
using System;
using Boo.Lang.Runtime;

[Serializable]
public class DefaultMenuSettingsMgr {

	[NonSerialized]
  private static DefaultMenuSettingsMgr instance;

  private DefaultMenuSettingsSinglePlayer singlePlayer;
  private DefaultMenuSettingsMultiPlayer multiPlayer;

  private DefaultMenuSettingsMgr () {
    singlePlayer = new DefaultMenuSettingsSinglePlayer();
    multiPlayer = new DefaultMenuSettingsMultiPlayer();
  }
  
  public static DefaultMenuSettingsMgr GetInstance() {
    if (RuntimeServices.EqualityOperator(instance, null)) 
      instance = new DefaultMenuSettingsMgr();
    
    return instance;
  }

  /// <summary>
  /// Stores the argument as given, with no copy, so changes the caller makes afterwards are seen
  /// through GetSinglePlayer.
  /// </summary>
  public virtual void SetSinglePlayer(DefaultMenuSettingsSinglePlayer singlePlayer) {
    this.singlePlayer = singlePlayer;
  }
  
  public virtual DefaultMenuSettingsSinglePlayer GetSinglePlayer() {
    return singlePlayer;
  }

  public virtual void SetMultiPlayer(DefaultMenuSettingsMultiPlayer multiPlayer) {
    this.multiPlayer = multiPlayer;
  }
  
  public virtual DefaultMenuSettingsMultiPlayer GetMultiPlayer() {
    return multiPlayer;
  }

}
