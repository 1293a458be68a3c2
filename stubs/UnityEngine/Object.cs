// Stand-in for UnityEngine.Object (the Unity engine is not available here): names, instance ids,
// Instantiate as a deep copy of the object tree, Destroy at the end of the frame, and Unity's rule
// that a destroyed object equals null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId = 1;
		readonly int id = nextId++;
		internal bool destroyed;
		string objectName;

		public string name { get { return objectName ?? ""; } set { objectName = value; } }
		public int GetInstanceID() => id;
		/// <summary>
		/// Gives the short type name, as in "Cube (GameObject)", where Unity prints the full one,
		/// "Cube (UnityEngine.GameObject)".
		/// </summary>
		public override string ToString() => name + " (" + GetType().Name + ")";
		public override int GetHashCode() => id;
		public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

		static bool Alive(Object o) => (object)o != null && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b)
		{
			if (!Alive(a) || !Alive(b)) return !Alive(a) && !Alive(b) || ReferenceEquals(a, b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (obj) Engine.ScheduleDestroy(obj, Time.time + t);
		}
		public static void DestroyImmediate(Object obj) { if (obj) Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			var go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			if (typeof(GameObject).IsAssignableFrom(type)) return GameObject.live.Where(g => g.activeInHierarchy).ToArray();
			return Engine.byType.Where(t => type.IsAssignableFrom(t.Key)).SelectMany(t => t.Value).Where(c => c.gameObject.activeInHierarchy).ToArray();
		}

		public static Object Instantiate(Object original) => Clone(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);
		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

		static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			var comp = original as Component;
			// Any original that is neither a GameObject nor a Component throws
			// InvalidCastException here. Unity also copies assets such as materials and
			// ScriptableObjects.
			var source = comp != null ? comp.gameObject : (GameObject)original;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var copy = CloneTree(source.transform, null, map);
			copy.name = source.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			copy.transform.localPosition = position ?? source.transform.position;
			copy.transform.localRotation = rotation ?? source.transform.rotation;
			copy.AwakeTree();
			return comp != null ? map[comp] : copy;
		}

		static GameObject CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(source.name, false);
			go.tag = source.gameObject.tag;
			go.layer = source.gameObject.layer;
			go.activeSelfValue = source.gameObject.activeSelfValue;
			map[source.gameObject] = go;
			map[source] = go.transform;
			if (parent != null) go.transform.SetParentLocal(parent);
			go.transform.localPosition = source.localPosition;
			go.transform.localRotation = source.localRotation;
			go.transform.localScale = source.localScale;
			foreach (var c in source.gameObject.components)
				if (!(c is Transform)) map[c] = go.AddComponentQuiet(c.GetType());
			foreach (Transform child in source) CloneTree(child, go.transform, map);
			return go;
		}

		// Copies what Unity's serializer would carry over: public and [SerializeField] fields of scripts,
		// every field of the engine's own components; references into the copied tree point at the copies.
		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach (var f in Engine.CopiedFields(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
			if (from is Behaviour b) ((Behaviour)to).enabledValue = b.enabledValue;
		}

		internal static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			switch (value)
			{
				case null: return null;
				case Object o: return map != null && map.TryGetValue(o, out var m) ? m : o;
				case string _: return value;
				case Array a:
					var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map, depth), i);
					return arr;
				case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var list = (IList)Activator.CreateInstance(value.GetType());
					foreach (var e in l) list.Add(CopyValue(e, map, depth));
					return list;
			}
			var type = value.GetType();
			if (type.IsValueType || depth > 6 || !Engine.IsSerializableClass(type)) return value;
			var copy = Activator.CreateInstance(type);
			foreach (var f in Engine.SerializedFields(type)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
			return copy;
		}
	}
}
