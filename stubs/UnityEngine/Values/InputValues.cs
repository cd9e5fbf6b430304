// Stand-in for part of the Unity engine: the input value types (a touch and its phase, key codes).
// A touch's position, movement and phase can be set, so a host can make the touches that Input
// answers; fingerId stays 0, the first finger.
namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
	}

	public enum KeyCode
	{
		Escape = 27,
	}
}
