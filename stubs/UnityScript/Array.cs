// Stand-in for UnityScript.Lang.Array (the UnityScript runtime is not available here): UnityScript's
// dynamic array, an untyped growable list.
using System;
using System.Collections;

namespace UnityScript.Lang {
	[Serializable]
	public class Array : ArrayList {
		public Array() {
		}

		public int length {
			get { return Count; }
			set {
				if (value < Count) RemoveRange(value, Count - value);
				while (Count < value) Add(null);
			}
		}

		/// <summary>Appends the value and returns the new length.</summary>
		public int Push(object value) {
			Add(value);
			return Count;
		}

		/// <summary>Removes and returns the last element.</summary>
		public object Pop() {
			object last = this[Count - 1];
			RemoveAt(Count - 1);
			return last;
		}
	}
}
