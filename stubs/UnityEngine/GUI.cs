// Stand-in for UnityEngine's immediate-mode GUI (GUI, GUIUtility; the Unity engine is not available
// here): nothing is rendered. Every call is recorded per frame in GUI.Drawn (kind, rect in screen
// pixels after GUI.matrix and the enclosing groups, text, texture, tint), and Button/Toggle react to
// a host click (Input.GetMouseButtonDown(0)) inside their rect in that frame.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum ScaleMode { StretchToFill = 0 }

	/// <summary>One thing drawn by the GUI this frame. screenRect is in screen pixels, y down.</summary>
	public class GUIRecord {
		public string kind, text, name;
		public Rect screenRect;
		public Texture texture;
		public Color color;

		public override string ToString() {
			return FormattableString.Invariant($"{kind} ({screenRect.x:0.#}, {screenRect.y:0.#}, {screenRect.width:0.#} x {screenRect.height:0.#})")
				+ (string.IsNullOrEmpty(text) ? "" : " \"" + text + "\"") + (texture != null ? " [" + texture.name + "]" : "");
		}
	}

	public static class GUI {
		struct Group { public float x, y; public Rect clip; }

		/// <summary>What the GUI drew this frame, in drawing order.</summary>
		public static readonly List<GUIRecord> Drawn = new List<GUIRecord>();
		static readonly List<Group> groups = new List<Group>();
		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin currentSkin;
		static string nextControlName;

		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static Color color { get; set; } = new Color(1, 1, 1, 1);
		/// <summary>Setting null restores the default skin, as in Unity.</summary>
		public static GUISkin skin { get { return currentSkin != null ? currentSkin : defaultSkin; } set { currentSkin = value; } }

		/// <summary>Called by the engine loop once per frame before the OnGUI pass.</summary>
		public static void BeginFrame() {
			Drawn.Clear();
			groups.Clear();
			matrix = Matrix4x4.identity;
			color = new Color(1, 1, 1, 1);
			currentSkin = null;
			nextControlName = null;
		}

		internal static Vector2 GroupOffset {
			get { return groups.Count == 0 ? Vector2.zero : new Vector2(groups[groups.Count - 1].x, groups[groups.Count - 1].y); }
		}

		public static void SetNextControlName(string name) { nextControlName = name; }

		public static void BeginGroup(Rect position) {
			Vector2 o = GroupOffset;
			Rect abs = new Rect(position.x + o.x, position.y + o.y, position.width, position.height);
			groups.Add(new Group { x = abs.x, y = abs.y, clip = groups.Count == 0 ? abs : Intersect(abs, groups[groups.Count - 1].clip) });
		}

		public static void EndGroup() {
			if (groups.Count > 0) groups.RemoveAt(groups.Count - 1);
		}

		public static void Label(Rect position, string text) { Draw("Label", position, text, null, skin.label, false); }
		public static void Label(Rect position, Texture image) { Draw("Label", position, null, image, skin.label, false); }
		public static void Box(Rect position, string text, GUIStyle style) { Draw("Box", position, text, null, style ?? skin.box, false); }
		public static bool Button(Rect position, string text) { return Draw("Button", position, text, null, skin.button, false); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Draw("Button", position, text, null, style ?? skin.button, false); }

		/// <summary>Returns the flipped value when clicked this frame.</summary>
		public static bool Toggle(Rect position, bool value, string text) {
			return Draw("Toggle", position, text, null, skin.toggle, value) ? !value : value;
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) {
			if (image != null) Draw("Texture", position, null, image, null, false);
		}
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) {
			if (image != null) Draw("Texture", position, null, image, null, false);
		}

		// Records the control and tells whether the host clicked inside it this frame. A control the
		// groups clip away entirely is neither recorded nor clickable.
		static bool Draw(string kind, Rect position, string text, Texture image, GUIStyle style, bool on) {
			string name = nextControlName;
			nextControlName = null;
			Vector2 o = GroupOffset;
			Rect abs = new Rect(position.x + o.x, position.y + o.y, position.width, position.height);
			if (groups.Count > 0) {
				abs = Intersect(abs, groups[groups.Count - 1].clip);
				if (abs.width <= 0 || abs.height <= 0) return false;
			}
			Vector3 mouse = matrix.inverse.MultiplyPoint3x4(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0));
			bool over = mouse.x >= abs.x && mouse.x < abs.x + abs.width && mouse.y >= abs.y && mouse.y < abs.y + abs.height;
			if (image == null && style != null) {
				GUIStyleState state = on ? style.onNormal : style.normal;
				image = over && style.hover.background != null ? style.hover.background : state.background;
			}
			Drawn.Add(new GUIRecord { kind = kind, name = name, text = text, texture = image, color = color, screenRect = ToScreen(abs) });
			return over && Input.GetMouseButtonDown(0);
		}

		// Bounding box of the rect's corners under the GUI matrix.
		static Rect ToScreen(Rect r) {
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			for (int i = 0; i < 4; i++) {
				Vector3 p = matrix.MultiplyPoint3x4(new Vector3(i % 2 == 0 ? r.x : r.x + r.width, i < 2 ? r.y : r.y + r.height, 0));
				x0 = Math.Min(x0, p.x); y0 = Math.Min(y0, p.y); x1 = Math.Max(x1, p.x); y1 = Math.Max(y1, p.y);
			}
			return new Rect(x0, y0, x1 - x0, y1 - y0);
		}

		static Rect Intersect(Rect a, Rect b) {
			float x = Math.Max(a.x, b.x), y = Math.Max(a.y, b.y);
			return new Rect(x, y, Math.Max(0, Math.Min(a.x + a.width, b.x + b.width) - x), Math.Max(0, Math.Min(a.y + a.height, b.y + b.height) - y));
		}
	}

	public static class GUIUtility {
		/// <summary>Screen pixels (y down) to the current GUI space: through the inverse GUI.matrix, less the group offsets.</summary>
		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) {
			Vector2 p = GUI.matrix.inverse.MultiplyPoint3x4(new Vector3(screenPoint.x, screenPoint.y, 0));
			return p - GUI.GroupOffset;
		}

		public static Vector2 GUIToScreenPoint(Vector2 guiPoint) {
			Vector2 o = GUI.GroupOffset;
			return GUI.matrix.MultiplyPoint3x4(new Vector3(guiPoint.x + o.x, guiPoint.y + o.y, 0));
		}

		/// <summary>As Unity: the pivot (plus group offsets) is taken in screen space and the rotation is applied after GUI.matrix.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) {
			Vector2 o = GUI.GroupOffset;
			Vector3 pivot = new Vector3(pivotPoint.x + o.x, pivotPoint.y + o.y, 0);
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
