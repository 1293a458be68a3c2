/*
 * Menu state shared across screens lives in one static instance that GetInstance returns.
 * Initialize must run before the help styles are read: it stores the layout position, scale, logo,
 * click sound, help style and the button and box objects. It then builds the help page styles from
 * the boxes object and resets the selected page to the first.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CommonMenuElements
{
    private Vector2 menuBoxPosition;
    private float scale;
    private Texture logoTexture;
    private AudioSource clickSound;
    private GUIStyle styleHelp;

    public MainMenuButtons mainMenuButtons;
    public MainMenuBoxes mainMenuBoxes;
    private float soundVolume = 1f;
    private float effectVolume = 1f;

    /// <summary>
    /// Help page styles in a fixed order of controls, ships and weapons, so helpBoxIndex indexes
    /// them from 0 to 2.
    /// </summary>
    public GUIStyle[] helpBoxStyles;
    public int helpBoxIndex;

    public CommonMenuElements()
    { }

    [NonSerialized]
    private static CommonMenuElements instance = new CommonMenuElements();

    public static CommonMenuElements GetInstance()
    {
        return instance;
    }

    public virtual void Initialize(Vector2 menuBoxPosition,
        float scale,
        Texture logoTexture,
        AudioSource clickSound,
        GUIStyle styleHelp,
        MainMenuButtons mainMenuButtons,
        MainMenuBoxes mainMenuBoxes,
        FocusControl focusControl)
    {
        this.menuBoxPosition = menuBoxPosition;
        this.scale = scale;
        this.logoTexture = logoTexture;
        this.clickSound = clickSound;
        this.styleHelp = styleHelp;
        this.mainMenuButtons = mainMenuButtons;
        this.mainMenuBoxes = mainMenuBoxes;

        helpBoxStyles = new GUIStyle[] 
        { 
            mainMenuBoxes.GetHelpControlsBoxStyle(),
            mainMenuBoxes.GetHelpShipsBoxStyle(),
            mainMenuBoxes.GetHelpWeaponsBoxStyle()
        };

        // Each call to Initialize starts back on the controls page.
        helpBoxIndex = 0;
    }
} // class CommonMenuElements
