/*
 * Declares an empty serializable class with no fields or methods.
 */
using System;

[System.Serializable]
public class MapStats {
}
