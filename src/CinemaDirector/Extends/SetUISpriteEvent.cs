/*
 * Sets spriteName on an actor's UISprite when the event fires, and on Reverse sets back the name
 * read just before that. CacheState reports each actor's current spriteName to the revert system,
 * under the member name "spriteName".
 */
using UnityEngine;
using System.Collections.Generic;
using CinemaDirector.Helpers;

namespace CinemaDirector.Extends
{
    [CutsceneItem("Sprite", "Set UISprite", CutsceneItemGenre.ActorItem)]
    public class SetUISpriteEvent : CinemaActorEvent, IRevertable
    {
        public string SpriteName;

        [SerializeField] RevertMode editorRevertMode;
        [SerializeField] RevertMode runtimeRevertMode;

        /// <summary>
        /// Only Trigger writes this field, so it holds the name from the most recent Trigger;
        /// before any Trigger it is null, and Reverse assigns null.
        /// </summary>
        string mPreviousName;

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
            // An actor without a UISprite is ignored, and mPreviousName keeps its old value.
            UISprite uisprite = actor.GetComponent<UISprite>();
            if (uisprite != null)
            {
                mPreviousName = uisprite.spriteName;
                uisprite.spriteName = SpriteName;
            }
        }

        public override void Reverse(GameObject actor)
        {
            if (actor == null)
            {
                return;
            }
            UISprite uisprite = actor.GetComponent<UISprite>();
            if (uisprite != null)
            {
                uisprite.spriteName = mPreviousName;
            }
        }

        public RevertInfo[] CacheState()
        {
            List<Transform> actors = new List<Transform>(GetActors());
            List<RevertInfo> revertInfoList = new List<RevertInfo>();

            for (int i = 0; i < actors.Count; ++i)
            {
                Transform actor = actors[i];
                // Null entries and actors without a UISprite add no entry, so the returned array
                // can be empty.
                if( actor != null )
                {
                    UISprite sprite = actors[i].GetComponent<UISprite>();
                    if (sprite != null)
                    {
                        revertInfoList.Add(new RevertInfo(this, sprite, "spriteName", sprite.spriteName));
                    }
                }
            }
            return revertInfoList.ToArray();
        }
    }
}
