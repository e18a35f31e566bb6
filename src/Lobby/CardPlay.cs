/*
 * Plays queued card animations one at a time. Play adds a message, a prefab name and a position to
 * three parallel queues, and it starts loading only when the new entry is the only one queued.
 * onAnimLoaded plays the entry at the front, and every failure path calls onAnimFinish so later
 * entries are not stuck. onAnimFinish removes the front entry from all three queues and starts
 * loading the next one. The queues stay the same length because they are always added to and
 * removed from together.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Lobby
{
	public class CardPlay
	{
		/// <summary>
		/// Component of the animation now playing; set back to null in onAnimFinish.
		/// </summary>
		CardAni cardAni = null;
        
        /// <summary>
        /// The front of each queue is the entry currently loading or playing, and it stays there
        /// until onAnimFinish removes it.
        /// </summary>
        private Queue<string> AnimMsgs = new Queue<string>();
        private Queue<string> AnimMission = new Queue<string>();
        private Queue<Vector3> AnimPos = new Queue<Vector3>();

        public void Play(string content, string prefabName, float ix, float iy)
		{
            AnimMsgs.Enqueue(content);
            AnimMission.Enqueue(prefabName);
            AnimPos.Enqueue(new Vector3(ix, iy));

            // A count of 1 means nothing else is loading or playing, so this entry starts now.
            // Otherwise onAnimFinish will start it in turn. Example: Play(A) and then Play(B)
            // before A ends: B waits, and when A finishes, A is removed and B's prefab is loaded.
            if (AnimMsgs.Count == 1)
            {
                Public.BundleLoader.Create(prefabName, onAnimLoaded);
                showBuffIcon(prefabName);
            }
        }

        /// <summary>
        /// Uses Peek and not Dequeue, because onAnimFinish removes the entry. On a null object, a
        /// destroyed XMain, or a missing lobby, panel or CardAni, the loaded object is destroyed
        /// and the entry is skipped.
        /// </summary>
        void onAnimLoaded(GameObject go)
		{
			if( go == null )
			{
                onAnimFinish();
                return;
			}

            if (AnimMsgs.Count == 0)
            {
                Object.Destroy(go);

                onAnimFinish();
                return;
            }

            string content = AnimMsgs.Peek();
            Vector3 pos = AnimPos.Peek();
            
            if (XMain.isDestroy == true)
            {
                Object.Destroy(go);

                onAnimFinish();
                return;
            }

            if (XMain.instance.lobby == null)
            {
                Object.Destroy(go);

                onAnimFinish();
                return;
            }
			
			if( XMain.instance.lobby.cardAnimPanel == null )
			{
				Object.Destroy( go );

                onAnimFinish();
                return;
			}
			
			cardAni = go.GetComponent<CardAni>();
			
			if( cardAni == null )
			{
				Object.Destroy( go );

                onAnimFinish();
                return;
			}
			
			go.transform.parent = XMain.instance.lobby.cardAnimPanel.transform;
			// The queued Vector3 was built from two values, so z is 0.
			go.transform.localPosition = pos;
			
			// onAnimFinish is passed as the completion callback, which is how the next queued
			// entry gets started.
			cardAni.Play( content, onAnimFinish );
		}

		/// <summary>
		/// Returns early on an empty queue. Otherwise it drops the finished front entry and loads
		/// the new front one with its buff icon.
		/// </summary>
		void onAnimFinish()
		{
            cardAni = null;

            if (AnimMsgs.Count == 0)
                return;

            string prefabName = AnimMission.Dequeue();

            AnimMsgs.Dequeue();
            AnimPos.Dequeue();


            if (AnimMsgs.Count > 0)
            {
                string nowPrefabName = AnimMission.Peek();
                Public.BundleLoader.Create(nowPrefabName, onAnimLoaded);
                showBuffIcon(nowPrefabName);
            }

        }

        /// <summary>
        /// Does nothing when XMain is destroyed, when the lobby or basicInfo is missing, or for the
        /// "CardAnim_c" prefab. Otherwise it sets a card buff named after the prefab with "buff"
        /// appended, using the value 1800f.
        /// </summary>
        void showBuffIcon(string prefabName)
        {
            if (XMain.isDestroy == true)
                return;
            if (XMain.instance.lobby == null)
                return;
            if (XMain.instance.lobby.basicInfo == null)
                return;

            if (!string.IsNullOrEmpty(prefabName) && prefabName.Equals("CardAnim_c"))
                return;

            XMain.instance.lobby.basicInfo.setCardBuff(prefabName + "buff", 1800f);

        }
	}
}
