/*
 * Builds a GUI style object from a type name and a texture array. The type name must match
 * exactly, and each of the three types reads one more leading texture than the one before.
 */
using System;
using UnityEngine;
using Boo.Lang;

[Serializable]
public class GUIStylesFactory {

  private GUIStylesFactory() {}

  public static IGUIStyle CreateInstance(string type, Texture[] textures) {
    return CreateInstance(type, textures, new Hash());
  }

  public static IGUIStyle CreateInstance(string type, Texture[] textures, Hash styles) {
    NormalItem style;

    if (type == "NormalItem") {
      style = new NormalItem((Texture2D) textures[0]);
    } else if (type == "HoverButton") {
      style = new HoverButton((Texture2D) textures[0], (Texture2D) textures[1]);
    } else if (type == "SelectedButton") {
      style = new SelectedButton((Texture2D) textures[0], (Texture2D) textures[1], (Texture2D) textures[2]);
    } else {
      // Any other name throws, including one that differs only in letter case.
      throw new UnityException("Undefined item type");
    }

    return style;
  }
}
