// The host's part of the stand-in engine (not the real Unity engine): the one public entry that runs
// the game, a frame at a time, the way to hand the engine a placeholder object for a prefab path
// of Resources.Load, and the way to hand it the builder of a scene that the game loads by name.
// Plug-ins advance themselves on `tick` and clear themselves on `onReset`.
//
// Building a scene: new GameObject(...) is active, so AddComponent sends Awake and OnEnable at once.
// To wire fields first, SetActive(false), add and wire the components, then SetActive(true).
// A prefab handed to setPrefab is an asset: out of the scene (Find skips it) and sent no messages;
// hand it over before adding its components, so that only its clones are woken.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Host
	{
		public static float step = 1f / 60f;		// seconds per frame

		// What Debug.Log, print and Debug.LogError wrote, in order. Errors start with "Error: ", and
		// an exception thrown by a script's message or coroutine with "Exception: "; both are also
		// written to Console.Error.
		public static readonly List<string> log = new List<string>();

		internal static event Action tick;
		internal static event Action onReset;

		// Advances Time by step, then runs: the scene loads asked for, pending Starts, Update, due
		// Invokes, coroutines, LateUpdate, the plug-ins' tick, WaitForEndOfFrame coroutines, and the
		// Destroys of the frame.
		public static void frame()
		{
			Engine.clock += step;
			Time.time = (float)Engine.clock;
			Time.deltaTime = step;
			Time.frameCount++;
			Engine.loadPass();
			Engine.startPass();
			Engine.updatePass("Update");
			Engine.invokePass();
			Engine.routinePass(false);
			Engine.updatePass("LateUpdate");
			if (tick != null)
				foreach (Action plugIn in tick.GetInvocationList())
					try {
						plugIn();
					} catch (Exception e) {
						Engine.logException(e, plugIn.Method.DeclaringType?.Name + " tick");
					}
			Engine.routinePass(true);
			Engine.destroyPass();
			Input.endFrame();
		}

		// Resources.Load(path) returns the prefab.
		public static void setPrefab(string path, GameObject prefab)
		{
			bool wasLive = prefab.live;
			prefab.asset = true;
			if (wasLive) Engine.deactivate(prefab);
			Engine.prefabs[path] = prefab;
		}

		// Application.LoadLevelAdditiveAsync(name) runs build at the start of the next frame.
		public static void setScene(string name, Action build) => Engine.scenes[name] = build;

		// Sends OnApplicationPause(paused) to the scripts of active objects.
		public static void pause(bool paused)
		{
			foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
				if (mb.awoken && !mb.destroyed && mb.gameObject.live) Engine.send(mb, "OnApplicationPause", paused);
		}

		// A clean engine: every object destroyed at once (without messages), no invokes, coroutines or
		// prefabs or scenes, input and screen as at start, time 0, an empty log.
		public static void reset()
		{
			Engine.clear();
			step = 1f / 60f;
			Time.time = 0f;
			Time.deltaTime = step;
			Time.frameCount = 0;
			Input.reset();
			Screen.width = 1024;
			Screen.height = 768;
			Application.reset();
			Camera.clear();
			RenderTexture.active = null;
			log.Clear();
			onReset?.Invoke();
		}
	}
}
