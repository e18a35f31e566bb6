/*
 * Shows a total bet and a per-line bet in two labels kept in step by the multiplier m_iLineBet
 * passed to Init: writing either value rewrites the other. The label texts are the stored values,
 * parsed back by the getters.
 */
using UnityEngine;


namespace Public
{
    public class CTotalBetMgr : MonoBehaviour
    {
        [SerializeField]
        UILabel m_txtTotalBetTitle = null;

        [SerializeField]
        UILabel m_txtTotalBet = null;
        [SerializeField]
        UILabel m_txtLineBetTitle = null;
        [SerializeField]
        UILabel m_txtLineBet = null;

        int m_iLineBet;

        public void Init(TextBetType eType, int iLineBet)
        {
            m_iLineBet = iLineBet;

            // Only the Normal type changes layout, hiding the line bet labels and moving the total
            // bet labels; the other two types keep the scene layout.
            switch (eType)
            {
                case TextBetType.TextBetType_Normal:
                    m_txtLineBetTitle.gameObject.SetActive(false);
                    m_txtLineBet.gameObject.SetActive(false);

                    m_txtTotalBetTitle.transform.localPosition = new Vector2(-100f, -26f);
                    m_txtTotalBet.transform.localPosition = new Vector2(40f, -26f);
                    break;

                case TextBetType.TextBetType_LineTotalBet:
                    break;

                case TextBetType.TextBetType_Custom:
                    break;
            }
        }

        public int value
        {
            set
            {
                m_txtTotalBet.text = value.ToString();
				// Integer division truncates: total 510 with m_iLineBet 25 shows 20 per line; with
				// m_iLineBet zero or below only the total label changes.
				if (m_iLineBet > 0) 
				{
					m_txtLineBet.text = (value / m_iLineBet).ToString();
				}
            }
            get
            {
                return int.Parse(m_txtTotalBet.text);
            }
        }

        public int linebetValue
        {
            set
            {
                m_txtLineBet.text = value.ToString();
				if (m_iLineBet > 0)
                {
                    // Example: 20 per line with m_iLineBet 25 shows a total of 500.
                    m_txtTotalBet.text = (value * m_iLineBet).ToString();
                }
            }
            get
            {
                return int.Parse(m_txtLineBet.text);
            }
        }

        public void SetTotalBeTitletText(string sText)
        {
            m_txtTotalBetTitle.text = sText;
        }

        public void ShowTotalBet(bool bShow)
        {
            this.GetComponent<UIWidget>().alpha = bShow ? 1 : 0;
        }
    }
}
