/*
 * Wraps one CinemaDirector Cutscene for slot stages. Initialize caches the cutscene's
 * PachiSlotClips and name and subscribes to ActorObtained. On the first actor event, the extra
 * AlteredValues are pushed to every IAlterable found under the actor roots and under the cutscene.
 * play activates the cutscene and enables its cameras once; the two Jump overloads only move
 * running time forward, to a stage's clip or to a time; Stop forces it to the end and deactivates
 * it. Reset unsubscribes and clears all state so the helper can be reused, and every other member
 * needs Initialize first.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using CinemaDirector;
using CinemaDirector.Extends;

namespace PachiSlot.CutsceneTool
{
    public class CutsceneHelper
    {

        private Cutscene mCutscene;
        private AlteredValue[] mExtraArgs;

        /// <summary>
        /// Collected with includeInactive true, so clips on inactive children count for FindClip
        /// and GetEndingTime.
        /// </summary>
        private PachiSlotClip[] mClips;

        /// <summary>
        /// Null until the first play(). Reset clears it, so the next play() enables the cameras
        /// again.
        /// </summary>
        private Camera[] mCameras;

        private string mName;

        public void Initialize(Cutscene cutscene, AlteredValue[] extraArgs)
        {
            mCutscene = cutscene;
            mExtraArgs = extraArgs;
            mClips = cutscene.GetComponentsInChildren<PachiSlotClip>(true);
            mName = mCutscene.name;

            // Must be paired with the unsubscribe in the handler or in Reset, or a stale helper
            // would still react to this cutscene.
            mCutscene.ActorObtained += OnCutsceneObtainedActor;
        }

        public void Reset()
        {
            // Reset works even if Initialize was never called.
            if (mCutscene != null)
            {
                mCutscene.ActorObtained -= OnCutsceneObtainedActor;
            }
            mCutscene = null;
            mExtraArgs = null;
            mClips = null;
            mName = null;
            mCameras = null;
        }

        /// <summary>
        /// With no extra arguments it does nothing after unsubscribing, so arguments are applied at
        /// most once per Initialize.
        /// </summary>
        void OnCutsceneObtainedActor(object sender, CutsceneEventArgs args)
        {
            //++ 한번만 받으면 됨.
            mCutscene.ActorObtained -= OnCutsceneObtainedActor;

            if (null == mExtraArgs || mExtraArgs.Length == 0)
                return;

            // A component found both under an actor root and under the cutscene is listed twice
            // and gets each value twice. Both searches skip inactive objects.
            List<IAlterable> alterables = new List<IAlterable>();

            List<Transform> allActorRoot = GetAllActorRoot();
            for (int i = 0, count = allActorRoot.Count; i < count; i++)
            {
                IAlterable[] components = allActorRoot[i].GetComponentsInChildren<IAlterable>();
                if (null == components) continue;
                alterables.AddRange(components);
            }
            IAlterable[] derivedComponents = mCutscene.GetComponentsInChildren<IAlterable>();
            if (null != derivedComponents)
            {
                alterables.AddRange(derivedComponents);
            }

            // Every argument goes to every alterable; each component decides by name whether it
            // applies. With 3 arguments and N components there are 3N calls, in array order, so a
            // later argument with the same name wins.
            for (int a = 0; a < mExtraArgs.Length; ++a)
            {
                AlteredValue alteredValue = mExtraArgs[a];

                for (int i = 0, count = alterables.Count; i < count; i++)
                {
                    alterables[i].AlterValue(alteredValue.Name, alteredValue.Value);
                }

            }

        }

        /// <summary>
        /// Gathers the distinct root transforms of all actors bound to actor track groups,
        /// resolving each actor's root from its prefab path. Null actors and unresolved roots are
        /// skipped.
        /// </summary>
        List<Transform> GetAllActorRoot()
        {
            List<Transform> roots = new List<Transform>();

            TrackGroup[] trackGroups = mCutscene.GetTrackGroups();
            for (int i = 0; i < trackGroups.Length; ++i)
            {
                var group = (trackGroups[i] as ActorTrackGroup);
                if (null != group)
                {
                    Transform actor = group.Actor;
                    Transform trfmRoot = actor != null ? TransformTool.GetRoot(actor, group.PrefabActor.PrefabRootToActorPath) : null;
                    if(trfmRoot != null)
                    {
                        if(!roots.Contains(trfmRoot))
                        {
                            roots.Add(trfmRoot);
                        }
                    }

                    // An ActorTrackGroup is finished here and is not checked again as a
                    // MultiActorTrackGroup.
                    continue;
                }

                var multiGroup = (trackGroups[i] as MultiActorTrackGroup);
                if (null != multiGroup)
                {
                    List<Transform> actors = multiGroup.Actors;
                    for (int a = 0, count = actors.Count; a < count; a++)
                    {
                        Transform actor = actors[a];
                        // PrefabActors is indexed in step with Actors, so it needs at least as
                        // many entries.
                        Transform trfmRoot = actor != null ? TransformTool.GetRoot(actor, multiGroup.PrefabActors[a].PrefabRootToActorPath) : null;
                        if(trfmRoot != null)
                        {
                            if(!roots.Contains(trfmRoot))
                            {
                                roots.Add(trfmRoot);
                            }
                        }
                    }
                }
            }
                

            return roots;
        }


        public Cutscene.CutsceneState CutsceneState
        {
            get { return mCutscene.State; }
        }

        public bool IsInactive
        {
            get { return mCutscene.State == Cutscene.CutsceneState.Inactive; }
        }

        public bool IsPaused
        {
            get { return mCutscene.State == Cutscene.CutsceneState.Paused; }
        }

        public bool IsLooping
        {
            get { return mCutscene.IsLooping; }
        }

        public string Name
        {
            get { return mName; }
        }

        public void AddPausedHandler(CutsceneHandler handler)
        {
            mCutscene.CutscenePaused += handler;
        }

        public void RemovePausedHandler(CutsceneHandler handler)
        {
            mCutscene.CutscenePaused -= handler;
        }

        public void play()
        {
            //++ 컷씬이 속해있는 Root Node 가 Active False 면 정상 작동 하지 않음.
            if (!mCutscene.gameObject.activeSelf)
                mCutscene.gameObject.SetActive(true);

            if (null == mCameras)
            {
                mCameras = mCutscene.GetComponentsInChildren<Camera>();
                for (int a = 0; a < mCameras.Length; ++a)
                {
                    mCameras[a].enabled = true;
                }
            }

            mCutscene.Play();
        }

        /// <summary>
        /// Throws when the cutscene is inactive, and does nothing if no clip has this stage. When
        /// paused inside the clip, it resumes; when paused before it, it seeks and plays; when
        /// paused after its end, it stays paused. While playing, it only seeks forward: with
        /// Firetime 2.0 and RunningTime 1.5, it sets 2.0333 and plays.
        /// </summary>
        public void Jump(Stage stage)
        {
            if (IsInactive)
                throw new System.InvalidOperationException("Must be playing or paused state.");

            PachiSlotClip clip = FindClip(stage);
            if (clip)
            {
                if (IsPaused)
                {
                    if (mCutscene.RunningTime >= clip.Firetime && mCutscene.RunningTime < clip.EndTime)
                    {
                        mCutscene.Play();
                    }
                    else if (mCutscene.RunningTime < clip.Firetime)
                    {
                        //++ 1프레임을 더해줘서, 원하는 지점으로 점프하지 않는 경우 방지.
                        mCutscene.SetRunningTime(clip.Firetime + (1f / 30f));
                        mCutscene.Play();
                    }

                }
                else
                {
                    if (mCutscene.RunningTime < clip.Firetime)
                    {
                        //++ 1프레임을 더해줘서, 원하는 지점으로 점프하지 않는 경우 방지.
                        mCutscene.SetRunningTime(clip.Firetime + (1f/30f));
                        mCutscene.Play();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first clip with a matching stage in component order, or null.
        /// </summary>
        PachiSlotClip FindClip(Stage stage)
        {
            for (int i = 0, count = mClips.Length; i < count; ++i)
            {
                PachiSlotClip clip = mClips[i];
                if (clip.stage == stage)
                    return clip;
            }

            return null;
        }
        /// <summary>
        /// When paused at or past the last clip's end, it returns without playing. Otherwise the
        /// target is clamped to one 30 fps frame before the end (clips ending at 5.0 and a request
        /// of 10 give 4.9667). It only seeks forward, and Play is called either way.
        /// </summary>
        public void Jump(float time)
        {
            if (IsInactive)
                throw new System.InvalidProgramException("Must be playing or paused state.");


            if (IsPaused)
            {
                if (mCutscene.RunningTime >= GetEndingTime()) return;
            }

            //++ 해당 프레임으로 점프시, Scene 에서 최종 반영이 안되는 예외처리
            time = System.Math.Min(time, GetEndingTime() - (1f / 30f));

            if (time > mCutscene.RunningTime)
            {
                mCutscene.SetRunningTime(time);
            }
            mCutscene.Play();
        }

        /// <summary>
        /// Latest EndTime among the cached clips, or 0 when there are none.
        /// </summary>
        float GetEndingTime()
        {
            float value = 0f;
            for (int i = 0, count = mClips.Length; i < count; ++i)
            {
                value = Mathf.Max(mClips[i].EndTime, value);
            }

            return value;
        }

        /// <summary>
        /// Looping is switched off around the seek to Duration and Stop so the cutscene does not
        /// wrap, then restored. The GameObject is deactivated afterwards, and play() reactivates
        /// it.
        /// </summary>
        public void Stop()
        {
            bool isLooping = mCutscene.IsLooping;
            mCutscene.IsLooping = false;
            mCutscene.SetRunningTime(mCutscene.Duration);
            mCutscene.Stop();
            mCutscene.IsLooping = isLooping;

            if ((mCutscene.gameObject.activeSelf))
                mCutscene.gameObject.SetActive(false);
        }

        /// <summary>
        /// Compares the wrapped cutscene by reference; other must not be null.
        /// </summary>
        public bool CutsceneIsEqual(CutsceneHelper other)
        {
            return mCutscene == other.mCutscene;
        }
    }

}
