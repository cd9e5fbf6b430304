// Stand-in for the Unity engine (not the real engine): UnityEngine.Object. It covers identity (a
// destroyed object equals null and converts to false), name, Destroy at the end of the frame,
// DestroyImmediate, and Instantiate as a deep clone of a GameObject with its children and components,
// whose inner references to the original hierarchy are remapped to the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		internal string ownName = "";

		// A component answers its GameObject's name, as in Unity.
		public string name
		{
			get { return this is Component c && c.gameObject is not null ? c.gameObject.ownName : ownName; }
			set
			{
				if (this is Component c && c.gameObject is not null) c.gameObject.ownName = value;
				else ownName = value;
			}
		}

		static bool gone(Object o) => o is null || o.destroyed;

		public static bool operator ==(Object x, Object y)
		{
			bool xg = gone(x), yg = gone(y);
			if (xg || yg) return xg && yg;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) => !(x == y);

		public static implicit operator bool(Object exists) => !gone(exists);

		public override bool Equals(object other)
		{
			if (other is Object o) return this == o;
			return other == null && destroyed;
		}

		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

		public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

		public static void Destroy(Object obj) => Engine.destroyLater(obj);

		public static void DestroyImmediate(Object obj) => Engine.destroyNow(obj);

		public static Object Instantiate(Object original)
		{
			if (gone(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			return new Cloner().cloneTree((GameObject)original);
		}

		public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
	}

	// Makes the deep copy for Instantiate. Values are copied as Unity's serializer would leave them:
	// references to objects of the cloned hierarchy point to their clones, other engine objects
	// (assets, scene objects outside) are kept, arrays, lists, dictionaries and the game's own classes
	// are copied, and delegates and other system objects keep the clone's own freshly made value.
	sealed class Cloner
	{
		readonly Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
		readonly List<Component> sources = new List<Component>();
		readonly List<GameObject> made = new List<GameObject>();
		static readonly object keep = new object();

		// The engine's own base classes: their state is copied by hand.
		static readonly HashSet<Type> engineBases = new HashSet<Type> {
			typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(GameObject), typeof(Transform)
		};

		internal GameObject cloneTree(GameObject original)
		{
			GameObject root = shell(original, null);
			root.ownName = original.ownName + "(Clone)";
			foreach (Component src in sources) {
				var dst = (Component)map[src];
				if (src is Transform st) {
					var dt = (Transform)dst;
					dt.lp = st.lp; dt.lr = st.lr; dt.ls = st.ls;
				}
				if (src is Behaviour sb) ((Behaviour)dst).enabledField = sb.enabledField;
				copyFields(src, dst);
			}
			// The copy is a root at the original's place in the world.
			root.transform.lp = original.transform.position;
			root.transform.lr = original.transform.rotation;
			foreach (GameObject g in made)
				foreach (Component c in g.components)
					if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
			if (root.live) Engine.activate(root);
			return root;
		}

		GameObject shell(GameObject src, Transform parent)
		{
			var go = new GameObject(src.ownName, src.transform.GetType());
			made.Add(go);
			go.activeSelfField = src.activeSelfField;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			sources.Add(src.transform);
			if (parent is not null) {
				go.transform.parentField = parent;
				parent.children.Add(go.transform);
			}
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)create(c.GetType());
				copy.gameObjectField = go;
				go.components.Add(copy);
				map[c] = copy;
				sources.Add(c);
			}
			foreach (Transform child in src.transform.children.ToArray())
				if (!child.destroyed) shell(child.gameObject, go.transform);
			return go;
		}

		static object create(Type t)
		{
			try {
				return Activator.CreateInstance(t, true);
			} catch (MissingMethodException) {
				return RuntimeHelpers.GetUninitializedObject(t);
			}
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldsOf = new Dictionary<Type, FieldInfo[]>();

		// Every instance field of the class and its bases, public or not, but the engine's own.
		static FieldInfo[] fields(Type type)
		{
			if (fieldsOf.TryGetValue(type, out FieldInfo[] found)) return found;
			var list = new List<FieldInfo>();
			for (Type t = type; t is not null && t != typeof(object); t = t.BaseType)
				if (!engineBases.Contains(t))
					list.AddRange(t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic));
			return fieldsOf[type] = list.ToArray();
		}

		void copyFields(object src, object dst)
		{
			foreach (FieldInfo f in fields(src.GetType())) {
				object v = value(f.GetValue(src));
				if (v != keep) f.SetValue(dst, v);
			}
		}

		static bool isSystem(Type t)
		{
			string ns = t.Namespace ?? "";
			return ns == "System" || ns.StartsWith("System.") || ns.StartsWith("Microsoft.");
		}

		object value(object v)
		{
			if (v is null) return null;
			if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string) return v;
			if (v is Delegate) return keep;
			if (map.TryGetValue(v, out object done)) return done;
			if (v is Array a) {
				var copy = (Array)a.Clone();
				map[v] = copy;
				if (a.Rank == 1 && !t.GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) {
						object e = value(a.GetValue(i));
						if (e != keep) copy.SetValue(e, i);
					}
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var list = (IList)Activator.CreateInstance(t);
				map[v] = list;
				foreach (object e in (IList)v) {
					object c = value(e);
					list.Add(c == keep ? e : c);
				}
				return list;
			}
			if (v is IDictionary d && isSystem(t)) {
				var dict = (IDictionary)Activator.CreateInstance(t);
				map[v] = dict;
				foreach (DictionaryEntry e in d) {
					object k = value(e.Key), c = value(e.Value);
					dict[k == keep ? e.Key : k] = c == keep ? e.Value : c;
				}
				return dict;
			}
			if (isSystem(t)) return keep;
			object n = create(t);
			map[v] = n;
			copyFields(v, n);
			return n;
		}
	}
}
