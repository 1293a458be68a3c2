/*
 * Immutable record of a base's name, sector, texture index and color, built by ParseSettings from
 * the "base" section.
 */
using System;
using UnityEngine;

[Serializable]
public sealed class BaseData {
    public readonly string name;
    public readonly int sector;
    public readonly int texture;
    public readonly Color color;

    public BaseData(string name, int sector, int texture, Color color) {
        this.name = name;
        this.sector = sector;
        this.texture = texture;
        this.color = color;
    }
}
