// Stand-in for part of the Unity engine: the event system types (UnityEngine.EventSystems) that the
// scripts use: the pointer handler interfaces the game implements, the event data a host passes to
// them, and EventSystem.current (the last enabled EventSystem) with its selected object.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		// Enabled event systems, oldest first.
		static readonly List<EventSystem> systems = new List<EventSystem>();

		public static EventSystem current => systems.Count > 0 ? systems[systems.Count - 1] : null;

		// Nothing is ever selected: no UI input reaches the stand-in.
		public GameObject currentSelectedGameObject { get; private set; }

		void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
		void OnDisable() { systems.Remove(this); }
	}

	public abstract class AbstractEventData { }

	public class BaseEventData : AbstractEventData
	{
		internal BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		public Vector2 position { get; set; }
	}

	public interface IEventSystemHandler { }

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}
}
