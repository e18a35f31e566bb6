// Stands in for Cinema Director's runtime core (the Cutscene player): a Cutscene holds timeline items
// (events at a fire time, actions over a span) in its children, and while playing moves its running
// time on with the engine loop, calling each item in time order and raising its own events.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CinemaDirector.Helpers;

namespace CinemaDirector
{
    public delegate void CutsceneHandler(object sender, CutsceneEventArgs e);

    public class CutsceneEventArgs : EventArgs
    {
    }

    public class Cutscene : MonoBehaviour
    {
        public enum CutsceneState
        {
            Inactive,
            Playing,
            Paused,
        }

        [SerializeField] private float duration = 30f;
        [SerializeField] private bool isLooping = false;

        /// <summary>Raised once the actors of the track groups are known, before the items initialize.</summary>
        public event CutsceneHandler ActorObtained;
        public event CutsceneHandler CutscenePaused;
        public event CutsceneHandler CutsceneFinished;

        private CutsceneState state = CutsceneState.Inactive;
        private float runningTime = 0f;
        /// <summary>Items by fire time; null until the first Play.</summary>
        private TimelineItem[] items;
        private readonly List<RevertInfo> revertCache = new List<RevertInfo>();
        /// <summary>Counts seeks and stops, so a pass over the items stops when an item moves the time.</summary>
        private int seekCount = 0;

        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        public bool IsLooping
        {
            get { return isLooping; }
            set { isLooping = value; }
        }

        public float RunningTime
        {
            get { return runningTime; }
        }

        public CutsceneState State
        {
            get { return state; }
        }

        public TrackGroup[] GetTrackGroups()
        {
            return GetComponentsInChildren<TrackGroup>(true);
        }

        /// <summary>Starts from the running time when inactive, or resumes when paused.</summary>
        public void Play()
        {
            if (state == CutsceneState.Inactive)
            {
                Begin();
                state = CutsceneState.Playing;
            }
            else if (state == CutsceneState.Paused)
            {
                state = CutsceneState.Playing;
                foreach (TimelineItem item in items)
                    if (item.started && !item.ended)
                        item.OnResume();
            }
        }

        public void Pause()
        {
            if (state != CutsceneState.Playing)
                return;
            state = CutsceneState.Paused;
            foreach (TimelineItem item in items)
                if (item.started && !item.ended)
                    item.OnPause();
            if (CutscenePaused != null)
                CutscenePaused(this, new CutsceneEventArgs());
        }

        /// <summary>Stops every item, reverts what was cached for reverting, frees the actors and rewinds.</summary>
        public void Stop()
        {
            if (state == CutsceneState.Inactive)
                return;
            state = CutsceneState.Inactive;
            seekCount++;
            foreach (TimelineItem item in items)
                item.OnStop();
            for (int i = revertCache.Count - 1; i >= 0; i--)
                revertCache[i].Revert();
            revertCache.Clear();
            foreach (TrackGroup group in GetTrackGroups())
                group.FreeActors();
            runningTime = 0f;
            ResetItems();
            if (CutsceneFinished != null)
                CutsceneFinished(this, new CutsceneEventArgs());
        }

        /// <summary>
        /// Moves to time: going forward triggers the events passed, going back reverses them, and every
        /// action is set to its own time.
        /// </summary>
        public void SetRunningTime(float time)
        {
            time = Mathf.Clamp(time, 0f, duration);
            seekCount++;
            float previous = runningTime;
            runningTime = time;
            if (state == CutsceneState.Inactive)
                return;
            int seek = seekCount;
            if (time >= previous)
            {
                foreach (TimelineItem item in items)
                {
                    if (item.IsEvent && !item.started && item.Firetime <= time)
                    {
                        item.started = true;
                        item.OnTrigger();
                        if (seek != seekCount)
                            return;
                    }
                }
            }
            else
            {
                for (int i = items.Length - 1; i >= 0; i--)
                {
                    TimelineItem item = items[i];
                    if (item.IsEvent && item.started && item.Firetime > time)
                    {
                        item.started = false;
                        item.OnReverse();
                        if (seek != seekCount)
                            return;
                    }
                }
            }
            foreach (TimelineItem item in items)
            {
                if (item.IsEvent)
                    continue;
                item.started = item.Firetime <= time;
                item.ended = item.SpanEnd <= time;
                item.OnSetTime(time - item.Firetime, time - previous);
                if (seek != seekCount)
                    return;
            }
        }

        void Update()
        {
            if (state == CutsceneState.Playing)
                Advance(runningTime + Time.deltaTime, Time.deltaTime);
        }

        void Begin()
        {
            items = GetComponentsInChildren<TimelineItem>(true).OrderBy(item => item.Firetime).ToArray();
            ResetItems();
            foreach (TrackGroup group in GetTrackGroups())
                group.ObtainActors();
            if (ActorObtained != null)
                ActorObtained(this, new CutsceneEventArgs());
            revertCache.Clear();
            foreach (IRevertable revertable in GetComponentsInChildren<IRevertable>(true))
                if (revertable.RuntimeRevertMode == RevertMode.Revert)
                    revertCache.AddRange(revertable.CacheState());
            foreach (TimelineItem item in items)
                item.OnInitialize();
        }

        void ResetItems()
        {
            foreach (TimelineItem item in items)
                item.started = item.ended = false;
        }

        struct Point
        {
            public float Time;
            public bool IsEnd;
            public TimelineItem Item;
        }

        /// <summary>
        /// Calls, in time order, what lies up to the new time: event triggers, action starts and ends.
        /// An item that pauses, stops or moves the cutscene ends the pass where it stands.
        /// </summary>
        void Advance(float to, float deltaTime)
        {
            int seek = seekCount;
            float end = Mathf.Min(to, duration);
            var points = new List<Point>();
            foreach (TimelineItem item in items)
            {
                if (!item.started && item.Firetime <= end)
                    points.Add(new Point { Time = item.Firetime, Item = item });
                if (!item.IsEvent && !item.ended && item.SpanEnd <= end)
                    points.Add(new Point { Time = item.SpanEnd, IsEnd = true, Item = item });
            }
            // Ends before starts at one time, so a span that ends pauses before the next one begins.
            foreach (Point point in points.OrderBy(p => p.Time).ThenBy(p => p.IsEnd ? 0 : 1).ToList())
            {
                TimelineItem item = point.Item;
                runningTime = Mathf.Max(runningTime, point.Time);
                if (!item.started)
                {
                    item.started = true;
                    item.OnTrigger();
                    if (seek != seekCount || state != CutsceneState.Playing)
                        return;
                }
                if (point.IsEnd && !item.ended)
                {
                    item.ended = true;
                    item.OnEnd();
                    if (seek != seekCount || state != CutsceneState.Playing)
                        return;
                }
            }
            runningTime = end;
            foreach (TimelineItem item in items)
            {
                if (!item.IsEvent && item.started && !item.ended)
                {
                    item.OnUpdateTime(runningTime - item.Firetime, deltaTime);
                    if (seek != seekCount || state != CutsceneState.Playing)
                        return;
                }
            }
            if (to < duration)
                return;
            if (isLooping)
            {
                runningTime = 0f;
                ResetItems();
            }
            else
            {
                Stop();
            }
        }
    }
}
