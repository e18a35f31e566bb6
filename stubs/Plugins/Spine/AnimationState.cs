// Stands in for the Spine runtime's core (namespace Spine): skeleton data without art, and an
// AnimationState whose tracks play animations in time, raising Start, Event, Complete and End.
// An animation that the data does not hold is blank: it lasts 0 s and has no events.
using System.Collections.Generic;

namespace Spine
{
    public class Event
    {
        public Event(float time, string stringValue, int intValue = 0, float floatValue = 0f)
        {
            Time = time;
            String = stringValue;
            Int = intValue;
            Float = floatValue;
        }

        public float Time { get; private set; }
        public int Int { get; set; }
        public float Float { get; set; }
        public string String { get; set; }
    }

    public class Animation
    {
        internal readonly List<Event> events = new List<Event>();

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string name { get; private set; }
        public float duration { get; set; }

        /// <summary>Adds a keyed event; events fire in time order as a track passes them.</summary>
        public void AddEvent(Event e)
        {
            int i = events.FindLastIndex(x => x.Time <= e.Time);
            events.Insert(i + 1, e);
        }
    }

    public class SkeletonData
    {
        readonly List<Animation> animations = new List<Animation>();

        public List<Animation> Animations
        {
            get { return animations; }
        }

        public Animation FindAnimation(string animationName)
        {
            return animations.Find(a => a.name == animationName);
        }
    }

    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData)
        {
            SkeletonData = skeletonData;
        }

        public SkeletonData SkeletonData { get; private set; }
    }

    public class Skeleton
    {
        public float r = 1f, g = 1f, b = 1f, a = 1f;

        public string Skin { get; private set; }

        public void SetSkin(string skinName)
        {
            Skin = skinName;
        }

        public void SetBonesToSetupPose()
        {
        }

        public void SetSlotsToSetupPose()
        {
        }
    }

    public class TrackEntry
    {
        internal bool started;
        internal bool completed;

        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            this.animation = animation;
            Loop = loop;
        }

        public int TrackIndex { get; private set; }
        public Animation animation { get; private set; }
        public bool Loop { get; set; }
        public float TrackTime { get; internal set; }

        public override string ToString()
        {
            return animation == null ? "<none>" : animation.name;
        }
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

        public event TrackEntryDelegate Start, End, Complete;
        public event TrackEntryEventDelegate Event;

        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public AnimationState(AnimationStateData data)
        {
            Data = data;
        }

        public AnimationStateData Data { get; private set; }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Animation animation = Data.SkeletonData.FindAnimation(animationName) ?? new Animation(animationName, 0f);
            while (tracks.Count <= trackIndex)
                tracks.Add(null);
            ClearTrack(trackIndex);
            var entry = new TrackEntry(trackIndex, animation, loop);
            tracks[trackIndex] = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            TrackEntry entry = GetCurrent(trackIndex);
            if (entry == null)
                return;
            tracks[trackIndex] = null;
            if (entry.started && End != null)
                End(entry);
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++)
                ClearTrack(i);
        }

        /// <summary>
        /// Moves every track on by delta seconds. A track raises Start on its first update, Event for
        /// each keyed event it passes, and Complete each time it reaches the animation's end (a looping
        /// blank animation never completes a loop).
        /// </summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null)
                    continue;
                if (!entry.started)
                {
                    entry.started = true;
                    if (Start != null)
                        Start(entry);
                    if (tracks[i] != entry)
                        continue;
                }
                float from = entry.TrackTime;
                float to = from + delta;
                entry.TrackTime = to;
                Advance(entry, from, to);
            }
        }

        void Advance(TrackEntry entry, float from, float to)
        {
            float duration = entry.animation.duration;
            if (entry.Loop && duration > 0f)
            {
                float cycleStart = (float)System.Math.Floor(from / duration) * duration;
                while (cycleStart < to && IsCurrent(entry))
                {
                    float cycleEnd = cycleStart + duration;
                    RaiseEvents(entry, from - cycleStart, System.Math.Min(to, cycleEnd) - cycleStart);
                    if (to >= cycleEnd && IsCurrent(entry) && Complete != null)
                        Complete(entry);
                    from = cycleEnd;
                    cycleStart = cycleEnd;
                }
            }
            else if (!entry.completed)
            {
                RaiseEvents(entry, from, System.Math.Min(to, duration));
                if (to >= duration && IsCurrent(entry))
                {
                    entry.completed = true;
                    if (Complete != null)
                        Complete(entry);
                }
            }
        }

        void RaiseEvents(TrackEntry entry, float from, float to)
        {
            foreach (Event e in entry.animation.events.ToArray())
            {
                if (e.Time >= from && (e.Time < to || (e.Time == to && to == entry.animation.duration))
                    && IsCurrent(entry) && Event != null)
                    Event(entry, e);
            }
        }

        bool IsCurrent(TrackEntry entry)
        {
            return GetCurrent(entry.TrackIndex) == entry;
        }
    }
}
