// Stand-in for the Spine runtime (spine-csharp 3.4, namespace Spine); not the real library.
// There is no skeleton art here, so every animation is a blank placeholder of the same length
// (Animation.defaultDuration). AnimationState keeps what was set on each track and what AddAnimation
// queued after it; nothing asks what plays, so no time is stepped on the tracks. No keyed events
// exist in the placeholder animations, so Event is never raised.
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
		string skin;

		public void SetSkin(string skinName)
		{
			skin = skinName;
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
		internal TrackEntry next;     // queued by AddAnimation

		internal TrackEntry(Animation animation)
		{
			Animation = animation;
		}

		internal Animation Animation { get; private set; }
	}

	public class AnimationState
	{
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

		public event EventDelegate Event;

		readonly SkeletonData data;
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		internal AnimationState(SkeletonData data)
		{
			this.data = data;
		}

		/// <summary>Plays the animation on the track now, dropping whatever played or waited there.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = new TrackEntry(data.FindAnimation(animationName));
			tracks[trackIndex] = entry;
			return entry;
		}

		/// <summary>Queues the animation after the last one on the track; a track with nothing on it
		/// starts the animation now.</summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry entry = new TrackEntry(data.FindAnimation(animationName));
			TrackEntry last;
			if (!tracks.TryGetValue(trackIndex, out last))
			{
				tracks[trackIndex] = entry;
				return entry;
			}
			while (last.next != null)
				last = last.next;
			last.next = entry;
			return entry;
		}

		public void ClearTracks()
		{
			tracks.Clear();
		}
	}
}
