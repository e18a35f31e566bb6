/*
 * Lays out the outer wheel's eight gem items and animates their change. setPrizePos puts each
 * target gem at a fixed offset from a starting slot. It fills the other slots with gem indices not
 * used yet, so that distinct targets give eight distinct gems. Then it either sets the sprites at
 * once or starts a ChangeGem animation on every slot. Each animation swaps its sprite through
 * onChangeGem and reports its end to onAniChangePrizeFinished; after eight reports the owner's
 * callback fires.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Galnevik
{
    public class OutsideWheel : MonoBehaviour
    {
        public delegate void onFinished();
        private onFinished m_onChangePrizeFinished = null;

        /// <summary>
        /// 數字個數
        /// </summary>
        public static int ITEM_NUM = 8;
        /// <summary>
        /// 數字種類個數
        /// </summary>
        public static int PRIZE_GEM_NUM = 8;

        public WheelObj m_Wheel;
        public UISprite[] m_sprItems = new UISprite[8];
        /// <summary>
        /// Offsets from the starting slot for the first to fourth target; for example, starting
        /// slot 5 gives slots 5, 1, 7 and 3.
        /// </summary>
        public int[] m_PrizePos = new int[] { 0, 4, 2, 6 };
        public UISprite[] m_sprMask = new UISprite[8];

        public FadeEffect[] m_fadeEffectMask = new FadeEffect[8];
        public ChangeGem[] m_ChangeGem = new ChangeGem[8];

        /// <summary>
        /// Gem index for each slot; -1 marks a slot not yet filled while setPrizePos runs.
        /// </summary>
        int[] m_PrizeItem = new int[8];
        List<int> m_listCurrrntPrizePos = new List<int>();
        /// <summary>
        /// Gem indices already used this round. The filler loop checks it so that filler gems
        /// differ from the targets and from each other.
        /// </summary>
        List<int> listCheckGems = new List<int>();

        /// <summary>
        /// Sprite name for each gem index, used both for direct display and for the animated swap.
        /// </summary>
        string[] m_sprName = new string[] { "gem_01", "gem_02", "gem_03", "gem_04", "gem_05", "gem_06", "gem_07", "gem_08" };
        private int m_nFirstPrize = 0;

        public void onStartInit(WheelObj.onFinished onWheelRunEnd, onFinished onChangePrizeFinished)
        {
            m_Wheel.onStartInit(true, ITEM_NUM, onWheelRunEnd);
            m_onChangePrizeFinished = onChangePrizeFinished;
            for(int i =0; i < m_ChangeGem.Length; i++)
            {
                m_ChangeGem[i].onStartInit(i, onChangeGem, onAniChangePrizeFinished);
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
            // Reset here so that the eight ChangeGem reports of this round are counted from zero.
            m_nChangePrizeCount = 0;

            listCheckGems.Clear();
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
                listCheckGems.Add(targets[i]);
            }

            //隨機給剩餘獎項
            int randomItem = 0;
            for (int i = 0; i < m_PrizeItem.Length; i++)
            {
                if (m_PrizeItem[i] == -1)
                {
                    // Draws until it finds a gem index not yet in listCheckGems, and the break
                    // leaves as soon as one is stored. With eight gem types and eight slots, k
                    // distinct targets leave exactly 8 - k unused gems for the 8 - k empty slots.
                    do
                    {
                        randomItem = UnityEngine.Random.Range(0, OutsideWheel.PRIZE_GEM_NUM);
                        if(!listCheckGems.Contains(randomItem))
                        {
                            m_PrizeItem[i] = randomItem;
                            listCheckGems.Add(randomItem);
                            break;
                        }
                    }
                    while (listCheckGems.Contains(randomItem));
                }
            }

            // With startInit the sprites are set at once and the ChangeGem animations stopped.
            // Otherwise a sound plays and every ChangeGem animation starts; those animations later
            // change the sprites one by one.
            if (startInit)
            {
                for (int i = 0; i < m_PrizeItem.Length; i++)
                {
                    m_sprItems[i].spriteName = m_sprName[m_PrizeItem[i]];
                }
                for(int i =0; i < m_ChangeGem.Length; i++)
                {
                    m_ChangeGem[i].stop();
                }
            }
            else
            {
                SoundMgr.m_Instance.PlaySound(SoundMgr.m_Instance.bgClose);
                for (int i = 0; i < m_ChangeGem.Length; i++)
                {
                    m_ChangeGem[i].play();
                }
            }
        }

        public void setMaskShow()
        {
            for(int i = 0; i < m_sprMask.Length; i++)
            {
                if(m_listCurrrntPrizePos.Contains(i))
                {
                    m_sprMask[i].alpha = 0f;
                }
                else
                {
                    m_fadeEffectMask[i].fadeIn(10);
                }
            }
        }

        public void setMaskHide()
        {
            for (int i = 0; i < m_sprMask.Length; i++)
            {
                if (m_sprMask[i].alpha > 0f)
                {
                    m_fadeEffectMask[i].fadeOut(10);
                }
                else
                {
                    m_sprMask[i].alpha = 0f;
                }
            }
        }

        /// <summary>
        /// Called back by ChangeGem number index, which received its index in onStartInit; it swaps
        /// that slot to the gem chosen in setPrizePos.
        /// </summary>
        private void onChangeGem(int index)
        {
            m_sprItems[index].spriteName = m_sprName[m_PrizeItem[index]];
        }

        public void onAniChangePrizeFinished()
        {
            // The owner is notified once the count reaches ITEM_NUM (8), one report for each
            // ChangeGem.
            m_nChangePrizeCount++;
            if(m_nChangePrizeCount >= OutsideWheel.ITEM_NUM)
            {
                if(m_onChangePrizeFinished != null)
                {
                    m_onChangePrizeFinished();
                }
            }
        }
    }
}
