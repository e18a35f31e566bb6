/*
 * Holds one shown chat entry: its text, speaker and target, content flags, layout values and head
 * entries. It also tracks the sticker animations the entry shows, which other entries may share.
 * addStickerAnimation raises an animation's useCount once per distinct animation.
 * clearStickerAnimation lowers each count, unregisters any animation that reaches zero from
 * StickerMgr, and destroys its GameObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Lobby
{
	[Obsolete("Deprecated")]
    public class ChatMessage 
    {
        public string Message;//訊息
        public string SpeakName;//發話者
        public string TargetName;//接收訊息者
        public SpeakType SpeakType;//訊息頻道
        public bool isMessageHead;//是否為單一訊息之首
        public bool isContainSticker;//是否包含貼圖訊息
        public bool isContainCustomSticker;//是否包含自訂貼圖訊息
        public bool isContainCustomSound;//是否包含自訂聲音
        public bool isLatest = true; // this message last added.
        /// <summary>
        /// Layout value for the top of this message's text.
        /// </summary>
        public float basePosition;//文字最上方的起始位置

        //----貼圖大小
        public int FrameW = 0;
        public int FrameH = 0;

        //---頭貼
        public List<ChatHead> heads = new List<ChatHead>();

        //---貼圖動畫
        private List<UIStickerAnimation> saList;


        /**
        * 添加UIStickerAnimation
        */
		[Obsolete("Deprecated")]
        public void addStickerAnimation(UIStickerAnimation sa)
        {
            // The list is created on first use, so entries without stickers never allocate one.
            if (saList == null)
            {
                saList = new List<UIStickerAnimation>();
            }

            // Adding the same animation twice to one message counts it only once.
            if (saList.Contains(sa) == false)
            {
                sa.useCount++;
                saList.Add(sa);
            }
            
        }

        /**
         * 清除使用過的資源
         */
		[Obsolete("Deprecated")]
        public void clearStickerAnimation()
        {
            if (saList == null)
            {
                return;
            }


            for (int i = 0; i < saList.Count; i++)
            {
                saList[i].useCount--;

                // An animation no message still uses is unregistered and destroyed immediately.
                if (saList[i].useCount <= 0)
                {
                    StickerMgr.Instance.RemoveSpriteAnimation(saList[i]);
                    UnityEngine.Object.DestroyImmediate(saList[i].gameObject);
                }
                
            }

            // Clearing the list makes a second call a no-op instead of lowering the counts again.
            saList.Clear();

        }
    }
}
