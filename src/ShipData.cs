/*
 * Immutable ship settings: type and texture indices plus a color that ParseColor builds from 0 to
 * 255 channels.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class ShipData {
    public readonly int type;
    public readonly Color color;
    public readonly int texture;

    public ShipData(int type, Color color, int texture) {
        this.type = type;
        this.color = color;
        this.texture = texture;
    }
}
