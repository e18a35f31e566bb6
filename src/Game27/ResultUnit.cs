/*
 * Fills one history row: a round label, three face sprites named "si" plus each value, the total,
 * and a result label. Result 2, 1 and 0 each choose a text and colour for both the result and the
 * total.
 */
using UnityEngine;

namespace Game27
{
    public class ResultUnit : MonoBehaviour
    {
        public UILabel m_txtRound;
        public UILabel m_txtTotalPoint;
        public UILabel m_txtResult;
        public UISprite[] m_sprSi = new UISprite[3];

        /// <summary>
        /// D2 pads to two digits; for example 7 shows as "07".
        /// </summary>
        public void setRound(int round) => this.m_txtRound.text = round.ToString("D2");

        /// <summary>
        /// Passes round 0, which the full overload treats as "leave the round label as it is".
        /// </summary>
        public void setUI(int si1, int si2, int si3, int totalPoint, int result) => this.setUI(0, si1, si2, si3, totalPoint, result);

        public void setUI(int round, int si1, int si2, int si3, int totalPoint, int result)
        {
            if (round > 0)
                this.m_txtRound.text = round.ToString("D2");
            this.m_sprSi[0].spriteName = "si" + si1.ToString();
            this.m_sprSi[1].spriteName = "si" + si2.ToString();
            this.m_sprSi[2].spriteName = "si" + si3.ToString();
            // A total of 0 or less shows as blank.
            this.m_txtTotalPoint.text = totalPoint > 0 ? totalPoint.ToString() : string.Empty;
            // A negative result only blanks the text and then returns at the last branch without
            // changing colours. Values other than 0, 1 or 2 that are not negative leave the text
            // unchanged.
            if (result < 0)
                this.m_txtResult.text = string.Empty;
            if (result == 2)
            {
                this.m_txtResult.text = "豹子";
                this.m_txtResult.color = new Color32(255, 0, 0, 255);
                this.m_txtTotalPoint.color = new Color32(255, 0, 0, 255);
            }
            else if (result == 1)
            {
                this.m_txtResult.text = "大";
                this.m_txtResult.color = new Color32(0, 255, 0, 255);
                this.m_txtTotalPoint.color = new Color32(0, 255, 0, 255);
            }
            else
            {
                if (result != 0)
                    return;
                this.m_txtResult.text = "小";
                this.m_txtResult.color = new Color32(255, 200, 0, 255);
                this.m_txtTotalPoint.color = new Color32(255, 200, 0, 255);
            }
        }
    }
}
