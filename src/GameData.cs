using UnityEngine;

/// <summary>
/// The player's progress: whether the campaign's last level is reached, and the experience points
/// gathered so far, kept in the player preferences so they outlive the level.
/// </summary>
[System.Serializable]
public class GameData : ScriptableObject
{
    private const string XpPointsKey = "XpPoints";

    private int numLevels;

    public virtual void Initialize(int numLevels) {
        this.numLevels = numLevels;
    }

    public virtual bool MaximumLevelReached() {
        return GameMgr.Instance.IsCampaign && GameMgr.Instance.CurrentLevel >= numLevels;
    }

    public int XpPoints {
        get { return PlayerPrefs.GetInt(XpPointsKey, 0); }
        set {
            PlayerPrefs.SetInt(XpPointsKey, value);
            PlayerPrefs.Save();
        }
    }
}
