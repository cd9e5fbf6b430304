// Stand-in for the Unity engine (not the real engine): GameObject. It covers the components list,
// AddComponent (with Awake and OnEnable when the object is active), GetComponent, SetActive with the
// activation messages, tag, layer, and Find by name or path among active objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfField = true;
		internal bool asset;	// a prefab handed to Host.setPrefab: outside the scene, gets no messages
		Transform tr;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, typeof(Transform)) { }

		internal GameObject(string name, Type transformType)
		{
			ownName = name;
			tr = (Transform)Activator.CreateInstance(transformType, true);
			tr.gameObjectField = this;
			components.Add(tr);
			Engine.objects.Add(this);
		}

		public Transform transform => tr;

		public GameObject gameObject => this;

		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public bool activeSelf => activeSelfField;

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = tr; t is not null; t = t.parentField)
					if (!t.gameObject.activeSelfField) return false;
				return true;
			}
		}

		// Active in the scene: not destroyed, active in hierarchy, and not part of a prefab asset.
		internal bool live
		{
			get
			{
				if (destroyed) return false;
				for (Transform t = tr; t is not null; t = t.parentField) {
					GameObject g = t.gameObject;
					if (!g.activeSelfField || g.asset) return false;
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfField == value) return;
			bool was = live;
			activeSelfField = value;
			bool now = live;
			if (was == now) return;
			if (now) Engine.activate(this);
			else Engine.deactivate(this);
		}

		public T AddComponent<T>() where T : Component
		{
			if (typeof(T) == typeof(RectTransform)) {
				if (!(tr is RectTransform)) {
					var rt = new RectTransform();
					rt.gameObjectField = this;
					rt.adopt(tr);
					tr = rt;
				}
				return (T)(Component)tr;
			}
			var c = (T)Activator.CreateInstance(typeof(T), true);
			c.gameObjectField = this;
			fillEmpty(c);
			components.Add(c);
			if (c is MonoBehaviour mb) {
				Engine.behaviours.Add(mb);
				if (live) Engine.wake(mb);
			}
			return c;
		}

		// Unity's serializer never leaves a public string, array or List field null.
		static void fillEmpty(object c)
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				if (f.IsInitOnly || f.GetValue(c) != null) continue;
				Type t = f.FieldType;
				if (t == typeof(string)) f.SetValue(c, "");
				else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
			}
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t) return t;
			return default(T);
		}

		internal T[] GetComponents<T>()
		{
			var list = new List<T>();
			foreach (Component c in components)
				if (c is T t) list.Add(t);
			return list.ToArray();
		}

		// Calls the named method on every script of this object, as SendMessage does (for plug-ins).
		internal void message(string method, params object[] args)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Engine.send(mb, method, args);
		}

		// By name among active objects; a name with "/" is a path of names down the hierarchy.
		public static GameObject Find(string name)
		{
			if (!name.Contains('/')) {
				foreach (GameObject g in Engine.objects)
					if (g.ownName == name && g.live) return g;
				return null;
			}
			string[] parts = name.Split('/');
			string rest = string.Join("/", parts, 1, parts.Length - 1);
			foreach (GameObject g in Engine.objects) {
				if (g.ownName != parts[0] || !g.live) continue;
				Transform t = rest.Length == 0 ? g.tr : g.tr.Find(rest);
				if (t is not null && t.gameObject.live) return t.gameObject;
			}
			return null;
		}
	}
}
