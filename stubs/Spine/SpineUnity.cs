// Stand-in for the Spine Unity components (spine-unity 3.4, namespace Spine.Unity); not the real library.
// Each component has its own Skeleton and AnimationState, made on first use (a copy made by
// Instantiate gets fresh ones, as in Unity, where they are not serialized). Every Host tick steps the
// state of each active and enabled SkeletonAnimation by Time.deltaTime times its timeScale.
using System.Collections.Generic;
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
		static readonly List<SkeletonAnimation> animated = new List<SkeletonAnimation>();

		static SkeletonAnimation()
		{
			Host.tick += update;
			Host.onReset += () =>
			{
				animated.Clear();
				states.Clear();
			};
		}

		public Spine.AnimationState state
		{
			get
			{
				Spine.AnimationState s;
				if (!states.TryGetValue(this, out s))
				{
					s = new Spine.AnimationState(skeleton.data);
					states.Add(this, s);
					animated.Add(this);
				}
				return s;
			}
		}

		static void update()
		{
			foreach (SkeletonAnimation a in animated.ToArray())
			{
				if (!a)
				{
					animated.Remove(a);
					continue;
				}
				if (a.isActiveAndEnabled)
					a.state.update(Time.deltaTime * a.timeScale);
			}
		}
	}
}
