// Stand-in for the Spine runtime (Spine): skeleton data, skeleton, skins, bones, transform constraints and the
// animation state with its tracks and events. Nothing is posed or drawn; an animation is only a name, a
// duration and named events at given times, read from a placeholder data file (format below, loaded by
// Spine.Unity.SkeletonDataAsset). Only the members the game calls.
//
// Placeholder skeleton data (JSON; every key optional):
//   {
//     "skins": ["default", "1", "2"],
//     "bones": { "Top": { "x": 0, "y": 0.4 } },
//     "animations": {
//       "Jump": { "duration": 0.6, "events": [ { "name": "Top", "time": 0.3 }, { "name": "Landing", "time": 0.6 } ] },
//       "Idle": { "duration": 1.0 }
//     }
//   }
// - skins: the skin names in data order; "default" is always there (first, when the list leaves it out). SetSkin
//   with a name that is not there throws ArgumentException, as Spine does. A component's initialSkinName is
//   added when missing.
// - bones: fixed local positions (they do not move); FindBone on an unlisted name gives a bone at (0, 0).
// - animations: duration in seconds (default 0.5) and events (name, time in seconds). An animation that is not
//   listed, or any animation when there is no data file, lasts 0.5 s and has no events.
// Playing: AnimationState.Update advances each track by the delta. An event fires when the track time passes
// its time (an event at 0 fires on the first update). Complete fires at the end of each pass: a looping
// animation repeats and completes every pass (events up to the end, then Complete, then the new pass's events);
// a non-looping one completes once and stays current, held at its end. AddAnimation queues an entry that starts
// after the one before it ends (delay <= 0), or after `delay` seconds of it. ToString() gives the current
// animation names of the tracks joined by ", ", or "<none>" when no track plays.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Spine
{
	public class EventData
	{
		internal EventData(string name) { Name = name; }
		public string Name { get; private set; }
	}

	/// <summary>An event fired by an animation at its time.</summary>
	public class Event
	{
		internal Event(EventData data) { Data = data; }
		public EventData Data { get; private set; }
	}

	public class Skin
	{
		/// <summary>Lowercase and public: the game reads it directly, as Spine compiled into the game allowed.</summary>
		public string name;
		public Skin(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public class Bone
	{
		/// <summary>Local position (lowercase, read directly by the game).</summary>
		public float x, y;
		internal Bone(float x, float y) { this.x = x; this.y = y; }
		/// <summary>Bones have no parents here: the world position is the local one.</summary>
		public float WorldX { get { return x; } }
		public float WorldY { get { return y; } }
		public float WorldScaleX { get { return 1f; } }
	}

	public class TransformConstraint
	{
		public float TranslateMix { get; set; } = 1f;
		public float ScaleMix { get; set; } = 1f;
	}

	internal class AnimationInfo
	{
		internal string name;
		internal float duration;
		internal readonly List<KeyValuePair<float, EventData>> events = new List<KeyValuePair<float, EventData>>();
	}

	public class SkeletonData
	{
		internal const float DefaultDuration = 0.5f;

		readonly List<Skin> skins = new List<Skin>();
		readonly Dictionary<string, AnimationInfo> animations = new Dictionary<string, AnimationInfo>();
		internal readonly Dictionary<string, float[]> bones = new Dictionary<string, float[]>();

		public List<Skin> Skins { get { return skins; } }

		public Skin FindSkin(string skinName)
		{
			foreach (Skin s in skins) if (s.name == skinName) return s;
			return null;
		}

		internal void EnsureSkin(string skinName)
		{
			if (FindSkin(skinName) == null) skins.Add(new Skin(skinName));
		}

		internal AnimationInfo FindAnimation(string animationName)
		{
			AnimationInfo info;
			if (animationName != null && animations.TryGetValue(animationName, out info)) return info;
			return new AnimationInfo { name = animationName, duration = DefaultDuration };
		}

		/// <summary>Data with no file: one "default" skin, every animation 0.5 s without events.</summary>
		internal static SkeletonData Empty()
		{
			var data = new SkeletonData();
			data.skins.Add(new Skin("default"));
			return data;
		}

		/// <summary>Reads the placeholder format above; a malformed file is logged as an error and read as far as it goes.</summary>
		internal static SkeletonData Parse(string json, string source)
		{
			var data = new SkeletonData();
			try
			{
				var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
				using (JsonDocument doc = JsonDocument.Parse(json, options))
				{
					JsonElement root = doc.RootElement, part;
					if (root.TryGetProperty("skins", out part))
					{
						foreach (JsonElement s in part.EnumerateArray()) data.skins.Add(new Skin(s.GetString()));
					}
					if (root.TryGetProperty("bones", out part))
					{
						foreach (JsonProperty b in part.EnumerateObject()) data.bones[b.Name] = new[] { Number(b.Value, "x", 0f), Number(b.Value, "y", 0f) };
					}
					if (root.TryGetProperty("animations", out part))
					{
						foreach (JsonProperty a in part.EnumerateObject()) data.animations[a.Name] = ReadAnimation(a.Name, a.Value);
					}
				}
			}
			catch (Exception ex) when (ex is JsonException || ex is InvalidOperationException)
			{
				Debug.LogError("Spine data '" + source + "' could not be read: " + ex.Message);
			}
			if (data.FindSkin("default") == null) data.skins.Insert(0, new Skin("default"));
			return data;
		}

		static AnimationInfo ReadAnimation(string name, JsonElement value)
		{
			var info = new AnimationInfo { name = name, duration = Number(value, "duration", DefaultDuration) };
			JsonElement events;
			if (value.TryGetProperty("events", out events))
			{
				var names = new Dictionary<string, EventData>();
				foreach (JsonElement e in events.EnumerateArray())
				{
					string eventName = e.GetProperty("name").GetString();
					EventData ed;
					if (!names.TryGetValue(eventName, out ed)) names[eventName] = ed = new EventData(eventName);
					info.events.Add(new KeyValuePair<float, EventData>(Number(e, "time", 0f), ed));
				}
				info.events.Sort((p, q) => p.Key.CompareTo(q.Key));
			}
			return info;
		}

		static float Number(JsonElement obj, string key, float fallback)
		{
			JsonElement v;
			return obj.ValueKind == JsonValueKind.Object && obj.TryGetProperty(key, out v) ? (float)v.GetDouble() : fallback;
		}
	}

	public class Skeleton
	{
		readonly SkeletonData data;
		readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
		readonly Dictionary<string, TransformConstraint> constraints = new Dictionary<string, TransformConstraint>();

		/// <summary>The skin set by SetSkin; null means the default skin (lowercase, read directly by the game).</summary>
		public Skin skin;
		/// <summary>Lowercase field and FlipX property are the same flag; the game uses both.</summary>
		public bool flipX;

		public Skeleton(SkeletonData data) { this.data = data; }

		public SkeletonData Data { get { return data; } }
		public bool FlipX { get { return flipX; } set { flipX = value; } }

		/// <summary>Throws ArgumentException when the data has no skin of that name.</summary>
		public void SetSkin(string skinName)
		{
			Skin s = data.FindSkin(skinName);
			if (s == null) throw new ArgumentException("Skin not found: " + skinName, "skinName");
			skin = s;
		}

		public void SetSlotsToSetupPose() { }

		public Bone FindBone(string boneName)
		{
			if (boneName == null) throw new ArgumentNullException("boneName");
			Bone bone;
			if (!bones.TryGetValue(boneName, out bone))
			{
				float[] p;
				bone = data.bones.TryGetValue(boneName, out p) ? new Bone(p[0], p[1]) : new Bone(0f, 0f);
				bones[boneName] = bone;
			}
			return bone;
		}

		public TransformConstraint FindTransformConstraint(string constraintName)
		{
			if (constraintName == null) throw new ArgumentNullException("constraintName");
			TransformConstraint c;
			if (!constraints.TryGetValue(constraintName, out c)) constraints[constraintName] = c = new TransformConstraint();
			return c;
		}
	}

	/// <summary>One animation playing, or queued, on a track.</summary>
	public class TrackEntry
	{
		internal int trackIndex;
		internal AnimationInfo animation;
		internal bool loop;
		/// <summary>Current entry: seconds still to wait before it plays. Queued entry: the time of the entry before it at which it starts.</summary>
		internal float delay;
		internal float trackTime;
		internal bool applied;
		internal TrackEntry next;

		/// <summary>The animation's name.</summary>
		public override string ToString() { return animation == null || animation.name == null ? "<none>" : animation.name; }
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

		/// <summary>Raised when an entry reaches the end of its animation (each pass, when it loops).</summary>
		public event TrackEntryDelegate Complete;
		/// <summary>Raised when an entry's track time passes one of its animation's events.</summary>
		public event TrackEntryEventDelegate Event;

		const float Epsilon = 1e-4f;

		readonly SkeletonData data;
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public AnimationState(SkeletonData data) { this.data = data; }

		/// <summary>Plays the animation on the track at once, replacing what played there and what was queued.</summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry entry = NewEntry(trackIndex, animationName, loop);
			while (tracks.Count <= trackIndex) tracks.Add(null);
			tracks[trackIndex] = entry;
			return entry;
		}

		/// <summary>
		/// Queues the animation after the last entry of the track: with delay &lt;= 0 it starts when that entry
		/// ends (a looping one at the end of its current pass), else after delay seconds of it. On an empty track
		/// it plays after delay seconds.
		/// </summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry entry = NewEntry(trackIndex, animationName, loop);
			TrackEntry last = trackIndex < tracks.Count ? tracks[trackIndex] : null;
			if (last == null)
			{
				while (tracks.Count <= trackIndex) tracks.Add(null);
				tracks[trackIndex] = entry;
				entry.delay = Math.Max(0f, delay);
				return entry;
			}
			while (last.next != null) last = last.next;
			if (delay <= 0)
			{
				float duration = last.animation.duration;
				if (duration > 0) delay += last.loop ? duration * (1 + (int)(last.trackTime / duration)) : duration;
				else delay = 0;
			}
			entry.delay = delay;
			last.next = entry;
			return entry;
		}

		/// <summary>Stops every track; nothing is left playing or queued.</summary>
		public void ClearTracks() { tracks.Clear(); }

		/// <summary>Poses the skeleton; there is no pose here.</summary>
		public bool Apply(Skeleton skeleton) { return true; }

		/// <summary>The animation playing on a track, or null.</summary>
		internal TrackEntry Current(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

		internal void ClearTrack(int trackIndex) { if (trackIndex < tracks.Count) tracks[trackIndex] = null; }

		/// <summary>Advances every track by delta seconds, firing events and Complete as their times pass.</summary>
		internal void Update(float delta)
		{
			for (int i = 0; i < tracks.Count; i++)
			{
				TrackEntry current = tracks[i];
				if (current == null) continue;
				float d = delta;
				if (current.delay > 0)
				{
					current.delay -= d;
					if (current.delay > Epsilon) continue;
					d = Math.Max(0f, -current.delay);
					current.delay = 0;
				}
				if (!Advance(current, d)) continue;
				while (current.next != null && current.trackTime + Epsilon >= current.next.delay)
				{
					TrackEntry next = current.next;
					float over = Math.Max(0f, current.trackTime - next.delay);
					next.delay = 0;
					tracks[i] = next;
					current = next;
					if (!Advance(current, over)) break;
				}
			}
		}

		public override string ToString()
		{
			List<string> names = tracks.Where(t => t != null).Select(t => t.ToString()).ToList();
			return names.Count == 0 ? "<none>" : string.Join(", ", names);
		}

		TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
		{
			if (animationName == null) throw new ArgumentNullException("animationName");
			return new TrackEntry { trackIndex = trackIndex, animation = data.FindAnimation(animationName), loop = loop };
		}

		bool IsCurrent(TrackEntry e) { return e.trackIndex < tracks.Count && tracks[e.trackIndex] == e; }

		/// <summary>
		/// Moves an entry's time on by d; false once a listener has replaced or cleared it. Times are compared a
		/// little ahead (Epsilon), the same way everywhere, so a time reached by adding up frame times fires on
		/// that frame and still fires once.
		/// </summary>
		bool Advance(TrackEntry e, float d)
		{
			bool first = !e.applied;
			e.applied = true;
			float start = e.trackTime + Epsilon, end = e.trackTime + d + Epsilon;
			e.trackTime += d;
			float duration = e.animation.duration;
			if (!e.loop || duration <= 0)
			{
				if (!FireEvents(e, start, Math.Min(end, Math.Max(duration, 0f)), first)) return false;
				if ((first || start < duration) && end >= duration) return Completed(e);
				return true;
			}
			float passStart = (float)Math.Floor(start / duration) * duration;
			float from = start - passStart;
			bool fromPassStart = first;
			while (true)
			{
				float passEnd = passStart + duration;
				if (end < passEnd) return FireEvents(e, from, end - passStart, fromPassStart);
				if (!FireEvents(e, from, duration, fromPassStart)) return false;
				if (!Completed(e)) return false;
				passStart = passEnd;
				from = 0;
				fromPassStart = true;
			}
		}

		/// <summary>Fires the events with from &lt; time &lt;= to, or 0 &lt;= time &lt;= to when fromPassStart.</summary>
		bool FireEvents(TrackEntry e, float from, float to, bool fromPassStart)
		{
			foreach (KeyValuePair<float, EventData> ev in e.animation.events)
			{
				if (ev.Key > to) break;
				if (fromPassStart ? ev.Key < 0 : ev.Key <= from) continue;
				if (Event != null) Event(e, new Spine.Event(ev.Value));
				if (!IsCurrent(e)) return false;
			}
			return true;
		}

		bool Completed(TrackEntry e)
		{
			if (Complete != null) Complete(e);
			return IsCurrent(e);
		}
	}
}
