// Stand-in for part of the Unity engine: audio, kept plain. No sound is made; a source keeps its
// clip, volume and pitch and answers isPlaying from Play, Stop, Pause and UnPause.
namespace UnityEngine
{
	public sealed class AudioClip : Object { }

	public sealed class AudioListener : Behaviour { }

	public sealed class AudioSource : Behaviour
	{
		bool paused;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; paused = false; }
		public void Stop() { isPlaying = false; paused = false; }

		public void Pause()
		{
			if (isPlaying) { isPlaying = false; paused = true; }
		}

		public void UnPause()
		{
			if (paused) { isPlaying = true; paused = false; }
		}
	}
}
