// Stand-in for the Unity engine (not the real engine): the static services Time, Input, Screen,
// Application, Debug, Random and Resources, and the SystemLanguage and RuntimePlatform enums.
// Time is driven by Host.frame; Input and Screen are plain values the host sets, and Application
// answers a player on an iPhone, in English.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 1f / 60f;
		public static float smoothDeltaTime => deltaTime;	// the step is constant
		public static int frameCount { get; internal set; }
	}

	// The host sets the mouse, keys and touches; a button's Down and Up hold for the frame after it
	// changed, a pressed key for one frame.
	public static class Input
	{
		static readonly bool[] held = new bool[3], before = new bool[3];
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];

		public static Vector3 mousePosition { get; set; }

		public static void setMouseButton(int button, bool down) => held[button] = down;

		public static void pressKey(KeyCode key) => pressed.Add(key);

		public static bool GetMouseButton(int button) => held[button];
		public static bool GetMouseButtonDown(int button) => held[button] && !before[button];
		public static bool GetMouseButtonUp(int button) => !held[button] && before[button];
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

		// The touches of this frame, as the host set them.
		public static Touch[] touches
		{
			get { return (Touch[])current.Clone(); }
			set { current = value ?? new Touch[0]; }
		}

		public static int touchCount => current.Length;

		public static Touch GetTouch(int index) => current[index];

		internal static void endFrame()
		{
			Array.Copy(held, before, held.Length);
			pressed.Clear();
		}

		internal static void reset()
		{
			Array.Clear(held);
			Array.Clear(before);
			pressed.Clear();
			current = new Touch[0];
			mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	public static class Application
	{
		// The env var PERSISTENT_DATA_PATH, else a folder under the user's local app data; made if missing.
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		// A player on a mobile device.
		public static bool isEditor => false;
		public static bool isMobilePlatform => true;
		public static RuntimePlatform platform => RuntimePlatform.IPhonePlayer;
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static int targetFrameRate { get; set; } = -1;
		public static bool quitRequested { get; private set; }	// set by Quit

		public static void Quit() => quitRequested = true;

		// The scene loads on the next frame through the builder handed to Host.setScene; the operation
		// is done once it has run. A name with none is not in the build: an error and null, as in Unity.
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			if (!Engine.scenes.TryGetValue(levelName, out Action build)) {
				Debug.LogError("Scene '" + levelName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			var operation = new AsyncOperation(false);
			Engine.loads.Add(() => {
				build();
				operation.isDone = true;
			});
			return operation;
		}

		internal static void reset()
		{
			targetFrameRate = -1;
			quitRequested = false;
		}
	}

	public static class Debug
	{
		static string text(object message) => message == null ? "Null" : message.ToString();

		public static void Log(object message) => Engine.write(text(message), false);
		public static void LogError(object message) => Engine.logError(text(message));
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();

		// max is excluded.
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);

		// max is included.
		public static float Range(float min, float max) => min + rng.Next(0, (1 << 24) + 1) / (float)(1 << 24) * (max - min);

		public static Vector3 insideUnitSphere
		{
			get
			{
				while (true) {
					var v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}

	// Reads the "Resources" folder next to the running assembly; a path has no extension. Text files
	// give a TextAsset, images a Texture2D, and a path handed to Host.setPrefab its GameObject.
	public static class Resources
	{
		static readonly string[] images = { ".png", ".jpg", ".jpeg" };

		public static Object Load(string path)
		{
			if (Engine.prefabs.TryGetValue(path, out GameObject prefab)) return prefab ? prefab : null;
			string file = locate(path);
			if (file == null) return null;
			string name = Path.GetFileNameWithoutExtension(file);
			if (images.Contains(Path.GetExtension(file).ToLowerInvariant())) {
				var tex = new Texture2D(1, 1);
				if (!tex.LoadImage(File.ReadAllBytes(file))) return null;
				tex.name = name;
				return tex;
			}
			return new TextAsset(File.ReadAllText(file)) { name = name };
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation(true);

		static string locate(string path)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			if (!Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
		}
	}

	public enum SystemLanguage
	{
		English = 10,
	}

	public enum RuntimePlatform
	{
		OSXPlayer = 1, IPhonePlayer = 8,
	}
}
