// Stand-in for the Unity engine: Screen (a fixed 1280x720 landscape screen), SleepTimeout, Handheld.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool autorotateToPortrait { get; set; } = true;
		public static bool autorotateToPortraitUpsideDown { get; set; } = true;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public enum FullScreenMovieControlMode
	{
		Full = 0,
		Minimal = 1,
		CancelOnInput = 2,
		Hidden = 3
	}

	public static class Handheld
	{
		// No movie player: returns at once, as after a movie that ended.
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) { return true; }
	}

	public static class Caching
	{
		public static bool enabled { get; set; } = true;
		public static bool ready { get { return true; } }

		// Empties the download cache folder (Application.temporaryCachePath/WWWCache).
		public static bool CleanCache()
		{
			string dir = System.IO.Path.Combine(Application.temporaryCachePath, "WWWCache");
			if (System.IO.Directory.Exists(dir)) System.IO.Directory.Delete(dir, true);
			return true;
		}
	}
}
