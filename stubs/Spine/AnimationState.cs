// Stands in for Spine's AnimationState, TrackEntry, Animation and Event: tracks of timed animations that fire Event at their middle and End when done or replaced.
using System;
using System.Collections.Generic;

namespace Spine {

	public class AnimationState {

		public delegate void StartEndDelegate(AnimationState state, int trackIndex);
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

		public float TimeScale { get; set; }

		SkeletonDataAsset data;
		List<TrackEntry> tracks = new List<TrackEntry>();

		// data gives the length of each animation; without it every one lasts the default time.
		public AnimationState(SkeletonDataAsset data) {
			this.data = data;
			TimeScale = 1f;
		}

		public TrackEntry GetCurrent(int trackIndex) {
			return trackIndex < tracks.Count ? tracks[trackIndex] : null;
		}

		// Plays the animation on the track at once; what played there ends and the queue is dropped.
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
			TrackEntry entry = NewEntry(animationName, loop);
			TrackEntry current = GetCurrent(trackIndex);
			if (current != null) {
				Finish(trackIndex, current);
			}
			while (tracks.Count <= trackIndex) {
				tracks.Add(null);
			}
			tracks[trackIndex] = entry;
			return entry;
		}

		// Queues the animation after the last one of the track. A delay of 0 or less counts from
		// that one's end, a positive delay from its start; on an empty track it plays at once.
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) {
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null) {
				return SetAnimation(trackIndex, animationName, loop);
			}
			while (last.next != null) {
				last = last.next;
			}
			TrackEntry entry = NewEntry(animationName, loop);
			entry.delay = delay <= 0 ? delay + last.Animation.duration : delay;
			last.next = entry;
			return entry;
		}

		public void ClearTrack(int trackIndex) {
			TrackEntry current = GetCurrent(trackIndex);
			if (current != null) {
				Finish(trackIndex, current);
				tracks[trackIndex] = null;
			}
		}

		// Moves every track on by delta seconds times TimeScale and the entry's timeScale. An entry
		// fires Event each time it passes its middle (once if it does not loop). When the next
		// queued entry is due, the current one ends and it takes over; a non-looping entry with
		// nothing queued fires End at its end and stays on its last frame.
		public void Update(float delta) {
			delta *= TimeScale;
			for (int i = 0; i < tracks.Count; i++) {
				TrackEntry entry = tracks[i];
				if (entry == null) {
					continue;
				}
				float duration = entry.Animation.duration;
				float last = entry.time;
				entry.time += delta * entry.timeScale;

				int middles = (int)Math.Floor(entry.time / duration - 0.5f) - (int)Math.Floor(last / duration - 0.5f);
				if (!entry.loop) {
					middles = last < duration / 2 ? Math.Min(middles, 1) : 0;
				}
				// Handlers may set another animation on this track; the old entry then stops here.
				for (int m = 0; m < middles && tracks[i] == entry; m++) {
					entry.OnEvent(this, i, new Event(duration / 2));
				}
				if (tracks[i] != entry) {
					continue;
				}

				TrackEntry next = entry.next;
				if (next != null && entry.time >= next.delay) {
					if (Finish(i, entry)) {
						tracks[i] = next;
					}
				} else if (next == null && !entry.loop && entry.time >= duration) {
					Finish(i, entry);
				}
			}
		}

		TrackEntry NewEntry(string animationName, bool loop) {
			float duration = data != null ? data.GetDuration(animationName) : SkeletonDataAsset.DefaultDuration;
			return new TrackEntry(new Animation(animationName, duration), loop);
		}

		// Fires the entry's End once (its handlers still find it as the track's current entry) and
		// tells whether it is still current, i.e. no handler set another animation meanwhile.
		bool Finish(int trackIndex, TrackEntry entry) {
			if (!entry.ended) {
				entry.ended = true;
				entry.OnEnd(this, trackIndex);
			}
			return tracks[trackIndex] == entry;
		}
	}

	public class TrackEntry {

		public readonly Animation Animation;
		public float timeScale = 1f;
		public event AnimationState.StartEndDelegate End;
		public event AnimationState.EventDelegate Event;

		internal readonly bool loop;
		internal float time;
		// When this queued entry starts, in seconds of the entry before it.
		internal float delay;
		internal TrackEntry next;
		internal bool ended;

		internal TrackEntry(Animation animation, bool loop) {
			Animation = animation;
			this.loop = loop;
		}

		internal void OnEnd(AnimationState state, int trackIndex) {
			if (End != null) {
				End(state, trackIndex);
			}
		}

		internal void OnEvent(AnimationState state, int trackIndex, Spine.Event e) {
			if (Event != null) {
				Event(state, trackIndex, e);
			}
		}
	}

	public class Animation {

		public readonly string name;
		// Seconds of one play.
		public readonly float duration;

		public Animation(string name, float duration) {
			this.name = name;
			this.duration = duration;
		}

		public string Name {
			get { return name; }
		}
	}

	public class Event {

		// The time in its animation at which the event fired.
		public readonly float Time;

		public Event(float time) {
			Time = time;
		}
	}
}
