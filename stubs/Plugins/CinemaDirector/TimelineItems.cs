// Stands in for Cinema Director's timeline items: actor and global events (called once at their fire
// time, reversed when the cutscene goes back past it) and actions (started at their fire time, updated
// each frame, ended after their duration). Actor items act on the actors of the track group they sit
// under.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector
{
    public enum CutsceneItemGenre
    {
        GlobalItem,
        ActorItem,
        TransformItem,
        MecanimItem,
    }

    /// <summary>Names an item for the cutscene editor's menus; playing does not read it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    public class CutsceneItemAttribute : Attribute
    {
        public CutsceneItemAttribute(string category, string label, params CutsceneItemGenre[] genres)
        {
        }
    }

    public abstract class TimelineItem : MonoBehaviour
    {
        [SerializeField] protected float firetime = 0f;

        /// <summary>Set by the cutscene: an event has fired, an action has started / ended.</summary>
        internal bool started, ended;

        public float Firetime
        {
            get { return firetime; }
            set { firetime = value; }
        }

        /// <summary>The cutscene this item sits under.</summary>
        public Cutscene Cutscene
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Cutscene cutscene = t.GetComponent<Cutscene>();
                    if (cutscene != null)
                        return cutscene;
                }
                return null;
            }
        }

        internal virtual bool IsEvent { get { return true; } }
        internal virtual float SpanEnd { get { return firetime; } }

        public virtual void Initialize()
        {
        }

        public virtual void Stop()
        {
        }

        /// <summary>The actors of the track group this item sits under.</summary>
        public List<Transform> GetActors()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                TrackGroup group = t.GetComponent<TrackGroup>();
                if (group != null)
                    return group.GetActors();
            }
            return new List<Transform>();
        }

        internal virtual void OnInitialize() { Initialize(); }
        internal virtual void OnTrigger() { }
        internal virtual void OnReverse() { }
        internal virtual void OnEnd() { }
        internal virtual void OnUpdateTime(float time, float deltaTime) { }
        internal virtual void OnSetTime(float time, float deltaTime) { }
        internal virtual void OnPause() { }
        internal virtual void OnResume() { }
        internal virtual void OnStop() { Stop(); }

        /// <summary>Calls the callback for each actor that is there.</summary>
        internal void ForEachActor(Action<GameObject> callback)
        {
            foreach (Transform actor in GetActors())
                if (actor != null)
                    callback(actor.gameObject);
        }
    }

    /// <summary>An item that lasts duration seconds from its fire time.</summary>
    public abstract class TimelineAction : TimelineItem
    {
        [SerializeField] protected float duration = 0f;

        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }

        public float EndTime
        {
            get { return firetime + duration; }
        }

        internal override bool IsEvent { get { return false; } }
        internal override float SpanEnd { get { return EndTime; } }
    }

    public abstract class CinemaActorEvent : TimelineItem
    {
        public virtual void Initialize(GameObject actor) { }
        public virtual void Trigger(GameObject actor) { }
        public virtual void Reverse(GameObject actor) { }
        public virtual void Stop(GameObject actor) { }

        internal override void OnInitialize() { Initialize(); ForEachActor(Initialize); }
        internal override void OnTrigger() { ForEachActor(Trigger); }
        internal override void OnReverse() { ForEachActor(Reverse); }
        internal override void OnStop() { ForEachActor(Stop); Stop(); }
    }

    public abstract class CinemaActorAction : TimelineAction
    {
        public virtual void Trigger(GameObject actor) { }
        public virtual void End(GameObject actor) { }
        public virtual void UpdateTime(GameObject actor, float time, float deltaTime) { }
        public virtual void SetTime(GameObject actor, float time, float deltaTime) { }
        public virtual void Pause(GameObject actor) { }
        public virtual void Resume(GameObject actor) { }
        public virtual void Stop(GameObject actor) { }

        internal override void OnTrigger() { ForEachActor(Trigger); }
        internal override void OnEnd() { ForEachActor(End); }
        internal override void OnUpdateTime(float time, float deltaTime) { ForEachActor(actor => UpdateTime(actor, time, deltaTime)); }
        internal override void OnSetTime(float time, float deltaTime) { ForEachActor(actor => SetTime(actor, time, deltaTime)); }
        internal override void OnPause() { ForEachActor(Pause); }
        internal override void OnResume() { ForEachActor(Resume); }
        internal override void OnStop() { ForEachActor(Stop); Stop(); }
    }

    public abstract class CinemaGlobalEvent : TimelineItem
    {
        public virtual void Trigger() { }
        public virtual void Reverse() { }

        internal override void OnTrigger() { Trigger(); }
        internal override void OnReverse() { Reverse(); }
    }

    public abstract class CinemaGlobalAction : TimelineAction
    {
        public virtual void Trigger() { }
        public virtual void End() { }

        internal override void OnTrigger() { Trigger(); }
        internal override void OnEnd() { End(); }
    }
}
