using UnityEngine;

/// <summary>
/// The settings the main menu chooses for the game being played (mode, campaign level,
/// difficulty, camera and controls), and the start and end of each level. One instance lives for
/// the whole run, so it outlives a level reload.
/// </summary>
[System.Serializable]
public class GameMgr
{
    [System.NonSerialized]
    private static GameMgr instance;

    private GameMgr() {
        GameType = "new";
        CurrentLevel = 1;
        MouseSensitivity = 1f;
    }

    public static GameMgr Instance {
        get {
            if (instance == null)
                instance = new GameMgr();
            return instance;
        }
    }

    /// <summary>
    /// "new" or "prepare" for the campaign, "duel" or "specialEdition".
    /// </summary>
    public string GameType { get; set; }

    public bool IsCampaign {
        get { return GameType == "new" || GameType == "prepare"; }
    }

    public int CurrentLevel { get; set; }

    /// <summary>
    /// 0 easy, 1 medium, 2 hard.
    /// </summary>
    public int Difficulty { get; set; }

    /// <summary>
    /// The player's ship model in the campaign.
    /// </summary>
    public int CampaignShip { get; set; }

    /// <summary>
    /// 1 turns the camera with the ship; 0 keeps it fixed.
    /// </summary>
    public int CameraDynamic { get; set; }

    /// <summary>
    /// 1 tilts the dynamic camera; 0 looks straight down.
    /// </summary>
    public int CameraAngle { get; set; }

    public float MouseSensitivity { get; set; }

    public GameTypeEnum GameGameType { get; set; }

    /// <summary>
    /// True from StartGame until EndGame.
    /// </summary>
    public bool GameInitialized { get; private set; }

    public bool ReturnToTournamentMenu { get; set; }

    /// <summary>
    /// The number of levels in the campaign data.
    /// </summary>
    public int NumLevels {
        get { return GamePlayDataFactory.Initialize(GamePlayType.Campaign).ReadData(0).Count; }
    }

    public virtual void StartGame() {
        GameInitialized = true;
    }

    /// <summary>
    /// The level is over; the caller loads the next scene itself.
    /// </summary>
    public virtual void EndGame(string reason) {
        GameInitialized = false;
        Logger.Info("Game ended: " + reason);
    }

    public virtual void RestartGame() {
        Application.LoadLevel(Application.loadedLevelName);
    }

    public virtual void OpenScreen(string screen) {
        Logger.Info("Screen opened: " + screen);
    }
}
