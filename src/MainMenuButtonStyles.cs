/*
 * Exposes an editable GUIStyle and a NormalItem as public fields.
 */
using System;
using UnityEngine;

[Serializable]
public class MainMenuButtonStyles : MonoBehaviour {
  public GUIStyle newGame;
  public NormalItem menu;
}
