// Stand-in for part of the Unity engine: the input value types (a touch and its phase, key codes).
// A touch's members can be set, so a host can make the touches that Input answers.
namespace UnityEngine
{
	public struct Touch
	{
		public int fingerId { get; set; }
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
