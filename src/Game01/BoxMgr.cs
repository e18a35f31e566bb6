using UnityEngine;

namespace Game01
{
    /// <summary>
    /// The treasure-box exchange, beside the lucky bag (FuDaiMgr): the box count comes with the
    /// Game01 info, an exchange answer (packet 10) carries the prize.
    /// [2] PrizeKind, [3][4][5] box count, 3 bytes, [6][7][8][9] PrizeNumber, 4 bytes.
    /// </summary>
    public class BoxMgr : MonoBehaviour
    {
        public int BoxNumber = 0;
        public int PrizeKind;
        public int PrizeNumber;
        public BoxPage m_BoxPage;

        public void SetBoxExchangeBtnInit()
        {
            m_BoxPage.SetBoxExchangeBtnInit();
        }

        public bool RcvBoxData(ref byte[] Data)
        {
            PrizeKind = Data[2];
            BoxNumber = A.NetUtil.b3_to_int32(Data[3], Data[4], Data[5]);
            PrizeNumber = A.NetUtil.b4_to_int32(Data[6], Data[7], Data[8], Data[9]);
            if (m_BoxPage != null)
                m_BoxPage.SetBoxExchangeBtnInit();
            return true;
        }
    }

    /// <summary>The box exchange page: the count on its label, the button live while boxes remain.</summary>
    public class BoxPage : MonoBehaviour
    {
        public BoxMgr m_BoxMgr;
        public UIButton BoxExchangeUIB;
        public UILabel caption;

        public void onClickBack()
        {
            Destroy(gameObject);
        }

        public void SetBoxExchangeBtnInit()
        {
            caption.text = m_BoxMgr.BoxNumber.ToString();
            BoxExchangeUIB.isEnabled = m_BoxMgr.BoxNumber > 0;
        }
    }
}
