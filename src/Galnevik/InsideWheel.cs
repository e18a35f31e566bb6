/*
 * Lays out the inner wheel's eight multiplier items and animates their change. setPrizePos places
 * the given multiplier indices at fixed offsets from a starting slot and fills every other slot
 * with a random index. It then either shows the pay values at once or plays a slot effect on every
 * item. The effects report back through onSlotEffectChangePrizeFinished, and the owner's callback
 * fires once eight reports have arrived. play passes the stored starting slot to the wheel, and
 * the mask methods dim every slot except the prize slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace Galnevik
{
    public class InsideWheel : MonoBehaviour
    {
        public delegate void onFinished();
        private onFinished m_onChangePrizeFinished = null;

        /// <summary>
        /// 數字個數
        /// </summary>
        public static int ITEM_NUM = 8;
        /// <summary>
        /// 數字權重個數
        /// </summary>
        public static int PRIZE_MULTPAY_NUM = 8;

        public WheelObj m_Wheel;
        public SlotEffect[] m_SlotEffects = new SlotEffect[8];
        /// <summary>
        /// Offsets from the starting slot for the first to fourth target. For example, with
        /// starting slot 3 the targets land on slots 3, 7, 5 and 1 (3 + 6 = 9, and 9 mod 8 = 1).
        /// </summary>
        public int[] m_PrizePos = new int[] { 0, 4, 2, 6 };
        public UISprite[] m_sprItemBG = new UISprite[8];
        public UISprite[] m_sprMask = new UISprite[8];

        public FadeEffect[] m_fadeEffectMask = new FadeEffect[8];

        /// <summary>
        /// Multiplier index for each slot; -1 marks a slot not yet filled while setPrizePos runs.
        /// </summary>
        int[] m_PrizeItem = new int[8];
        /// <summary>
        /// Slots that hold targets in the current layout; setMaskShow reads it to leave those slots
        /// uncovered.
        /// </summary>
        List<int> m_listCurrrntPrizePos = new List<int>();
        private int m_nFirstPrize = 0;

        public void onStartInit(WheelObj.onFinished onWheelRunEnd, onFinished onChangePrizeFinished)
        {
            m_Wheel.onStartInit(false, ITEM_NUM, onWheelRunEnd);
            m_onChangePrizeFinished = onChangePrizeFinished;
            for (int i = 0; i < m_SlotEffects.Length; i++)
            {
                m_SlotEffects[i].onStartInit(onSlotEffectChangePrizeFinished);
            }
        }

        public void startInit()
        {
            m_Wheel.startInit();
        }

        public void play(int turns)
        {
            m_Wheel.play(turns, m_nFirstPrize);
        }

        private int m_nChangePrizeCount = 0;

        public void setPrizePos(List<int> targets, int firstpos, bool startInit)
        {
            // Reset here so that this round's completion reports are counted from zero.
            m_nChangePrizeCount = 0;

            m_listCurrrntPrizePos.Clear();

            for (int i = 0; i < m_PrizeItem.Length; i++)
            {
                m_PrizeItem[i] = -1;
            }
            m_nFirstPrize = firstpos;

            int pos = 0;
            for (int i = 0; i < targets.Count; i++)
            {
                pos = m_nFirstPrize + m_PrizePos[i];
                pos = pos % ITEM_NUM;
                m_PrizeItem[pos] = targets[i];
                m_listCurrrntPrizePos.Add(pos);
            }

            //隨機給剩餘獎項
            int randomItem = 0;
            for (int i = 0; i < m_PrizeItem.Length; i++)
            {
                if (m_PrizeItem[i] == -1)
                {
                    // Unity's integer Random.Range leaves out its upper bound, so filler indices
                    // run from 0 to PRIZE_MULTPAY_NUM - 2, that is 0 to 6.
                    randomItem = UnityEngine.Random.Range(0, PRIZE_MULTPAY_NUM - 1);
                    m_PrizeItem[i] = randomItem;
                }
            }

            // With startInit the values are shown at once through directSetDownShow; otherwise
            // each slot effect plays the change, and those effects call back into
            // onSlotEffectChangePrizeFinished.
            if (startInit)
            {
                for (int i = 0; i < m_PrizeItem.Length; i++)
                {
                    m_SlotEffects[i].directSetDownShow(GameData.getBonusMultiplePays(m_PrizeItem[i]));
                }
            }
            else
            {
                for (int i = 0; i < m_PrizeItem.Length; i++)
                {
                    m_SlotEffects[i].play(GameData.getBonusMultiplePays(m_PrizeItem[i]));
                }
            }
        }

        /// <summary>
        /// Prize slots get alpha 0 right away while every other slot's mask fades in, so only the
        /// prize items stay uncovered.
        /// </summary>
        public void setMaskShow()
        {
            for (int i = 0; i < m_sprMask.Length; i++)
            {
                if (m_listCurrrntPrizePos.Contains(i))
                {
                    m_sprMask[i].alpha = 0f;
                }
                else
                {
                    m_fadeEffectMask[i].fadeIn(10);
                }
            }
        }

        /// <summary>
        /// Only masks that are still visible are faded out; those already at 0 are set directly.
        /// </summary>
        public void setMaskHide()
        {
            for (int i = 0; i < m_sprMask.Length; i++)
            {
                if(m_sprMask[i].alpha > 0f)
                {
                    m_fadeEffectMask[i].fadeOut(10);
                }
                else
                {
                    m_sprMask[i].alpha = 0f;
                }
            }
        }

        public void clearAllPointColorPos()
        {
            for (int i = 0; i < m_sprItemBG.Length; i++)
            {
                m_sprItemBG[i].spriteName = "db_02r";
            }
        }

        public void onSlotEffectChangePrizeFinished()
        {
            // Counts completion reports. The owner's callback fires once the count reaches
            // PRIZE_MULTPAY_NUM (8), which matches one report from each of eight slot effects.
            m_nChangePrizeCount++;
            if (m_nChangePrizeCount >= InsideWheel.PRIZE_MULTPAY_NUM)
            {
                if (m_onChangePrizeFinished != null)
                {
                    m_onChangePrizeFinished();
                }
            }
        }
    }
}
