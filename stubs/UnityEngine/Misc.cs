// Stand-ins for small UnityEngine types (the Unity engine is not available here): the engine's
// exception, the layer names the host sets, and the audio listener.
using System;

namespace UnityEngine
{
	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	public static class LayerMask
	{
		/// <summary>The names of the 32 layers, as the project's settings give them; the host names its own.</summary>
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "", "", "", "", "", "", "", "", "",
			"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "" };

		public static void SetName(int layer, string name) => names[layer] = name;
		public static int NameToLayer(string name) => Array.IndexOf(names, name);
	}

	public class AudioListener : Behaviour { }
}
