// Stand-in for part of the Unity engine: Animator and ParticleSystem, kept plain. Nothing is
// animated or emitted; Play and Stop keep nothing, the properties keep what they are given.
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public void Play(string stateName) { }
	}

	// The legacy (pre-module) members, with Unity's defaults for a new system.
	public sealed class ParticleSystem : Component
	{
		public float duration { get; } = 5f;
		public bool loop { get; set; } = true;
		public int maxParticles { get; } = 1000;
		public float gravityModifier { get; set; }

		public void Play() { }
		public void Stop() { }
	}
}
