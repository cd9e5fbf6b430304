// Stand-in for the Unity engine (not the real engine): Transform and RectTransform. It covers the
// hierarchy (parent, children in sibling order, foreach, Find by name or path, SetParent keeping the
// world position) and the local and world position, rotation and scale, kept consistent through
// the parent chain. RectTransform's anchored position is its local position (centered anchors).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 lp = Vector3.zero;
		internal Quaternion lr = Quaternion.identity;
		internal Vector3 ls = Vector3.one;

		public Transform parent => parentField;

		public Vector3 localPosition
		{
			get { return lp; }
			set { lp = value; }
		}

		public Quaternion localRotation
		{
			get { return lr; }
			set { lr = value; }
		}

		public Vector3 localScale
		{
			get { return ls; }
			set { ls = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return lr.eulerAngles; }
			set { lr = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 position
		{
			get { return parentField is null ? lp : parentField.toWorld(lp); }
			set { lp = parentField is null ? value : parentField.toLocal(value); }
		}

		public Quaternion rotation
		{
			get { return parentField is null ? lr : parentField.rotation * lr; }
			set { lr = parentField is null ? value : Quaternion.Inverse(parentField.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			internal set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 up => rotation * Vector3.up;

		// A point in this transform's space, in world space.
		internal Vector3 toWorld(Vector3 p)
		{
			for (Transform t = this; t is not null; t = t.parentField)
				p = t.lr * Vector3.Scale(t.ls, p) + t.lp;
			return p;
		}

		// A world point, in this transform's space (a zero scale leaves that axis at 0).
		internal Vector3 toLocal(Vector3 p)
		{
			if (parentField is not null) p = parentField.toLocal(p);
			p = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(div(p.x, ls.x), div(p.y, ls.y), div(p.z, ls.z));
		}

		static float div(float a, float b) => b == 0f ? 0f : a / b;

		internal Vector3 lossy()
		{
			Vector3 s = ls;
			for (Transform t = parentField; t is not null; t = t.parentField) s = Vector3.Scale(s, t.ls);
			return s;
		}

		// Keeps the world position, rotation and scale.
		public void SetParent(Transform p)
		{
			if (ReferenceEquals(p, parentField)) return;
			Vector3 wp = position, ws = lossy();
			Quaternion wr = rotation;
			bool was = gameObject.live;
			parentField?.children.Remove(this);
			parentField = p;
			p?.children.Add(this);
			position = wp;
			rotation = wr;
			Vector3 ps = p is null ? Vector3.one : p.lossy();
			ls = new Vector3(div(ws.x, ps.x), div(ws.y, ps.y), div(ws.z, ps.z));
			bool now = gameObject.live;
			if (was != now) {
				if (now) Engine.activate(gameObject);
				else Engine.deactivate(gameObject);
			}
		}

		// A direct child by name, or a path of names such as "a/b"; inactive children count.
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children)
					if (!c.destroyed && c.gameObject.ownName == part) { next = c; break; }
				if (next is null) return null;
				t = next;
			}
			return t;
		}

		// By index over the live list, as Unity does: moving children while iterating does not throw.
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < children.Count; i++) yield return children[i];
		}

		// Takes the place of an older transform of the same object (AddComponent<RectTransform>).
		internal void adopt(Transform old)
		{
			lp = old.lp; lr = old.lr; ls = old.ls;
			parentField = old.parentField;
			if (parentField is not null) parentField.children[parentField.children.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (Transform c in children) c.parentField = this;
			GameObject go = old.gameObjectField;
			go.components[go.components.IndexOf(old)] = this;
			old.destroyed = true;
		}
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 anchoredPosition
		{
			get { return new Vector2(lp.x, lp.y); }
			set { lp = new Vector3(value.x, value.y, lp.z); }
		}

		public Vector3 anchoredPosition3D
		{
			get { return lp; }
			set { lp = value; }
		}

		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
	}
}
