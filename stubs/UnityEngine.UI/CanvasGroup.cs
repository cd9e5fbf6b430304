// Stand-in for part of the Unity engine: CanvasGroup (namespace UnityEngine), kept plain: it holds
// the group's alpha.
namespace UnityEngine
{
	public sealed class CanvasGroup : Component
	{
		public float alpha { get; set; } = 1f;
	}
}
