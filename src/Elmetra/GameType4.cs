/*
 * Sets up one result panel with several prize items, each showing an amount and three random
 * marks. Three equal marks mean the item won. The marks are numbers in eGameType.Num mode and
 * sprite signs in eGameType.Sign mode. Init reads the prize records and the special-game settings
 * from a BaseDataType.DataType2 and passes them to SetData. SetData builds one GameType4Item per
 * record and fills each from the list that SetRandomList returns, then totals the winning amounts
 * into m_iWinMoney and applies the special rate. Afterwards ClickFrameAniIsPlay collects the
 * winners, and SingleFrameAniPlay and FrameAniCount work through them by index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.Events;

namespace Elmetra
{
    public class GameType4 : BaseGameType
    {
        private NumberDisplayer m_specialGameNum;
        private UISprite m_ggSign;

        private List<GameType4Item> m_listGameTypeItem = new List<GameType4Item>();
        private List<BaseDataType.RecordAllItemMoney> m_listItemMoney = new List<BaseDataType.RecordAllItemMoney>();
        private List<BaseDataType.RecordAllItemMoney> listNewItemMoney = new List<BaseDataType.RecordAllItemMoney>();
        public List<GameType4Item> m_frameAniPlay = new List<GameType4Item>();
        /// <summary>
        /// Wraps one "itemN" object with three mark slots and one amount display; each slot has a
        /// sign sprite and a number display, and the amount display holds the "frame" highlight
        /// animation.
        /// </summary>
        public class GameType4Item
        {
            private Transform m_item;
            private NumberDisplayer m_numPic;
            private string m_strSignNameFront;
            private UISpriteAnimation m_frameAni;
            private Transform[] itemUnit = new Transform[3];
            private UISprite[] m_sign = new UISprite[3];
            private NumberDisplayer[] m_numSign = new NumberDisplayer[3];
            /// <summary>
            /// Expects children "itemHigh/itemUnit0" to "itemUnit2", each holding "sign" and
            /// "CSignNum", plus "CNum" with a "frame" child. signNameFront is the prefix for every
            /// sign sprite name.
            /// </summary>
            public GameType4Item(Transform m_item,string signNameFront)
            {
                m_strSignNameFront = signNameFront;
                for (int i = 0; i < itemUnit.Length; i++)
                {
                    itemUnit[i] =  m_item.Find("itemHigh/itemUnit" + i);
                    m_sign[i] = itemUnit[i].Find("sign").GetComponent<UISprite>();
                    m_numSign[i] = itemUnit[i].Find("CSignNum").GetComponent<NumberDisplayer>();
                }
                m_numPic = m_item.Find("CNum").GetComponent<NumberDisplayer>();
                m_frameAni = m_numPic.transform.Find("frame").GetComponent<UISpriteAnimation>();
            }

            /// <summary>
            /// Does nothing once the frame is active, so repeated calls do not replay sound 13.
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
            /// Alpha 0 hides the sign sprites for number mode, and alpha 1 shows them for sign
            /// mode.
            /// </summary>
            public void SetSignAlpha(float alpha)
            {
                for (int i = 0; i < m_sign.Length; i++)
                {
                    m_sign[i].alpha = alpha;
                }
            }
            /// <summary>
            /// Needs at least three values; each becomes a sprite name by appending it to the
            /// prefix, so the value 3 selects the sprite named prefix plus "3".
            /// </summary>
            public void SetSign(int[] spriteName)
            {
                for (int i = 0; i < m_sign.Length; i++)
                {
                    m_sign[i].spriteName = m_strSignNameFront + spriteName[i];
                }
            }
            /// <summary>
            /// Reads the first three values, one for each number display.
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
        /// Looks up children "item0", "item1" and so on, one per record, so the panel needs at
        /// least that many item objects.
        /// </summary>
        public override void SetData(eGameType gameType, List<BaseDataType.RecordAllItemMoney> listItemMoney)
        {
            m_specialGameNum = this.gameObject.transform.Find("SpecialGame/CSpecialGameNum").GetComponent<NumberDisplayer>();
            m_ggSign = this.gameObject.transform.Find("SpecialGame/GG").GetComponent<UISprite>();

            for (int i = 0; i < listItemMoney.Count; i++)
            {
                Transform item = this.gameObject.transform.Find("item" + i);
                m_listGameTypeItem.Add(new GameType4Item(item, m_strSignNameFront));
            }
            // Number mode hides the sign sprites and fills only the number displays. Sign mode
            // shows the sprites and sets only their names, so the number displays keep their
            // previous values.
            switch (gameType)
            {
                case eGameType.Num:
                    listNewItemMoney = SetRandomList(m_listItemMoney, false, false);
                    for (int i = 0; i < m_listGameTypeItem.Count; i++)
                    {
                        m_listGameTypeItem[i].SetSignAlpha(0);
                        m_listGameTypeItem[i].SetNum(listNewItemMoney[i].itemMoney);
                        m_listGameTypeItem[i].SetSignNum(RandomNunSignOrSign(listNewItemMoney[i].isWin,false));
                    }
                    break;
                case eGameType.Sign:
                    listNewItemMoney = SetRandomList(m_listItemMoney, false, false);
                    for (int i = 0; i < m_listGameTypeItem.Count; i++)
                    {
                        m_listGameTypeItem[i].SetSignAlpha(1);
                        m_listGameTypeItem[i].SetNum(listNewItemMoney[i].itemMoney);
                        m_listGameTypeItem[i].SetSign(RandomNunSignOrSign(listNewItemMoney[i].isWin,true));
                    }
                    break;
            }
            // Totals the winning records in their original order; a shuffled display order does
            // not change the sum. For example, 40 and 60 give 100, and a special rate of 2 then
            // makes it 200.
            for (int i = 0; i < listItemMoney.Count; i++)
            {
                if (listItemMoney[i].isWin)
                {
                    m_iWinMoney += listItemMoney[i].itemMoney;
                }
            }
            if (m_bSpecialGame && m_iSpecialRate != 0)
                m_iWinMoney = m_iWinMoney * m_iSpecialRate;
            CheckSpecialGame(m_specialGameNum, m_ggSign, m_bSpecialGame, m_iSpecialRate);

            GetMoney("4");
        }

        /// <summary>
        /// A win repeats one value in all three slots, for example [4, 4, 4]. Sign values range
        /// from 0 to 5 and number values from 1 to 99.
        /// </summary>
        private int[] RandomNunSignOrSign(bool isWin,bool isSign)
        {
            int value = 0;
            int[] sign = new int[3];
            if (isWin)
            {
                if (isSign)
                {
                    value = UnityEngine.Random.Range(0, 6);
                }
                else
                {
                    value = UnityEngine.Random.Range(1, 100);
                }

                for (int i = 0; i < sign.Length; i++)
                {
                    sign[i] = value;
                }
            }
            else
            {
                // For a loss, each later slot is redrawn only until it differs from slot 0. Slots
                // 1 and 2 may still match each other, as in [4, 1, 1], but all three are never
                // equal.
                for (int i = 0; i < sign.Length; i++)
                {
                    if (i == 0)
                    {
                        if (isSign)
                        {
                            value = UnityEngine.Random.Range(0, 6);
                        }
                        else
                        {
                            value = UnityEngine.Random.Range(1, 100);
                        }
                        sign[0] = value; ;
                    }
                    else
                    {
                        do
                        {
                            if (isSign)
                            {
                                value = UnityEngine.Random.Range(0, 6);
                            }
                            else
                            {
                                value = UnityEngine.Random.Range(1, 100);
                            }
                        }
                        while (sign[0] == value);
                        sign[i] = value;
                    }
                }
            }
            return sign;
        }

        /// <summary>
        /// Adds each winning item in display order; SingleFrameAniPlay indexes this list from 0 to
        /// FrameAniCount() - 1.
        /// </summary>
        public override void ClickFrameAniIsPlay()
        {
            for (int i = 0; i < m_listGameTypeItem.Count; i++)
            {
                if (listNewItemMoney[i].isWin)
                {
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
