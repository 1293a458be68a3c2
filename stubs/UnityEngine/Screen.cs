// Stand-in for UnityEngine.Screen (the Unity engine is not available here): a size the host sets.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool lockCursor;
		public static bool showCursor = true;
	}
}
