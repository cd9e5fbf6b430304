// Stand-in for part of the Unity engine: Animator and ParticleSystem, kept plain. Nothing is
// animated or emitted; they keep the state they are given.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		// The state last asked for by Play.
		string stateName;

		public void Play(string stateName) { this.stateName = stateName; }
	}

	// The legacy (pre-module) members, with Unity's defaults for a new system.
	public sealed class ParticleSystem : Component
	{
		public float duration { get; } = 5f;
		public bool loop { get; set; } = true;
		public int maxParticles { get; } = 1000;
		public float gravityModifier { get; set; }

		// Whether Play or Stop was called last.
		bool playing;

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}
}
