using System;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class JSON {

	/// <summary>
	/// Merges each source into target in order and returns target. Nested tables merge key by key
	/// (a table missing from target is built afresh, so target never shares a source's table);
	/// every other value, arrays and nulls included, replaces what target held. Null sources are
	/// skipped.
	/// </summary>
	public static IDictionary Merge(IDictionary target, params IDictionary[] sources) {
		if (target == null)
			throw new ArgumentNullException("target");
		foreach (IDictionary source in sources) {
			if (source == null)
				continue;
			foreach (DictionaryEntry entry in source) {
				IDictionary from = entry.Value as IDictionary;
				if (from == null) {
					target[entry.Key] = entry.Value;
					continue;
				}
				IDictionary into = target[entry.Key] as IDictionary;
				if (into == null)
					target[entry.Key] = into = new Hash();
				Merge(into, from);
			}
		}
		return target;
	}
}
