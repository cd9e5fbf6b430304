// Stand-in for part of the Unity engine: SortingGroup (UnityEngine.Rendering), kept plain: it holds
// the group's sorting layer and order.
namespace UnityEngine.Rendering
{
	public sealed class SortingGroup : Behaviour
	{
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
	}
}
