// Stand-in for the easing curves of the LeanTween and iTween tween libraries; not the real libraries.
// Each curve maps the share of time passed (0..1) to the share of the way done (0 at the start, 1 at
// the end; Back, Elastic and Bounce go beyond 1 on the way).
using System;

internal static class Easing
{
	const float backOvershoot = 1.70158f;

	internal static float linear(float t) { return t; }
	internal static float inQuad(float t) { return t * t; }
	internal static float outQuad(float t) { return t * (2f - t); }
	internal static float inOutQuad(float t) { return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t; }
	internal static float inCubic(float t) { return t * t * t; }
	internal static float outCubic(float t) { float u = t - 1f; return u * u * u + 1f; }
	internal static float inQuart(float t) { return t * t * t * t; }
	internal static float outQuart(float t) { float u = t - 1f; return 1f - u * u * u * u; }
	internal static float outQuint(float t) { float u = t - 1f; return u * u * u * u * u + 1f; }
	internal static float inSine(float t) { return 1f - (float)Math.Cos(t * Math.PI / 2); }
	internal static float outSine(float t) { return (float)Math.Sin(t * Math.PI / 2); }
	internal static float outExpo(float t) { return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t); }
	internal static float inCirc(float t) { return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t)); }
	internal static float outCirc(float t) { float u = t - 1f; return (float)Math.Sqrt(Math.Max(0f, 1f - u * u)); }
	internal static float inBack(float t) { return t * t * ((backOvershoot + 1f) * t - backOvershoot); }
	internal static float outBack(float t) { float u = t - 1f; return u * u * ((backOvershoot + 1f) * u + backOvershoot) + 1f; }

	internal static float outBounce(float t)
	{
		const float n = 7.5625f, d = 2.75f;
		if (t < 1f / d) return n * t * t;
		if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
		if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}

	internal static float outElastic(float t)
	{
		if (t <= 0f) return 0f;
		if (t >= 1f) return 1f;
		const float period = 0.3f;
		return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - period / 4) * (2 * Math.PI) / period)) + 1f;
	}
}
