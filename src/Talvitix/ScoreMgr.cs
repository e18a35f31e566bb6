/*
 * Drives a win-amount display. SetRunScore resets the digit sprites and picks a Combo, YouWin or
 * plain layout. Update, called once per frame, then counts the shown number up toward the total
 * with SmoothDamp while a separate ten-frame fade scales the score in. Once the count is close
 * enough, it snaps to the total and switches to RunScoreDelay. That step counts frames and fires,
 * at fixed offsets, the animator end trigger, the coin effect's move, the m_ScoreAnimEnd callback
 * and finally the reset through CloseScoreMgr. All timing is in frames, and several methods share
 * the index_x and SetPos fields.
 */
using UnityEngine;

namespace Talvitix
{
    public class ScoreMgr : MonoBehaviour
    {
        /// <summary>
        /// Called with the final total once the delay sequence reaches its callback frame.
        /// </summary>
        public delegate void m_delegateScore(int _score);
        /// <summary>
        /// Selects which per-frame step Update runs; Idle runs neither step.
        /// </summary>
        public enum enumScoreAnim
        {
            Idle = 0,
            RunScore_SlotGame = 1,
            RunScoreDelay = 2,
        }
        /// <summary>
        /// Selects which label is shown with the score, where the digits sit vertically and which
        /// animator end trigger fires.
        /// </summary>
        public enum enumShowType
        {
            None = 0,
            Combo = 1,
            YouWin = 2
        }

        public m_delegateScore m_ScoreAnimEnd;
        public enumScoreAnim m_eScoreAnim;

        public CParticleEffect m_CoinEffect;

        /// <summary>
        /// Frame at which RunScoreDelay shows the score at full size, taken from CoinTime; every
        /// later delay step is offset from it.
        /// </summary>
        private int RunCoinTime;	//跑硬幣時間
        /// <summary>
        /// Indexed 0, 1 or 2 by the final total (under 10, under 20000, otherwise), so it needs at
        /// least three entries.
        /// </summary>
        public int[] CoinTime;

        /// <summary>
        /// Frame shift added to each RunScoreDelay step after RunCoinTime, derived from RunCoinTime
        /// and how long the count-up ran.
        /// </summary>
        private int iReviseRunCoin = 0;

        public Transform m_tranCombo;
        public Transform m_tranYouwin;
        /// <summary>
        /// Combo digit sprites from left to right; entries past the combo's digit count are hidden
        /// by alpha.
        /// </summary>
        public UISprite[] m_ComboNum;
        public string m_ComboNumSprName = string.Empty;
        string m_strCombo = string.Empty;

        public int m_ComboNumWidth;

        public Animator m_animator;

        public Transform m_tranScore;
        public UIWidget m_widgetScore;
        /// <summary>
        /// Score digit sprites from left to right; there must be at least as many as the total has
        /// digits.
        /// </summary>
        public UISprite[] m_ScoreNum;
        public string m_ScoreSprName = string.Empty;
        int m_TotalScore;
        string m_strScore = string.Empty;
        public int m_ScoreWidth;
        /// <summary>
        /// 0 idle, 1 grow and fade in, 2 slide down, 3 fade out; each non-zero type runs ten frames
        /// in Update and then returns to 0.
        /// </summary>
        int m_ScoreAnimFadeType = 0;
        /// <summary>
        /// Displayed running value, kept as a float so SmoothDamp can move it by fractions between
        /// whole numbers.
        /// </summary>
        float m_tempScore = 0.0f;
        /// <summary>
        /// Passed to SmoothDamp as its smooth time, so larger values make the count-up slower.
        /// </summary>
        public float m_RunSpeed;
        float fVelocity = 0f;

        /// <summary>
        /// Shared digit position: SetRunScore sets y and z, SetScoreNum rewrites x for each digit,
        /// and fade type 2 moves y.
        /// </summary>
        Vector3 SetPos = new Vector3 (0, 0, 0);
        Vector3 SavePos = new Vector3 (0, 0, 0);
        Vector3 SetScale = new Vector3 (0, 0, 0);

        private enumShowType m_eShowType = 0;
        private bool m_isShowCoinEffect = false;

        /// <summary>
        /// Frame counter for the count-up, reset and reused by RunScoreDelay.
        /// </summary>
        private int m_Tick = 0;

        /// <summary>
        /// Frame counter for the ten-frame fades in Update.
        /// </summary>
        private int m_TickAnim = 0;

        private void Update()
        {
            switch (m_eScoreAnim)
            {
                case enumScoreAnim.RunScore_SlotGame:
                    RunScore_SlotGame();
                    break;
                case enumScoreAnim.RunScoreDelay:
                    RunScoreDelay();
                    break;
            }

            if (m_ScoreAnimFadeType == 0)
                return;
      
            if (m_ScoreAnimFadeType == 1)
            {
                // Frames 1 to 9 each add 0.1 to scale and alpha, taking them from 0 to about 0.9;
                // frame 10 snaps both to exactly 1 so float drift is removed.
                m_TickAnim++;
                if(m_TickAnim < 10)
                {
                    SetScale.x += 0.1f;
                    SetScale.y += 0.1f;
                    SetScale.z += 0.1f;
                    m_tranScore.localScale = SetScale;
                
                    m_widgetScore.alpha += 0.1f;
                }
                else
                {
                    SetScale.x = 1;
                    SetScale.y = 1;
                    SetScale.z = 1;
                    m_tranScore.localScale = SetScale;
                    m_widgetScore.alpha = 1;

                    m_TickAnim = 0;
                    m_ScoreAnimFadeType = 0;
                }
            }
            else if(m_ScoreAnimFadeType == 2)
            {
                m_TickAnim++;
                if (m_TickAnim < 10)
                {
                    // Nine steps of 26 move the digits down 234 units from where SetPos.y stood.
                    SetPos.y -= 26;
                    m_tranScore.localPosition = SetPos;
                }
                else
                {
                    m_TickAnim = 0;
                    m_ScoreAnimFadeType = 0;
                }
            }
            else if(m_ScoreAnimFadeType == 3)
            {
                m_TickAnim++;
                if (m_TickAnim < 10)
                {
                    // Nine steps of 0.1 bring alpha from 1 to about 0.1; the tenth frame forces
                    // zero scale and alpha.
                    m_widgetScore.alpha -= 0.1f;
                }
                else
                {
                    SetScale.x = 0;
                    SetScale.y = 0;
                    SetScale.z = 0;
                    m_tranScore.localScale = SetScale;

                    m_widgetScore.alpha = 0;
                    m_TickAnim = 0;
                    m_ScoreAnimFadeType = 0;
                }
            }
        }

        /// <summary>
        /// Loop counter shared by the methods below as a field, so nested use would overwrite an
        /// outer loop's position.
        /// </summary>
        int index_x = 0;
        /// <summary>
        /// Starts a new display. _ScoreNum is the final total; _iComboNum is drawn only for Combo
        /// and only when above zero; _isShowCoinEffect adds the particle effect. The count, tick
        /// and fade state is all reset at the end, so calling it mid-run restarts from zero.
        /// </summary>
        public void SetRunScore(int _ScoreNum, ScoreMgr.enumShowType _enumShowType, int _iComboNum, bool _isShowCoinEffect)
        {
            m_TotalScore = _ScoreNum;
            // Clearing the SmoothDamp velocity stops speed from a previous run carrying into this
            // count-up.
            fVelocity = 0f;
            SetPos.z = 0;

            m_eShowType = _enumShowType;
            m_isShowCoinEffect = _isShowCoinEffect;

            if(m_animator)
            {
                m_animator.gameObject.SetActive(true);
            }
            // Digits sit at y 7 under a Combo or YouWin label and at 55 when no label is shown.
            SetPos.y = 7;

            if (m_eShowType == ScoreMgr.enumShowType.Combo)
            {
                m_tranCombo.gameObject.SetActive(true);
                m_tranYouwin.gameObject.SetActive(false);

                for (index_x = 0; index_x < m_ComboNum.Length; index_x++)
                {
                    m_ComboNum[index_x].gameObject.SetActive(true);
                }

                if (_iComboNum > 0)
                {
                    SetComboNum(_iComboNum);
                }
                
            }
            else if (m_eShowType == ScoreMgr.enumShowType.YouWin)
            {
                m_tranCombo.gameObject.SetActive(false);
                m_tranYouwin.gameObject.SetActive(true);

                for (index_x = 0; index_x < m_ComboNum.Length; index_x++)
                {
                    m_ComboNum[index_x].gameObject.SetActive(false);
                }
            }
            else if (m_eShowType == enumShowType.None)
            {
                SetPos.y = 55;

                m_tranCombo.gameObject.SetActive(false);
                m_tranYouwin.gameObject.SetActive(false);

                for (index_x = 0; index_x < m_ComboNum.Length; index_x++)
                {
                    m_ComboNum[index_x].gameObject.SetActive(false);
                }
            }

            if (m_isShowCoinEffect)
            {
                m_CoinEffect.PlayParticle(_ScoreNum, m_eShowType == enumShowType.None);
            }

            // The score starts at zero size and alpha so fade type 1 can grow it in while the
            // count runs.
            m_tempScore = 0.0f;
            SetScale.x = 0;
            SetScale.y = 0;
            SetScale.z = 0;
            m_tranScore.localScale = SetScale;
            m_tranScore.localPosition = Vector3.zero;
            m_eScoreAnim = enumScoreAnim.RunScore_SlotGame;
            m_Tick = 0;
            m_ScoreAnimFadeType = 1;
            m_widgetScore.alpha = 0;
            m_TickAnim = 0;
        }

        /// <summary>
        /// Hides the digits through alpha while leaving their objects active, then turns off the
        /// animator's object; RunScoreDelay calls it on its last step.
        /// </summary>
        public void CloseScoreMgr()
        {
            for(index_x = 0; index_x < m_ScoreNum.Length; index_x++)
            {
                m_ScoreNum[index_x].alpha = 0;
            }

            if(m_animator)
            {
                m_animator.gameObject.SetActive(false);
            }
           
        }

        /// <summary>
        /// Lays out the combo digits centred on zero, keeping the y and z of the first combo
        /// sprite's current position.
        /// </summary>
        void SetComboNum(int _ComboNum)
        {
            m_strCombo = _ComboNum.ToString();
            int AdjustVal = GetComboAdjust(m_strCombo.Length);
            for (index_x = 0; index_x < m_strCombo.Length; index_x++)
            {
                if(index_x == 0)
                {
                    SavePos = m_ComboNum[index_x].transform.localPosition;
                }

                // Example with width 30 and combo 12: count 0 and adjust 15 give x values of -15
                // and 15.
                SavePos.x = -1 * GetComboCount(m_strCombo.Length) * m_ComboNumWidth - AdjustVal + index_x * m_ComboNumWidth;
                m_ComboNum[index_x].transform.localPosition = SavePos;
                m_ComboNum[index_x].spriteName = m_ComboNumSprName + m_strCombo[index_x];
                m_ComboNum[index_x].alpha = 1;
            }

            for (index_x = m_strCombo.Length; index_x < m_ComboNum.Length; index_x++)
            {
                m_ComboNum[index_x].alpha = 0;
            }
        }

        /// <summary>
        /// Same centring rule as SetComboNum, using SetPos so every score digit shares its y and z.
        /// </summary>
        void SetScoreNum(int _ScoreNum)
        {
            m_strScore = _ScoreNum.ToString();
            int AdjustVal = GetScoreAdjust(m_strScore.Length);

            for (index_x = 0; index_x < m_strScore.Length; index_x++)
            {
                // Example with width 40: for 1234, count 1 and adjust 20 give -60, -20, 20, 60;
                // for 123, count 1 and adjust 0 give -40, 0, 40.
                SetPos.x = -1 * GetScoreCount(m_strScore.Length) * m_ScoreWidth - AdjustVal + index_x * m_ScoreWidth;
                m_ScoreNum[index_x].transform.localPosition = SetPos;
                // The sprite name is the prefix followed by the single digit character.
                m_ScoreNum[index_x].spriteName = m_ScoreSprName + m_strScore[index_x];
                m_ScoreNum[index_x].alpha = 1;
            }

            for (index_x = m_strScore.Length; index_x < m_ScoreNum.Length; index_x++)
            {
                m_ScoreNum[index_x].alpha = 0;
            }

          
        }

        /// <summary>
        /// Runs one count-up frame: it eases toward the total and redraws; once close enough, it
        /// shows the exact total and sets up the delay schedule.
        /// </summary>
        private void RunScore_SlotGame()
        {
            m_Tick++;

            // SmoothDamp approaches its target gradually and may not land on it exactly, which is
            // why the finish test below uses a tolerance.
            m_tempScore = Mathf.SmoothDamp(m_tempScore, m_TotalScore, ref fVelocity, m_RunSpeed);        //修正位數初次轉換失敗問題

            SetScoreNum(Mathf.FloorToInt(m_tempScore));


            // For a total of 5000 the tolerance is 30, so the count stops once the shown value
            // reaches 4970 and jumps to 5000. A total of 0 finishes on the first frame.
            if (m_TotalScore - (int)m_tempScore <= GetScoreArea(m_TotalScore))
            {
                SetScoreNum(m_TotalScore);
                
                if(m_TotalScore < 10)
                {
                    RunCoinTime = CoinTime[0];
                }
                else if(m_TotalScore < 20000)
                {
                    RunCoinTime = CoinTime[1];
                }
                else
                {
                    RunCoinTime = CoinTime[2];
                }

                m_eScoreAnim = enumScoreAnim.RunScoreDelay;

                // Example: RunCoinTime 20 and a count-up of 15 frames give 10 - 5 = 5, so the
                // later steps land on frames 75, 83, 86 and 96. Longer count-ups pull those steps
                // earlier.
                iReviseRunCoin = 30 - RunCoinTime;
                if(m_Tick > 10)
                {
                    iReviseRunCoin -= (m_Tick - 10);
                }
                // Keeps every later step of RunScoreDelay after RunCoinTime.
                iReviseRunCoin = Mathf.Max(iReviseRunCoin, 1 - (30 * 2 - 10));
                
                // Reset so that RunScoreDelay counts from the first frame after the count-up.
                m_Tick = 0;

                for (index_x = 0; index_x < m_ScoreNum.Length; index_x++)
                {
                    // Resizes each digit to the native size of its final sprite.
                    m_ScoreNum[index_x].MakePixelPerfect();
                }
            }
        }


        /// <summary>
        /// 跑特效延時
        /// </summary>
        private void RunScoreDelay()
        {
            // Steps are matched with ==, so each fires on exactly one frame; the offsets 50, 58,
            // 61 and 71, added to RunCoinTime and iReviseRunCoin, set their order.
            m_Tick++;

            // Shows the score at full size and alpha on the RunCoinTime frame.
            if(m_Tick == RunCoinTime)
            {
                SetScale.x = 1;
                SetScale.y = 1;
                SetScale.z = 1;
                m_tranScore.localScale = SetScale;

                m_widgetScore.alpha = 1;
                m_TickAnim = 0;
            }
            else if(m_Tick == RunCoinTime + (30 * 2 - 10) + iReviseRunCoin)
            {
                if (m_animator)
                {
                    if(m_eShowType == enumShowType.None)
                    {
                        m_animator.SetTrigger("score_end");
                    }
                    else if(m_eShowType == enumShowType.Combo)
                    {
                        m_animator.SetTrigger("combo_end");
                    }
                    else if (m_eShowType == enumShowType.YouWin)
                    {
                        if(m_isShowCoinEffect)
                        {
                            m_animator.SetTrigger("combo_end");
                        }
                        else
                        {
                            m_animator.SetTrigger("youwin_end");
                        }
                    }
                }
            }
            else if(m_Tick == RunCoinTime + (30 * 2 - 2) + iReviseRunCoin)
            {
                // Eight frames after the trigger, the coin particles are sent to their target.
                if(m_isShowCoinEffect)
                {
                    m_CoinEffect.MoveToTarget();
                }
            }
            else if (m_Tick == RunCoinTime + (30 * 2 + 1) + iReviseRunCoin)
            {
                // The callback receives the final total three frames after the coin move.
                if(m_ScoreAnimEnd != null)
                {
                    m_ScoreAnimEnd(m_TotalScore);
                }
            }
            else if (m_Tick == RunCoinTime + (30 * 2 + 11) + iReviseRunCoin)
            {
                // Ten frames after the callback, returns to Idle with the score at zero size and
                // the digits hidden by CloseScoreMgr.
                if (m_isShowCoinEffect)
                {
                    m_CoinEffect.Reset();
                }
               
                m_Tick = 0;
                m_eScoreAnim = enumScoreAnim.Idle;

                SetScale.x = 0;
                SetScale.y = 0;
                SetScale.z = 0;
                m_tranScore.localScale = SetScale;

                m_widgetScore.alpha = 0;
                m_TickAnim = 0;

                m_ScoreAnimFadeType = 0;

                CloseScoreMgr();
            }
        }


        /// <summary>
        /// Digit widths the leftmost digit sits left of zero: length 5 gives 2 and length 4 gives
        /// 1, since even lengths are completed by the half-width adjust.
        /// </summary>
        private int GetScoreCount(int _ScoreLength)
        {
            if(_ScoreLength % 2 == 0)  //偶數(要再扣1位數)
            {
                return ((_ScoreLength / 2) - 1);
            }
            else
            {
                return (_ScoreLength / 2);
            }
        }

        /// <summary>
        /// Half a digit width for even lengths, so the two middle digits straddle zero.
        /// </summary>
        private int GetScoreAdjust(int _ScoreLength)
        {
            if(_ScoreLength % 2 == 0)
            {
                return (m_ScoreWidth / 2);
            }
            else
            {
                return (0);
            }
        }


        /// <summary>
        /// Same rule as GetScoreCount, applied to combo digits.
        /// </summary>
        private int GetComboCount(int _ComboLength)
        {
            if(_ComboLength % 2 == 0)
            {
                return ((_ComboLength / 2) - 1);
            }
            else
            {
                return (_ComboLength / 2);
            }
        }

        private int GetComboAdjust(int _ComboLength)
        {
            if(_ComboLength % 2 == 0)
            {
                return (m_ComboNumWidth / 2);
            }
            else
            {
                return 0;
            }
        }



        /// <summary>
        /// Count-up tolerance by size of the total: 1 below 10, 2 below 100, then 20, 30, 40 and
        /// 50, and 60 from 100000000 up.
        /// </summary>
        private int GetScoreArea(int _ScoreNum)
        {
            if (_ScoreNum >= 100000000)
            {
                return 60;
            }
            else if (_ScoreNum >= 100000)
            {
                return 50;
            }
            else if (_ScoreNum >= 10000)
            {
                return 40;
            }
            else if (_ScoreNum >= 1000)
            {
                return 30;
            }
            else if (_ScoreNum >= 100)
            {
                return 20;
            }
            else if (_ScoreNum >= 10)
            {
                return 2;
            }
            else
            {
                return 1;
            }
        }

    }

}
