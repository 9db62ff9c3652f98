// Stand-in for Unity's UnityEngine.Random: one shared, seedable generator; int Range excludes the maximum.
using System;

namespace UnityEngine
{
	public static class Random
	{
		static System.Random _rng = new System.Random();

		public static void InitState(int seed) { _rng = new System.Random(seed); }

		public static float value => (float)_rng.NextDouble();

		/// <summary>
		/// Never reaches max, whereas Unity's float Range includes it.
		/// </summary>
		public static float Range(float min, float max) => min + (max - min) * (float)_rng.NextDouble();

		public static int Range(int min, int max)
		{
			if (min < max) return _rng.Next(min, max);
			return min == max ? min : min - _rng.Next(min - max);
		}

		public static Vector2 insideUnitCircle
		{
			get
			{
				double a = _rng.NextDouble() * 2.0 * Math.PI, r = Math.Sqrt(_rng.NextDouble());
				return new Vector2((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
			}
		}
	}
}
