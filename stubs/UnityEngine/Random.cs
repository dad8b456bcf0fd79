// Stand-in for UnityEngine.Random (Unity engine API): random numbers from a seedable System.Random.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random generator = new System.Random();

		// Restarts the sequence from the seed, so runs repeat.
		public static void InitState(int seed)
		{
			generator = new System.Random(seed);
		}

		// A float between min and max.
		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}
	}
}
