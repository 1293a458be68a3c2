/*
 * Adds a hover state to the base item's style by using the second texture as the hover background.
 */
using System;
using UnityEngine;

[Serializable]
public class HoverButton : NormalItem, IGUIStyle {

  private readonly Texture2D hoverTexture;

  public HoverButton(Texture2D normalTexture, Texture2D hoverTexture) : base(normalTexture) {
    this.hoverTexture = hoverTexture;
    GetStyle().hover.background = hoverTexture;
  }
}
