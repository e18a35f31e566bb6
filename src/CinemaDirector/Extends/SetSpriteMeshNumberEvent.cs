/*
 * Changes the integer Value of an actor's SpriteMeshNumber by setting, adding or subtracting
 * NumberValue, and restores the earlier Value on Reverse. Trigger saves the old Value before
 * changing it, so Reverse undoes the last Trigger exactly, whatever the mode. CacheState reports
 * each actor's current Value under the name "Value".
 */
using UnityEngine;
using System.Collections.Generic;
using CinemaDirector.Helpers;

namespace CinemaDirector.Extends
{
    [CutsceneItem("Sprite", "Set Sprite Mesh Number", CutsceneItemGenre.ActorItem)]
    public class SetSpriteMeshNumberEvent : CinemaActorEvent, IRevertable
    {
        public int NumberValue;

        /// <summary>
        /// Chooses how NumberValue combines with the current Value; any value other than ADD_VALUE
        /// or SUBTRACT_VALUE, SET_VALUE included, falls through to a plain assignment.
        /// </summary>
        public enum EventType
        {
            SET_VALUE,
            ADD_VALUE,
            SUBTRACT_VALUE,
        }
        public EventType Type;

        [SerializeField] RevertMode editorRevertMode;
        [SerializeField] RevertMode runtimeRevertMode;
        /// <summary>
        /// Stays 0 until the first Trigger, so a Reverse before any Trigger sets Value to 0.
        /// </summary>
        int mPreviousValue;

        public RevertMode EditorRevertMode
        {
            get { return editorRevertMode; }
            set { editorRevertMode = value; }
        }
        public RevertMode RuntimeRevertMode
        {
            get { return runtimeRevertMode; }
            set { runtimeRevertMode = value; }
        }

        public override void Trigger(GameObject actor)
        {
            if (actor == null)
            {
                return;
            }
            SpriteMeshNumber sprite = actor.GetComponent<SpriteMeshNumber>();
            if (sprite != null)
            {
                // For example, with Value 10 and NumberValue 3, ADD gives 13, SUBTRACT gives 7 and
                // SET gives 3, and Reverse returns 10 in each case. Integer arithmetic is
                // unchecked by default, so extreme sums wrap around.
                mPreviousValue = sprite.Value;
                if( Type == EventType.ADD_VALUE )
                {
                    sprite.Value += NumberValue;
                }
                else if( Type == EventType.SUBTRACT_VALUE )
                {
                    sprite.Value -= NumberValue;
                }
                else
                {
                    sprite.Value = NumberValue;
                }
            }
        }

        public override void Reverse(GameObject actor)
        {
            // A null actor or a missing component leaves everything unchanged.
            if (actor != null)
            {
                SpriteMeshNumber sprite = actor.GetComponent<SpriteMeshNumber>();
                if (sprite != null)
                {
                    sprite.Value = mPreviousValue;
                }
            }
        }

        public RevertInfo[] CacheState()
        {
            List<Transform> actors = new List<Transform>(GetActors());
            List<RevertInfo> revertInfoList = new List<RevertInfo>();

            for (int i = 0; i < actors.Count; ++i)
            {
                Transform actor = actors[i];
                // Null entries and actors without a SpriteMeshNumber add nothing, so the array can
                // be empty.
                if (actor != null)
                {
                    SpriteMeshNumber mesh = actors[i].GetComponent<SpriteMeshNumber>();
                    if (mesh != null)
                    {
                        revertInfoList.Add(new RevertInfo(this, mesh, "Value", mesh.Value));
                    }
                }
            }
            return revertInfoList.ToArray();
        }
    }
}
