/*
 * Static text tables for the interface: campaign briefings and tips keyed by integer, and assorted
 * headers and messages keyed by name.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class TextContent : MonoBehaviour {
    /// <summary>
    /// Keys are boxed ints 1 to 4, so a lookup with a long or with a string such as "1" misses and
    /// returns null; being static, the table is built once and shared by every instance.
    /// </summary>
    [NonSerialized]
    public static Hash briefings = new Hash {
        { 1, "Welcome pilot! Take care in this sector – we have detected an enemy mining ship nearby! Find him and destroy him! Use your drill to cut your path through the asteroid and destroy the enemy with your gatling gun and rockets!" },
        { 2, "Good job, pilot! We have some good news for you as well – mines! Deploy mines to destroy the approaching  enemy, they are even more powerful than rockets!" },
        {
            3,
            "Congratulations! In this sector, both you and your enemy are equipped with a cool laser gun. Use it wisely to crush him! Laser is strong and needs no ammo, however, it depletes your energy, so keep an eye on it!"
        },
        {
            4,
            "Once again, you did a cool job! Now comes the hard time though – the plasma gun technology is available here. Try some experimenting with it – the longer it charges, the more powerful is the blast. Like laser, plasma needs no ammo, but depletes your energy, so use it with your best skills and keep an eye on your energy level."
        }
    };

    /// <summary>
    /// Uses the same int keys 1 to 4 as briefings, with short prefix strings as values.
    /// </summary>
    [NonSerialized]
    public static Hash tips = new Hash {
        { 1, "TIP 1 -" },
        { 2, "TIP 2 -" },
        { 3, "TIP 3 -" },
        { 4, "TIP 4 -" }
    };

    /// <summary>
    /// String lookups must match the spelling exactly, including "looseHeader" and "looseText", and
    /// "duel" maps to an empty string.
    /// </summary>
    [NonSerialized]
    public static Hash various = new Hash {
        { "winHeader", "YOU WON" },
        { "winHeaderCustom", "WON" },
        { "winText", "Nice Job! Keep it up this way" },
        { "looseHeader", "You have lost!" },
        { "looseText", "Do not give up - give it another try!" },
        { "duel", string.Empty },
        { "version", "ver. 1.15220" },
        { "footer", "Visit www.game-site.example for future updates and our other games!" },
        { "initializingGame", "Initializing game environment..." }
    };
}
