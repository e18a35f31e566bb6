using UnityEngine;

namespace Game12New
{
    /// <summary>
    /// One tile on the table. Its two-digit code (種類 and 數字, "00" for a face-down tile) picks the
    /// sprite; a dora tile shows its mark.
    /// </summary>
    public class CMahjong : MonoBehaviour
    {
        public UISprite m_spMJ;
        public GameObject m_goDora;
        public string m_sNum = "00";
        public bool m_bLarge;

        public void SetMahjong(string sNum, bool isLarge)
        {
            m_sNum = sNum;
            m_bLarge = isLarge;
            if (m_spMJ == null)
            {
                m_spMJ = GetComponent<UISprite>();
            }
            if (m_spMJ != null)
            {
                m_spMJ.spriteName = (isLarge ? "mjL" : "mjS") + sNum;
            }
        }

        public void SetPos(float x, float y)
        {
            transform.localPosition = new Vector3(x, y, 0f);
        }

        public void SetDepth(int iDepth)
        {
            if (m_spMJ == null)
            {
                m_spMJ = GetComponent<UISprite>();
            }
            if (m_spMJ != null)
            {
                m_spMJ.depth = iDepth;
            }
            if (m_goDora != null && m_goDora.GetComponent<UIWidget>() != null)
            {
                m_goDora.GetComponent<UIWidget>().depth = iDepth + 1;
            }
        }

        public void SetDora(bool bDora)
        {
            if (m_goDora != null)
            {
                m_goDora.SetActive(bDora);
            }
        }
    }
}
