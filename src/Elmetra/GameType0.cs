/*
 * Single-prize game: Init unpacks DataType0, and SetData binds the item's number display, frame
 * animation and special-game widgets, sets the winnings and shows the prize. It offers one frame
 * animation when its winnings are above 0 and none otherwise.
 */
using UnityEngine;
namespace Elmetra
{
    public class GameType0 : BaseGameType
    {
        bool m_bWinMoney;
        int m_iPrize;

        NumberDisplayer m_numPic;
        Transform m_item;
        UISpriteAnimation m_frameAni;
        NumberDisplayer m_specialGameNum;
        UISprite m_ggSign;

        public override void Init(Elmetra.BaseDataType data)
        {
            // The cast throws if the card data at this game's index is of another data type.
            Elmetra.BaseDataType.DataType0 data0 = (Elmetra.BaseDataType.DataType0)data;
            m_bSpecialGame = data0.m_bSpecialGame;
            m_iSpecialRate = data0.m_iSpecialRate;
            m_bWinMoney = data0.m_bWinMoney;
            m_iPrize = data0.m_iPrize;

            SetData(m_gameType, m_bWinMoney, m_iPrize);
        }
        public override void SetData(eGameType gameType, bool isWinPrize, int prize)
        {
            m_item = gameObject.transform.Find("item");
            m_numPic = m_item.transform.Find("CNum").GetComponent<NumberDisplayer>();
            m_frameAni = m_numPic.transform.Find("frame").GetComponent<UISpriteAnimation>();
            m_specialGameNum = gameObject.transform.Find("SpecialGame/CSpecialGameNum").GetComponent<NumberDisplayer>();
            m_ggSign = gameObject.transform.Find("SpecialGame/GG").GetComponent<UISprite>();
            // Winnings take the prize when won, else 0; a rate of 0 leaves it alone, so prize 50 at rate 3
            // gives 150.
            m_iWinMoney = isWinPrize ? prize : 0;
            if (m_bSpecialGame)
            {
                if (m_iSpecialRate != 0)
                {
                    m_iWinMoney *= m_iSpecialRate;
                }
            }
            // The prize is displayed whether or not it was won; only m_iWinMoney depends on the
            // win flag.
            m_numPic.SetMoney(prize, true, 0);

            CheckSpecialGame(m_specialGameNum, m_ggSign, m_bSpecialGame, m_iSpecialRate);
            int len = this.GetMoney("0");
        }
        public override void SingleFrameAniPlay(int index)
        {
            // index is ignored; the sound plays and the frame appears only while the frame is
            // still inactive, so later calls do nothing.
            if (!m_frameAni.gameObject.activeSelf)
            {
                SoundManager.GetInstance.PlayOnce(Music.ItemAniSound);
                m_frameAni.gameObject.SetActive(true);
            }
        }
        public override int FrameAniCount()
        {
            if (m_iWinMoney > 0)
            {
                return 1;
            }
            return 0;
        }
    }
}
