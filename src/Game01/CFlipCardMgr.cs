/*
 * Opens the flip-card page once and forwards received flip-card packets to it.
 */
using UnityEngine;

namespace Game01
{
    public class CFlipCardMgr : MonoBehaviour
    {
        public GameObject FlipCardPagePrefab;
        public Game01 root;

        public CFlipCardPage m_FlipCardPage;

        public void OnClickFlipBtn()
        {
            if (m_FlipCardPage == null)
            {
                // A new page is opened only while none is referenced, and it gets a back reference
                // to this manager.
                m_FlipCardPage = root.OpenPage(FlipCardPagePrefab, "CFlipCardPage", root.transform) as CFlipCardPage;
                m_FlipCardPage.m_FlipCardMgr = this;
            }
        }

        public bool RcvFlipCardData(ref byte[] Data)
        {
            ByteArray ByteData = new ByteArray(Data);
            // Skips the first two bytes so that RxResult starts reading at its state byte.
            ByteData.position = 2;
            m_FlipCardPage.RxResult(ByteData);
            return true;
        }
    }
}
