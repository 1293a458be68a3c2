/*
 * Runs the in-game pause menu, help pages and end-of-match result screens with Unity's
 * immediate-mode GUI. Update watches Escape and F1 during play and switches the shared option
 * state through SetMenuState. On every GUI pass, OnGUI scales the GUI to a 768-pixel-high layout,
 * calls the screen method that matches option and stores its return value as the next option, then
 * draws a cursor texture. The screens read ship statistics from the scene's Terr and player ship
 * objects, and they pass restarts, game ends and level loads to GameMgr. The button names given to
 * FocusControl.Initialize must match the names passed to MWGUI.Button for focus to line up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Awake and Start fetch InGameMenuButtons, FocusControl, MainMenuButtons and MainMenuBoxes from
/// this same GameObject through GetComponent.
/// </summary>
[Serializable]
public class InGameMenu : MonoBehaviour
{
    public AudioSource clickSound;
    public GUISkin mySkin;
    /// <summary>
    /// Set true by the result, pause and help screens while they draw. Update reads it to decide
    /// whether Escape and F1 open a menu or Escape resumes play, and OnGUI reads it to choose which
    /// cursor image to draw.
    /// </summary>
    public bool gamePaused;
    /// <summary>
    /// The screen currently shown. OnGUI overwrites it on each pass with the value its screen
    /// method returns, so a method that returns its own state keeps that screen up.
    /// </summary>
    private InGameMenuState option;
    /// <summary>
    /// Created in Awake and sized by the level count. The Winning case uses it only to ask whether
    /// the last level was reached.
    /// </summary>
    private GameData gameData;

    /// <summary>
    /// A fraction of 768 added to the vertical positions in WinningEOGMenu and Statistics. Start
    /// overwrites it with 0.05.
    /// </summary>
    public float offset;

    public Texture logoTexture;

    /// <summary>
    /// The cursor rectangle, rebuilt on every OnGUI pass.
    /// </summary>
    private Rect pos;
    /// <summary>
    /// True when GameMgr.CameraDynamic is anything other than 1. It selects which cursor branch
    /// OnGUI takes.
    /// </summary>
    private bool cameraStatic;

    public int itemsQuantity;
    public int equipment;
    public bool fullEquipment;
    public bool randSpecItem;

    public float inGameMenuScale;
    public Texture2D baseMenuBackground;
    public Vector2 logoPosition;
    public Texture[] ranks;

    private int timeStamp;

    private T_Tournament tournament;

    private CommonMenuElements commonMenuElements;
    private InGameMenuButtons inGameMenuButtons;

    private FocusControl focusControl;

    public Texture2D[] fsBackgrounds;

    public Texture2D[] fsCpuLabels;
    public Texture2D[] fsPlayerLabels;

    public Texture2D[] fsCups;

    public Texture2D[] fsJacknifeIcons;
    public Texture2D[] fsRockheaterIcons;
    public Texture2D[] fsStanislavIcons;

    public GameObject fsNumset;
    /// <summary>
    /// A single instance reused for every statistics column on the result screens. Its position,
    /// scale and number are set before each Paint.
    /// </summary>
    private NumericSet fsNumsetEntity;

    public Texture2D[] fsRankIcons;
    public Texture2D[] fsRankLabels;

    public GameObject fsStatusNumset;
    public GameObject fsStatusNumsetGlow;
    /// <summary>
    /// The status number is painted twice at the same spot, first with this set and then with the
    /// glow set.
    /// </summary>
    private NumericSet fsStatusNumsetEntity;
    private NumericSet fsStatusNumsetGlowEntity;

    public Texture2D[] symbolsFrags;
    public Texture2D[] symbolsLives;
    public Texture2D[] symbolsPoints;

    public GameObject mouseOverSound;
    public Texture2D nextMissionNormal;
    public Texture2D nextMissionHover;
    public Texture2D resultsNormal;
    public Texture2D resultsHover;
    private IGUIStyle nextMissionButton;
    private IGUIStyle resultsButton;
    public Texture2D menuCursor;

    /// <summary>
    /// Holds digit textures at indices 0 to 9 and the colon at index 10. DisplayTime depends on
    /// this order.
    /// </summary>
    public List<Texture2D> numbers = new List<Texture2D>();
    public List<Texture2D> normalNumbers = new List<Texture2D>();
    /// <summary>
    /// A value of -1 means no time has been recorded yet. DestroyedMenu stores
    /// Time.timeSinceLevelLoad here once, so the time on the Generator results screen stays frozen.
    /// </summary>
    private float specialEditionTime = -1;

    public Texture cursorImage;
    public GUIStyle myStyleWMenu;
    public float fsScaleButton;
    public float fsX;
    public float fsY;

    /// <summary>
    /// Defaults for a fresh component. Unity replaces the public serialized fields with the
    /// inspector values after construction.
    /// </summary>
    public InGameMenu()
    {
        inGameMenuScale = 0.7f;
        fsScaleButton = 1.0f;
        fsX = 230;
        fsY = 65;
    }

    /// <summary>
    /// Caches sibling components and instantiates the three numeric-set prefabs at this object's
    /// position, keeping only their NumericSet components. It also builds the two hover button
    /// styles and loads the clock digit textures.
    /// </summary>
    public virtual void Awake()
    {
        commonMenuElements = CommonMenuElements.GetInstance();
        inGameMenuButtons = GetComponent<InGameMenuButtons>();
        focusControl = GetComponent<FocusControl>();

        fsNumsetEntity = ((GameObject)Instantiate(fsNumset, transform.position, Quaternion.identity)).transform.GetComponent<NumericSet>();
        fsStatusNumsetEntity = ((GameObject)Instantiate(fsStatusNumset, transform.position, Quaternion.identity)).transform.GetComponent<NumericSet>();
        fsStatusNumsetGlowEntity = ((GameObject)Instantiate(fsStatusNumsetGlow, transform.position, Quaternion.identity)).transform.GetComponent<NumericSet>();

        nextMissionButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] { nextMissionNormal, nextMissionHover });
        resultsButton = GUIStylesFactory.CreateInstance("HoverButton", new Texture2D[] { resultsNormal, resultsHover });

        // GameData is a ScriptableObject, so it has to be created through CreateInstance instead
        // of new.
        gameData = ScriptableObject.CreateInstance<GameData>();
        gameData.Initialize(GameMgr.Instance.NumLevels);
		
		String path = "GUI/TimeLeft/";
		// Loads "GUI/TimeLeft/0" to "9" and the matching "normal/" set, so each list index equals
		// the digit it shows. The colon is appended after them at index 10.
		for(int i = 0; i <= 9; i++) {
			numbers.Add((Texture2D)Resources.Load(path + i));
			normalNumbers.Add((Texture2D)Resources.Load(path + "normal/" + i));
		}
		numbers.Add((Texture2D)Resources.Load(path + "colon"));
		normalNumbers.Add((Texture2D)Resources.Load(path + "normal/" + "colon"));
    }

    /// <summary>
    /// Depends on Awake having already set commonMenuElements and focusControl, which it passes to
    /// CommonMenuElements.Initialize.
    /// </summary>
    public virtual void Start()
    {
        CustomizableDataMgr.Instance.Briefings = TextContent.briefings;
        CustomizableDataMgr.Instance.Tips = TextContent.tips;
        CustomizableDataMgr.Instance.Various = TextContent.various;

        offset = 0.05f;
        cameraStatic = GameMgr.Instance.CameraDynamic != 1;

        // The system cursor is hidden because OnGUI draws its own cursor texture every pass.
        Screen.showCursor = false;

        tournament = GameObject.Find("Campaign").GetComponent<T_Tournament>();
        commonMenuElements.Initialize(logoPosition, inGameMenuScale, logoTexture, clickSound, myStyleWMenu, GetComponent<MainMenuButtons>(), GetComponent<MainMenuBoxes>(), focusControl);
    }

    public virtual void Update()
    {
        if (!gamePaused)
        {
            // Both keys share one outer check, so tournament.MenuDisplayed runs once whichever key
            // opened a menu. If both keys go down in the same frame, Help is set last and wins.
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.F1))
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // Opens the pause menu. InGameMenuInitialize registers the pause menu's four
                    // buttons with no initial focus.
                    SetMenuState(InGameMenuState.ExitToMainMenu);
                    InGameMenuInitialize();
                }

                if (Input.GetKeyDown(KeyCode.F1))
                {
                    SetMenuState(InGameMenuState.Helps);
                    // These focus names must match the button names HelpMenu draws.
                    focusControl.Initialize(new string[] { "menu", "previous", "next" }, "menu");
                    GameMgr.Instance.OpenScreen("Help");
                }

                tournament.MenuDisplayed();
            }
        }
        else
        {
            // While paused, Escape resumes play and restores normal time scale from the pause menu
            // and help; on the results screens OnGUI takes it as Quit.
            if (Input.GetKeyDown(KeyCode.Escape) && (option == InGameMenuState.ExitToMainMenu || option == InGameMenuState.Helps))
            {
                gamePaused = false;
                clickSound.Play();
                // Restores normal speed for the resumed game.
                Time.timeScale = 1.0f;
                SetMenuState(InGameMenuState.Started);
            }
        }
    }

    /// <summary>
    /// Runs for each GUI event, which can be several times a frame. Each pass resets the focus
    /// tracking, applies the scaling matrix, draws the current screen, resets the matrix and then
    /// draws the cursor.
    /// </summary>
    public virtual void OnGUI()
    {
        focusControl.Reset();

        // Scales uniformly by height / 768 and shifts the layout horizontally by (0.56 -
        // (height/1024)/(width/768)) * width. At 1366x768 the scale is 1 and the shift is (0.56 -
        // 0.75/1.7786) * 1366 ≈ 189 px. At 1024x768 the shift is (0.56 - 0.5625) * 1024 ≈ -2.6 px.
        Vector3 scale = new Vector3(Screen.height * 1f / 768, Screen.height * 1f / 768, 1f);
        float horizontalScale = Screen.width * 1f / 768;
        float horizontalOffset = (0.56f - ((Screen.height * 1f / 1024) / horizontalScale)) * Screen.width;
        Vector3 position = new Vector3(horizontalOffset, 0, 0);
        Matrix4x4 matrix = Matrix4x4.TRS(position, Quaternion.identity, scale);
        GUI.matrix = matrix;
        GUI.skin = mySkin;

        // Each case stores the screen method's return value, so a button click takes effect as a
        // new screen on the next pass.
        switch (option)
        {
            case InGameMenuState.Started:
                break;
            case InGameMenuState.Destroyed:
                // Result screens mark the game paused, so Update stops reacting to Escape and F1
                // and the cursor follows the mouse.
                gamePaused = true;
                GUI.skin = mySkin;
                option = DestroyedMenu();
                break;
            case InGameMenuState.Winning:
                gamePaused = true;
                GUI.skin = mySkin;
                // Once the last level is reached, a win shows the campaign-finished screen instead
                // of the result table.
                if (gameData.MaximumLevelReached())
                {
                    option = WinningEOGMenu();
                }
                else
                {
                    option = WinningMenu(String.Empty, InGameMenuState.Winning);
                }
                break;
            case InGameMenuState.WinningPlayer1:
                gamePaused = true;
                GUI.skin = mySkin;
                option = WinningMenu("PLAYER1", InGameMenuState.WinningPlayer1);
                break;
            case InGameMenuState.WinningPlayer2:
                gamePaused = true;
                GUI.skin = mySkin;
                option = WinningMenu("PLAYER2", InGameMenuState.WinningPlayer2);
                break;
            case InGameMenuState.ExitToMainMenu:
                // Cleared here, but ExitToMainMenu sets it back to true during the same call. It
                // therefore stays true while the pause menu is up, until Continue is pressed.
                gamePaused = false;
                GUI.skin = mySkin;
                option = ExitToMainMenu();
                break;
            case InGameMenuState.Helps:
                gamePaused = false;
                GUI.skin = mySkin;
                option = HelpMenu();
                break;
            // Covers EndGame and any state not listed above. An Escape press here draws one pass
            // of the pause menu and adopts its returned state.
            default:
                gamePaused = false;
                if (Input.GetKeyDown(KeyCode.Escape))
                    option = ExitToMainMenu();
                break;
        }

        // Resets to the identity matrix so the cursor is placed in raw screen pixels, unaffected
        // by the menu scaling.
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1));

        {
            Vector3 mousePos = new Vector3(0, 0, 0);
            if (!cameraStatic)
            {
                if (!gamePaused)
                {
                    // During unpaused play with a dynamic camera, a half-size crosshair is fixed
                    // at the horizontal centre, one quarter of the way down. A 64x64 image on a
                    // 1280x720 screen gives x = 640 - 16 = 624, y = 180 - 16 = 164 and size 32x32.
                    pos = new Rect(Screen.width / 2 - cursorImage.width / 4, Screen.height / 4 - cursorImage.height / 4, cursorImage.width / 2, cursorImage.height / 2);
                    pos.x = Mathf.Clamp(pos.x, 0, Screen.width);
                    pos.y = Mathf.Clamp(pos.y, 0, Screen.height);
                    GUI.Label(pos, cursorImage);
                }
                else
                {
                    // Input.mousePosition counts y from the bottom, while GUI counts from the top,
                    // hence Screen.height - y. The image is drawn at half size and shifted by a
                    // quarter of its size, which centres it on the pointer.
                    mousePos = Input.mousePosition;
                    pos = new Rect(mousePos.x - menuCursor.width / 4, Screen.height - mousePos.y - menuCursor.height / 4, menuCursor.width / 2, menuCursor.height / 2);
                    GUI.Label(pos, menuCursor);
                }
            }
            else
            {
                if (!gamePaused)
                {
                    mousePos = Input.mousePosition;
                    pos = new Rect(mousePos.x - menuCursor.width / 4, Screen.height - mousePos.y - menuCursor.height / 4, menuCursor.width / 2, menuCursor.height / 2);
                    GUI.Label(pos, cursorImage);
                }
                else
                {
                    mousePos = Input.mousePosition;
                    pos = new Rect(mousePos.x - menuCursor.width / 4, Screen.height - mousePos.y - menuCursor.height / 4, menuCursor.width / 2, menuCursor.height / 2);
                    GUI.Label(pos, menuCursor);
                }
            }
        }

        // Plays the hover clip once whenever FocusControl.MouseOverChanged returns true. The check
        // runs after all of this pass's buttons have been drawn.
        if(focusControl.MouseOverChanged())
		{
	        mouseOverSound.audio.PlayOneShot(mouseOverSound.audio.clip);
		}
    }

    /// <summary>
    /// The buttons are chained with else, so at most one click acts per pass. When nothing is
    /// clicked, the method returns ExitToMainMenu so the menu stays open.
    /// </summary>
    public virtual InGameMenuState ExitToMainMenu()
    {
        InGameMenuState option = InGameMenuState.Started;
        gamePaused = true;

        // Positions are inside the group that starts at 294,185. The buttons sit at y 55, 125, 195
        // and 265.
        int x = 75;
        int step = 70;
        int y = 55;

        MWGUI.BeginGroup(294, 185, inGameMenuScale, baseMenuBackground);

        {
            int fontSize = mySkin.label.fontSize;
            mySkin.label.fontSize = 20;
            mySkin.label.fontSize = fontSize;
        }

        if (MWGUI.Button("continue", focusControl, x, y, inGameMenuScale, String.Empty, inGameMenuButtons.GetContinueButtonStyle()))
        {
            gamePaused = false;
            clickSound.Play();
            Time.timeScale = 1.0f;
            option = InGameMenuState.Started;
        }
        else
        {
            if (MWGUI.Button("restart", focusControl, x, y + step, inGameMenuScale, String.Empty, inGameMenuButtons.GetRestartButtonStyle()))
            {
                clickSound.Play();
                // Restart leaves option at its default, Started.
                GameMgr.Instance.RestartGame();
                Time.timeScale = 1.0f;
            }
            else
            {
                // Switches to the Helps state and re-registers focus for the help screen's three
                // buttons.
                if (MWGUI.Button("help", focusControl, x, y + step * 2, inGameMenuScale, String.Empty, inGameMenuButtons.GetHelpButtonStyle()))
                {
                    focusControl.Initialize(new string[] { "menu", "previous", "next" }, "menu");
                    clickSound.Play();
                    GameMgr.Instance.OpenScreen("Help");
                    option = InGameMenuState.Helps;
                }
                else
                {
                    // Resets the time scale, ends the game with the reason "ExitToMainMenu" and
                    // loads the Menu scene. It then returns EndGame, so OnGUI falls into its
                    // default case from then on.
                    if (MWGUI.Button("end", focusControl, x, y + step * 3, inGameMenuScale, String.Empty, inGameMenuButtons.GetEndMapButtonStyle()))
                    {
                        clickSound.Play();
                        Time.timeScale = 1.0f;
                        GameMgr.Instance.EndGame("ExitToMainMenu");
                        Application.LoadLevel("Menu");
                        option = InGameMenuState.EndGame;
                    }
                    else
                    {
                        option = InGameMenuState.ExitToMainMenu;
                    }
                }
            }
        }

        MWGUI.EndGroup();

        return option;
    }

    /// <summary>
    /// Draws the result table for up to four ships in the order returned by GetSortedWinnersList,
    /// followed by the buttons. It returns winningMenuState to stay on screen, or EndGame once a
    /// button has been acted on.
    /// </summary>
    public virtual InGameMenuState FinalStatistics(InGameMenuState winningMenuState)
    {
        InGameMenuState option = winningMenuState;
        float backgroundScale = 1.0f;

        T_Terrain terrain = GameObject.Find("Terr").GetComponent<T_Terrain>();
        List<GameObject> winners = terrain.GetSortedWinnersList();
        // Selects the results background by field size: 1 or 2 ships give index 0, 3 gives 1, and 4 or
        // more are clamped to 2.
        int backgroundIndex = Mathf.Max(winners.Count - 2, 0);
        if (backgroundIndex > 2)
        {
            backgroundIndex = 2;
        }

        // The end-of-game type selects the per-row symbol and number. Frags shows frag counts,
        // Points and TimeLimit show points, Generator shows neither, and every other type shows
        // remaining lives.
        Eog type = terrain.GetTournament().GetEogType();

        Texture2D[] symbols = null;
        switch (type)
        {
            case Eog.Frags:
                symbols = symbolsFrags;
                break;
            case Eog.Points:
			case Eog.TimeLimit:
                symbols = symbolsPoints;
                break;
            case Eog.Generator:
                symbols = null;
                break;
            default:
                symbols = symbolsLives;
                break;
        }

        MWGUI.BeginGroupCenter(backgroundScale, fsBackgrounds[backgroundIndex]);

        {
            float spacing = 100;
            int cpuCount = 0;

            // Only the first four ships get a row. The row index also picks the cup texture from
            // fsCups.
            for (int i = 0; i < winners.Count; i++)
            {
                if (i > 3)
                {
                    continue;
                }

                Texture2D model = null;
                Ship ship = winners[i].GetComponent<Ship>();

                // The icon array is chosen by model type and indexed by the ship's texture type. A
                // model type not listed here leaves model null.
                switch (ship.editorModelType)
                {
                    case ShipModelType.Jacknife:
                        model = fsJacknifeIcons[(int)ship.GetTextureType()];
                        break;
                    case ShipModelType.Rockheater:
                        model = fsRockheaterIcons[(int)ship.GetTextureType()];
                        break;
                    case ShipModelType.Stanislav:
                        model = fsStanislavIcons[(int)ship.GetTextureType()];
                        break;
                }

                // Rows are 100 units apart, so the third ship (i = 2) starts at y = 300.
                MWGUI.DrawTexture(95, 100 + i * spacing, backgroundScale, fsCups[i]);

                if (symbols != null)
                {
                    MWGUI.DrawTexture(205, 102.5f + i * spacing, backgroundScale, symbols[(int)ship.GetTextureType()]);
                }

                MWGUI.DrawTexture(114, 100 + i * spacing, backgroundScale, model);

                Texture2D finalShipLabel = null;
                // Player ships are labelled by object name: PlayerShip1 gets the first player
                // label and any other player ship gets the second. CPU ships take CPU labels in
                // the order they appear, and cpuCount counts the CPU rows drawn so far.
                if (ship.myShip)
                {
                    if (ship.gameObject.name == "PlayerShip1")
                    {
                        finalShipLabel = fsPlayerLabels[0];
                    }
                    else
                    {
                        finalShipLabel = fsPlayerLabels[1];
                    }
                }
                else
                {
                    finalShipLabel = fsCpuLabels[cpuCount];
                    ++cpuCount;
                }

                MWGUI.DrawTexture(120, 180 + i * spacing, backgroundScale, finalShipLabel);

                string symbolText = null;
                switch (type)
                {
                    case Eog.Frags:
                        symbolText = String.Empty + ship.GetFrags();
                        break;
                    case Eog.Points:
					case Eog.TimeLimit:
                        symbolText = String.Empty + ship.GetPoints();
                        break;
                    case Eog.Generator:
                        symbolText = String.Empty;
                        break;
                    default:
                        // In lives mode, a destroyed ship shows 0 instead of its remaining-lives
                        // count.
                        if (ship.IsDestroyed())
                        {
                            symbolText = "0";
                        }
                        else
                        {
                            symbolText = String.Empty + ship.GetRemainingLifes();
                        }
                        break;
                }

                // The same text is painted twice at the same position and scale 0.3, first plain
                // and then with the glow set.
                fsStatusNumsetEntity.scale = backgroundScale * 0.3f;
                fsStatusNumsetEntity.position.x = 220;
                fsStatusNumsetEntity.position.y = 162 + i * spacing;
                fsStatusNumsetEntity.displayedNumber = symbolText;
                fsStatusNumsetEntity.SetNumberWidth(55);
                fsStatusNumsetEntity.Paint();

                fsStatusNumsetGlowEntity.scale = backgroundScale * 0.3f;
                fsStatusNumsetGlowEntity.position.x = 220;
                fsStatusNumsetGlowEntity.position.y = 162 + i * spacing;
                fsStatusNumsetGlowEntity.displayedNumber = symbolText;
                fsStatusNumsetGlowEntity.SetNumberWidth(55);
                fsStatusNumsetGlowEntity.Paint();

                // The same numeric set paints all six stat columns. Only position and number
                // change between Paint calls; scale and number width carry over until the XP
                // column shrinks the scale.
                fsNumsetEntity.scale = inGameMenuScale;
                fsNumsetEntity.position.x = 320;
                fsNumsetEntity.position.y = 135 + i * spacing;
                fsNumsetEntity.displayedNumber = ship.GetStats().GetFrags() + String.Empty;
                fsNumsetEntity.SetNumberWidth(30);
                fsNumsetEntity.Paint();

                fsNumsetEntity.position.x = 415;
                fsNumsetEntity.position.y = 135 + i * spacing;
                fsNumsetEntity.displayedNumber = ship.GetStats().GetBonusesCollected() + String.Empty;
                fsNumsetEntity.Paint();

                fsNumsetEntity.position.x = 520;
                fsNumsetEntity.position.y = 135 + i * spacing;
                fsNumsetEntity.displayedNumber = Mathf.Round(ship.GetStats().GetDamageDone()) + String.Empty;
                fsNumsetEntity.Paint();

                fsNumsetEntity.position.x = 610;
                fsNumsetEntity.position.y = 135 + i * spacing;
                fsNumsetEntity.displayedNumber = Mathf.Round(ship.GetStats().GetDamageTaken()) + String.Empty;
                fsNumsetEntity.Paint();

                fsNumsetEntity.position.x = 690;
                fsNumsetEntity.position.y = 135 + i * spacing;
                // Accuracy is turned into a rounded percentage, for example 0.374 becomes 37.
                fsNumsetEntity.displayedNumber = Mathf.Round(ship.GetStats().GetAccuracy() * 100) + String.Empty;
                fsNumsetEntity.Paint();

                fsNumsetEntity.scale = inGameMenuScale * 0.7f;
                fsNumsetEntity.position.x = 800;
                fsNumsetEntity.position.y = 140 + i * spacing;
                fsNumsetEntity.displayedNumber = ship.GetStats().GetXP() + String.Empty;
                fsNumsetEntity.Paint();

                // The rank value indexes both the rank icon array and the rank label array.
                MWGUI.DrawTexture(830, 110 + i * spacing, backgroundScale * 0.2f, fsRankIcons[ship.GetStats().GetRank()]);
                MWGUI.DrawTexture(790, 185 + i * spacing, backgroundScale * 0.8f, fsRankLabels[ship.GetStats().GetRank()]);
            }
        }

        focusControl.enabled = true;

        // Control names are "1", "2" and so on, given by SetNextControlName. The counter advances
        // after each button.
        int buttonIndex = 1;

        if (GameMgr.Instance.IsCampaign)
        {
            // In a campaign, a win below level 15 offers Next Mission, which raises CurrentLevel
            // by one and restarts. Otherwise a Results button returns to the tournament menu. The
            // same condition in SetMenuState decides which focus names are registered, so the two
            // must change together.
            if (GameMgr.Instance.CurrentLevel < 15 && winningMenuState == InGameMenuState.Winning)
            {
                GUI.SetNextControlName(buttonIndex + String.Empty);
                // Buttons sit 68 units above the bottom of the background. A background 600 high
                // puts them at y 532.
                if (MWGUI.Button("nextMission", focusControl, 211, fsBackgrounds[backgroundIndex].height * backgroundScale - 68, backgroundScale * 0.8f, String.Empty, nextMissionButton.GetStyle()))
                {
                    clickSound.Play();
                    GameMgr.Instance.CurrentLevel = GameMgr.Instance.CurrentLevel + 1;
                    GameMgr.Instance.RestartGame();
                    option = InGameMenuState.EndGame;
                }
                ++buttonIndex;
            }
            else
            {
                GUI.SetNextControlName(buttonIndex + String.Empty);
                if (MWGUI.Button("results", focusControl, 211, fsBackgrounds[backgroundIndex].height * backgroundScale - 68, backgroundScale * 0.8f, String.Empty, resultsButton.GetStyle()))
                {
                    clickSound.Play();
                    GameMgr.Instance.ReturnToTournamentMenu = true;
                    // The reason string carries the state name, for example
                    // "FinalStatisticsCampaignDestroyed".
                    GameMgr.Instance.EndGame("FinalStatisticsCampaign" + winningMenuState);
                    Application.LoadLevel("Menu");
                    option = InGameMenuState.EndGame;
                }
                ++buttonIndex;
            }
        }
        else
        {
            if (MWGUI.Button("tryAgain", focusControl, 211, fsBackgrounds[backgroundIndex].height * backgroundScale - 68, backgroundScale * 0.8f, String.Empty, inGameMenuButtons.GetTryAgainButtonStyle()))
            {
                clickSound.Play();
                GameMgr.Instance.RestartGame();
                option = InGameMenuState.EndGame;
            }
            ++buttonIndex;
        }

        // Escape works here because Update's resume check only applies to the pause and help
        // states.
        if (MWGUI.Button("quit", focusControl, 601, fsBackgrounds[backgroundIndex].height * backgroundScale - 68, backgroundScale * 0.8f, String.Empty, inGameMenuButtons.GetQuitButtonStyle()) || Input.GetKeyDown(KeyCode.Escape))
        {
            clickSound.Play();
            GameMgr.Instance.EndGame("FinalStatisticsMainMenu" + winningMenuState);
            Application.LoadLevel("Menu");
            option = InGameMenuState.EndGame;
        }
        ++buttonIndex;

        MWGUI.EndGroup();

        return option;
    }

    /// <summary>
    /// The Generator-mode result screen. It lists terrain.player_ships in their stored order
    /// instead of sorted winners and uses background 3. It draws no mode symbol, labels player
    /// ships only, adds the frozen elapsed time under the rows, and offers just Try Again and Quit.
    /// </summary>
    public virtual InGameMenuState FinalStatisticsSpecialEdition(InGameMenuState winningMenuState)
    {
        InGameMenuState option = winningMenuState;
        float backgroundScale = 1.0f;

        T_Terrain terrain = GameObject.Find("Terr").GetComponent<T_Terrain>();
        List<GameObject> winners = terrain.player_ships;
        int backgroundIndex = 3;

        Eog type = terrain.GetTournament().GetEogType();

        MWGUI.BeginGroupCenter(backgroundScale, fsBackgrounds[backgroundIndex]);

        {
            float spacing = 100;
            int cpuCount = 0;
            // Declared outside the loop so that afterwards it equals winners.Count, even when rows
            // past the fourth are skipped. The time is then drawn one row below: with two ships at
            // y = 140 + 200 = 340.
            int i = 0;
            for (; i < winners.Count; i++)
            {
                if (i > 3)
                {
                    continue;
                }

                Texture2D model = null;
                Ship ship = winners[i].GetComponent<Ship>();

                switch (ship.GetModelType())
                {
                    case ShipModelType.Jacknife:
                        model = fsJacknifeIcons[(int)ship.GetTextureType()];
                        break;
                    case ShipModelType.Rockheater:
                        model = fsRockheaterIcons[(int)ship.GetTextureType()];
                        break;
                    case ShipModelType.Stanislav:
                        model = fsStanislavIcons[(int)ship.GetTextureType()];
                        break;
                }

                MWGUI.DrawTexture(95, 100 + i * spacing, backgroundScale, fsCups[i]);

                MWGUI.DrawTexture(114, 100 + i * spacing, backgroundScale, model);

                // Ships that are not player ships leave the label null.
                Texture2D finalShipLabel = null;
                if (ship.myShip)
                {
                    if (ship.gameObject.name == "PlayerShip1")
                    {
                        finalShipLabel = fsPlayerLabels[0];
                    }
                    else
                    {
                        finalShipLabel = fsPlayerLabels[1];
                    }
                }

                MWGUI.DrawTexture(120, 180 + i * spacing, backgroundScale, finalShipLabel);

                string symbolText = null;
                switch (type)
                {
                    case Eog.Frags:
                        symbolText = String.Empty + ship.GetFrags();
                        break;
                    case Eog.Points:
					case Eog.TimeLimit:
                        symbolText = String.Empty + ship.GetPoints();
                        break;
                    case Eog.Generator:
                        symbolText = String.Empty;
                        break;
                    default:
                        if (ship.IsDestroyed())
                        {
                            symbolText = "0";
                        }
                        else
                        {
                            symbolText = String.Empty + ship.GetRemainingLifes();
                        }
                        break;
                }

                fsStatusNumsetEntity.scale = backgroundScale * 0.3f;
                fsStatusNumsetEntity.position.x = 220;
                fsStatusNumsetEntity.position.y = 162 + i * spacing;
                fsStatusNumsetEntity.displayedNumber = symbolText;
                fsStatusNumsetEntity.SetNumberWidth(55);
                fsStatusNumsetEntity.Paint();

                fsStatusNumsetGlowEntity.scale = backgroundScale * 0.3f;
                fsStatusNumsetGlowEntity.position.x = 220;
                fsStatusNumsetGlowEntity.position.y = 162 + i * spacing;
                fsStatusNumsetGlowEntity.displayedNumber = symbolText;
                fsStatusNumsetGlowEntity.SetNumberWidth(55);
                fsStatusNumsetGlowEntity.Paint();

                fsNumsetEntity.scale = inGameMenuScale;
                fsNumsetEntity.position.x = 320;
                fsNumsetEntity.position.y = 135 + i * spacing;
                fsNumsetEntity.displayedNumber = ship.GetStats().GetFrags() + String.Empty;
                fsNumsetEntity.SetNumberWidth(30);
                fsNumsetEntity.Paint();

                fsNumsetEntity.position.x = 415;
                fsNumsetEntity.position.y = 135 + i * spacing;
                fsNumsetEntity.displayedNumber = ship.GetStats().GetBonusesCollected() + String.Empty;
                fsNumsetEntity.Paint();

                fsNumsetEntity.position.x = 520;
                fsNumsetEntity.position.y = 135 + i * spacing;
                fsNumsetEntity.displayedNumber = Mathf.Round(ship.GetStats().GetDamageDone()) + String.Empty;
                fsNumsetEntity.Paint();

                fsNumsetEntity.position.x = 610;
                fsNumsetEntity.position.y = 135 + i * spacing;
                fsNumsetEntity.displayedNumber = Mathf.Round(ship.GetStats().GetDamageTaken()) + String.Empty;
                fsNumsetEntity.Paint();

                fsNumsetEntity.position.x = 690;
                fsNumsetEntity.position.y = 135 + i * spacing;
                fsNumsetEntity.displayedNumber = Mathf.Round(ship.GetStats().GetAccuracy() * 100) + String.Empty;
                fsNumsetEntity.Paint();

                fsNumsetEntity.scale = inGameMenuScale * 0.7f;
                fsNumsetEntity.position.x = 800;
                fsNumsetEntity.position.y = 140 + i * spacing;
                fsNumsetEntity.displayedNumber = ship.GetStats().GetXP() + String.Empty;
                fsNumsetEntity.Paint();

                MWGUI.DrawTexture(830, 110 + i * spacing, backgroundScale * 0.2f, fsRankIcons[ship.GetStats().GetRank()]);
                MWGUI.DrawTexture(790, 185 + i * spacing, backgroundScale * 0.8f, fsRankLabels[ship.GetStats().GetRank()]);
            }

            // The stored seconds are truncated to a whole number before DisplayTime formats them
            // as minutes and seconds.
            DisplayTime(850, 140 + i * spacing, (int)specialEditionTime, 50, 50, inGameMenuScale);
        }

        focusControl.enabled = true;

        int buttonIndex = 1;

        if (MWGUI.Button("tryAgain", focusControl, 211, fsBackgrounds[backgroundIndex].height * backgroundScale - 68, backgroundScale * 0.8f, String.Empty, inGameMenuButtons.GetTryAgainButtonStyle()))
        {
            clickSound.Play();
            GameMgr.Instance.RestartGame();
            option = InGameMenuState.EndGame;
        }
        ++buttonIndex;

        if (MWGUI.Button("quit", focusControl, 601, fsBackgrounds[backgroundIndex].height * backgroundScale - 68, backgroundScale * 0.8f, String.Empty, inGameMenuButtons.GetQuitButtonStyle()) || Input.GetKeyDown(KeyCode.Escape))
        {
            clickSound.Play();
            GameMgr.Instance.EndGame("FinalStatisticsSEMainMenu");
            Application.LoadLevel("Menu");
            option = InGameMenuState.EndGame;
        }
        ++buttonIndex;

        MWGUI.EndGroup();

        return option;
    }

    /// <summary>
    /// Formats the time as m:ss and draws one square glyph per character, stepping 28 * scale
    /// apart. x is first moved left by the string's full width. For 125 seconds the text is "2:05";
    /// at scale 0.7, x moves left by 4 * 28 * 0.7 = 78.4, and the glyph indices are 2, 10, 0, 5.
    /// Each glyph is drawn from both digit lists at the same rect.
    /// </summary>
    public virtual void DisplayTime(float x, float y, int timeLeft, float width, float height, float scale) {
		int minutes = timeLeft / 60;
		int seconds = timeLeft % 60;

        string time = minutes + ":" + (seconds >= 10 ? String.Empty : "0") + seconds;
		x -= (time.Length * 28) * scale;
		for(int i = 0; i < time.Length; i++) {
			Rect rect = new Rect(x - 5 + width + (i * 28) * scale, y, height * scale, height * scale);
			String sNumber = time.Substring(i, 1);
			// The colon maps to index 10, the texture Awake appends after the ten digits.
			int number = sNumber == ":" ? 10 : Convert.ToInt32(sNumber);
			GUI.DrawTexture(rect, numbers[number]);
			GUI.DrawTexture(rect, normalNumbers[number]);
		}
	}

    /// <summary>
    /// winnerName is not used. Every winning state shares FinalStatistics and passes its own state
    /// through, so that state is returned to keep the screen up.
    /// </summary>
    public virtual InGameMenuState WinningMenu(string winnerName, InGameMenuState winningMenuState)
    {
        return FinalStatistics(winningMenuState);
    }

    /// <summary>
    /// Returns Started once Main Menu is clicked; otherwise it keeps returning Winning so the screen
    /// stays up.
    /// </summary>
    public virtual InGameMenuState WinningEOGMenu()
    {
        InGameMenuState option = InGameMenuState.Started;
        float scale = inGameMenuScale;

        // Coordinates are in 1024x768 units: 153.6, 204.8 and 614.4 are 0.15, 0.2 and 0.6 of 1024.
        // With offset 0.05, the title sits at 768 * 0.35 = 268.8.
        MWGUI.DrawTexture(logoPosition.x, logoPosition.y, scale, logoTexture);
        MWGUI.Box(153.6f, 768 * (0.2f + offset), scale, String.Empty, myStyleWMenu);

        // These font-size and alignment changes are written to the shared skin's label style.
        // Later passes and other screens see the values left at the end, size 15 with UpperCenter.
        mySkin.label.fontSize = 30;
        GUI.Label(new Rect(204.8f, 768 * (0.25f + offset + 0.05f), 614.4f, 38.4f), "CAMPAIGN SUCCESFULLY FINISHED");
        mySkin.label.fontSize = 20;
        GUI.Label(new Rect(204.8f, 768 * (0.29f + offset + 0.05f), 614.4f, 38.4f), "Nice Job! You have completed campaign.");
        GUI.Label(new Rect(204.8f, 768 * (0.36f + offset + 0.05f), 614.4f, 38.4f), "Mission " + GameMgr.Instance.CurrentLevel);
        mySkin.label.fontSize = 15;

        mySkin.label.fontSize = 12;
        mySkin.label.alignment = TextAnchor.UpperLeft;
        Statistics();
        mySkin.label.fontSize = 15;
        mySkin.label.alignment = TextAnchor.UpperCenter;

        // Button at x 522.24 (0.51 of 1024) and, with offset 0.05, y 537.6. A click ends the game
        // with the reason "CampaignFinished" and loads the Menu scene.
        if (GUI.Button(new Rect(522.24f, 768 * (0.65f + offset), 194.56f, 76.8f), "Main Menu"))
        {
            clickSound.Play();
            GameMgr.Instance.EndGame("CampaignFinished");
            Application.LoadLevel("Menu");
        }
        else
        {
            option = InGameMenuState.Winning;
        }

        return option;
    }

    /// <summary>
    /// Generator mode uses the special-edition screen with a frozen clock. Every other end-of-game
    /// type shows the normal table with the Destroyed state.
    /// </summary>
    public virtual InGameMenuState DestroyedMenu()
    {
        T_Terrain terrain = GameObject.Find("Terr").GetComponent<T_Terrain>();
        Eog type = terrain.GetTournament().GetEogType();

        InGameMenuState option = InGameMenuState.Started;
        if (type == Eog.Generator)
        {
            // Records the time only on the first pass. Later passes keep it, so the displayed time
            // does not keep running while the screen is up.
            if (specialEditionTime < 0)
            {
                specialEditionTime = Time.timeSinceLevelLoad;
            }

            option = FinalStatisticsSpecialEdition(InGameMenuState.Destroyed);
        }
        else
        {
            option = FinalStatistics(InGameMenuState.Destroyed);
        }

        return option;
    }

    /// <summary>
    /// With a second player ship present, Player 1 is drawn in the right column at 563.2 and Player
    /// 2 in the left at 256. Otherwise Player 1 alone uses the left column. With offset 0.05 the
    /// columns start at y 768 * 0.6 = 460.8.
    /// </summary>
    public virtual void Statistics()
    {
        string time = tournament.GetTime();

        if (GameObject.Find("PlayerShip2") != null)
        {
            PlayerStats stats = GameObject.Find("PlayerShip1").GetComponent<Ship>().GetStats();
            PlayerStatistics(stats, "Player 1", 563.2f, 768 * (0.5f + offset + 0.05f), 15, time);
            PlayerStats stats2 = GameObject.Find("PlayerShip2").GetComponent<Ship>().GetStats();
            PlayerStatistics(stats2, "Player 2", 256, 768 * (0.5f + offset + 0.05f), 15, time);
        }
        else
        {
            PlayerStats stats = GameObject.Find("PlayerShip1").GetComponent<Ship>().GetStats();
            PlayerStatistics(stats, "Player 1", 256, 768 * (0.5f + offset + 0.05f), 15, time);
        }
    }

    /// <summary>
    /// Draws eight label lines spaced yOffset apart; with 15 they sit at yPos through yPos + 105.
    /// Damage values are truncated by parseInt, and accuracy is rounded to a whole percent.
    /// </summary>
    private void PlayerStatistics(PlayerStats playerStats, string title, float xPos, float yPos, float yOffset, string timeElapsed)
    {
        GUI.Label(new Rect(xPos, yPos, 614.4f, 38.4f), title);
        GUI.Label(new Rect(xPos, yPos + yOffset, 614.4f, 38.4f), "Damage Done: " + UnityBuiltins.parseInt(playerStats.GetDamageDone()));
        GUI.Label(new Rect(xPos, yPos + 2 * yOffset, 614.4f, 38.4f), "Damage Taken: " + UnityBuiltins.parseInt(playerStats.GetDamageTaken()));
        GUI.Label(new Rect(xPos, yPos + 3 * yOffset, 614.4f, 38.4f), "Accuracy: " + Mathf.Round(playerStats.GetAccuracy() * 100) + "%");
        GUI.Label(new Rect(xPos, yPos + 4 * yOffset, 614.4f, 38.4f), "Time Elapsed: " + timeElapsed);
        GUI.Label(new Rect(xPos, yPos + 5 * yOffset, 614.4f, 38.4f), "Frags: " + playerStats.GetFrags());
        GUI.Label(new Rect(xPos, yPos + 6 * yOffset, 614.4f, 38.4f), "Bonuses Collected: " + playerStats.GetBonusesCollected());
        GUI.Label(new Rect(xPos, yPos + 7 * yOffset, 614.4f, 38.4f), "XP Earned: " + playerStats.GetXP());
    }

    /// <summary>
    /// Pages through commonMenuElements.helpBoxStyles using the shared helpBoxIndex. Previous
    /// appears only after the first page and Next only before the last. The early returns call
    /// EndGroup themselves so each BeginGroupCenter is matched. The Menu button goes back to the
    /// pause menu and re-registers its buttons.
    /// </summary>
    public virtual InGameMenuState HelpMenu()
    {
        InGameMenuState option;
        gamePaused = true;
        // Control numbers follow draw order, so they shift with the buttons shown. On the first
        // page Next is "1" and Menu is "2".
        int index = 1;

        MWGUI.BeginGroupCenter(inGameMenuScale, commonMenuElements.helpBoxStyles[commonMenuElements.helpBoxIndex].normal.background);

        MWGUI.Box(0, 0, inGameMenuScale, String.Empty, commonMenuElements.helpBoxStyles[commonMenuElements.helpBoxIndex]);

        if (commonMenuElements.helpBoxIndex > 0)
        {
            GUI.SetNextControlName(index + String.Empty);
            if (MWGUI.Button("previous", focusControl, 62, 495, inGameMenuScale, String.Empty, commonMenuElements.mainMenuButtons.GetHelpBackButtonStyle()))
            {
                clickSound.Play();
                commonMenuElements.helpBoxIndex--;
                MWGUI.EndGroup();
                return InGameMenuState.Helps;
            }
            else
            {
                ++index;
            }
        }

        // With five pages, Next is hidden once helpBoxIndex reaches 4.
        if (commonMenuElements.helpBoxIndex < commonMenuElements.helpBoxStyles.Length - 1)
        {
            GUI.SetNextControlName(index + String.Empty);
            if (MWGUI.Button("next", focusControl, 562, 495, inGameMenuScale, String.Empty, commonMenuElements.mainMenuButtons.GetHelpNextButtonStyle()))
            {
                clickSound.Play();
                commonMenuElements.helpBoxIndex++;
                MWGUI.EndGroup();
                return InGameMenuState.Helps;
            }
            else
            {
                ++index;
            }
        }

        GUI.SetNextControlName(index + String.Empty);
        if (MWGUI.Button("menu", focusControl, 265, 526, inGameMenuScale, String.Empty, commonMenuElements.mainMenuButtons.GetHelpMenuButtonStyle()))
        {
            clickSound.Play();
            InGameMenuInitialize();
            option = InGameMenuState.ExitToMainMenu;
        }
        else
        {
            ++index;

            option = InGameMenuState.Helps;
        }

        MWGUI.EndGroup();

        return option;
    }

    /// <summary>
    /// For result states, registers the button names that FinalStatistics will draw, with Quit
    /// focused first. Other states only set option; their callers set up focus themselves.
    /// </summary>
    public virtual void SetMenuState(InGameMenuState state)
    {
        if (state == InGameMenuState.Winning || state == InGameMenuState.Destroyed || state == InGameMenuState.WinningPlayer1 || state == InGameMenuState.WinningPlayer2)
        {
            if (GameMgr.Instance.IsCampaign)
            {
                if (GameMgr.Instance.CurrentLevel < 15 && state == InGameMenuState.Winning)
                {
                    focusControl.Initialize(new string[] { "nextMission", "quit" }, "quit");
                }
                else
                {
                    focusControl.Initialize(new string[] { "results", "quit" }, "quit");
                }
            }
            else
            {
                focusControl.Initialize(new string[] { "tryAgain", "quit" }, "quit");
            }
        }

        option = state;
    }

    public virtual InGameMenuState GetMenuState()
    {
        return option;
    }

    public virtual GameData GetGameData()
    {
        return gameData;
    }

    /// <summary>
    /// Registers the pause menu buttons in the order ExitToMainMenu draws them, with an empty
    /// initial focus name.
    /// </summary>
    public virtual void InGameMenuInitialize()
    {
        focusControl.Initialize(new string[] { "continue", "restart", "help", "end" }, String.Empty);
    }
}
