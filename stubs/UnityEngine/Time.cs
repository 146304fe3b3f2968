// Stand-in for the Unity engine: Time, advanced by the frame loop (EngineLoop.Step).
using System.Diagnostics;

namespace UnityEngine
{
	public static class Time
	{
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static double s_ClockOffset;
		static double s_FrameClock;
		static float s_TimeScale = 1f;

		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		internal static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static int frameCount { get; private set; }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		// Real seconds since start, never behind the frame time that the loop has run.
		public static float realtimeSinceStartup
		{
			get { lock (s_Clock) return (float)(s_Clock.Elapsed.TotalSeconds + s_ClockOffset); }
		}

		internal static void Advance(float dt)
		{
			if (dt < 0f) dt = 0f;
			frameCount++;
			unscaledDeltaTime = dt;
			unscaledTime += dt;
			// Unity caps deltaTime at Time.maximumDeltaTime, but this stub takes each frame's dt
			// whole, however long the frame was.
			deltaTime = dt * s_TimeScale;
			time += deltaTime;
			lock (s_Clock)
			{
				s_FrameClock += dt;
				double real = s_Clock.Elapsed.TotalSeconds + s_ClockOffset;
				if (s_FrameClock > real) s_ClockOffset += s_FrameClock - real;
				else s_FrameClock = real;
			}
		}

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			unscaledTime = 0f;
			unscaledDeltaTime = 0f;
			frameCount = 0;
			s_TimeScale = 1f;
		}
	}
}
