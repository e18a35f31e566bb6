/*
 * Match-three game: Init copies DataType1's prize list, works out the winning values and passes
 * the list to SetData. SetData binds one item per prize, under children named item0, item1 and so
 * on, and shows the prizes in shuffled order. Winnings are the sum of the values that occur
 * exactly three times, multiplied by the special rate when one is set. ClickFrameAniIsPlay has to
 * run before SingleFrameAniPlay or FrameAniCount, because it builds the list of items to
 * highlight.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Elmetra
{
    public class GameType1 : BaseGameType
    {
        NumberDisplayer m_specialGameNum;
        UISprite m_ggSign;

        List<GameType1Item> m_listGameTypeItem = new List<GameType1Item>();
        List<int> m_listPrize = new List<int>();
        List<int> m_listWinMoney = new List<int>();
        /// <summary>
        /// Shuffled prizes in display order; position i is what item i shows, and
        /// ClickFrameAniIsPlay relies on that.
        /// </summary>
        List<int> newPrize = new List<int>();
        public List<GameType1Item> m_frameAniPlay = new List<GameType1Item>();

        public override void Init(Elmetra.BaseDataType data)
        {
            Elmetra.BaseDataType.DataType1 data1 = (Elmetra.BaseDataType.DataType1)data;
            m_listPrize.AddRange(data1.m_listPrize);
            // The winning values must be known before SetData, which sums them.
            m_listWinMoney.AddRange(ClickMoney(m_listPrize));
            m_bSpecialGame = data1.m_bSpecialGame;
            m_iSpecialRate = data1.m_iSpecialRate;

            SetData(m_gameType, m_listPrize);
        }

        public override void SetData(eGameType gameType, List<int> allPrize)
        {
            for (int i = 0; i < allPrize.Count; i++)
            {
                Transform item = gameObject.transform.Find("item" + i);
                m_listGameTypeItem.Add(new GameType1Item(item));
            }

            m_specialGameNum = gameObject.transform.Find("SpecialGame/CSpecialGameNum").GetComponent<NumberDisplayer>();
            m_ggSign = gameObject.transform.Find("SpecialGame/GG").GetComponent<UISprite>();

            switch (gameType)
            {
                case eGameType.Sign:
                    // In sign mode each distinct value gets its own image sign, so three equal
                    // prizes show three equal signs; SetSign reads the sign back from that
                    // mapping.
                    newPrize = SetRandomList(allPrize, true);
                    for (int i = 0; i < m_listGameTypeItem.Count; i++)
                    {
                        m_listGameTypeItem[i].SetSignAlpha(1f);
                        m_listGameTypeItem[i].SetNum(newPrize[i]);
                        m_listGameTypeItem[i].SetSign(m_strSignNameFront + SetSign(newPrize[i]));
                    }
                    break;
                case eGameType.Num:
                    newPrize = SetRandomList(allPrize, false);
                    for (int i = 0; i < m_listGameTypeItem.Count; i++)
                    {
                        // Number mode hides the sign sprite and assigns no signs.
                        m_listGameTypeItem[i].SetSignAlpha(0f);
                        m_listGameTypeItem[i].SetNum(newPrize[i]);
                    }
                    break;
            }

            // Each winning value counts once, so [5, 5, 5, 10] adds 5.
            for (int i = 0; i < m_listWinMoney.Count; i++)
            {
                m_iWinMoney += m_listWinMoney[i];
            }

            if (m_bSpecialGame)
            {
                if (m_iSpecialRate != 0)
                {
                    m_iWinMoney *= m_iSpecialRate;
                }
            }

            CheckSpecialGame(m_specialGameNum, m_ggSign, m_bSpecialGame, m_iSpecialRate);
            this.GetMoney("1");
        }
        /// <summary>
        /// Counts each value in a sorted copy and returns the values seen exactly three times. For
        /// example, [10, 5, 10, 5, 5, 20] sorts to [5, 5, 5, 10, 10, 20] with counts 5:3, 10:2 and
        /// 20:1, so the result is [5]. A value seen four times is not returned.
        /// </summary>
        List<int> ClickMoney(List<int> allPrize)
        {
            List<MoneyData> listMoneyData = new List<MoneyData>();
            List<int> tempPrize = new List<int>();
            List<int> result = new List<int>();

            MoneyData tempData = null;

            tempPrize.AddRange(allPrize);
            tempPrize.Sort();

            for (int i = 0; i < tempPrize.Count; i++)
            {
                tempData = listMoneyData.Find(data => data.m_iMoney == tempPrize[i]);
                if (tempData != null)
                {
                    tempData.m_iSameCount++;
                }
                else
                {
                    tempData = new MoneyData();
                    tempData.m_iSameCount++;
                    tempData.m_iMoney = tempPrize[i];
                    listMoneyData.Add(tempData);
                }
            }

            for (int i = 0; i < listMoneyData.Count; i++)
            {
                if (listMoneyData[i].m_iSameCount == 3)
                {
                    result.Add(listMoneyData[i].m_iMoney);
                }
            }

            return result;
        }
        /// <summary>
        /// 處理每個物件的動畫
        /// </summary>
        public override void ClickFrameAniIsPlay()
        {
            for (int i = 0; i < m_listGameTypeItem.Count; i++)
            {
                // Every item showing a winning value is queued, so all three copies of a winning
                // prize light up; each call appends them again.
                if (m_listWinMoney.Contains(newPrize[i]))
                {
                    m_frameAniPlay.Add(m_listGameTypeItem[i]);
                }
            }

        }
        public override void SingleFrameAniPlay(int index)
        {
            // index must be below FrameAniCount.
            m_frameAniPlay[index].FrameAniIsPlay(true);
        }
        public override int FrameAniCount()
        {
            return m_frameAniPlay.Count;
        }

        public class GameType1Item
        {
            Transform m_item;
            UISprite m_sign;
            NumberDisplayer m_numPic;
            UISpriteAnimation m_frameAni;

            public GameType1Item(Transform m_item)
            {
                this.m_sign = m_item.Find("sign").GetComponent<UISprite>();
                this.m_numPic = m_item.Find("CNum").GetComponent<NumberDisplayer>();
                this.m_frameAni = m_numPic.transform.Find("frame").GetComponent<UISpriteAnimation>();
            }


            /// <summary>
            /// The sound plays and the frame is activated only while the frame is inactive, so
            /// repeated calls do not replay the sound.
            /// </summary>
            public void FrameAniIsPlay(bool isPlay)
            {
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
            public void SetNum(int money)
            {
                m_numPic.SetMoney(money, true, 0);
            }
        }
    }
}
