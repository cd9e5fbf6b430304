// Stand-in for part of the Unity engine: the 2D physics value types (ray-cast hit, contact point,
// joint settings, layer mask) and enums. Plain data.
namespace UnityEngine
{
	// What a 2D ray cast hit; an empty hit (no collider) converts to false.
	public struct RaycastHit2D
	{
		internal RaycastHit2D(Collider2D collider, float distance)
		{
			this.collider = collider;
			this.distance = distance;
		}

		public Collider2D collider { get; }
		public float distance { get; }
		public Transform transform => collider != null ? collider.transform : null;

		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public struct ContactPoint2D
	{
		public Vector2 point { get; }
	}

	public struct JointAngleLimits2D
	{
		public float min { get; set; }
		public float max { get; set; }
	}

	public struct JointMotor2D
	{
		public float motorSpeed { get; set; }
	}

	public struct JointSuspension2D
	{
		public float angle { get; set; }
		public float dampingRatio { get; set; }
	}

	// A set of layers, one bit each. Layer names come from a fixed table: Unity's built-in
	// layers and the ones the scripts name (the project's own numbering is not in the repository,
	// so its layers get the first user numbers from 8 on).
	public struct LayerMask
	{
		int mask;

		static readonly string[] layerNames = {
			"Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null,
			"landVehicle", "airVehicle", "vehicleDrag", "VehicleGrabber", "inactiveVehicle",
		};

		// The layer number for a name, or -1 for an unknown name.
		public static int NameToLayer(string layerName) =>
			layerName == null ? -1 : System.Array.IndexOf(layerNames, layerName);

		public static implicit operator int(LayerMask layerMask) => layerMask.mask;
	}

	public enum ForceMode2D
	{
		Force = 0,
	}

	public enum RigidbodyType2D
	{
		Dynamic = 0,
		Kinematic = 1,
		Static = 2,
	}
}
