// Stand-in for part of the Unity engine: Mathf, the float math helpers, computed for real.
using System;

namespace UnityEngine
{
	public struct Mathf
	{
		internal const float Infinity = float.PositiveInfinity;
		public const float PI = MathF.PI;
		internal const float Deg2Rad = MathF.PI / 180f;
		public const float Rad2Deg = 180f / MathF.PI;

		public static float Abs(float f) => MathF.Abs(f);
		public static int Abs(int value) => Math.Abs(value);
		public static float Sin(float f) => MathF.Sin(f);
		public static float Tan(float f) => MathF.Tan(f);
		public static float Atan2(float y, float x) => MathF.Atan2(y, x);
		public static float Pow(float f, float p) => MathF.Pow(f, p);
		public static float Exp(float power) => MathF.Exp(power);
		public static float Floor(float f) => MathF.Floor(f);
		// Halves round to the even neighbour, as in Unity.
		public static float Round(float f) => MathF.Round(f);
		// 1 for zero and positive numbers, -1 for negative ones.
		public static float Sign(float f) => f >= 0f ? 1f : -1f;
		internal static float Min(float a, float b) => a < b ? a : b;
		internal static float Max(float a, float b) => a > b ? a : b;
		public static int Max(int a, int b) => a > b ? a : b;

		public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
		internal static float Clamp01(float value) => value < 0f ? 0f : value > 1f ? 1f : value;

		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp01(t);

		// Wraps t into 0..length.
		public static float Repeat(float t, float length) => Clamp(t - Floor(t / length) * length, 0f, length);

		// Moves current toward target like a critically damped spring that settles in about
		// smoothTime seconds, over one step of Time.deltaTime.
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
		{
			float deltaTime = Time.deltaTime;
			smoothTime = Max(0.0001f, smoothTime);
			float omega = 2f / smoothTime;
			float x = omega * deltaTime;
			float decay = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
			float originalTarget = target;
			float change = current - target;
			float temp = (currentVelocity + omega * change) * deltaTime;
			currentVelocity = (currentVelocity - omega * temp) * decay;
			float output = target + (change + temp) * decay;
			// Never overshoot the target.
			if (originalTarget - current > 0f == output > originalTarget) {
				output = originalTarget;
				currentVelocity = 0f;
			}
			return output;
		}
	}
}
