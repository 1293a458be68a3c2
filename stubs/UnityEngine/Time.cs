// Stand-in for UnityEngine.Time (the Unity engine is not available here): game time advanced by the
// stand-in's frame loop, scaled by timeScale; inside FixedUpdate deltaTime is the fixed step.
namespace UnityEngine
{
	public static class Time
	{
		static float frameDelta;
		internal static bool inFixedStep;
		public static float time { get; private set; }
		public static float fixedTime { get; internal set; }
		public static float unscaledTime { get; private set; }
		public static float timeSinceLevelLoad => time - levelLoadTime;
		internal static float levelLoadTime;
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;

		internal static void BeginFrame(float realDelta)
		{
			unscaledTime += realDelta;
			frameDelta = realDelta * timeScale;
			time += frameDelta;
			frameCount++;
		}

		internal static void Reset()
		{
			time = fixedTime = unscaledTime = levelLoadTime = frameDelta = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
			inFixedStep = false;
		}
	}
}
