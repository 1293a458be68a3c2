using UnityEngine;

// This manager initializes and holds game settings specified in the GUI
[System.Serializable]
public class GameSettingsMgr
{
  [System.NonSerialized]
  static GameSettingsMgr instance;
  //Settings of duel types
  private DuelGUISettings duelSettings;
	
  private GameSettingsMgr() {
    //Duel settings
    duelSettings= new DuelGUISettings();
  }
  
  public static GameSettingsMgr GetInstance()
  {
    // Created lazily on first request, and the same instance is returned afterwards.
    if (System.Object.ReferenceEquals(instance, null))
        instance = new GameSettingsMgr();
      return instance;
  }
  
	public virtual DuelGUISettings GetDuelSettings()
	{
		return duelSettings;
	}
	
	/// <summary>
	/// Replaces the held object. Callers keeping the old reference still see the old settings.
	/// </summary>
	public virtual void SetDuelSettings ( DuelGUISettings duelSettings)
	{
		this.duelSettings = duelSettings;
	}
	
}
