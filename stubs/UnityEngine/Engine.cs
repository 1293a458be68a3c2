// Stand-in for the Unity player's main loop (the Unity engine is not available here). The host (the
// example program or a test) calls Frame() once per frame; it runs Start, the fixed steps (FixedUpdate,
// then Physics.Simulate), Update, Invoke/InvokeRepeating and coroutines, LateUpdate, OnGUI, then the
// destroys and level loads that were asked for during the frame. Script methods are found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<Component> components = new List<Component>();
		/// <summary>The live components by their exact type, so FindObjectsOfType reads only the kinds asked for.</summary>
		internal static readonly Dictionary<Type, List<Component>> byType = new Dictionary<Type, List<Component>>();
		class Invocation { public MonoBehaviour target; public string method; public float at, rate; }
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> copied = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Length of one frame in unscaled seconds (Application.targetFrameRate 30 gives 1/30).</summary>
		public static float frameTime = 1f / 30f;

		/// <summary>Ends every object and timer, and sets time and input back to the start.</summary>
		public static void Reset()
		{
			foreach (var g in GameObject.live.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
			GameObject.live.Clear();
			components.Clear();
			byType.Clear();
			invokes.Clear();
			coroutines.Clear();
			destroys.Clear();
			Time.Reset();
			Input.Reset();
			Application.Reset();
			Debug.errorCount = 0;
		}

		public static void Run(float seconds)
		{
			float end = Time.unscaledTime + seconds;
			while (Time.unscaledTime < end - 1e-4f) Frame();
		}

		public static void Frame()
		{
			Input.BeginFrame();
			// Each call advances time by the fixed frameTime, however long the frame took on the
			// wall clock, whereas Unity measures the real time between frames.
			Time.BeginFrame(frameTime);
			RunStarts();
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixedStep = true;
				ForEach("FixedUpdate");
				Physics.Simulate(Time.fixedDeltaTime);
				Resume(true);
				Time.inFixedStep = false;
				RunStarts();
			}
			ForEach("Update");
			RunInvokes();
			Resume(false);
			ForEach("LateUpdate");
			GUI.BeginFrame();
			ForEach("OnGUI");
			// Destroys with no delay are carried out only here, after LateUpdate and OnGUI, so an
			// object destroyed during Update still gets its OnGUI call this frame; Unity does the
			// destruction before rendering, which comes before OnGUI.
			var due = destroys.Where(d => d.Value <= Time.time + 1e-5f).ToList();
			foreach (var d in due) { destroys.Remove(d); DestroyNow(d.Key); }
			Application.EndFrame();
		}

		static void RunStarts()
		{
			foreach (var c in components.ToList())
				if (!c.started && c is MonoBehaviour b && b.awoken && b.isActiveAndEnabled)
				{
					b.started = true;
					Call(b, "Start");
				}
		}

		static void ForEach(string message)
		{
			foreach (var c in components.ToList())
				if (c.started && c is MonoBehaviour b && Method(b.GetType(), message, false) != null && b.isActiveAndEnabled) Call(b, message);
		}

		internal static void Add(Component c)
		{
			components.Add(c);
			if (!byType.TryGetValue(c.GetType(), out var list)) byType[c.GetType()] = list = new List<Component>();
			list.Add(c);
		}

		internal static void Awaken(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			if (!(c is MonoBehaviour b)) return;
			Call(b, "Awake");
			if (b.isActiveAndEnabled) Call(b, "OnEnable");
		}

		/// <summary>Calls the script method of that name (with the value when it takes one); true when there is one.</summary>
		internal static bool Call(Object target, string name, object value = null)
		{
			var m = Method(target.GetType(), name, true) ?? Method(target.GetType(), name, false);
			if (m == null) return false;
			try
			{
				var result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null);
				// Any script method called this way that returns an IEnumerator becomes a
				// coroutine, Update, FixedUpdate and LateUpdate included, whereas Unity rejects
				// those three with a script error when they are written as coroutines.
				if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		internal static MethodInfo Method(Type type, string name, bool withArgument)
		{
			if (methods.TryGetValue((type, name, withArgument), out var m)) return m;
			m = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
				.Where(x => x.Name == name && x.GetParameters().Length == (withArgument ? 1 : 0))
				.OrderBy(x => x.DeclaringType == type ? 0 : 1).FirstOrDefault();
			return methods[(type, name, withArgument)] = m;
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float rate) =>
			invokes.Add(new Invocation { target = target, method = method, at = Time.time + time, rate = rate });
		internal static void CancelInvoke(MonoBehaviour target, string method) =>
			invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));

		static void RunInvokes()
		{
			foreach (var i in invokes.OrderBy(i => i.at).ToList())
			{
				int repeats = 0;
				while (invokes.Contains(i) && i.at <= Time.time + 1e-5f && repeats++ < 100)
				{
					if (!i.target) { invokes.Remove(i); break; }
					if (i.rate < 0f) invokes.Remove(i);
					else i.at += Mathf.Max(i.rate, 1e-3f);
					Call(i.target, i.method);
				}
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			co.fixedStep = false;
			co.waitingFor = null;
			co.resumeAt = Time.time;
			switch (co.routine.Current)
			{
				case WaitForSeconds w: co.resumeAt = Time.time + w.seconds; break;
				case WaitForFixedUpdate _: co.fixedStep = true; break;
				case Coroutine other: co.waitingFor = other; break;
				case IEnumerator nested: co.waitingFor = StartCoroutine(co.owner, nested); break;
				default: co.resumeAt = Time.time + 1e-6f; break;
			}
		}

		static void Resume(bool fixedStep)
		{
			foreach (var co in coroutines.ToList())
			{
				if (co.done || co.fixedStep != fixedStep) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				if (co.waitingFor != null ? co.waitingFor.done : Time.time >= co.resumeAt) Advance(co);
			}
		}

		internal static void ScheduleDestroy(Object obj, float at) => destroys.Add(new KeyValuePair<Object, float>(obj, at));

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go)
			{
				foreach (Transform child in go.transform) DestroyNow(child.gameObject);
				foreach (var c in go.components.ToList()) Remove(c);
				go.destroyed = true;
				go.transform.SetParentLocal(null);
				GameObject.live.Remove(go);
			}
			else if (obj is Component c)
			{
				// Destroying a Transform is skipped without a message here; Unity also keeps the
				// Transform but logs an error telling the caller to destroy the game object
				// instead.
				if (c is Transform) return;
				Remove(c);
				c.gameObject.components.Remove(c);
			}
			else obj.destroyed = true;
		}

		static void Remove(Component c)
		{
			if (c is MonoBehaviour b && b.awoken)
			{
				if (b.isActiveAndEnabled) Call(b, "OnDisable");
				Call(b, "OnDestroy");
			}
			c.destroyed = true;
			components.Remove(c);
			if (byType.TryGetValue(c.GetType(), out var kind)) kind.Remove(c);
			invokes.RemoveAll(i => i.target == (object)c);
		}

		internal static Type FindType(string name) =>
			AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false)).FirstOrDefault(t => t != null);

		static bool IsEngineType(Type t) => t.Assembly == typeof(Engine).Assembly;

		/// <summary>The fields Instantiate carries over: for scripts what Unity serializes, for the engine's
		/// own components their settings (value, reference-to-object and list fields).</summary>
		internal static FieldInfo[] CopiedFields(Type type)
		{
			if (copied.TryGetValue(type, out var fields)) return fields;
			var list = new List<FieldInfo>();
			for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (IsEngineType(t) ? !f.IsInitOnly && IsCopyable(f.FieldType) : IsSerialized(f)) list.Add(f);
			return copied[type] = list.ToArray();
		}

		static bool IsCopyable(Type t) => t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
			|| t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) || IsEngineType(t);

		internal static FieldInfo[] SerializedFields(Type type)
		{
			if (serialized.TryGetValue(type, out var fields)) return fields;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly).Where(IsSerialized));
			return serialized[type] = list.ToArray();
		}

		static bool IsSerialized(FieldInfo f) =>
			(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && IsSerializableType(f.FieldType, true);

		static bool IsSerializableType(Type t, bool allowList)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsEngineType(t) && !t.IsAbstract) return true;
			if (t.IsArray) return allowList && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return allowList && IsSerializableType(t.GetGenericArguments()[0], false);
			return t.IsValueType && t.IsDefined(typeof(SerializableAttribute), false) || IsSerializableClass(t);
		}

		internal static bool IsSerializableClass(Type t) =>
			t.IsClass && !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
			&& !typeof(Object).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t)
			&& t.Assembly != typeof(object).Assembly && !IsEngineType(t) && t.GetConstructor(Type.EmptyTypes) != null;

		/// <summary>What Unity's serializer does for a script put into a scene or prefab: serialized
		/// arrays and lists are never null, serializable classes exist, strings are empty.</summary>
		internal static void FillSerializedFields(object target, int depth = 0)
		{
			if (depth > 6 || IsEngineType(target.GetType())) return;
			foreach (var f in SerializedFields(target.GetType()))
			{
				if (f.GetValue(target) != null) continue;
				var t = f.FieldType;
				object value = null;
				if (t == typeof(string)) value = "";
				else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
				else if (IsSerializableClass(t))
				{
					value = Activator.CreateInstance(t);
					FillSerializedFields(value, depth + 1);
				}
				if (value != null) f.SetValue(target, value);
			}
		}
	}
}
