// Stand-in for the Unity engine (not the real engine): the lifecycle inside the frame loop. It keeps
// the live objects and scripts, finds message methods by reflection and sends them as Unity does
// (Awake and OnEnable on first activation, OnDisable, Start before the first Update, Update,
// LateUpdate, OnDestroy), runs Invoke/InvokeRepeating and coroutines, and applies Destroy at the end
// of the frame. An exception thrown by a message is logged, and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();		// in creation order
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();	// the host's scene builders
		internal static readonly List<Action> loads = new List<Action>();	// scenes to load next frame
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static double clock;	// Time.time, kept in double

		sealed class Invocation
		{
			internal MonoBehaviour target;
			internal MethodInfo method;
			internal double due, rate;
			internal bool repeat;
		}

		// ---- messages

		// A method of the script's class or a base below MonoBehaviour, of any access, by name and
		// number of parameters.
		internal static MethodInfo find(Type type, string name, int argc)
		{
			var key = (type, name, argc);
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo c in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (c.Name == name && c.GetParameters().Length == argc && !c.IsGenericMethodDefinition) { m = c; break; }
			methods[key] = m;
			return m;
		}

		internal static object send(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = find(mb.GetType(), name, args.Length);
			return m == null ? null : call(mb, m, args);
		}

		static object call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try {
				return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			} catch (Exception e) {
				logException(e, mb.GetType().Name + "." + m.Name);
				return null;
			}
		}

		internal static void write(string line, bool error)
		{
			Host.log.Add(line);
			if (error) Console.Error.WriteLine(line);
		}

		internal static void logError(string message) => write("Error: " + message, true);

		internal static void logException(Exception e, string where)
		{
			Host.log.Add("Exception: " + e.GetType().Name + ": " + e.Message + " (in " + where + ")");
			Console.Error.WriteLine("Exception in " + where + ": " + e);
		}

		// ---- activation

		// Awake once, then OnEnable if enabled and still active.
		internal static void wake(MonoBehaviour mb)
		{
			if (!mb.awoken) {
				mb.awoken = true;
				send(mb, "Awake");
			}
			if (mb.enabledField && !mb.onEnableSent && !mb.destroyed && mb.gameObject.live) {
				mb.onEnableSent = true;
				send(mb, "OnEnable");
			}
		}

		internal static void sleep(MonoBehaviour mb)
		{
			if (!mb.onEnableSent) return;
			mb.onEnableSent = false;
			send(mb, "OnDisable");
		}

		// The object has become active in the scene: its scripts, then its active children.
		internal static void activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) {
				if (!go.live) return;
				if (c is MonoBehaviour mb && !mb.destroyed) wake(mb);
			}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelfField && t.gameObject.live) activate(t.gameObject);
		}

		// The object has left the scene: OnDisable, and its coroutines stop.
		internal static void deactivate(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) {
					sleep(mb);
					stopRoutines(mb);
				}
			foreach (Transform t in go.transform.children.ToArray())
				if (t.gameObject.activeSelfField) deactivate(t.gameObject);
		}

		static bool runs(MonoBehaviour mb) => mb.enabledField && !mb.destroyed && mb.gameObject.live;

		// ---- the frame

		// The scenes asked for since the last frame: each builder runs, then its operation is done.
		internal static void loadPass()
		{
			Action[] due = loads.ToArray();
			loads.Clear();
			foreach (Action load in due) load();
		}

		internal static void startPass()
		{
			bool any = true;
			while (any) {
				any = false;
				foreach (MonoBehaviour mb in behaviours.ToArray())
					if (!mb.started && mb.awoken && runs(mb)) {
						mb.started = true;
						any = true;
						if (send(mb, "Start") is IEnumerator e) startRoutine(mb, e);
					}
			}
		}

		internal static void updatePass(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.started && runs(mb)) send(mb, message);
		}

		// ---- Invoke

		internal static void invoke(MonoBehaviour mb, string name, float delay, float rate, bool repeat)
		{
			MethodInfo m = find(mb.GetType(), name, 0);
			if (m == null) {
				logError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			invokes.Add(new Invocation { target = mb, method = m, due = clock + delay, rate = rate, repeat = repeat });
		}

		internal static void cancelInvokes(MonoBehaviour mb, string name)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.target, mb) && (name == null || i.method.Name == name));
		}

		internal static void invokePass()
		{
			foreach (Invocation i in invokes.Where(i => i.due <= clock + 1e-6).OrderBy(i => i.due).ToArray()) {
				if (!invokes.Contains(i)) continue;		// cancelled by an earlier call
				if (i.repeat && i.rate > 0) i.due += i.rate;
				else invokes.Remove(i);
				call(i.target, i.method, null);
			}
		}

		// ---- coroutines

		internal static Coroutine startRoutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (mb.destroyed || !mb.gameObject.live) {
				logError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb, routine = routine };
			routines.Add(co);
			advance(co);
			return co;
		}

		// Runs the coroutine to its next yield and notes what it waits for.
		static void advance(Coroutine co)
		{
			object y;
			try {
				if (!co.routine.MoveNext()) {
					finish(co);
					return;
				}
				y = co.routine.Current;
			} catch (Exception e) {
				logException(e, co.owner.GetType().Name + " coroutine");
				finish(co);
				return;
			}
			co.frame = Time.frameCount;
			co.atEnd = y is WaitForEndOfFrame;
			co.waitFor = y as WWW;
		}

		static void finish(Coroutine co)
		{
			co.done = true;
			routines.Remove(co);
		}

		static void stopRoutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in routines.ToArray())
				if (ReferenceEquals(co.owner, mb)) finish(co);
		}

		static bool ready(Coroutine co)
		{
			return co.frame < Time.frameCount && (co.waitFor == null || co.waitFor.isDone);
		}

		internal static void routinePass(bool endOfFrame)
		{
			foreach (Coroutine co in routines.ToArray()) {
				if (co.done || co.atEnd != endOfFrame) continue;
				if (endOfFrame ? co.frame <= Time.frameCount : ready(co)) advance(co);
			}
		}

		// ---- Destroy

		internal static void destroyLater(Object o)
		{
			if (o is null || o.destroyed || doomed.Contains(o)) return;
			doomed.Add(o);
		}

		internal static void destroyPass()
		{
			while (doomed.Count > 0) {
				Object[] list = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in list) destroyNow(o);
			}
		}

		internal static void destroyNow(Object o)
		{
			if (o is null || o.destroyed) return;
			switch (o) {
				case Transform t:
					logError("Destroying the transform component of '" + t.name + "' is not permitted. Destroy the GameObject instead.");
					return;
				case GameObject go:
					if (go.live) deactivate(go);
					kill(go);
					go.transform.parentField?.children.Remove(go.transform);
					return;
				case Component c:
					removeComponent(c);
					c.gameObject?.components.Remove(c);
					return;
				default:
					o.destroyed = true;
					return;
			}
		}

		static void kill(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) removeComponent(c);
			foreach (Transform t in go.transform.children.ToArray()) kill(t.gameObject);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void removeComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb) {
				sleep(mb);
				stopRoutines(mb);
				cancelInvokes(mb, null);
				if (mb.awoken) send(mb, "OnDestroy");
				behaviours.Remove(mb);
			}
			c.destroyed = true;
		}

		// ---- reset

		internal static void clear()
		{
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			foreach (Coroutine co in routines) co.done = true;
			objects.Clear();
			behaviours.Clear();
			prefabs.Clear();
			scenes.Clear();
			loads.Clear();
			doomed.Clear();
			invokes.Clear();
			routines.Clear();
			clock = 0;
		}
	}
}
