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

	/// <summary>
	/// Deep copy of a settings table as a Hash; null gives null. Nested tables become new Hashes.
	/// Arrays are copied element by element: an array holding only tables (or nothing) comes back as
	/// IDictionary[], which is what the parsers cast to; other arrays keep their element type.
	/// </summary>
	public static Hash DeepCopyHash(IDictionary table) {
		if (table == null)
			return null;
		Hash copy = new Hash();
		foreach (DictionaryEntry entry in table)
			copy[entry.Key] = CopyValue(entry.Value);
		return copy;
	}

	private static object CopyValue(object value) {
		IDictionary table = value as IDictionary;
		if (table != null)
			return DeepCopyHash(table);
		Array array = value as Array;
		if (array == null || array.Rank != 1)
			return value;
		bool tables = true;
		foreach (object item in array)
			tables &= item is IDictionary;
		Array copy = Array.CreateInstance(tables ? typeof(IDictionary) : array.GetType().GetElementType(), array.Length);
		for (int i = 0; i < array.Length; i++)
			copy.SetValue(CopyValue(array.GetValue(i)), i);
		return copy;
	}
}
