// Stand-in for UnityEngine's GUIStyle and GUIStyleState (the Unity engine is not available here): the
// looks a style holds (state backgrounds, font size and style, alignment); the GUI stand-in records
// the background of the state a control is drawn in.
using System;

namespace UnityEngine {
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, MiddleLeft = 3, MiddleCenter = 4 }

	public enum FontStyle { Normal = 0, Bold = 1 }

	[Serializable]
	public class GUIStyleState {
		public Texture2D background;
	}

	[Serializable]
	public class GUIStyle {
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState(), onNormal = new GUIStyleState();
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;

		public GUIStyle() { }

		public GUIStyle(GUIStyle other) {
			normal.background = other.normal.background;
			hover.background = other.hover.background;
			active.background = other.active.background;
			onNormal.background = other.onNormal.background;
			fontSize = other.fontSize;
			fontStyle = other.fontStyle;
			alignment = other.alignment;
		}
	}
}
