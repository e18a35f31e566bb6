/*
 * Sets up one result panel in which each prize item shows an amount and two random numbers, and
 * the order of the two numbers tells whether the item won. Init copies the prize records and the
 * special-game settings from the BaseDataType.DataType2 it is given, then calls SetData. SetData
 * builds one GameType3Item per record, fills them from the list that SetRandomList returns, adds
 * up the winning amounts into m_iWinMoney, and applies the special rate. ClickFrameAniIsPlay then
 * gathers the winning items. After that, SingleFrameAniPlay can light them one by one by index,
 * and FrameAniCount gives how many there are.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

namespace Elmetra
{
    public class GameType3 : BaseGameType
    {
        private NumberDisplayer m_specialGameNum;
        private UISprite m_ggSign;

        private List<GameType3Item> m_listGameTypeItem = new List<GameType3Item>();
        private List<BaseDataType.RecordAllItemMoney> m_listItemMoney = new List<BaseDataType.RecordAllItemMoney>();
        private List<BaseDataType.RecordAllItemMoney> listNewItemMoney = new List<BaseDataType.RecordAllItemMoney>();
        public List<GameType3Item> m_frameAniPlay = new List<GameType3Item>();
        /// <summary>
        /// Wraps one "itemN" object: its CSignNum0 and CSignNum1 number displays and its CNum
        /// amount display, whose "frame" child holds the highlight animation.
        /// </summary>
        public class GameType3Item
        {
            private Transform m_item;
            private NumberDisplayer m_numPic;
            private UISpriteAnimation m_frameAni;

            private NumberDisplayer[] m_numSign = new NumberDisplayer[2];

            public GameType3Item(Transform m_item)
            {
                for (int i = 0; i < m_numSign.Length; i++)
                {
                    m_numSign[i] = m_item.Find("CSignNum" + i.ToString()).GetComponent<NumberDisplayer>();
                }
                m_numPic = m_item.Find("CNum").GetComponent<NumberDisplayer>();
                m_frameAni = m_numPic.transform.Find("frame").GetComponent<UISpriteAnimation>();
            }
            /// <summary>
            /// Acts only while the frame is inactive, so a second call with true neither replays
            /// sound 13 nor restarts the animation.
            /// </summary>
            public void FrameAniIsPlay(bool isPlay)
            {
                if (!m_frameAni.gameObject.activeSelf)
                {
                    SoundManager.GetInstance.PlayOnce(13);
                    m_frameAni.gameObject.SetActive(isPlay);
                }
            }
            /// <summary>
            /// Reads the first two values of numbers, so the array must hold at least two entries.
            /// </summary>
            public void SetSignNum(int[] numbers)
            {
                for (int i = 0; i < m_numSign.Length; i++)
                {
                    m_numSign[i].SetNum(numbers[i]);
                }
            }
            public void SetNum(int money)
            {
                m_numPic.SetMoney(money,true,0);
            }
        }

        public override void Init(BaseDataType data)
        {
            BaseDataType.DataType2 _data = (BaseDataType.DataType2)data;
            m_listItemMoney.AddRange(_data.m_listItemMoney);
            m_bSpecialGame = _data.m_bSpecialGame;
            m_iSpecialRate = _data.m_iSpecialRate;
            SetData(m_gameType, m_listItemMoney);
        }

        /// <summary>
        /// Builds one GameType3Item per record from children named "item0", "item1" and so on, so
        /// the panel needs that many item objects. Only eGameType.Num fills in the items; for any
        /// other type they keep their scene values.
        /// </summary>
        public override void SetData(eGameType gameType, List<BaseDataType.RecordAllItemMoney> listItemMoney)
        {
            m_specialGameNum = this.gameObject.transform.Find("SpecialGame/CSpecialGameNum").GetComponent<NumberDisplayer>();
            m_ggSign = this.gameObject.transform.Find("SpecialGame/GG").GetComponent<UISprite>();
            for (int i = 0; i < listItemMoney.Count; i++)
            {
                Transform item = this.gameObject.transform.Find("item" + i);
                m_listGameTypeItem.Add(new GameType3Item(item));
            }
            switch (gameType)
            {
                case eGameType.Num:
                    // The returned list is kept because ClickFrameAniIsPlay reads its isWin flags
                    // by the same item position that was used for display here.
                    listNewItemMoney = SetRandomList(m_listItemMoney, false, false);
                    for (int i = 0; i < m_listGameTypeItem.Count; i++)
                    {
                        m_listGameTypeItem[i].SetNum(listNewItemMoney[i].itemMoney);
                        m_listGameTypeItem[i].SetSignNum(RandomNunSign(listNewItemMoney[i].isWin));
                    }
                    break;
            }
            // Adds to m_iWinMoney from the original records, so the display order does not change
            // the total. For example, winning amounts of 50 and 20 add 70.
            for (int i = 0; i < listItemMoney.Count; i++)
            {
                if (listItemMoney[i].isWin)
                {
                    m_iWinMoney += listItemMoney[i].itemMoney;
                }
            }
            // A special rate of 0 skips the multiplication; otherwise 70 at rate 3 becomes 210.
            if (m_bSpecialGame && m_iSpecialRate != 0)
                m_iWinMoney = m_iWinMoney * m_iSpecialRate;
            CheckSpecialGame(m_specialGameNum, m_ggSign, m_bSpecialGame, m_iSpecialRate);
            GetMoney("3");
            
        }

        /// <summary>
        /// Picks two different numbers from 1 to 99 and orders them so that the first is larger
        /// when isWin is true and smaller otherwise. For example, drawing 30 and 70 gives [70, 30]
        /// for a win and [30, 70] for a loss.
        /// </summary>
        private int[] RandomNunSign(bool isWin)
        {
            int[] pair = new int[2];

            int sign_a = 0;
            int sign_b = 0;
            sign_a = UnityEngine.Random.Range(1, 100);
            sign_b = UnityEngine.Random.Range(1, 100);

            // Redraws until the two numbers differ, so exactly one of the two ordering branches
            // below matches and both slots of pair are always filled.
            do
            {
                sign_b = UnityEngine.Random.Range(1, 100);
            }
            while (sign_a == sign_b);
            if (isWin && sign_a < sign_b || !isWin && sign_a > sign_b)
            {
                pair[0] = sign_b;
                pair[1] = sign_a;
            }
            else if (!isWin && sign_a < sign_b || isWin && sign_a > sign_b)
            {
                pair[0] = sign_a;
                pair[1] = sign_b;
            }
            return pair;
        }

        /// <summary>
        /// Collects the winning items in display order, so SingleFrameAniPlay takes indexes from 0
        /// to FrameAniCount() - 1 into this list.
        /// </summary>
        public override void ClickFrameAniIsPlay()
        {
            for (int i = 0; i < m_listGameTypeItem.Count; i++)
            {
                if (listNewItemMoney[i].isWin)
                {
                    if (listNewItemMoney[i].isWin)
                        m_frameAniPlay.Add(m_listGameTypeItem[i]);
                }
            }
        }

        public override void SingleFrameAniPlay(int index)
        {
            m_frameAniPlay[index].FrameAniIsPlay(true);
        }

        public override int FrameAniCount()
        {
            return m_frameAniPlay.Count;
        }
    }
}
