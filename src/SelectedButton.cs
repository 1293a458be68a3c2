/*
 * Extends the hover style: the pressed state reuses the normal texture, and the on-state
 * background comes from the third texture.
 */
using System;
using UnityEngine;

[Serializable]
public class SelectedButton : HoverButton, IGUIStyle {

  private readonly Texture2D selectedTexture;

  public SelectedButton(Texture2D normalTexture, Texture2D hoverTexture, Texture2D selectedTexture) : base(normalTexture, hoverTexture) {
    this.selectedTexture = selectedTexture;
    GetStyle().active.background = normalTexture;
    GetStyle().onNormal.background = selectedTexture;
  }
}
