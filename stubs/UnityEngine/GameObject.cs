// Stand-in for UnityEngine.GameObject (the Unity engine is not available here): a named, tagged,
// layered object holding components, found by name or tag, with Unity 3's shortcut properties.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfValue = true;
		internal bool keepOnLoad;
		/// <summary>Set by the host on the objects it builds as prefabs: they stay out of the scene (no
		/// lifecycle, not found) until Instantiate copies them into it.</summary>
		public bool isPrefab;

		/// <summary>
		/// Plain fields take any value. Unity throws when tag is set to an undefined tag, and
		/// rejects a layer outside 0 to 31.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] types) : this(name, true)
		{
			foreach (var t in types) AddComponent(t);
		}
		internal GameObject(string name, bool unused)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObjectValue = this;
			components.Add(transform);
			live.Add(this);
		}

		internal bool inScene => !destroyed && !transform.root.gameObject.isPrefab;
		public bool activeSelf => activeSelfValue;
		public bool activeInHierarchy => inScene && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}
		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			var before = Behaviours(this).Where(b => b.isActiveAndEnabled).ToList();
			activeSelfValue = value;
			if (value) AwakeTree();
			foreach (var b in before) if (!b.isActiveAndEnabled) Engine.Call(b, "OnDisable");
			if (value) foreach (var b in Behaviours(this)) if (b.isActiveAndEnabled && !before.Contains(b)) Engine.Call(b, "OnEnable");
		}
		static IEnumerable<Behaviour> Behaviours(GameObject go) => go.GetComponentsInChildren<Behaviour>(true);

		// Runs Awake and OnEnable once for every component of the tree that is now in an active scene object.
		internal void AwakeTree()
		{
			foreach (var c in GetComponentsInChildren<Component>(true).ToList())
				if (c.gameObject.activeInHierarchy) Engine.Awaken(c);
		}

		public Component AddComponent(Type type)
		{
			var c = AddComponentQuiet(type);
			Engine.FillSerializedFields(c);
			if (activeInHierarchy) Engine.Awaken(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(string className) => AddComponent(Engine.FindType(className));
		internal Component AddComponentQuiet(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObjectValue = this;
			components.Add(c);
			Engine.Add(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t && !c.destroyed) return t;
			return default(T);
		}
		public Component GetComponent(string type) => GetComponent(Engine.FindType(type));
		public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public Component GetComponentInChildren(Type type) => GetComponentsInChildren(type).FirstOrDefault();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) =>
			Tree(includeInactive).SelectMany(g => g.GetComponents(type)).ToArray();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		IEnumerable<GameObject> Tree(bool includeInactive)
		{
			if (!includeInactive && !activeSelfValue) yield break;
			yield return this;
			foreach (Transform child in transform)
				foreach (var g in child.gameObject.Tree(includeInactive)) yield return g;
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (var c in components.ToList())
				if (c is MonoBehaviour && !c.destroyed) received |= Engine.Call(c, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		public static GameObject Find(string name)
		{
			if (name.Contains('/'))
			{
				var parts = name.Trim('/').Split(new[] { '/' }, 2);
				var top = live.FirstOrDefault(g => g.name == parts[0] && g.transform.parent == null && g.activeInHierarchy);
				var t = top?.transform.Find(parts[1]);
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			return live.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		/// <summary>
		/// A tag that was never defined gives an empty array here, and null from FindWithTag; Unity
		/// throws a UnityException for it instead.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => live.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public GUIText guiText => GetComponent<GUIText>();
		public GUITexture guiTexture => GetComponent<GUITexture>();
		public Camera camera => GetComponent<Camera>();
		public Light light => GetComponent<Light>();
		public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();
		public GameObject gameObject => this;
	}
}
