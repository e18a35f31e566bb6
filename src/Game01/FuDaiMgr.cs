/*
 * Opens the FuDai page and feeds server data into it. OnClickFuDaiBtn creates the page through
 * root.OpenPage only while none exists, links it back to this manager and initialises its exchange
 * button. RcvFuDaiData decodes a server packet into the three public fields, adds the count to the
 * lobby item panel and starts a page coroutine, so the page must already be open. ExChangeType
 * sets the sprite on the page's number label.
 */
using A;
using UnityEngine;
using UnityEngine.UI;

namespace Game01
{
    public class FuDaiMgr : MonoBehaviour
    {
        public int FuDaiNumber = 0;
        public int PrizeKind;
        public int PrizeNumber;
        public Game01 root;
        public GameObject FuDaiPagePrefab;
        public FuDaiPage m_FuDaiPage;


        public void OnClickFuDaiBtn()
        {
            // The reference stays set after the first open, so later clicks do nothing.
            if (m_FuDaiPage == null)
            {
                m_FuDaiPage = (FuDaiPage)root.OpenPage(FuDaiPagePrefab, "FuDaiPage", root.transform);
                m_FuDaiPage.m_FuDaiMgr = this;
                SetFuDaiExchangeBtnInit();


            }
        }

        public void SetFuDaiExchangeBtnInit()
        {
            m_FuDaiPage.SetFuDaiExchangeBtnInit();

        }

        // 伺服器回應取得福袋可兌換內容
        //[2] PrizeKind，[3][4][5] FuDai 3位元組，[6][7][8][9] PrizeNumber 4位元組

        public bool RcvFuDaiData(ref byte[] Data)
        {
            FuDaiNumber = NetUtil.b3_to_int32(Data[3], Data[4], Data[5]);
            PrizeKind = Data[2];
            PrizeNumber = NetUtil.b4_to_int32(Data[6], Data[7], Data[8], Data[9]);
            
            // Passes the decoded FuDai count to the lobby item panel.
            Lobby.ItemPanel.addItem(50005, FuDaiNumber, false);
            Coroutine co = StartCoroutine(m_FuDaiPage.SetItemListRoteData());
            // Returns true whatever the packet holds.
            return true;
        }

        public void ExChangeType(int Type)
        {
            // Type values outside 0 to 10 reach the default case and keep "title_lucky", the same
            // as case 0. For example, Type 7 gives "yoe_150".
            string sVal = "title_lucky";
            switch (Type)
            {
                case 0: sVal = "title_lucky"; break;
                case 1: sVal = "ace"; break;
                case 2: sVal = "cafe_300"; break;
                case 3: sVal = "gooods"; break;
                case 4: sVal = "life_150"; break;
                case 5: sVal = "rentetiaCard_300"; break;
                case 6: sVal = "rentetiaCard_500"; break;
                case 7: sVal = "yoe_150"; break;
                case 8: sVal = "yoe_300"; break;
                case 9: sVal = "yoe_500"; break;
                case 10: sVal = "yoe_1000"; break;
                default:
                    break;
            }
            m_FuDaiPage.FuDaiNumberLabel.GetComponent<UISprite>().spriteName = sVal;
        }
    }
}
