// Stand-in for the Spine runtime (spine-csharp 3.4, namespace Spine); not the real library.
// There is no skeleton art here, so every animation is a blank placeholder of the same length
// (Animation.defaultDuration). Nothing asks what plays, so AnimationState keeps no tracks and
// Skeleton no skin. No keyed events exist in the placeholder animations, so Event is never raised.
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		/// <summary>The length of every placeholder animation, in seconds.</summary>
		internal const float defaultDuration = 1f;

		public float duration;

		internal Animation(float duration)
		{
			this.duration = duration;
		}
	}

	public class SkeletonData
	{
		readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

		public Animation FindAnimation(string animationName)
		{
			Animation a;
			if (!animations.TryGetValue(animationName, out a))
			{
				a = new Animation(Animation.defaultDuration);
				animations[animationName] = a;
			}
			return a;
		}
	}

	public class Skeleton
	{
		public SkeletonData data = new SkeletonData();

		public void SetSkin(string skinName)
		{
		}
	}

	public class EventData
	{
		public string Name { get; private set; }
	}

	public class Event
	{
		public EventData Data { get; private set; }
	}

	public class TrackEntry
	{
		internal TrackEntry()
		{
		}
	}

	public class AnimationState
	{
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

		public event EventDelegate Event;

		internal AnimationState()
		{
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			return new TrackEntry();
		}

		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			return new TrackEntry();
		}

		public void ClearTracks()
		{
		}
	}
}
