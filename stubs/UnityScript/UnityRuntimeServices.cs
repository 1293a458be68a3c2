// Stand-in for UnityScript.Lang.UnityRuntimeServices (the UnityScript runtime is not available here):
// the helpers compiled UnityScript uses for for-in loops and late-bound calls.
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityScript.Lang {
	public static class UnityRuntimeServices {
		/// <summary>Enumerator over any IEnumerable; lists give one whose current element Update can replace. Null gives an empty one.</summary>
		public static IEnumerator GetEnumerator(object collection) {
			if (collection == null) return new object[0].GetEnumerator();
			if (collection is IList list && !list.IsReadOnly) return new ListEnumerator(list);
			return ((IEnumerable) collection).GetEnumerator();
		}

		/// <summary>Writes the loop variable back into the list being enumerated; a no-op for other enumerators.</summary>
		public static void Update(IEnumerator enumerator, object newValue) {
			if (enumerator is ListEnumerator updatable) updatable.Update(newValue);
		}

		/// <summary>Calls the named method by reflection: static when target is a Type, else on the instance.</summary>
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType) {
			Type type = target as Type;
			BindingFlags flags = BindingFlags.Public | BindingFlags.InvokeMethod | BindingFlags.FlattenHierarchy;
			try {
				if (type != null) return type.InvokeMember(name, flags | BindingFlags.Static, null, null, args);
				return target.GetType().InvokeMember(name, flags | BindingFlags.Instance, null, target, args);
			}
			catch (TargetInvocationException e) when (e.InnerException != null) {
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		class ListEnumerator : IEnumerator {
			readonly IList list;
			int index = -1;

			public ListEnumerator(IList list) {
				this.list = list;
			}

			public object Current {
				get { return list[index]; }
			}

			public bool MoveNext() {
				return ++index < list.Count;
			}

			public void Reset() {
				index = -1;
			}

			public void Update(object value) {
				if (index >= 0 && index < list.Count && !Equals(list[index], value)) list[index] = value;
			}
		}
	}
}
