/*
 * Contract for anything that supplies a Unity GUIStyle.
 */
using UnityEngine;

public interface IGUIStyle
{
    GUIStyle GetStyle();
}
