// Stand-in for UnityEngine.Random (Unity engine API): random numbers from System.Random.
namespace UnityEngine
{
	public static class Random
	{
		private static readonly System.Random generator = new System.Random();

		// A float between min and max.
		public static float Range(float min, float max)
		{
			return min + (float)generator.NextDouble() * (max - min);
		}
	}
}
