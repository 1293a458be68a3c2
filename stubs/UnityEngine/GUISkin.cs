// Stand-in for UnityEngine's GUISkin (the Unity engine is not available here): the styles the GUI
// stand-in uses for labels, boxes, buttons and toggles drawn without an explicit style.
using System;

namespace UnityEngine {
	[Serializable]
	public class GUISkin : ScriptableObject {
		public GUIStyle label = new GUIStyle(), box = new GUIStyle(), button = new GUIStyle(), toggle = new GUIStyle();
	}
}
