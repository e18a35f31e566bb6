/*
 * Animates a score counting up from zero on a row of digit sprites, scaling and fading the row in,
 * then holding it and hiding it again. SetRunScore starts a run: it starts the coin particle
 * effect, opens a looping sound on channel 5 and switches the state machine that Update drives
 * each frame. RunScore_SlotGame eases the shown value toward the total with SmoothDamp and snaps
 * to the total once it is close enough. RunScoreDelay then waits a tier-based number of frames,
 * sends the coins to their target and, ten frames later, resets everything and raises
 * m_ScoreAnimEnd with the total.
 */
using UnityEngine;

namespace Ralmenia
{
    public class ScoreMgr : MonoBehaviour
    {
        //定義一個分數動畫結束的接口 (delegate)
        public delegate void m_delegateScore(int _score);
        /// <summary>
        /// Raised once per run from RunScoreDelay with the full total, after the digits have been
        /// hidden; it may be left unset.
        /// </summary>
        public m_delegateScore m_ScoreAnimEnd;

        #region 動畫狀態機
        //定義分數動畫狀態機
        public enum enumScoreAnim
        {
            Idle,
            RunScore_SlotGame,
            RunScoreDelay
        }
        //指定動畫狀態機
        public enumScoreAnim m_eScoreAnim;

        #endregion

        public CParticleEffect m_CoinEffect;

        /// <summary>
        /// Number of frames RunScoreDelay waits before sending the coins off, picked from CoinTime
        /// by the size of the total, so CoinTime needs at least three entries.
        /// </summary>
        int RunCoinTime;
        /// <summary>
        /// 三組時間參數，0~9開跑，10~19999中跑，20000以上慢跑
        /// </summary>
        public int[] CoinTime;

        public string m_ScoreSprName = string.Empty;

        //實際RUN的全連結
        public Transform m_tranScore;
        public UIWidget m_widgetScore;

        /// <summary>
        /// Digit sprites laid out left to right; there must be at least as many as the total has
        /// decimal digits, because SetScoreNum indexes them by character position.
        /// </summary>
        public UISprite[] m_ScoreNum;
        string m_strScore = string.Empty;
        private int m_TotalScore;
        public int m_ScoreWidth;

        /// <summary>
        /// Reused position for every digit: SetRunScore fixes y at -90 and z at 0, and SetScoreNum
        /// only changes x.
        /// </summary>
        Vector3 SetPos = new Vector3(0f, 0f, 0f);
        /// <summary>
        /// Shared scale for the score root, written by the fade steps, SetRunScore and
        /// RunScoreDelay; the fade steps add to or subtract from whatever value it already holds.
        /// </summary>
        Vector3 SetScale = new Vector3(0f, 0f, 0f);
        //分數淡入淡出判斷 0:停止 1:淡入 2:淡出
        int m_ScoreAnimFadeType;

        //分數浮動用的數
        float m_tempScore;
        //兩個分數變化的時間點
        public float m_RunSpeed;
        //在不分時的強大演算法中所需要吃的數值
        float fVelocity;
        //判斷是否為slot game的分數顯示方式
        bool m_isSlotGame;

        /// <summary>
        /// 動畫用tick值
        /// </summary>
        int m_Tick;
        /// <summary>
        /// 動畫用tick值
        /// </summary>
        int m_TickAnim;

        /// <summary>
        /// The count step runs before the fade step, so on each frame after SetRunScore both the
        /// value and the fade-in advance together.
        /// </summary>
        void Update()
        {
            switch (m_eScoreAnim)
            {
                case enumScoreAnim.RunScore_SlotGame:
                    RunScore_SlotGame();
                    break;
                case enumScoreAnim.RunScoreDelay:
                    RunScoreDelay();
                    break;
                case enumScoreAnim.Idle:
                default:
                    break;
            }
            if (m_ScoreAnimFadeType == 0)
                return;
            //淡入
            if (m_ScoreAnimFadeType == 1)
            {
                // Fade-in: ticks 1 to 9 add 0.1 each, taking scale and alpha from 0 to about 0.9,
                // and tick 10 snaps both to exactly 1 and ends the fade.
                m_TickAnim++;
                if (m_TickAnim < 10)
                {
                    SetScale.x += 0.1f;
                    SetScale.y += 0.1f;
                    SetScale.z += 0.1f;
                    m_tranScore.localScale = SetScale;
                    m_widgetScore.alpha += 0.1f;
                }
                else
                {
                    SetScale.x = 1f;
                    SetScale.y = 1f;
                    SetScale.z = 1f;
                    m_tranScore.localScale = SetScale;
                    m_widgetScore.alpha = 1.0f;
                    m_TickAnim = 0;
                    m_ScoreAnimFadeType = 0;
                }
            }//淡出
            else if (m_ScoreAnimFadeType == 2)
            {
                // Fade-out mirrors the fade-in: nine steps down by 0.1, then a snap to 0 on tick
                // 10.
                m_TickAnim++;
                if (m_TickAnim < 10)
                {
                    SetScale.x -= 0.1f;
                    SetScale.y -= 0.1f;
                    SetScale.z -= 0.1f;
                    m_tranScore.localScale = SetScale;
                    m_widgetScore.alpha -= 0.1f;
                }
                else
                {
                    SetScale.x = 0f;
                    SetScale.y = 0f;
                    SetScale.z = 0f;
                    m_tranScore.localScale = SetScale;
                    m_widgetScore.alpha = 0f;
                    m_TickAnim = 0;
                    m_ScoreAnimFadeType = 0;
                }
            }
        }

        //要從哪裡開始跑分，開始跑分的OJB
        public void SetRunScore(int _ScoreNum, bool _isSlotGame)
        {
            // Starting a run resets the eased value and its velocity so SmoothDamp begins from
            // zero, hides the score root at scale 0 and alpha 0 for the fade-in, and restarts both
            // tick counters.
            m_TotalScore = _ScoreNum;
            fVelocity = 0f;
            SetPos.z = 0f;
            m_isSlotGame = _isSlotGame;
            SetPos.y = -90f;

            //設定位置並且開始動畫
            m_CoinEffect.PlayParticle(_ScoreNum, m_isSlotGame);
            //設定暫時分數值為0
            m_tempScore = 0f;

            //先關閉Score scale
            SetScale.x = 0f;
            SetScale.y = 0f;
            SetScale.z = 0f;
            m_tranScore.localScale = SetScale;
            //播放開始跑分的動畫
            m_eScoreAnim = enumScoreAnim.RunScore_SlotGame;
            m_Tick = 0;
            //淡入
            m_ScoreAnimFadeType = 1;
            m_widgetScore.alpha = 0f;
            m_TickAnim = 0;

            // Channel 5 holds this loop until RunScore_SlotGame stops it when the count finishes.
            GameMain.GetInstance.m_SoundMgr.PlayMusic(SoundMgr.Index_NGCollect01, 5, true);
        }

        //關閉scoremgr(Slot game使用)
        public void CloseScoreMgr()
        {
            //先關閉顯示Score的數字
            for (int i = 0; i < m_ScoreNum.Length; i++)
            {
                m_ScoreNum[i].alpha = 0f;
            }
        }

        // 設定Score的數字
        private void SetScoreNum(int _ScoreNum)
        {
            //數字轉文字
            m_strScore = _ScoreNum.ToString();
            // Digits are centered on x = 0. With m_ScoreWidth 40, five digits give count 2 and
            // adjust 0, so x runs -80, -40, 0, 40, 80; four digits give count 1 and adjust 20, so
            // x runs -60, -20, 20, 60.
            int GetScoreAdjustNum = GetScoreAdjust(m_strScore.Length);
            //index=0個位數
            for (int i = 0; i < m_strScore.Length; i++)
            {
                //計算數字
                SetPos.x = (-1 * GetScoreCount(m_strScore.Length) * m_ScoreWidth) - GetScoreAdjustNum + (i * m_ScoreWidth);
                m_ScoreNum[i].transform.localPosition = SetPos;
                // Character i counts from the left, so sprite 0 shows the most significant digit;
                // the sprite name is the prefix followed by that digit character.
                m_ScoreNum[i].spriteName = m_ScoreSprName + m_strScore[i];
                m_ScoreNum[i].alpha = 1f;
            }
            //沒有顯示的全部設定為0
            for (int i = m_strScore.Length; i < m_ScoreNum.Length; i++)
            {
                // Sprites past the current digit count are hidden, so a shorter value leaves no
                // stale digits.
                m_ScoreNum[i].alpha = 0f;
            }
        }

        private void RunScore_SlotGame()
        {
            //smoothdamping
            m_tempScore = Mathf.SmoothDamp(m_tempScore, m_TotalScore, ref fVelocity, m_RunSpeed);
            // SmoothDamp only approaches the target, so the eased value may never equal
            // m_TotalScore exactly; the check below ends the count once the gap is small enough.
            SetScoreNum((int)(Mathf.FloorToInt(m_tempScore)));

            //用來檢測是否超過最大值，為什麼要這麼作呢？
            //因為漸進演算法程式
            if ((m_TotalScore - (int)m_tempScore) <= GetScoreArea(m_TotalScore))
            {
                // Example: a total of 5000 gets a margin of 30, so once the floored value reaches
                // 4970 the display snaps to 5000. A total of 0 meets the check on the first frame.
                SetScoreNum(m_TotalScore);
                // m_Tick is cleared so RunScoreDelay counts from this frame; the hold tiers below
                // are totals under 10, under 20000, and the rest.
                m_Tick = 0;

                //設定錢幣停滯時間
                if (m_TotalScore < 10)
                    RunCoinTime = CoinTime[0];
                else if (m_TotalScore < 20000)
                    RunCoinTime = CoinTime[1];
                else
                    RunCoinTime = CoinTime[2];

                m_eScoreAnim = enumScoreAnim.RunScoreDelay;
                for (int i = 0; i < m_ScoreNum.Length; i++)
                {
                    m_ScoreNum[i].MakePixelPerfect();
                }

                // Stops the count loop started in SetRunScore and plays the collect sound once.
                GameMain.GetInstance.m_SoundMgr.StopMusic(5);
                GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_NGCollect02);
            }
        }

        /// <summary>
        /// 分數跑完後，顯示在分數顯示牌一段時間
        /// </summary>
        private void RunScoreDelay()
        {
            // Counts frames after the count ends. At RunCoinTime the coins are sent to their
            // target and the score is forced to full scale and alpha; ten frames later the effect
            // is reset and the score hidden.
            m_Tick++;
            if (m_Tick == RunCoinTime)
            {
                m_CoinEffect.MoveToTarget();

                SetScale.x = 1f;
                SetScale.y = 1f;
                SetScale.z = 1f;
                m_tranScore.localScale = SetScale;
                m_widgetScore.alpha = 1f;
                m_TickAnim = 0;
            }
            else if (m_Tick == RunCoinTime + 10)
            {
                // The bar returns to Idle, the fade is cleared and the digits hidden before
                // m_ScoreAnimEnd is raised, so a handler that starts a new run is not overwritten
                // afterwards.
                m_CoinEffect.Reset();
                m_Tick = 0;
                m_eScoreAnim = enumScoreAnim.Idle;

                SetScale.x = 0f;
                SetScale.y = 0f;
                SetScale.z = 0f;
                m_tranScore.localScale = SetScale;
                m_widgetScore.alpha = 0f;
                m_TickAnim = 0;
                m_ScoreAnimFadeType = 0;
                //關閉Score的動畫
                CloseScoreMgr();

                //通知分數動畫跑完
                if (m_ScoreAnimEnd != null)
                    m_ScoreAnimEnd(m_TotalScore);
            }
        }

        //如果偶數 -1
        int GetScoreCount(int _ScoreLength)
        {
            // Number of digit slots left of center: length 5 gives 2, length 4 gives 1, length 1
            // gives 0.
            if ((_ScoreLength % 2) == 0)
                return (_ScoreLength / 2) - 1;
            else
                return (_ScoreLength / 2);
        }

        /// <summary>
        /// 傳進來是Score的長度
        /// </summary>
        /// <param name="_ScoreLength"></param>
        /// <returns></returns>
        int GetScoreAdjust(int _ScoreLength)
        {
            // Even lengths have no middle digit, so the row is shifted left by half a digit width
            // to stay centered.
            if ((_ScoreLength % 2) == 0)
            {
                return m_ScoreWidth / 2;
            }
            else
            {
                return 0;
            }
        }

        //跟每個位數的單位有關係
        int GetScoreArea(int _ScoreNum)
        {
            // Snap margin for RunScore_SlotGame grows with the total: 1 below 10, 2 from 10, 20
            // from 100, 30 from 1000, 40 from 10000, 50 from 100000 and 60 from 100000000.
            if (_ScoreNum >= 100000000)
            {
                return 60;
            }
            if (_ScoreNum >= 100000)
            {
                return 50;
            }
            if (_ScoreNum >= 10000)
            {
                return 40;
            }
            if (_ScoreNum >= 1000)
            {
                return 30;
            }
            if (_ScoreNum >= 100)
            {
                return 20;
            }
            if (_ScoreNum >= 10)
            {
                return 2;
            }
            return 1;
        }
    }
}
