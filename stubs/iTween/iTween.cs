// Stand-in for the iTween tweening library (global namespace); not the real library.
// A small working replacement for MoveTo and ScaleTo with an iTween.Hash of x, y, z, time, easeType
// (the enum or its name), onComplete (a method name) and onCompleteTarget (a GameObject, by default
// the tweened one). Tweens run on the engine's frame clock (one step of Time.deltaTime per Host tick);
// the start value is read on the first step, an axis not given keeps its value, and at the end the
// onComplete method is called by name on the target's MonoBehaviours, as SendMessage would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		easeOutQuad,
		easeOutCirc,
		easeOutBounce,
		easeOutBack,
		easeOutElastic,
	}

	class Tween
	{
		internal GameObject target;
		internal bool scale;          // ScaleTo (localScale) or MoveTo (position)
		internal float? x, y, z;
		internal float time;
		internal EaseType ease;
		internal string onComplete;
		internal GameObject onCompleteTarget;
		internal float passed;
		internal bool started;
		internal Vector3 from, to;
	}

	static readonly List<Tween> tweens = new List<Tween>();

	static iTween()
	{
		Host.tick += update;
		Host.onReset += tweens.Clear;
	}

	/// <summary>Pairs of key and value, as in iTween.Hash("x", 1, "time", 0.5f).</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Moves the object's world position to the given x, y, z.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		start(target, args, false);
	}

	/// <summary>Scales the object's local scale to the given x, y, z.</summary>
	public static void ScaleTo(GameObject target, Hashtable args)
	{
		start(target, args, true);
	}

	static void start(GameObject target, Hashtable args, bool scale)
	{
		Tween t = new Tween();
		t.target = target;
		t.scale = scale;
		t.x = number(args, "x");
		t.y = number(args, "y");
		t.z = number(args, "z");
		t.time = Convert.ToSingle(args["time"]);
		object ease = args["easeType"];
		if (ease is EaseType)
			t.ease = (EaseType)ease;
		else
			t.ease = (EaseType)Enum.Parse(typeof(EaseType), (string)ease);
		t.onComplete = args["onComplete"] as string;
		t.onCompleteTarget = args["onCompleteTarget"] as GameObject ?? target;
		// A new tween of the same kind on an object replaces the running one.
		tweens.RemoveAll(o => (object)o.target == (object)target && o.scale == scale);
		tweens.Add(t);
	}

	static float? number(Hashtable a, string key)
	{
		object v = a[key];
		if (v == null)
			return null;
		return Convert.ToSingle(v);
	}

	static void update()
	{
		if (tweens.Count == 0)
			return;
		foreach (Tween t in tweens.ToArray())
		{
			if (!tweens.Contains(t))
				continue;
			if (!t.target)
			{
				tweens.Remove(t);
				continue;
			}
			Transform tr = t.target.transform;
			if (!t.started)
			{
				t.started = true;
				t.from = t.scale ? tr.localScale : tr.position;
				t.to = new Vector3(t.x ?? t.from.x, t.y ?? t.from.y, t.z ?? t.from.z);
			}
			t.passed += Time.deltaTime;
			bool end = t.passed >= t.time - 0.00001f;
			Vector3 v = end ? t.to : t.from + (t.to - t.from) * shape(t.ease, t.passed / t.time);
			if (t.scale)
				tr.localScale = v;
			else
				tr.position = v;
			if (end)
			{
				tweens.Remove(t);
				if (t.onComplete != null && t.onCompleteTarget)
					sendMessage(t.onCompleteTarget, t.onComplete);
			}
		}
	}

	// Calls the named method without arguments on every MonoBehaviour of the object that has one.
	static void sendMessage(GameObject target, string method)
	{
		foreach (MonoBehaviour b in target.GetComponents<MonoBehaviour>())
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m != null)
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	static float shape(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.easeOutQuad: return Easing.outQuad(t);
			case EaseType.easeOutCirc: return Easing.outCirc(t);
			case EaseType.easeOutBounce: return Easing.outBounce(t);
			case EaseType.easeOutBack: return Easing.outBack(t);
			case EaseType.easeOutElastic: return Easing.outElastic(t);
			default: return t;
		}
	}
}
