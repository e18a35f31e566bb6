/*
 * Drives a player's card-total label and two bet-amount labels in a Unity scene. Callers push
 * values through CardNumShow and the two BetTotalShow methods, and show or hide each display's
 * GameObject with the Active* overloads. CardNumShow either writes the total at once and returns
 * to IDLE, or enters CardNumAnim, where Update switches the label between the total and the total
 * plus 10 every ten frames.
 */
using Game31;
using UnityEngine;


namespace Game31
{
    public class Game31LabelShow : MonoBehaviour
    {
        public enum STATE
        {
            IDLE,           //待機状態
            CardNumAnim,    //カード合計数字呪文
        }

        //カードの合計数値の演出
        public GameObject PlayerTotalNum;
        public UILabel CardNumTotal;
        //通常掛け金表示
        public GameObject PlayerNormalBetMoney;
        public UILabel BetTotal_Normal;
        //ペア掛け金表示
        public GameObject PlayerPairBetMoney;
        public UILabel BetTotal_Pair;

        //カウント用
        private int TimeCount;

        //状態遷移関数
        STATE m_State = Game31LabelShow.STATE.IDLE;

        //最終着地カード合計金額セーブ用
        int SaveNumber;

        void Update()
        {
            switch (m_State)
            {
                case STATE.IDLE:
                    break;
                case STATE.CardNumAnim:
                    // Counts frames, so the rate depends on frame rate. With SaveNumber 11, frames
                    // 1–9 show "11" and frames 10–19 show "21".
                    ++TimeCount;
                    if (TimeCount < 10)
                    {
                        CardNumTotal.text = SaveNumber.ToString();
                    }
                    else if (TimeCount >= 10 && TimeCount < 20)
                    {
                        CardNumTotal.text = (SaveNumber + 10).ToString();
                    }
                    else if (TimeCount == 20)
                    {
                        // Frame 20 writes no text and only restarts the cycle, so "21" stays one
                        // extra frame before frame 1 shows "11" again.
                        TimeCount = 0;
                    }
                    break;
            }
        }

        //受け取った数字の合計金額を更新
        public void CardNumShow(int NumTotal,bool isAim)
        {
            SaveNumber = NumTotal;
            // Restarting the count makes a new animated total start on its plain value rather than
            // mid-cycle.
            if (TimeCount != 0)
            {
                TimeCount = 0;
            }
            if (!isAim)
            {
                CardNumTotal.text = SaveNumber.ToString();
                m_State = STATE.IDLE;
            }
            else
            {
                m_State = STATE.CardNumAnim;
            }
        }

        //通常掛け金表示更新
        public void BetTotalShow_Normal(long BetTotal_N)
        {
            BetTotal_Normal.text = BetTotal_N.ToString();
        }

        //ペア掛け金表示更新
        public void BetTotalShow_Pair(long BetTotal_P)
        {
            BetTotal_Pair.text = BetTotal_P.ToString();
        }

        //ゲットモーションIN・OUT
        public void ActiveNormalBetNum(bool isOpen)
        {
            PlayerNormalBetMoney.SetActive(isOpen);
        }
        public bool ActiveNormalBetNum()
        {
            // activeSelf reads this object's own flag, so it can be true while a hidden parent
            // keeps the display off screen.
            return PlayerNormalBetMoney.activeSelf;
        }
        public void ActivePairBetNum(bool isOpen)
        {
            PlayerPairBetMoney.SetActive(isOpen);
        }
        public bool ActivePairBetNum()
        {
            return PlayerPairBetMoney.activeSelf;
        }
        //カードの合計数値の演出
        public void ActiveCardNum(bool isOpen)
        {
            PlayerTotalNum.SetActive(isOpen);
        }
        public bool ActiveCardNum()
        {
            return PlayerTotalNum.activeSelf;
        }
    }
}
