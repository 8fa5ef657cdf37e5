// Stand-in for Unity's UnityEngine.Random (engine not rebuilt): a seeded System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int seed)
		{
			rng = new System.Random(seed);
		}

		public static float value
		{
			// Never returns 1, while Unity's Random.value can return 1.
			get { return (float)rng.NextDouble(); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)rng.NextDouble();
		}

		public static int Range(int min, int max)
		{
			if (min == max)
			{
				return min;
			}
			return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
		}
	}
}
