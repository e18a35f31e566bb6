/*
 * Runs the betting panel: choosing a room ratio of 100 or 1000, adding bet points one at a time up
 * to 10, and starting a round. Credit is the lobby money divided by the chosen ratio; it is kept
 * locally and goes down as points move into m_Main.m_iBaseBet. SetPoint shows each payout row both
 * as points and as money, which is points times the ratio. Init draws the labels and ratio buttons
 * and arms a reset, so the first bet click zeroes the bet and recomputes credit. OnBtnPlayClick
 * locks the panel's buttons and, outside test mode, the lobby back button, then hands off to
 * m_Main.TxDeal.
 */
using UnityEngine;
using Utility;


namespace Game12New
{
    public class CBetPanel : MonoBehaviour
    {
        #region Var Set
        public Game12Main m_Main;
        public UILabel m_txtBet;
        public UILabel m_txtBonusBet;
        public UILabel m_txtMachineNo;
        public UILabel m_txtCredit;
        public UILabel m_txtRatio;
        public Transform m_tmSelect;
        public UIButton m_btnBet_100;
        public UIButton m_btnBet_1000;
        public UIButton m_btnBet;
        public UIButton m_btnPlay;

        /// <summary>
        /// Highlight for the chosen room; its alpha is 0 while no ratio is chosen and 1 once one
        /// is.
        /// </summary>
        public UISprite m_spSelect;
        public UISprite m_spFlash_1000;
        /// <summary>
        /// Hint object shown only while no ratio has been chosen.
        /// </summary>
        public GameObject m_goBetTip;
        

        public CSpriteNumber[] m_JPNums = new CSpriteNumber[3];
        public CSpriteNumber[] m_PointNums = new CSpriteNumber[8];
        public CSpriteNumber[] m_MoneyNums = new CSpriteNumber[8];

        private int m_iMachineNo;
        /// <summary>
        /// Credit counted in bet points, not money; ResetCredit derives it from the lobby money.
        /// </summary>
        private long m_iCredit;

        /// <summary>
        /// Set by Init and cleared by the first OnBtnBetClick, so only that click restarts the bet
        /// from zero.
        /// </summary>
        private bool m_bReset;

        #region 倍率選擇動畫
        public TweenAlpha m_tweenAlpha;
        /// <summary>
        /// Direction of the current select fade; OnSeletEnd flips it.
        /// </summary>
        private bool m_bForward = true;
        /// <summary>
        /// Selector position: x is -139 for the 100 room (or no room) and 126 for the 1000 room,
        /// while y stays -235.
        /// </summary>
        private Vector2 m_v2Pos = new Vector2(-139,-235);
        #endregion
        #endregion

        public int MachineNo
        {
            get
            {
                return m_iMachineNo;
            }

            set
            {
                m_iMachineNo = value;
                m_txtMachineNo.text = m_iMachineNo.ToString();
            }
        }

        public long Credit
        {
            get
            {
                return m_iCredit;
            }
        }

        public void Init()
        {
            SetText();
            SetBtnRatio();
            // Play starts enabled only when m_iBaseBet already holds a bet.
            m_btnPlay.isEnabled = m_Main.m_iBaseBet != 0;
            m_bReset = true;
        }

        /// <summary>
        /// 重置分數 開局/押注為0才重置
        /// </summary>
        public void ResetCredit(bool bReconnect = false)
        {
            // 測試模式有9999分
            if (Game12Main.m_bTestMode)
            {
                m_iCredit = 9999;
            }
            else
            {
                // A ratio of 0 means no room is chosen yet, and this check also keeps the division
                // below from dividing by zero.
                if (m_Main.m_iBaseRatio == 0)
                {
                    m_iCredit = 0;
                }
                else
                {
                    // Integer division drops the remainder: 12345 money at ratio 100 gives 123
                    // points, and with a bet of 3 in green mode outside a reconnect it becomes
                    // 120.
                    m_iCredit = Lobby.BasicInfo.Money / m_Main.m_iBaseRatio;
                    // 若自己押注的分數還在玩家身上 扣掉
                    if (Game12Main.m_bGreen && !bReconnect)
                        m_iCredit -= m_Main.m_iBaseBet;
                    // 處理負數
                    if (m_iCredit < 0)
                        m_iCredit = 0;
                }
            }
        }

        public void SetBetText()
        {
            m_txtBet.text = m_Main.m_iBaseBet.ToString();
            // Bonus label by bet: 10 gives "4", 6 to 9 give "2", 3 to 5 give "1", and 0 to 2 give
            // "0".
            if(m_Main.m_iBaseBet == 10)
            {
                m_txtBonusBet.text = "4";
            }
            else if(m_Main.m_iBaseBet >= 6)
            {
                m_txtBonusBet.text = "2";
            }
            else if (m_Main.m_iBaseBet >= 3)
            {
                m_txtBonusBet.text = "1";
            }
            else
            {
                m_txtBonusBet.text = "0";
            }
        }

        #region Button
        #region 押注按鈕

        public void OnBtnBetClick()
        {
            m_Main.PlaySound(1);
            #region Reset
            // Only the first click after Init zeroes m_iBaseBet and recomputes credit from the
            // lobby money; later clicks add to the running bet.
            if (m_bReset)
            {
                m_Main.m_iBaseBet = 0;
                ResetCredit();
                m_bReset = false;
            }
            #endregion

            AddBet();
        }
        #endregion

        #region 場次按鈕
        public void OnBtnRatioClick(GameObject obj)
        {
            m_Main.PlaySound(2);
            // Any other object name leaves the ratio unchanged, but the bet is still cleared and
            // the labels are redrawn.
            if (obj.name == "btn100")
            {
                m_Main.m_iBaseRatio = 100;
            }
            else if (obj.name == "btn1000")
            {
                m_Main.m_iBaseRatio = 1000;
            }
            // Switching rooms drops the bet; SetText then recomputes credit for the new ratio, and
            // SetBtnRatio moves the selector and updates the buttons.
            ClearBet();
            SetText();
            SetBtnRatio();
        }
        #endregion

        #region Play
        public void OnBtnPlayClick()
        {
            m_Main.PlaySound(0);
            if (!Game12Main.m_bTestMode)
            {
                if (Game12Main.m_bGreen)
                {
                    // 壓注分數轉換下注額後比較玩家分數
                    if (m_Main.m_iBaseBet * m_Main.m_iBaseRatio > Lobby.BasicInfo.Money)
                    {
                        // Example: a bet of 5 at ratio 1000 needs 5000 money, so with 4000 the box
                        // shows, the bet is dropped, credit is redrawn and TxDeal is not reached.
                        UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32),null,null,MsgBoxType.MsgBoxType_Ok,0);
                        ClearBet();
                        SetText();
                        return;
                    }
                }
            }
            #region Click
            // These buttons are not re-enabled by this method; SetBtnRatio and Init set their
            // states again.
            m_btnPlay.isEnabled = false;
            m_btnBet.isEnabled = false;
            m_btnBet_100.isEnabled = false;
            m_btnBet_1000.isEnabled = false;
            if (!Game12Main.m_bTestMode)
            {
                // 鎖定離開按鈕
                Lobby.BasicInfo.BackEnabled = false;
            }
            #endregion

            m_Main.TxDeal();
        }
        #endregion

        /// <summary>
        /// Leaves m_iCredit unchanged; the callers here follow with SetText to recompute it.
        /// </summary>
        public void ClearBet()
        {
            m_Main.m_iBaseBet = 0; 
            m_txtBet.text = "0";
            m_txtBonusBet.text = "0";
            SetPoint();
            m_btnPlay.isEnabled = false;
        }

        /// <summary>
        /// 場次按鍵 START時更新
        /// </summary>
        private void SetBtnRatio()
        {
            // No room chosen: the room buttons are the only usable ones, the bet button is off,
            // and the selector sits at the 100 position and pulses.
            if (m_Main.m_iBaseRatio == 0)
            {
                // 1000
                if (Lobby.BasicInfo.Level < 50)
                {
                    // Below level 50 the 1000 room button is disabled with the other disabled
                    // sprite, and its flash is hidden.
                    m_btnBet_1000.disabledSprite = "odds__btn_1k_5";
                    m_btnBet_1000.isEnabled = false;
                    m_spFlash_1000.alpha = 0;

                }
                else
                {
                    m_btnBet_1000.disabledSprite = "odds__btn_1k_1";
                    m_btnBet_1000.isEnabled = true;
                    m_spFlash_1000.alpha = 1;
                }
                // 100
                m_btnBet_100.isEnabled = true;

                m_spSelect.alpha = 0;
                NGUITools.SetActive(m_goBetTip, true);
                m_btnBet.isEnabled = false;
                m_v2Pos.x = -139;

                m_tmSelect.localPosition = new Vector3(m_v2Pos.x, m_v2Pos.y);
                m_tweenAlpha.enabled = true;
                PlaySelect(true);
            }
            else
            {
                m_tweenAlpha.enabled = false;
                m_spSelect.alpha = 1;
                // With a room chosen, that room's button is disabled so only the other room can be
                // picked; the 1000 button also needs level 50 or more.
                var b100 = m_Main.m_iBaseRatio == 100;
                m_btnBet_100.isEnabled = !b100;

                if (Lobby.BasicInfo.Level < 50)
                {
                    m_btnBet_1000.disabledSprite = "odds__btn_1k_5";
                    m_btnBet_1000.isEnabled = false;
                }
                else
                {
                    m_btnBet_1000.disabledSprite = "odds__btn_1k_1";
                    m_btnBet_1000.isEnabled = b100;
                }
                NGUITools.SetActive(m_goBetTip, false);

                m_v2Pos.x = b100 == true ? -139 : 126;
                m_tmSelect.localPosition = new Vector3(m_v2Pos.x, m_v2Pos.y);

                m_btnBet.isEnabled = true;
            }
            SetPoint();
        }
        #endregion

        #region Private Function

        /// <summary>
        /// 增加押注分數時判斷為10分封頂
        /// </summary>
        private void AddBet()
        {
            // Once the bet reaches 10, further clicks only show a message, or log one in test
            // mode, and change nothing.
            if (m_Main.m_iBaseBet >= 10)
            {
               if (!Game12Main.m_bTestMode)
                {
                    UIMsgBox.Show(RentetiaUtility.GetSystemMsg(999), null, null, MsgBoxType.MsgBoxType_Ok, 0);
                }
                else
                {
                    Debug.Log("押注額上限");
                }
            }
            else if (m_iCredit == 0)
            {
                UIMsgBox.Show(RentetiaUtility.GetSystemMsg(32), null, null, MsgBoxType.MsgBoxType_Ok, 0);
            }
            else
            {
                // Each click moves one point from credit to bet: credit 7 with bet 2 becomes
                // credit 6 with bet 3, and the bonus label turns "1".
                m_iCredit--;
                m_Main.m_iBaseBet++;
                m_txtCredit.text = m_iCredit.ToString();
                SetBetText();
                SetPoint();
                m_btnPlay.isEnabled = true;
            }
        }

        private void SetPoint()
        {
            // The loop runs over m_PointNums.Length, so m_Main.ARY_POINT and m_MoneyNums need at
            // least that many entries. Example: ARY_POINT[i] of 5, bet 3 and ratio 100 show 15
            // points and 1500 money.
            for (int i = 0; i < m_PointNums.Length; i++)
            {
                var iNumber = m_Main.ARY_POINT[i] * m_Main.m_iBaseBet;
                m_PointNums[i].SetNumber(iNumber);
                m_MoneyNums[i].SetNumber(iNumber * m_Main.m_iBaseRatio);               
            }
        }

        private void SetText()
        {
            m_txtRatio.text = m_Main.m_iBaseRatio.ToString();
            // Credit is recomputed from the lobby money on each call rather than carried over.
            ResetCredit();
            m_txtCredit.text = m_iCredit.ToString();            
        }

        #region 倍率選擇動畫
        public void PlaySelect(bool bForward)
        {
            m_bForward = bForward;
            // Forward fades 0 to 1 in 0.7 s, and backward fades 1 to 0 in 0.5 s after a 0.2 s
            // delay. ResetToBeginning restarts from `from`, so both directions run through
            // PlayForward.
            if (m_bForward)
            {
                m_tweenAlpha.from = 0;
                m_tweenAlpha.to = 1;
                m_tweenAlpha.duration = 0.7f;
                m_tweenAlpha.delay = 0;
                m_tweenAlpha.ResetToBeginning();
                m_tweenAlpha.PlayForward();
            }
            else
            {
                m_tweenAlpha.from = 1;
                m_tweenAlpha.to = 0;
                m_tweenAlpha.duration = 0.5f;
                m_tweenAlpha.delay = 0.2f;
                m_tweenAlpha.ResetToBeginning();
                m_tweenAlpha.PlayForward();
            }
        }

        /// <summary>
        /// Plays the opposite direction each time, so calling it at each tween end keeps the
        /// highlight pulsing.
        /// </summary>
        public void OnSeletEnd()
        {
            PlaySelect(!m_bForward);
        }

        #endregion
        #endregion
    }
}
