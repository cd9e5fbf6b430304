// Stand-in for part of the Unity engine: the Quaternion value type, computed for real.
// Euler angles are in degrees and applied as Unity does: z first, then x, then y
// (Euler(x, y, z) = Ry * Rx * Rz); eulerAngles answers each angle in 0..360.
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		internal float x;
		public float y;
		public float z;
		internal float w;

		internal Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		internal static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

		public static Quaternion Euler(float x, float y, float z)
		{
			float hx = x * Mathf.Deg2Rad * 0.5f, hy = y * Mathf.Deg2Rad * 0.5f, hz = z * Mathf.Deg2Rad * 0.5f;
			float sx = MathF.Sin(hx), cx = MathF.Cos(hx);
			float sy = MathF.Sin(hy), cy = MathF.Cos(hy);
			float sz = MathF.Sin(hz), cz = MathF.Cos(hz);
			return new Quaternion(
				cy * sx * cz + sy * cx * sz,
				sy * cx * cz - cy * sx * sz,
				cy * cx * sz - sy * sx * cz,
				cy * cx * cz + sy * sx * sz);
		}

		public Vector3 eulerAngles
		{
			get
			{
				// Elements of the rotation matrix that the angles are read from.
				float r12 = 2f * (y * z - w * x);
				float r02 = 2f * (x * z + w * y);
				float r22 = 1f - 2f * (x * x + y * y);
				float r10 = 2f * (x * y + w * z);
				float r11 = 1f - 2f * (x * x + z * z);
				float sx = Math.Clamp(-r12, -1f, 1f);
				float ax, ay, az;
				if (MathF.Abs(sx) < 0.9999995f) {
					ax = MathF.Asin(sx);
					ay = MathF.Atan2(r02, r22);
					az = MathF.Atan2(r10, r11);
				} else {
					// Gimbal lock: x is ±90 and only y - z (or y + z) is known; z is taken as 0.
					float r00 = 1f - 2f * (y * y + z * z);
					float r01 = 2f * (x * y - w * z);
					ax = MathF.Sign(sx) * MathF.PI * 0.5f;
					ay = MathF.Atan2(MathF.Sign(sx) * r01, r00);
					az = 0f;
				}
				return new Vector3(wrap(ax * Mathf.Rad2Deg), wrap(ay * Mathf.Rad2Deg), wrap(az * Mathf.Rad2Deg));
			}
		}

		static float wrap(float degrees)
		{
			float a = degrees % 360f;
			if (a < 0f) a += 360f;
			return a >= 360f || a == 0f ? 0f : a;	// also turns -0 into 0
		}

		internal static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			Vector3 n = axis.normalized;
			float h = angle * Mathf.Deg2Rad * 0.5f;
			float s = MathF.Sin(h);
			return new Quaternion(n.x * s, n.y * s, n.z * s, MathF.Cos(h));
		}

		internal static Quaternion Inverse(Quaternion q) => new Quaternion(-q.x, -q.y, -q.z, q.w);

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
			a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
			a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
			a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
			a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

		// Rotates the point v by q.
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			// t = 2 * cross(q.xyz, v); v' = v + w * t + cross(q.xyz, t)
			float tx = 2f * (q.y * v.z - q.z * v.y);
			float ty = 2f * (q.z * v.x - q.x * v.z);
			float tz = 2f * (q.x * v.y - q.y * v.x);
			return new Vector3(
				v.x + q.w * tx + (q.y * tz - q.z * ty),
				v.y + q.w * ty + (q.z * tx - q.x * tz),
				v.z + q.w * tz + (q.x * ty - q.y * tx));
		}
	}
}
