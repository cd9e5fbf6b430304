// Stand-in for part of the Unity engine: the geometry value types Rect, Bounds and Ray2D,
// computed for real.
using System;

namespace UnityEngine
{
	public struct Rect
	{
		internal float width { get; set; }
		internal float height { get; set; }

		// Only the size is read.
		public Rect(float x, float y, float width, float height)
		{
			this.width = width; this.height = height;
		}
	}

	// An axis-aligned box kept as center and extents (half the size); setting min or max keeps the
	// other corner and recomputes center and extents.
	public struct Bounds
	{
		Vector3 center;
		Vector3 extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			extents = size * 0.5f;
		}

		public Vector3 size => extents * 2f;
		public Vector3 min { get => center - extents; set => setMinMax(value, max); }
		public Vector3 max { get => center + extents; set => setMinMax(min, value); }

		void setMinMax(Vector3 min, Vector3 max)
		{
			extents = (max - min) * 0.5f;
			center = min + extents;
		}

		// The world box around a flat local rectangle (center and half size in the transform's
		// space), through the transform's position, rotation and scale; z is the transform's.
		internal static Bounds around(Transform t, Vector2 localCenter, Vector2 halfSize)
		{
			Vector3 scale = worldScale(t);
			Vector3 position = t.position;
			Quaternion rotation = t.rotation;
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			for (int i = 0; i < 4; i++) {
				Vector3 corner = new Vector3(localCenter.x + (i < 2 ? -halfSize.x : halfSize.x), localCenter.y + (i % 2 == 0 ? -halfSize.y : halfSize.y), 0f);
				Vector3 w = position + rotation * Vector3.Scale(scale, corner);
				minX = Mathf.Min(minX, w.x); minY = Mathf.Min(minY, w.y);
				maxX = Mathf.Max(maxX, w.x); maxY = Mathf.Max(maxY, w.y);
			}
			return new Bounds(new Vector3((minX + maxX) * 0.5f, (minY + maxY) * 0.5f, position.z), new Vector3(maxX - minX, maxY - minY, 0f));
		}

		// The transform's scale in the world: its own times all its parents'.
		internal static Vector3 worldScale(Transform t)
		{
			Vector3 scale = Vector3.one;
			for (Transform p = t; p != null; p = p.parent) scale = Vector3.Scale(scale, p.localScale);
			return scale;
		}

		// True when the boxes overlap or touch, on all three axes.
		public bool Intersects(Bounds bounds)
		{
			Vector3 aMin = min, aMax = max, bMin = bounds.min, bMax = bounds.max;
			return aMin.x <= bMax.x && aMax.x >= bMin.x
				&& aMin.y <= bMax.y && aMax.y >= bMin.y
				&& aMin.z <= bMax.z && aMax.z >= bMin.z;
		}
	}

	public struct Ray2D
	{
		// The direction is stored normalized.
		public Ray2D(Vector2 origin, Vector2 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector2 origin { get; }
		public Vector2 direction { get; }
	}
}
