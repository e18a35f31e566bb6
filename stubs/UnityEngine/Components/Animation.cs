// Stand-in for UnityEngine.Animation (the legacy animation component) and its clip, state and
// event types: nothing is sampled, but Play/Stop/queues keep which clip plays and its time runs on
// the game clock. A clip with no known length counts as one second long.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationEvent
    {
        public string functionName { get; set; } = string.Empty;
        public string stringParameter { get; set; } = string.Empty;
        public float time { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        readonly List<AnimationEvent> mEvents = new List<AnimationEvent>();

        public float length { get; internal set; } = 1f;
        public AnimationEvent[] events => mEvents.ToArray();

        public void AddEvent(AnimationEvent evt) => mEvents.Add(evt);
    }

    public sealed class AnimationState
    {
        internal readonly AnimationClip clip;
        internal float startTime;

        internal AnimationState(AnimationClip clip) { this.clip = clip; }

        public string name => clip.name;

        internal float Time => UnityEngine.Time.time - startTime;
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> mStates = new List<AnimationState>();
        readonly Queue<AnimationState> mQueue = new Queue<AnimationState>();
        AnimationState mCurrent;

        public AnimationClip clip { get; set; }
        public WrapMode wrapMode { get; set; }

        AnimationState Find(string name)
        {
            foreach (var s in mStates) if (s.name == name) return s;
            return null;
        }

        // A clip the component has no state for yet gets one, as if it were in its clip list.
        AnimationState StateFor(string name)
        {
            var s = Find(name);
            if (s == null)
            {
                var c = clip != null && clip.name == name ? clip : new AnimationClip { name = name };
                mStates.Add(s = new AnimationState(c));
            }
            return s;
        }

        bool Loops => wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || wrapMode == WrapMode.ClampForever;

        // Ends the current clip once its length has run and starts the queued one in its place.
        void Advance()
        {
            while (mCurrent != null && !Loops && mCurrent.Time >= mCurrent.clip.length)
            {
                float end = mCurrent.startTime + mCurrent.clip.length;
                mCurrent = mQueue.Count > 0 ? mQueue.Dequeue() : null;
                if (mCurrent != null) mCurrent.startTime = end;
            }
        }

        public bool isPlaying { get { Advance(); return mCurrent != null; } }

        public bool IsPlaying(string name)
        {
            Advance();
            return mCurrent != null && mCurrent.name == name;
        }

        public bool Play() => clip != null && Play(clip.name);

        public bool Play(string animation)
        {
            if (string.IsNullOrEmpty(animation)) return false;
            Stop();
            mCurrent = StateFor(animation);
            mCurrent.startTime = Time.time;
            return true;
        }

        public AnimationState PlayQueued(string animation)
        {
            Advance();
            var s = StateFor(animation);
            if (mCurrent == null) Play(animation);
            else mQueue.Enqueue(s);
            return s;
        }

        public AnimationState CrossFadeQueued(string animation) => PlayQueued(animation);

        public void Stop()
        {
            mQueue.Clear();
            mCurrent = null;
        }

        public IEnumerator GetEnumerator()
        {
            if (clip != null) StateFor(clip.name);
            return mStates.ToArray().GetEnumerator();
        }
    }
}
