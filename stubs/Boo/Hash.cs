// Stand-in for Boo.Lang.Hash (the Boo runtime is not available here): Boo's hash table, a plain Hashtable.
using System;
using System.Collections;

namespace Boo.Lang {
	[Serializable]
	public class Hash : Hashtable {
		public Hash() {
		}

		/// <summary>Shallow copy of the given table.</summary>
		public Hash(IDictionary other) : base(other) {
		}
	}
}
