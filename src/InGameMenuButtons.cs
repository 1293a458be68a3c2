/*
 * Holds Inspector-assigned normal and hover textures for six in-game menu buttons and turns each
 * pair into a hover-button style in Awake. Other code then reads each GUIStyle through its getter.
 * The style fields stay null until Awake runs, so a getter called before then throws a
 * NullReferenceException.
 */
using System;
using UnityEngine;

[Serializable]
public class InGameMenuButtons : MonoBehaviour {
  public Texture2D continueNormal;
  public Texture2D continueHover;

  public Texture2D restartNormal;
  public Texture2D restartHover;

  public Texture2D helpNormal;
  public Texture2D helpHover;

  public Texture2D endMapNormal;
  public Texture2D endMapHover;

  /// <summary>
  /// Each of these is built in Awake from the texture pair with the matching prefix.
  /// </summary>
  private IGUIStyle continueButton;
  private IGUIStyle restartButton;
  private IGUIStyle helpButton;
  private IGUIStyle endMapButton;

  public Texture2D tryAgainNormal;
  public Texture2D tryAgainHover;

  public Texture2D quitNormal;
  public Texture2D quitHover;

  private IGUIStyle tryAgainButton;
  private IGUIStyle quitButton;

  public virtual void Awake() {
    // Array order matters: the factory treats the first texture as normal and the second as hover.
    continueButton = GUIStylesFactory.CreateInstance("HoverButton",
      new Texture2D[] { continueNormal, continueHover });

    restartButton = GUIStylesFactory.CreateInstance("HoverButton", 
      new Texture2D[] { restartNormal, restartHover });

    helpButton = GUIStylesFactory.CreateInstance("HoverButton", 
      new Texture2D[] { helpNormal, helpHover });
    
    endMapButton = GUIStylesFactory.CreateInstance("HoverButton", 
      new Texture2D[] { endMapNormal, endMapHover });

    tryAgainButton = GUIStylesFactory.CreateInstance("HoverButton", 
      new Texture2D[] { tryAgainNormal, tryAgainHover });

    quitButton = GUIStylesFactory.CreateInstance("HoverButton", 
      new Texture2D[] { quitNormal, quitHover });
  }

  /// <summary>
  /// Valid only after Awake has run. The getters below follow the same rule.
  /// </summary>
  public virtual GUIStyle GetContinueButtonStyle() {
    return continueButton.GetStyle();
  }

  public virtual GUIStyle GetRestartButtonStyle() {
    return restartButton.GetStyle();
  }

  public virtual GUIStyle GetHelpButtonStyle() {
    return helpButton.GetStyle();
  }

  public virtual GUIStyle GetEndMapButtonStyle() {
    return endMapButton.GetStyle();
  }

  public virtual GUIStyle GetTryAgainButtonStyle() {
    return tryAgainButton.GetStyle();
  }

  public virtual GUIStyle GetQuitButtonStyle() {
    return quitButton.GetStyle();
  }
}
