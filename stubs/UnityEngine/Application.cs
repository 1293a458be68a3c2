// Stand-in for UnityEngine.Application (the Unity engine is not available here): LoadLevel ends the
// current scene at the end of the frame and builds the named one when the host registered a builder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static string pending;
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; private set; } = "";
		public static string dataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
		/// <summary>Told the name of every level loaded.</summary>
		public static Action<string> levelLoaded;

		/// <summary>The host registers how a scene's objects are built.</summary>
		public static void RegisterLevel(string name, Action build) => levels[name] = build;

		public static void LoadLevel(string name) => pending = name;

		/// <summary>Builds a level now (the host's first scene), after ending the current one.</summary>
		public static void LoadLevelNow(string name)
		{
			pending = null;
			foreach (var g in GameObject.live.Where(g => g.transform.parent == null && !g.keepOnLoad && !g.isPrefab).ToList())
				Engine.DestroyNow(g);
			loadedLevelName = name;
			Time.levelLoadTime = Time.time;
			levelLoaded?.Invoke(name);
			if (levels.TryGetValue(name, out var build)) build();
		}

		internal static void EndFrame()
		{
			if (pending != null) LoadLevelNow(pending);
		}

		internal static void Reset()
		{
			pending = null;
			loadedLevelName = "";
			levelLoaded = null;
		}
	}
}
