// Stand-in for the Spine Unity components (spine-unity 3.4, namespace Spine.Unity); not the real library.
// Each component has its own Skeleton and AnimationState, made on first use (a copy made by
// Instantiate gets fresh ones, as in Unity, where they are not serialized). timeScale is kept; the
// state keeps nothing (see Spine.AnimationState).
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Spine.Unity
{
	public class SkeletonRenderer : MonoBehaviour
	{
		// Kept beside the component rather than in a field, so a clone never shares its original's.
		static readonly ConditionalWeakTable<SkeletonRenderer, Skeleton> skeletons = new ConditionalWeakTable<SkeletonRenderer, Skeleton>();

		public Skeleton skeleton
		{
			get { return skeletons.GetValue(this, r => new Skeleton()); }
		}
	}

	public class SkeletonAnimation : SkeletonRenderer
	{
		public float timeScale = 1f;

		static readonly ConditionalWeakTable<SkeletonAnimation, Spine.AnimationState> states = new ConditionalWeakTable<SkeletonAnimation, Spine.AnimationState>();

		public Spine.AnimationState state
		{
			get { return states.GetValue(this, a => new Spine.AnimationState()); }
		}
	}
}
