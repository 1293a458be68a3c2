// Stand-in for UnityEngine.Resources and TextAsset (the Unity engine is not available here): Load gives
// an object the host registered under the path, else a text file under Resources/ beside the program,
// else (missing art) a blank placeholder texture; no path gives nothing.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text = "";
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

		public static void Register(string path, Object asset) => registered[path] = asset;

		public static Object Load(string path)
		{
			if (path == null) return null;
			if (registered.TryGetValue(path, out var asset)) return asset;
			foreach (var ext in new[] { ".json", ".txt", ".xml", ".bytes" })
			{
				var file = Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			}
			return new Texture2D(64, 64) { name = path };
		}
	}
}
