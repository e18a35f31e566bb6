/*
 * Switches the SpriteName of an actor's SpriteMesh component when the event fires, and on Reverse
 * sets back the name read at that moment. CacheState separately reports each actor's current
 * SpriteName to the revert system, paired with the member name "SpriteName".
 */
using UnityEngine;
using System.Collections.Generic;
using CinemaDirector.Helpers;

namespace CinemaDirector.Extends
{
    [CutsceneItem("Sprite", "Set Sprite Mesh", CutsceneItemGenre.ActorItem)]
    public class SetSpriteMeshEvent : CinemaActorEvent, IRevertable
    {
        public string SpriteName;

        [SerializeField] RevertMode editorRevertMode;
        [SerializeField] RevertMode runtimeRevertMode;
        /// <summary>
        /// Only Trigger writes this field, so it holds the name from the most recent Trigger;
        /// before any Trigger it is null, and Reverse assigns that null.
        /// </summary>
        string mPreviousSprite;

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
            // For a null actor nothing happens, and mPreviousSprite keeps its earlier value.
            if (actor == null)
            {
                return;
            }
            SpriteMesh sprite = actor.GetComponent<SpriteMesh>();
            if (sprite != null)
            {
                mPreviousSprite = sprite.SpriteName;
                sprite.SpriteName = SpriteName;
            }
        }

        public override void Reverse(GameObject actor)
        {
            if (actor == null)
            {
                return;
            }
            SpriteMesh sprite = actor.GetComponent<SpriteMesh>();
            if (sprite != null)
            {
                sprite.SpriteName = mPreviousSprite;
            }
        }

        public RevertInfo[] CacheState()
        {
            List<Transform> actors = new List<Transform>(GetActors());
            List<RevertInfo> revertInfoList = new List<RevertInfo>();

            for( int i = 0 ; i < actors.Count ; ++i ) {
                Transform actor = actors[i];
                // Null or destroyed entries are skipped, as are actors without a SpriteMesh, so
                // the array may be shorter than the actor list.
                if( actor != null ) {
                    SpriteMesh mesh = actors[i].GetComponent<SpriteMesh>();
                    if( mesh != null ) {
                        revertInfoList.Add(new RevertInfo(this, mesh, "SpriteName", mesh.SpriteName));
                    }
                }                
            }
            return revertInfoList.ToArray();
        }
    }
}
