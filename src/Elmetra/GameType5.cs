/*
 * Sets up a single-prize panel that shows one amount and, in sign mode, a target sign next to an
 * item sign. The two signs match only when the prize is won. Init copies the win flag, the prize
 * and the special-game settings from a BaseDataType.DataType0, then calls SetData. SetData finds
 * the child objects, picks the signs, sets m_iWinMoney and applies the special rate. FrameAniCount
 * reports 1 or 0 from that value, and SingleFrameAniPlay lights the single frame.
 */
using UnityEngine;
using System;
using UnityEngine.Events;

namespace Elmetra
{
    public class GameType5 : BaseGameType
    {

        private UISprite m_targetSign;
        private UISprite m_sign;
        private bool m_bWinMoney;
        private int m_iPrize;
        private NumberDisplayer m_numPic;
        private Transform m_item;
        private UISpriteAnimation m_frameAni;

        private NumberDisplayer m_specialGameNum;
        private UISprite m_ggSign;

        
        private int signPicIndex;

        public override void Init(BaseDataType data)
        {
            BaseDataType.DataType0 _data = (BaseDataType.DataType0)data;
            m_bSpecialGame = _data.m_bSpecialGame;
            m_iSpecialRate = _data.m_iSpecialRate;
            m_bWinMoney = _data.m_bWinMoney;
            m_iPrize = _data.m_iPrize;
            SetData(m_gameType, m_bWinMoney, m_iPrize);
        }
        /// <summary>
        /// In eGameType.Num mode the signs are left as the scene set them; only eGameType.Sign
        /// picks and shows them.
        /// </summary>
        public override void SetData(eGameType gameType,bool isWinPrize,int prize)
        {
            m_targetSign = this.gameObject.transform.Find("targetSign").GetComponent<UISprite>();
            m_item = this.gameObject.transform.Find("item");
            m_sign = m_item.transform.Find("sign").GetComponent<UISprite>();
            m_numPic = m_item.transform.Find("CNum").GetComponent<NumberDisplayer>();
            m_frameAni = m_numPic.transform.Find("frame").GetComponent<UISpriteAnimation>();


            m_specialGameNum = this.gameObject.transform.Find("SpecialGame/CSpecialGameNum").GetComponent<NumberDisplayer>();
            m_ggSign = this.gameObject.transform.Find("SpecialGame/GG").GetComponent<UISprite>();
            switch (gameType)
            {
                case eGameType.Num:

                    break;
                case eGameType.Sign:
                    // The target is drawn from the six indexes 0 to 5. A won prize copies the
                    // target's sprite name exactly.
                    int pickSignIndex = UnityEngine.Random.Range(0, 6);
                    m_targetSign.spriteName = m_strSignNameFront + pickSignIndex;
                    if (isWinPrize)
                    {
                        m_sign.spriteName = m_targetSign.spriteName;
                    }
                    else
                    {
                        // A lost prize redraws until the index differs from the target's, for
                        // example target 2 with item 5.
                        do
                        {
                            signPicIndex = UnityEngine.Random.Range(0, 6);
                        }
                        while (signPicIndex == pickSignIndex);
                        m_sign.spriteName = m_strSignNameFront + signPicIndex;
                    }
                    m_targetSign.alpha = 1;
                    m_sign.alpha = 1;
                    break;
            }
            // Reads the stored m_bWinMoney rather than isWinPrize; Init passes the same value for
            // both.
            if (m_bWinMoney)
            {
                m_iWinMoney = prize;
            }
            if (m_bSpecialGame && m_iSpecialRate != 0)
            m_iWinMoney = m_iWinMoney * m_iSpecialRate;

            // The prize amount is shown whether or not it was won.
            m_numPic.SetMoney(prize,true,0);
            CheckSpecialGame(m_specialGameNum, m_ggSign, m_bSpecialGame, m_iSpecialRate);

            int iTotalWin = GetMoney("5");    
        }

        /// <summary>
        /// There is only one frame, so index is ignored; the guard keeps sound 13 from replaying
        /// once the frame is active.
        /// </summary>
        public override void SingleFrameAniPlay(int index)
        {
            if (!m_frameAni.gameObject.activeSelf)
            {
                AudioSource m_soundSe = SoundManager.GetInstance.PlayOnce(13);
                m_frameAni.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Gives 1 only when the win money, after the special rate, is above zero, so a rate of 0
        /// keeps the prize count at 1.
        /// </summary>
        public override int FrameAniCount()
        {
            if (m_iWinMoney > 0)
            return 1;
            else
            return 0;
        }
    }
}
