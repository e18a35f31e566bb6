/*
 * Target-match game: Init copies DataType2's item records, and SetData binds a target widget plus
 * one item per record, named item0, item1 and so on. The base helpers shuffle the records and give
 * each one a sign, with the winners sharing the target sign. In number mode the signs are numbers
 * shown on the target and on each item's sign number; in sign mode they are sprites. Winnings are
 * the money of every winning record, multiplied by the special rate when one is set.
 * ClickFrameAniIsPlay must run before the frame-animation calls.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Elmetra
{
    public class GameType2 : BaseGameType
    {
        Transform m_targetItem;
        UISprite m_targetSign;
        NumberDisplayer m_targetNumber;
        UIWidget m_targetNumberWidget;
        NumberDisplayer m_specialGameNum;
        UISprite m_ggSign;


        List<GameType2Item> m_listGameTypeItem = new List<GameType2Item>();
        List<BaseDataType.RecordAllItemMoney> m_listItemMoney = new List<BaseDataType.RecordAllItemMoney>();
        /// <summary>
        /// Shuffled records in display order; record i belongs to item i.
        /// </summary>
        List<BaseDataType.RecordAllItemMoney> listNewItemMoney = new List<BaseDataType.RecordAllItemMoney>();
        public List<GameType2Item> m_frameAniPlay = new List<GameType2Item>();

        public override void Init(Elmetra.BaseDataType data)
        {
            Elmetra.BaseDataType.DataType2 data2 = (Elmetra.BaseDataType.DataType2)data;
            m_listItemMoney.AddRange(data2.m_listItemMoney);
            m_bSpecialGame = data2.m_bSpecialGame;
            m_iSpecialRate = data2.m_iSpecialRate;

            SetData(m_gameType, m_listItemMoney);
        }

        public override void SetData(eGameType gameType, List<BaseDataType.RecordAllItemMoney> listItemMoney)
        {
            m_targetItem = gameObject.transform.Find("TargetItem");
            m_targetSign = m_targetItem.transform.Find("targetSign").GetComponent<UISprite>();
            m_targetNumber = m_targetItem.transform.Find("CTargetNum").GetComponent<NumberDisplayer>();
            // The widget is kept so the target number can be hidden through its alpha in sign
            // mode.
            m_targetNumberWidget = m_targetNumber.GetComponent<UIWidget>();
            m_specialGameNum = gameObject.transform.Find("SpecialGame/CSpecialGameNum").GetComponent<NumberDisplayer>();
            m_ggSign = gameObject.transform.Find("SpecialGame/GG").GetComponent<UISprite>();
            for (int i = 0; i < listItemMoney.Count; i++)
            {
                Transform item = gameObject.transform.Find("item" + i);
                m_listGameTypeItem.Add(new GameType2Item(item));
            }

            switch (gameType)
            {
                case eGameType.Num:
                    // Here the signs are numbers from 1 to 99, so the sprites are hidden and the
                    // number widgets carry the signs.
                    listNewItemMoney = SetRandomList(listItemMoney, false, true);
                    for (int i = 0; i < m_listGameTypeItem.Count; i++)
                    {
                        m_listGameTypeItem[i].SetSignAlpha(0f);
                        m_listGameTypeItem[i].SetNum(listNewItemMoney[i].itemMoney);
                        m_listGameTypeItem[i].SetSignNum(listNewItemMoney[i].useSignIndex);
                    }
                    // Type2WinSign is read only after SetRandomList, because that call sets it.
                    m_targetNumber.SetNum(this.Type2WinSign());
                    m_targetSign.alpha = 0f;
                    m_targetNumberWidget.alpha = 1f;
                    break;
                case eGameType.Sign:

                    // Sign mode uses image signs 0 to 5, which become sprite names through the
                    // sign prefix.
                    listNewItemMoney = SetRandomList(listItemMoney, true);
                    for (int i = 0; i < m_listGameTypeItem.Count; i++)
                    {
                        m_listGameTypeItem[i].SetSignAlpha(1f);
                        m_listGameTypeItem[i].SetNum(listNewItemMoney[i].itemMoney);
                        m_listGameTypeItem[i].SetSign(m_strSignNameFront + listNewItemMoney[i].useSignIndex);
                    }
                    m_targetSign.spriteName = m_strSignNameFront + this.Type2WinSign();
                    m_targetSign.alpha = 1f;
                    m_targetNumberWidget.alpha = 0f;

                    break;
            }


            // Order does not matter for the sum. For example, winning records worth 100 and 50
            // with special rate 2 give 300 in total.
            for (int i = 0; i < listItemMoney.Count; i++)
            {
                if (listItemMoney[i].isWin)
                {
                    m_iWinMoney += listItemMoney[i].itemMoney;
                }
            }

            if (m_bSpecialGame)
            {
                if (m_iSpecialRate != 0)
                {
                    m_iWinMoney *= m_iSpecialRate;
                }
            }

            CheckSpecialGame(m_specialGameNum, m_ggSign, m_bSpecialGame, m_iSpecialRate);
            this.GetMoney("2");
        }

        /// <summary>
        /// 處理每個物件的動畫
        /// </summary>
        public override void ClickFrameAniIsPlay()
        {
            for (int i = 0; i < m_listGameTypeItem.Count; i++)
            {
                // The shuffled list is checked, so the highlighted items are the ones showing the
                // winning records.
                if (listNewItemMoney[i].isWin)
                {
                    m_frameAniPlay.Add(m_listGameTypeItem[i]);
                }
            }
        }
        public override void SingleFrameAniPlay(int index)
        {
            // index must be below FrameAniCount, which stays 0 until ClickFrameAniIsPlay has run.
            m_frameAniPlay[index].FrameAniIsPlay(true);
        }
        public override int FrameAniCount()
        {
            return m_frameAniPlay.Count;
        }

        public class GameType2Item
        {
            Transform m_item;
            UISprite m_sign;
            NumberDisplayer m_numPic;
            NumberDisplayer m_numSign;
            UISpriteAnimation m_frameAni;

            public GameType2Item(Transform m_item)
            {
                this.m_sign = m_item.Find("sign").GetComponent<UISprite>();
                this.m_numPic = m_item.Find("CNum").GetComponent<NumberDisplayer>();
                this.m_numSign = m_item.Find("CSignNum").GetComponent<NumberDisplayer>();
                this.m_frameAni = m_numPic.transform.Find("frame").GetComponent<UISpriteAnimation>();
            }

            public void FrameAniIsPlay(bool isPlay)
            {
                // Activation and the sound happen only once, while the frame is still inactive.
                if (!m_frameAni.gameObject.activeSelf)
                {
                    SoundManager.GetInstance.PlayOnce(Music.ItemAniSound);
                    m_frameAni.gameObject.SetActive(isPlay);
                }
            }

            public void SetSignAlpha(float alpha)
            {
                m_sign.alpha = alpha;
            }
            public void SetSign(string spriteName)
            {
                m_sign.spriteName = spriteName;
            }
            /// <summary>
            /// Shows the item's number sign; only number mode sets it.
            /// </summary>
            public void SetSignNum(int num)
            {
                m_numSign.SetNum(num);
            }
            public void SetNum(int money)
            {
                m_numPic.SetMoney(money, true, 0);
            }
        }
    }
}
