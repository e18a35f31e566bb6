/*
 * Displays one result row: a two-digit round number, the dealer's point, and a player outcome
 * coded 0, 1 or 2, each code with its own text and a colour shared by the outcome and point
 * labels.
 */
using UnityEngine;


namespace Game31
{
    public class Game31ResultUnit : MonoBehaviour
    {
        public UILabel m_txtRound;
        public UILabel m_txtDealerPoint;
        public UILabel m_txtPlayerResult;


        public void setRound(int round)
        {
            m_txtRound.text = round.ToString("D2");
        }

        /// <summary>
        /// Passes round 0, which the three-argument overload treats as leaving the round label
        /// unchanged.
        /// </summary>
        public void setUI( int dealerPoint, int Player)
        {
            setUI(0, dealerPoint, Player);
        }

        public void setUI(int round, int dealerPoint, int Player)
        {
            // Round 7 shows as "07"; zero or negative rounds keep the current text.
            if(round > 0)
            {
                m_txtRound.text = round.ToString("D2");
            }
            //dealer 點數
            if(dealerPoint <= 0)
            {
                m_txtDealerPoint.text = string.Empty;
            }
            else
            {
                m_txtDealerPoint.text = dealerPoint.ToString();
            }

            // A negative code clears the text but keeps the colours from before; codes above 2
            // leave both text and colours untouched.
            if(Player < 0)
            {
                m_txtPlayerResult.text = string.Empty;
            }

            if(Player == 2) //豹子
            {
                m_txtPlayerResult.text = "豹子";
                m_txtPlayerResult.color = new Color32(255, 0, 0, 255);
                m_txtDealerPoint.color = new Color32(255, 0, 0, 255);
            }
            else if(Player == 1) //大
            {
                m_txtPlayerResult.text = "大";
                m_txtPlayerResult.color = new Color32(0, 255, 0, 255);
                m_txtDealerPoint.color = new Color32(0, 255, 0, 255);
            }
            else if(Player == 0) //小
            {
                m_txtPlayerResult.text = "小";
                m_txtPlayerResult.color = new Color32(255, 200, 0, 255);
                m_txtDealerPoint.color = new Color32(255, 200, 0, 255);
            }
        }
    }
}
