// Stand-in for the Unity engine (not the real engine): Camera. Camera.main is the first enabled camera
// on an active object tagged "MainCamera"; screen and world points are converted with the camera's
// position and rotation (it looks down its +z) and its perspective (fieldOfView, aspect) or
// orthographic size. Render draws nothing, so no camera is ever Camera.current.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		static readonly List<Camera> all = new List<Camera>();

		internal Camera() { all.Add(this); }

		public static Camera main
		{
			get
			{
				all.RemoveAll(c => c.destroyed);
				foreach (Camera c in all)
					if (c.enabledField && c.gameObject is not null && c.gameObject.live && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		// The camera rendering now: none, since nothing is rendered.
		public static Camera current => null;

		public float fieldOfView { get; set; } = 60f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public RenderTexture targetTexture { get; set; }

		public int pixelWidth => targetTexture is null ? Screen.width : targetTexture.width;
		public int pixelHeight => targetTexture is null ? Screen.height : targetTexture.height;
		public float aspect => pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight;

		public void Render() { }

		// Half the view's height at distance depth, in world units.
		float halfHeight(float depth) => orthographic ? orthographicSize : depth * MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

		// position.z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float h = halfHeight(position.z);
			var local = new Vector3(
				(2f * position.x / pixelWidth - 1f) * h * aspect,
				(2f * position.y / pixelHeight - 1f) * h,
				position.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = halfHeight(local.z);
			return new Vector3(
				(local.x / (h * aspect) + 1f) * 0.5f * pixelWidth,
				(local.y / h + 1f) * 0.5f * pixelHeight,
				local.z);
		}

		internal static void clear() => all.Clear();
	}
}
