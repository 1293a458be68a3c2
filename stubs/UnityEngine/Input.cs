// Stand-in for UnityEngine.Input (the Unity engine is not available here): the keys, buttons, axes,
// mouse, touches and tilt are state that the host sets (SetKey, SetButton, SetAxis, SetMouseButton,
// mousePosition, SetTouches, acceleration); the Down/Up queries are true in the frame the state changed.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Members count up from 0 rather than using Unity's codes (Unity has Backspace 8, Space 32, A
	/// 97), so casting between KeyCode and int does not match Unity.
	/// </summary>
	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow, KeypadEnter,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public int fingerId;
		public TouchPhase phase;
	}

	public static class Input
	{
		static readonly HashSet<string> held = new HashSet<string>(), now = new HashSet<string>(), before = new HashSet<string>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		static readonly List<Touch> touches = new List<Touch>();
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];

		/// <summary>Fingers held on the screen at these points (pixels, y up) until set again; none lifts them all.</summary>
		public static void SetTouches(params Vector2[] positions)
		{
			touches.Clear();
			for (int i = 0; i < positions.Length; i++) touches.Add(new Touch { position = positions[i], fingerId = i, phase = TouchPhase.Stationary });
		}

		/// <summary>Unity's name of a key, as the string forms of GetKey take it ("left", "right shift", "1", "a").</summary>
		public static string KeyName(KeyCode key)
		{
			var s = key.ToString();
			if (s.EndsWith("Arrow")) return s.Substring(0, s.Length - 5).ToLowerInvariant();
			if (s.StartsWith("Alpha")) return s.Substring(5);
			if (s == "KeypadEnter") return "enter";
			foreach (var side in new[] { "Right", "Left" })
				if (s.StartsWith(side) && s.Length > side.Length)
					return (side + " " + s.Substring(side.Length).Replace("Control", "ctrl")).ToLowerInvariant();
			return s.ToLowerInvariant();
		}

		public static void SetKey(KeyCode key, bool down) => SetKey(KeyName(key), down);
		public static void SetKey(string name, bool down) => Set("key:" + name.ToLowerInvariant(), down);
		public static void SetButton(string name, bool down) => Set("button:" + name, down);
		public static void SetMouseButton(int button, bool down) => Set("mouse:" + button, down);
		public static void SetAxis(string name, float value) => axes[name] = value;
		static void Set(string id, bool down) { if (down) held.Add(id); else held.Remove(id); }

		internal static void BeginFrame()
		{
			before.Clear();
			before.UnionWith(now);
			now.Clear();
			now.UnionWith(held);
			foreach (var a in axes) if (a.Value != 0f) now.Add("button:" + a.Key);
		}

		internal static void Reset()
		{
			held.Clear(); now.Clear(); before.Clear(); axes.Clear(); touches.Clear();
			mousePosition = acceleration = Vector3.zero;
		}

		static bool Down(string id) => now.Contains(id) && !before.Contains(id);
		static bool Up(string id) => !now.Contains(id) && before.Contains(id);

		public static bool GetKey(KeyCode key) => now.Contains("key:" + KeyName(key));
		/// <summary>
		/// An unknown key name gives false here, where Unity throws an ArgumentException.
		/// </summary>
		public static bool GetKey(string name) => now.Contains("key:" + name.ToLowerInvariant());
		public static bool GetKeyDown(KeyCode key) => Down("key:" + KeyName(key));
		public static bool GetKeyDown(string name) => Down("key:" + name.ToLowerInvariant());
		public static bool GetKeyUp(KeyCode key) => Up("key:" + KeyName(key));
		public static bool GetKeyUp(string name) => Up("key:" + name.ToLowerInvariant());
		public static bool GetButton(string name) => now.Contains("button:" + name);
		public static bool GetButtonDown(string name) => Down("button:" + name);
		public static bool GetButtonUp(string name) => Up("button:" + name);
		/// <summary>
		/// An axis that was never set reads 0 here, where Unity throws for one missing from the
		/// Input Manager; the set value comes back unsmoothed.
		/// </summary>
		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0f;
		public static float GetAxisRaw(string name) => GetAxis(name);
		public static bool GetMouseButton(int button) => now.Contains("mouse:" + button);
		public static bool GetMouseButtonDown(int button) => Down("mouse:" + button);
		public static bool GetMouseButtonUp(int button) => Up("mouse:" + button);
	}
}
