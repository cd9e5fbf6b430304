// Stand-in for the LeanTween tweening library (global namespace); not the real library.
// A small working replacement with the members the scripts call. Tweens run on the engine's frame
// clock: each Host tick advances them by Time.deltaTime, in the order they were made. A tween waits
// out its delay, then reads its start value, then moves to its end over its time, shaped by its ease,
// calling its update callback every frame and its complete callback once at the very end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeanTween : MonoBehaviour
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	static LeanTween()
	{
		Host.tick += update;
		Host.onReset += tweens.Clear;
	}

	static LTDescr add(GameObject gameObject, float time)
	{
		LTDescr d = new LTDescr(gameObject, time);
		tweens.Add(d);
		return d;
	}

	// Advances every tween made before this frame's tick by one frame.
	static void update()
	{
		if (tweens.Count == 0)
			return;
		foreach (LTDescr d in tweens.ToArray())
		{
			if (!d.alive)
				continue;
			// A tween whose object has been destroyed is dropped silently.
			if (d.bound && !d.gameObject)
			{
				remove(d);
				continue;
			}
			bool end = d.step(Time.deltaTime);
			// An update callback may have cancelled the tween itself.
			if (end && d.alive)
			{
				remove(d);
				if (d.onComplete != null)
					d.onComplete();
			}
		}
	}

	static void remove(LTDescr d)
	{
		d.alive = false;
		tweens.Remove(d);
	}

	/// <summary>Stops every tween and delayed call made for this object, without completing them.</summary>
	public static void cancel(GameObject gameObject)
	{
		foreach (LTDescr d in tweens.ToArray())
		{
			if (d.bound && (object)d.gameObject == (object)gameObject)
				remove(d);
		}
	}

	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		LTDescr d = add(null, delayTime);
		d.onComplete = callback;
		return d;
	}

	public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
	{
		LTDescr d = add(gameObject, delayTime);
		d.bound = true;
		d.onComplete = callback;
		return d;
	}

	// --- transform tweens

	public static LTDescr move(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return vector(gameObject, time, () => t.position, to, v => t.position = v);
	}

	public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return vector(gameObject, time, () => t.localPosition, to, v => t.localPosition = v);
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return single(gameObject, time, () => t.localPosition.x, to, x => { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; });
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return single(gameObject, time, () => t.localPosition.y, to, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; });
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return vector(gameObject, time, () => t.localScale, to, v => t.localScale = v);
	}

	/// <summary>Turns the world z angle the short way round to the given angle.</summary>
	public static LTDescr rotateZ(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		LTDescr d = add(gameObject, time);
		d.bound = true;
		float from = 0f, end = to;
		d.begin = () => { from = t.eulerAngles.z; end = closestAngle(from, to); };
		d.apply = r =>
		{
			float z = from + (end - from) * r;
			Vector3 e = t.eulerAngles;
			t.eulerAngles = new Vector3(e.x, e.y, z);
			if (d.onUpdateFloat != null)
				d.onUpdateFloat(z);
		};
		return d;
	}

	/// <summary>Turns the local Euler angles the short way round, axis by axis.</summary>
	public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		LTDescr d = add(gameObject, time);
		d.bound = true;
		Vector3 from = Vector3.zero, end = to;
		d.begin = () =>
		{
			from = t.localEulerAngles;
			end = new Vector3(closestAngle(from.x, to.x), closestAngle(from.y, to.y), closestAngle(from.z, to.z));
		};
		d.apply = r =>
		{
			t.localEulerAngles = from + (end - from) * r;
			if (d.onUpdateFloat != null)
				d.onUpdateFloat(r);
		};
		return d;
	}

	/// <summary>Turns the object by add degrees about a world axis through its own position.</summary>
	public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
	{
		Transform t = gameObject.transform;
		LTDescr d = LeanTween.add(gameObject, time);
		d.bound = true;
		Quaternion from = Quaternion.identity;
		d.begin = () => from = t.rotation;
		d.apply = r =>
		{
			t.rotation = Quaternion.AngleAxis(add * r, axis) * from;
			if (d.onUpdateFloat != null)
				d.onUpdateFloat(add * r);
		};
		return d;
	}

	// --- colour and alpha

	/// <summary>Fades the object's SpriteRenderer colour alpha.</summary>
	public static LTDescr alpha(GameObject gameObject, float to, float time)
	{
		SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
		return single(gameObject, time,
			() => sprite ? sprite.color.a : to, to,
			a => { if (sprite) { Color c = sprite.color; c.a = a; sprite.color = c; } });
	}

	public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time)
	{
		return single(canvasGroup.gameObject, time, () => canvasGroup.alpha, to, a => { if (canvasGroup) canvasGroup.alpha = a; });
	}

	/// <summary>Tweens the colour of the UI graphic (an Image or Text) on the given RectTransform.</summary>
	public static LTDescr color(RectTransform rectTrans, Color to, float time)
	{
		Graphic graphic = rectTrans.GetComponent<Graphic>();
		LTDescr d = add(rectTrans.gameObject, time);
		d.bound = true;
		Color from = to;
		d.begin = () => { if (graphic) from = graphic.color; };
		d.apply = r =>
		{
			if (graphic)
				graphic.color = new Color(from.r + (to.r - from.r) * r, from.g + (to.g - from.g) * r, from.b + (to.b - from.b) * r, from.a + (to.a - from.a) * r);
			if (d.onUpdateFloat != null)
				d.onUpdateFloat(r);
		};
		return d;
	}

	// --- plain values handed to callbacks

	public static LTDescr value(GameObject gameObject, float from, float to, float time)
	{
		return single(gameObject, time, () => from, to, null);
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		LTDescr d = single(gameObject, time, () => from, to, null);
		d.onUpdateFloat = callOnUpdate;
		return d;
	}

	public static LTDescr value(GameObject gameObject, Action<Vector3> callOnUpdate, Vector3 from, Vector3 to, float time)
	{
		return vector(gameObject, time, () => from, to, callOnUpdate);
	}

	public static LTDescr value(GameObject gameObject, Vector2 from, Vector2 to, float time)
	{
		LTDescr d = add(gameObject, time);
		d.bound = true;
		d.apply = r =>
		{
			Vector2 v = from + (to - from) * r;
			if (d.onUpdateVector2 != null)
				d.onUpdateVector2(v);
			if (d.onUpdateFloat != null)
				d.onUpdateFloat(r);
		};
		return d;
	}

	// --- shared shapes

	// A float from read() to `to`; set gets each new value, then the float update callback.
	static LTDescr single(GameObject gameObject, float time, Func<float> read, float to, Action<float> set)
	{
		LTDescr d = add(gameObject, time);
		d.bound = true;
		float from = 0f;
		d.begin = () => from = read();
		d.apply = r =>
		{
			float v = from + (to - from) * r;
			if (set != null)
				set(v);
			if (d.onUpdateFloat != null)
				d.onUpdateFloat(v);
		};
		return d;
	}

	// A Vector3 from read() to `to`; set gets each new value, then the float update callback the eased ratio.
	static LTDescr vector(GameObject gameObject, float time, Func<Vector3> read, Vector3 to, Action<Vector3> set)
	{
		LTDescr d = add(gameObject, time);
		d.bound = true;
		Vector3 from = Vector3.zero;
		d.begin = () => from = read();
		d.apply = r =>
		{
			Vector3 v = from + (to - from) * r;
			if (set != null)
				set(v);
			if (d.onUpdateFloat != null)
				d.onUpdateFloat(r);
		};
		return d;
	}

	// The end angle moved by whole turns to lie within half a turn of the start, e.g. 350 -> 0 gives 360.
	static float closestAngle(float from, float to)
	{
		while (to - from > 180f)
			to -= 360f;
		while (to - from < -180f)
			to += 360f;
		return to;
	}
}

/// <summary>One tween or delayed call, returned by the LeanTween methods for chaining.</summary>
public class LTDescr
{
	internal readonly GameObject gameObject;
	internal bool bound;          // made for gameObject: cancel(gameObject) stops it, its destruction drops it
	internal bool alive = true;
	internal readonly float time;
	internal float delay;
	internal float passed;
	internal int repeat = 1;      // runs left; -1 runs for ever
	internal bool started;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action begin;        // reads the start value once the delay is over
	internal Action<float> apply; // takes the eased share of the way done
	internal Action onComplete;
	internal Action<float> onUpdateFloat;
	internal Action<Vector2> onUpdateVector2;

	internal LTDescr(GameObject gameObject, float time)
	{
		this.gameObject = gameObject;
		this.time = time;
	}

	public LTDescr setDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		ease = easeType;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public LTDescr setOnUpdate(Action<float> onUpdate)
	{
		onUpdateFloat = onUpdate;
		return this;
	}

	public LTDescr setOnUpdateVector2(Action<Vector2> onUpdate)
	{
		onUpdateVector2 = onUpdate;
		return this;
	}

	/// <summary>Runs the tween this many times in all, each time from its start value; -1 repeats for ever.
	/// The complete callback comes only after the last run.</summary>
	public LTDescr setRepeat(int repeat)
	{
		this.repeat = repeat;
		return this;
	}

	// Advances by dt seconds; true once the last run has reached its end.
	internal bool step(float dt)
	{
		if (delay > 0f)
		{
			delay -= dt;
			if (delay > 0f)
				return false;
			dt = -delay;
			delay = 0f;
		}
		if (!started)
		{
			started = true;
			if (begin != null)
				begin();
		}
		passed += dt;
		// A small tolerance keeps a sum of float frame steps from missing the end by a rounding error.
		bool end = passed >= time - 0.00001f;
		if (apply != null)
			apply(shape(end ? 1f : passed / time));
		if (!end)
			return false;
		if (repeat == 1 || repeat == 0)
			return true;
		if (repeat > 1)
			repeat--;
		passed = 0f;
		return false;
	}

	float shape(float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeInQuad: return Easing.inQuad(t);
			case LeanTweenType.easeOutQuad: return Easing.outQuad(t);
			case LeanTweenType.easeInOutQuad: return Easing.inOutQuad(t);
			case LeanTweenType.easeInCubic: return Easing.inCubic(t);
			case LeanTweenType.easeOutCubic: return Easing.outCubic(t);
			case LeanTweenType.easeInQuart: return Easing.inQuart(t);
			case LeanTweenType.easeOutQuart: return Easing.outQuart(t);
			case LeanTweenType.easeOutQuint: return Easing.outQuint(t);
			case LeanTweenType.easeInSine: return Easing.inSine(t);
			case LeanTweenType.easeOutSine: return Easing.outSine(t);
			case LeanTweenType.easeOutExpo: return Easing.outExpo(t);
			case LeanTweenType.easeInCirc: return Easing.inCirc(t);
			case LeanTweenType.easeOutCirc: return Easing.outCirc(t);
			case LeanTweenType.easeInBack: return Easing.inBack(t);
			case LeanTweenType.easeOutBack: return Easing.outBack(t);
			case LeanTweenType.easeOutBounce: return Easing.outBounce(t);
			default: return t;
		}
	}
}

/// <summary>The ease curves the scripts name.</summary>
public enum LeanTweenType
{
	linear,
	easeOutQuad,
	easeInQuad,
	easeInOutQuad,
	easeInCubic,
	easeOutCubic,
	easeInQuart,
	easeOutQuart,
	easeOutQuint,
	easeInSine,
	easeOutSine,
	easeOutExpo,
	easeInCirc,
	easeOutCirc,
	easeOutBounce,
	easeInBack,
	easeOutBack,
}
