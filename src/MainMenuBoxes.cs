/*
 * Wraps three help textures in single-texture styles during Awake and gives callers their
 * GUIStyles through getters.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MainMenuBoxes : MonoBehaviour {

  public Dictionary<string,Texture2D> boxes;
  public Texture2D helpControls;
  public Texture2D helpShips;
  public Texture2D helpWeapons;

  private IGUIStyle helpControlsBox;
  private IGUIStyle helpShipsBox;
  private IGUIStyle helpWeaponsBox;

  public virtual void Awake() {
    // NormalItem reads only the first array element, so each array holds exactly one texture.
    helpControlsBox = GUIStylesFactory.CreateInstance("NormalItem", new Texture2D[] { helpControls });
    helpShipsBox = GUIStylesFactory.CreateInstance("NormalItem", new Texture2D[] { helpShips });
    helpWeaponsBox = GUIStylesFactory.CreateInstance("NormalItem", new Texture2D[] { helpWeapons });
  }

  /// <summary>
  /// Returns null-dereference errors if called before Awake has filled the box fields.
  /// </summary>
  public virtual GUIStyle GetHelpControlsBoxStyle() {
    return helpControlsBox.GetStyle();
  }

  public virtual GUIStyle GetHelpShipsBoxStyle() {
    return helpShipsBox.GetStyle();
  }

  public virtual GUIStyle GetHelpWeaponsBoxStyle() {
    return helpWeaponsBox.GetStyle();
  }
}
