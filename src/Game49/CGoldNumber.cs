/*
 * Shows a percentage number that pops in and then shrinks away, driven by a tick count.
 * PlayGoldStay arms a counter that tick advances. The fiftieth tick scales the number up from
 * nothing over 0.2 seconds, and the eightieth tick shrinks it back over 0.3 seconds. Whenever the
 * number changes, the percent sign and the number widget are repositioned from its digit count.
 * m_FUNGoldNum is raised only when a tween finishes after ticking has stopped, which in the tick
 * sequence means after the shrink. init must run first.
 */
using UnityEngine;

namespace Game49
{
    public class CGoldNumber : MonoBehaviour
    {
        public delegate void FUNDEF_Gold();

        public NumberDisplayer m_GoldNum;

        public UISprite m_Percent;

        public TweenScale m_TweenScale;

        private int m_iNum;

        private UIWidget goldWidget;

        private bool m_bTick;

        private int m_iTick;

        public event FUNDEF_Gold m_FUNGoldNum;

        public void init()
        {
            goldWidget = gameObject.transform.Find("num").GetComponent<UIWidget>();
            m_GoldNum.initNumberDisplayer(goldWidget.gameObject, "goldNum", "egg_number", 3, 150, 36, 1);
            m_GoldNum.totelWidth = 106;

            m_GoldNum.SetNumber(70);

            // Places the percent sprite 50 units right of the x the number display reports, then
            // shifts the whole number by getPox for its digit count.
            m_Percent.transform.localPosition = new Vector3(m_GoldNum.getVecX() + 50, m_Percent.transform.localPosition.y, m_Percent.transform.localPosition.z);
            goldWidget.gameObject.transform.localPosition = new Vector3(getPox(m_GoldNum.getNumberLength), 0, 0);

            m_TweenScale.SetOnFinished(onFinish);
        }

        /// <summary>
        /// One or two digits shift by -66 and three digits by -72; any other count leaves 0.
        /// </summary>
        private float getPox(int digitCount)
        {
            float pox = 0;
            switch (digitCount)
            {
                case 1:
                    pox = -66;
                    break;
                case 2:
                    pox = -66;
                    break;
                case 3:
                    pox = -72;
                    break;
            }

            return pox;
        }

        public void PlayGoldStay(int num)
        {
            m_iNum = num;

            m_iTick = 0;
            m_bTick = true;
        }

        public void playGoldNumBig(int num)
        {
            m_GoldNum.SetNumber(num);

            m_Percent.transform.localPosition = new Vector3(m_GoldNum.getVecX() + 50, m_Percent.transform.localPosition.y, m_Percent.transform.localPosition.z);
            goldWidget.gameObject.transform.localPosition = new Vector3(getPox(m_GoldNum.getNumberLength), 0, 0);

            m_TweenScale.from = new Vector3(0, 0, 0);
            m_TweenScale.to = new Vector3(1, 1, 1);
            m_TweenScale.duration = 0.2f;
            m_TweenScale.enabled = true;
            m_TweenScale.style = UITweener.Style.Once;
            m_TweenScale.method = UITweener.Method.Linear;
            m_TweenScale.PlayForward();
        }

        public void PlayGoidNumSmall()
        {
            m_bTick = false;

            m_TweenScale.from = new Vector3(1, 1, 1);
            m_TweenScale.to = new Vector3(0, 0, 0);
            m_TweenScale.duration = 0.3f;
            m_TweenScale.enabled = true;
            m_TweenScale.style = UITweener.Style.Once;
            m_TweenScale.method = UITweener.Method.Linear;
            m_TweenScale.PlayForward();
        }

        private void onFinish()
        {
            // Parks from and to on the current scale before rewinding, so the widget keeps the
            // scale the tween ended on; both play methods set from and to again before playing.
            m_TweenScale.SetStartToCurrentValue();
            m_TweenScale.SetEndToCurrentValue();
            m_TweenScale.ResetToBeginning();

            // After the grow tween m_bTick is still true, so only the shrink, which clears it,
            // reaches the callback.
            if (m_bTick == false)
            {
                if (m_FUNGoldNum != null)
                {
                    m_FUNGoldNum();
                }
            }
        }

        public void tick()
        {
            if (m_bTick == false)
            {
                return;
            }

            m_iTick++;

            // Counts calls, not seconds; after the shrink m_bTick is false, so the counter stays
            // at 80 until PlayGoldStay resets it.
            if (m_iTick == 50)
            {
                playGoldNumBig(m_iNum);
            }
            else if (m_iTick == 80)
            {
                PlayGoidNumSmall();
            }
        }
    }
}
