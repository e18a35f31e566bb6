/*
 * Plays a frame cycle on two disc sprites, Disc0 to Disc3. initDisc must run first to find the
 * sprites. A caller-driven tick plays a 30-step animation started by StartDisc and then resets
 * both sprites to Disc0. Unity's per-frame Update plays the bonus animation from StratBonusDise
 * until StopBonusDise. Both animations share one counter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Game28
{
    public class Disc : MonoBehaviour
    {
        /// <summary>
        /// Reset by both start methods and by StopBonusDise. tick stops after 30 steps, getB is
        /// indexed by a count, and Update only increments it.
        /// </summary>
        private int m_iCount;
        private int m_iIndex;
        private int m_iIndex1;

        private bool m_bAnimateStart;

        private bool m_bBonusAniStart;

        private UISprite aAnimate;
        private UISprite aAnimate1;
        

        public void initDisc()
        {
            aAnimate = gameObject.transform.Find("aAnimate").gameObject.GetComponent<UISprite>();
            aAnimate1 = gameObject.transform.Find("aAnimate1").gameObject.GetComponent<UISprite>();
            m_bAnimateStart = false;
            m_bBonusAniStart = false;
            
        }

        /// <summary>
        /// 方法功能描述：开始播放动画
        /// </summary>
        public void StartDisc()
        {
            m_iCount = 0;
            m_bAnimateStart = true;
        }

        /// <summary>
        /// 方法功能描述：开始播放奖励动画
        /// </summary>
        public void StratBonusDise()
        {
            m_iCount = 0;
            m_bBonusAniStart = true;
        }

        public void StopBonusDise() {
            m_iCount = 0;
            m_bBonusAniStart = false;
        }

        // 设置计数器
        public void SetCount(int value)
        {
            m_iCount = value;
        }

        // 获得计数器
        public int GetCount()
        {
            return m_iCount;
        }
        //确认是否能闪烁
        public bool getB(int count) {
            bool res;
            List<bool> isShanShuo = new List<bool>{ true, false,true,false,
                true, true,true ,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,true,
                false,true,false,true,false
            };
            res = isShanShuo[count];
            return res;
        }

        public void DiscTick() {
            // The current frame is the last character of the sprite name, so names must end in a
            // digit or int.Parse throws; "Disc2" advances to 3.
            string values = aAnimate.spriteName; 
            char a = values[values.Length - 1];
            string results = aAnimate1.spriteName;
            char b = results[results.Length - 1];
            m_iIndex = int.Parse(a.ToString());
            m_iIndex1 = int.Parse(b.ToString());
            m_iIndex++;
            m_iIndex1++;
            // Stepping past Disc3 sends both sprites back to Disc0 together, so they fall back in
            // step even if they were on different frames.
            if (m_iIndex > 3 || m_iIndex < 0 || m_iIndex1 > 3 || m_iIndex1 < 0)
            {
                aAnimate.spriteName = "Disc0";
                aAnimate1.spriteName = "Disc0";
            }
            else{
                aAnimate.spriteName = "Disc"+m_iIndex;
                aAnimate1.spriteName = "Disc" + m_iIndex1;
            }
        }
        public void tick()
        {
            if (m_bAnimateStart)
            {
                // Counts 1 to 30 each advance a frame; the 31st call stops the animation and shows
                // Disc0.
                m_iCount++;
                if (m_iCount > 30)
                {
                    m_bAnimateStart = false;
                    aAnimate.spriteName = "Disc0";
                    aAnimate1.spriteName = "Disc0";
                    return;
                }
                DiscTick();
                
                
            }
           
        }

        private void Update()
        {
            // Runs every Unity frame with no step limit, so the bonus cycle continues until
            // StopBonusDise clears the flag.
            if (m_bBonusAniStart)
            {
                m_iCount++;
                DiscTick();
            }
        }
    }
}
