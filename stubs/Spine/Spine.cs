// Stand-in for the Spine runtime (spine-csharp 3.4, namespace Spine); not the real library.
// There is no skeleton art here, so every animation is a blank placeholder of the same length
// (Animation.defaultDuration). AnimationState keeps what plays on each track and steps on the
// engine's frame clock (see Spine.Unity.SkeletonAnimation): an entry queued with AddAnimation becomes
// current once its delay, counted from the start of the entry before it, has passed. No keyed events
// exist in the placeholder animations, so Event is never raised.
using System.Collections.Generic;

namespace Spine
{
	public class Animation
	{
		/// <summary>The length of every placeholder animation, in seconds.</summary>
		public const float defaultDuration = 1f;

		public float duration;

		public Animation(string name, float duration)
		{
			Name = name;
			this.duration = duration;
		}

		public string Name { get; private set; }
	}

	public class SkeletonData
	{
		readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

		public Animation FindAnimation(string animationName)
		{
			Animation a;
			if (!animations.TryGetValue(animationName, out a))
			{
				a = new Animation(animationName, Animation.defaultDuration);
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
		public EventData(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}

	public class Event
	{
		public Event(EventData data)
		{
			Data = data;
		}

		public EventData Data { get; private set; }
	}

	public class TrackEntry
	{
		internal float time;          // seconds played
		internal float delay;         // when to start, after the start of the entry before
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

		public AnimationState(SkeletonData data)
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

		/// <summary>Queues the animation after the last one on the track. A delay of 0 or less counts
		/// from the end of that one; a track with nothing on it starts the animation now.</summary>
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
			if (delay <= 0f)
				delay += last.Animation.duration;
			entry.delay = delay;
			last.next = entry;
			return entry;
		}

		public void ClearTracks()
		{
			tracks.Clear();
		}

		// Keeps a sum of float frame steps from missing an end by a rounding error.
		const float tolerance = 0.00001f;

		// Steps every track by delta seconds (already scaled by the component's timeScale).
		internal void update(float delta)
		{
			foreach (int index in new List<int>(tracks.Keys))
			{
				TrackEntry current;
				if (!tracks.TryGetValue(index, out current))
					continue;
				current.time += delta;
				while (current != null)
				{
					TrackEntry next = current.next;
					if (next == null || current.time + tolerance < next.delay)
						break;
					// The queued entry takes over, with the time left over from this step.
					next.time = current.time - next.delay;
					tracks[index] = next;
					current = next;
				}
			}
		}
	}
}
