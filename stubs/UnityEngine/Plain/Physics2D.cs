// Stand-in for part of the Unity engine: 2D physics, kept plain. No solver runs and no contact
// message is sent: bodies keep the values they are given (forces do not move them), joints and
// effectors hold their settings. Colliders answer bounds and OverlapPoint from their transform and
// shape, and ray casts are answered from those bounds: a ray with a zero direction finds the active,
// enabled colliders that hold the point, a ray with a direction those whose bounds it crosses within
// its distance, nearest first; the layer mask is honoured.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Physics2D
	{
		// Layers a ray cast sees by default: all but "Ignore Raycast".
		const int DefaultRaycastLayers = ~(1 << 2);

		// The nearest hit, or an empty one.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
			cast(origin, direction, distance, layerMask).FirstOrDefault();

		public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) =>
			cast(origin, direction, Mathf.Infinity, DefaultRaycastLayers);

		// The active, enabled colliders on the layers of the mask that the ray meets within the
		// distance, nearest first (those at the same distance in the order they were made).
		static RaycastHit2D[] cast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var hits = new List<RaycastHit2D>();
			foreach (GameObject go in Engine.objects) {
				if (!go.live || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Component c in go.components)
					if (c is Collider2D collider && collider.enabledField && !collider.destroyed
						&& entry(collider.bounds, origin, direction.normalized, out float d) && d <= distance)
						hits.Add(new RaycastHit2D(collider, d));
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}

		// Where the ray enters the box (0 when it starts inside); a zero direction meets only a box
		// that holds the origin.
		static bool entry(Bounds b, Vector2 origin, Vector2 direction, out float distance)
		{
			Vector3 min = b.min, max = b.max;
			float near = 0f, far = Mathf.Infinity;
			bool meets = slab(origin.x, direction.x, min.x, max.x, ref near, ref far)
				&& slab(origin.y, direction.y, min.y, max.y, ref near, ref far);
			distance = near;
			return meets && near <= far;
		}

		// Narrows the ray's stretch [near, far] to where it lies between lo and hi on one axis.
		static bool slab(float o, float d, float lo, float hi, ref float near, ref float far)
		{
			if (d == 0f) return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			near = Mathf.Max(near, Mathf.Min(t1, t2));
			far = Mathf.Min(far, Mathf.Max(t1, t2));
			return true;
		}
	}

	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool useAutoMass { get; set; }
		public float gravityScale { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool freezeRotation { get; set; }
		public bool simulated { get; set; } = true;
		public Vector2 centerOfMass { get; set; }
		public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;

		// A kinematic body is one of the body types.
		public bool isKinematic
		{
			get => bodyType == RigidbodyType2D.Kinematic;
			set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic;
		}

		// Forces act only in a physics step, and none runs here.
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) { }
		public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode = ForceMode2D.Force) { }
		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force) { }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		internal Vector2 offset { get; set; }

		// The world box around the shape, through the transform's position, rotation and scale.
		public Bounds bounds => worldBounds();

		// A bare Collider2D has no shape: a point at its offset.
		protected virtual Bounds worldBounds() => Bounds.around(transform, offset, Vector2.zero);

		// True when the point lies inside the bounds (in x and y).
		public bool OverlapPoint(Vector2 point)
		{
			Bounds b = bounds;
			Vector3 min = b.min, max = b.max;
			return point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y;
		}
	}

	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);

		protected override Bounds worldBounds() => Bounds.around(transform, offset, size * 0.5f);
	}

	public sealed class CircleCollider2D : Collider2D
	{
		internal float radius { get; set; } = 0.5f;

		// A circle stays round: its radius grows with the larger of the x and y scales.
		protected override Bounds worldBounds()
		{
			Vector3 scale = Bounds.worldScale(transform);
			float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
			Vector3 center = transform.position + transform.rotation * Vector3.Scale(scale, offset);
			return new Bounds(center, new Vector3(2f * r, 2f * r, 0f));
		}
	}

	// What a collision message carries; none is sent, so the members keep their defaults.
	public class Collision2D
	{
		public Collider2D collider { get; }
		public ContactPoint2D[] contacts { get; } = new ContactPoint2D[0];
		public Vector2 relativeVelocity { get; }
		public Transform transform => collider != null ? collider.transform : null;
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
	}

	public class AnchoredJoint2D : Joint2D
	{
		public Vector2 anchor { get; }
		public Vector2 connectedAnchor { get; set; }
	}

	public sealed class FixedJoint2D : AnchoredJoint2D { }

	public sealed class DistanceJoint2D : AnchoredJoint2D { }

	public sealed class HingeJoint2D : AnchoredJoint2D
	{
		public bool useMotor { get; set; }
		public JointMotor2D motor { get; set; }
		public JointAngleLimits2D limits { get; set; }
	}

	public sealed class WheelJoint2D : AnchoredJoint2D
	{
		public bool useMotor { get; set; }
		public JointMotor2D motor { get; set; }
		// Unity's default suspension leans at 90 degrees with a damping ratio of 0.7.
		public JointSuspension2D suspension { get; set; } = new JointSuspension2D { angle = 90f, dampingRatio = 0.7f };
	}

	public class Effector2D : Behaviour { }
}
