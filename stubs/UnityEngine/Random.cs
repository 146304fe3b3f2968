// Stand-in for the Unity engine: Random (int Range excludes max, float Range includes it).
namespace UnityEngine
{
	public static class Random
	{
		static System.Random s_Random = new System.Random();

		public static int Range(int min, int max)
		{
			if (min >= max) return min;
			lock (typeof(Random)) return s_Random.Next(min, max);
		}

		public static float Range(float min, float max)
		{
			float t;
			lock (typeof(Random)) t = s_Random.Next(0, 16777217) / 16777216f;
			return min + (max - min) * t;
		}
	}
}
