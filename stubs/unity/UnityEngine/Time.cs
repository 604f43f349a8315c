// Stand-in for UnityEngine.Time (the Unity engine is not part of this project): a fixed step of
// 1/30 s a frame (EngineLoop.Frame advances it); real time is frame time too.
namespace UnityEngine {
	public static class Time {
		const float Step = 1f / 30f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }

		internal static void Reset() {
			time = 0f;
			deltaTime = 0f;
			realtimeSinceStartup = 0f;
			frameCount = 0;
		}

		internal static void Advance() {
			frameCount++;
			deltaTime = Step;
			time += Step;
			realtimeSinceStartup += Step;
		}
	}
}
