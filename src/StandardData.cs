/*
 * Wraps one settings section as name-to-integer pairs, where data may be null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class StandardData {
    public readonly Dictionary<string, int> data;

    public StandardData(Dictionary<string, int> data) => this.data = data;
}
