// Stand-in for the Unity engine (not the real engine): Component, Behaviour (enabled, with OnEnable
// and OnDisable as Unity sends them) and MonoBehaviour (Invoke, InvokeRepeating, CancelInvoke,
// StartCoroutine, print). The messages themselves are sent by Engine.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObjectField;

		public GameObject gameObject => gameObjectField;

		public Transform transform => gameObjectField?.transform;

		public string tag
		{
			get { return gameObjectField.tag; }
		}

		public T GetComponent<T>() => gameObjectField.GetComponent<T>();

		public T[] GetComponents<T>() => gameObjectField.GetComponents<T>();
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				if (this is MonoBehaviour mb && mb.awoken && !destroyed && gameObjectField.live) {
					if (value) Engine.wake(mb);
					else Engine.sleep(mb);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnableSent;

		public void Invoke(string methodName, float time) => Engine.invoke(this, methodName, time, 0f, false);

		// A repeatRate of 0 makes one delayed call, as in Unity.
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.invoke(this, methodName, time, repeatRate, true);

		public void CancelInvoke() => Engine.cancelInvokes(this, null);

		public void CancelInvoke(string methodName) => Engine.cancelInvokes(this, methodName);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.startRoutine(this, routine);

		public static void print(object message) => Debug.Log(message);
	}
}
