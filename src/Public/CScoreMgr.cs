/*
 * Drives a score label through a frame-counted state machine stepped by Update. RunScore either
 * drains the shown win to zero, crediting Lobby.BasicInfo Money or Silver as it falls, or credits
 * it in one go after m_iEndTime frames. FlashScore blinks the label, and AddScore counts a pending
 * amount up into the shown total. Draining and crediting end in a DelayEnd wait that can take a
 * big-win screenshot and then fires OnBeforeScoreEnd and onRunScoreEnd, while flashing and adding
 * fire their own lists and return to Idle. The label text is the stored score, and one looped
 * score sound is shared by draining and adding.
 */
using UnityEngine;

using System.Collections.Generic;

namespace Public
{
    public class CScoreMgr : MonoBehaviour
    {
        public AudioClip m_soundScore;//分數音效

        [SerializeField]
        UILabel m_txtScore = null;

        public UISprite m_sprCoinIcon;

        [HideInInspector]
        public List<EventDelegate> onRunScoreEnd = new List<EventDelegate>();

        [HideInInspector]
        public List<EventDelegate> onFlashScoreEnd = new List<EventDelegate>();

        [HideInInspector]
        public List<EventDelegate> onAddScoreEnd = new List<EventDelegate>();

		[HideInInspector]
		public List<EventDelegate> OnBeforeScoreEnd = new List<EventDelegate>();

        /// <summary>
        /// FlashScore, RunScore and AddScore proceed only from Idle or AddScore and return early
        /// from any other step.
        /// </summary>
        enum enuScoreStep
        {
            Idle = 0,
            RunScore,
            EndScore,
            Flash,
            AddScore,
            DelayEnd,
        }
        enuScoreStep m_eScoreStep;

        /// <summary>
        /// Set by RunScoreAfterFlash so the end of the flash starts RunScore(true); a flash request
        /// refused mid-animation clears it.
        /// </summary>
        bool m_bAutoRunScore = false;

		/// <summary>
		/// Frame within each blink phase at which the label dims.
		/// </summary>
		int iDarkTick = 1;
		int m_iDelayTime = 15;               // 滾分動畫演完之後多久才出現下一個畫面

        bool m_bOfflineMode;

        /// <summary>
        /// Label value captured when a run starts, passed to the big-win screenshot.
        /// </summary>
        long m_iEndScore;
        /// <summary>
        /// Frame counter shared by Flash, EndScore and DelayEnd; each entry into those steps resets
        /// or seeds it.
        /// </summary>
        int m_iTickTime = 0;
        int m_iDuration = 0;
        int iPhaseTick = 0;
        /// <summary>
        /// Running total shown on the label during RunScore and AddScore.
        /// </summary>
        long m_iTotalScore = 0;
        /// <summary>
        /// Pending amount still to add during AddScore; during RunScore it holds the previous
        /// frame's total.
        /// </summary>
        long iTempScore = 0;
        float fVelocity;
        float fTempScore;
        /// <summary>
        /// One looped score sound, started only if none is playing and stopped when a drain or add
        /// ends.
        /// </summary>
        AudioSource m_Sound;

        public bool m_bFlashSwitch=true;

        bool mEnabledScreenshot = true;
        /// <summary>
        /// Turning it off also clears ShouldScreenshot, so a screenshot can only be pending while
        /// enabled.
        /// </summary>
        public bool EnabledScreenshot
        {
            set
            {
                mEnabledScreenshot = value;
                if (!value)
                {
                    mShouldScreenshot = false;
                }
            }
            get
            {
                return mEnabledScreenshot;
            }
        }

        bool mShouldScreenshot = false;
        public bool ShouldScreenshot
        {
            set
            {
                if (mEnabledScreenshot)
                {
                    mShouldScreenshot = value;
                }
                else
                {
                    mShouldScreenshot = false;
                }
            }
            get
            {
                return mShouldScreenshot;
            }
        }

        public long value
        {
            set
            {
                m_txtScore.text = value.ToString();
            }
            get
            {
                // The label is the only store of the score; long.Parse throws if the label holds
                // non-numeric text.
                return long.Parse(m_txtScore.text);
            }
        }

        public long endValue
        {
            get
            {
                // During an add the label lags behind, so the final figure is the running total
                // plus what is still pending; shown 120 with 30 pending gives 150.
                if (m_eScoreStep == enuScoreStep.AddScore)
                {
                    return m_iTotalScore + iTempScore;
                }

                return value;
            }
        }

		public int delayTime {
			get {
				return m_iDelayTime;
			}
			set {
				m_iDelayTime = value;	
			}
		}

        public bool offlineMode
        {
            set
            {
                m_bOfflineMode = value;
            }
            get
            {
                return m_bOfflineMode;
            }
        }

        public void Show(bool bShow)
        {
            if (bShow)
                m_txtScore.alpha = 1;
            else
                m_txtScore.alpha = 0.01f;
        }

        /// <summary>
        /// iTimes must be positive and iDuration at least iTimes, since iPhaseTick is used as a
        /// modulus. A pending add is completed first.
        /// </summary>
        public void FlashScore(int iTimes = 3, int iDuration = 15, bool bAlwaysFlash = false)
        {
            switch (m_eScoreStep)
            {
                case enuScoreStep.Idle:
                    break;

                case enuScoreStep.AddScore:
                    EndAddScore();
                    break;

                default:
                    m_bAutoRunScore = false;
                    return;
            }

            if (bAlwaysFlash)
            {
                m_iTickTime = 0;
            }
            else
            {
                // A zero score starts at the last blink frame, so the label stays lit and the
                // flash ends within a few frames.
                m_iTickTime = value == 0 ? iDuration : 0;
            }

            m_iDuration = iDuration;
            // With the defaults 15 and 3 the phase is 5 frames: lit at 0, 5, 10, 15 and dimmed at
            // 2, 7, 12.
            iPhaseTick = m_iDuration / iTimes;

            iDarkTick = iPhaseTick / 2;
            m_eScoreStep = enuScoreStep.Flash;
        }

        public void RunScore(bool bNoRun)
        {
            switch (m_eScoreStep)
            {
                case enuScoreStep.Idle:
                    break;

                case enuScoreStep.AddScore:
                    EndAddScore();
                    break;

                default:
                    return;
            }

			m_txtScore.alpha = 1f;
            // Kept for the screenshot; the label itself is what gets drained or credited.
            m_iEndScore = value;

            // Nothing to credit, so it goes straight to the delay wait after the lobby cleanup
            // when online.
            if (value == 0)
            {
                if (m_bOfflineMode == false
					&& XMain.isDestroy == false
					&& XMain.instance.lobby != null)
				{
					XMain.instance.lobby.DeleteUpCardBuff ();
				}

				DelayEnd ();
                return;
            }

            // bNoRun credits the whole score in one step after m_iEndTime frames; otherwise
            // SmoothDamp drains it frame by frame.
            if (bNoRun)
            {
                m_iTickTime = 0;
                m_eScoreStep = enuScoreStep.EndScore;
            }
            else
            {
                m_iTotalScore = value;

                fTempScore = m_iTotalScore;
                fVelocity = 0;

				m_eScoreStep = enuScoreStep.RunScore;

                if (m_Sound == null)
                    m_Sound = SoundPlayer.PlaySound(m_soundScore, true);
            }

            if(m_bOfflineMode==false
				&& XMain.isDestroy == false
				&& XMain.instance.lobby != null)
            {
                XMain.instance.lobby.PlayUpCardAnim();
            }
        }
        public void RunScoreAfterFlash(bool bAlwaysFlash = false)
        {
            if(m_bFlashSwitch)
            {
                // The flash path sets m_iEndTime to 0, so crediting happens on the first EndScore
                // frame after the flash; without flashing it waits 20 frames. The value persists
                // for later RunScore(true) calls.
                m_iEndTime = 0;
                m_bAutoRunScore = true;
                FlashScore(3,15, bAlwaysFlash);
            }
            else
            {
                m_iEndTime = 20;
                RunScore(true);
            }
      
        }
        public void AddScore(long iAddScore)
        {
            switch (m_eScoreStep)
            {
                case enuScoreStep.Idle:
                    break;
                case enuScoreStep.AddScore:
                    break;
                default:
                    return;
            }

            // A zero add completes at once, but while an add is running its own completion fires
            // onAddScoreEnd instead.
            if (0 == iAddScore)
            {
                if (m_eScoreStep != enuScoreStep.AddScore)
                {
                    if (onAddScoreEnd.Count > 0)
                        EventDelegate.Execute(onAddScoreEnd);
                }
                return;
            }

			// A new add replaces the pending amount; one made during an add stacks on what
			// remains. Example: label 130 with 20 still pending, adding 30 makes 50 pending from
			// 130, ending at 180.
			if (m_eScoreStep != enuScoreStep.AddScore)
            {
                iTempScore = iAddScore;
            }
            else
            {
                iTempScore += iAddScore;
            }

            m_iTotalScore = value;
            fTempScore = iTempScore;
			m_txtScore.alpha = 1f;
			m_eScoreStep = enuScoreStep.AddScore;

            if (m_Sound == null)
                m_Sound = SoundPlayer.PlaySound(m_soundScore, true);
        }

        /// <summary>
        /// The lists are assigned, not copied, so later edits to the caller's lists are seen here.
        /// </summary>
        public void Init(bool bOffline, List<EventDelegate> runScoreEnd, List<EventDelegate> flashScoreEnd, List<EventDelegate> addScoreEnd)
        {
            value = 0;
            m_bOfflineMode = bOffline;
            onRunScoreEnd = runScoreEnd;
            onFlashScoreEnd = flashScoreEnd;
            onAddScoreEnd = addScoreEnd;
        }

        void Update()
        {
            switch (m_eScoreStep)
            {
                case enuScoreStep.RunScore:
                    UpdateRunScore();
                    break;

                case enuScoreStep.EndScore:
                    UpdateEndScore();
                    break;

                case enuScoreStep.Flash:
                    UpdateFlashScore();
                    break;

                case enuScoreStep.AddScore:
                    UpdateAddScore();
                    break;

                case enuScoreStep.DelayEnd:
                    UpdateDelayEnd();
                    break;
            }

        }

        long iTemp;

        void UpdateRunScore()
        {
            // Keeps last frame's total so this frame's drop can be credited.
            iTempScore = m_iTotalScore;

            // SmoothDamp with smooth time 0.15 eases the float toward 0, and flooring ends the
            // drain once it falls below 1; each frame's drop in the floored total goes to Money or
            // Silver when online.
            fTempScore = Mathf.SmoothDamp(fTempScore, 0, ref fVelocity, 0.15f);
            m_iTotalScore = Mathf.FloorToInt(fTempScore);

            if (false == m_bOfflineMode && iTempScore > m_iTotalScore)
            {
				if (MachineSelector.isSilverMode)
				{
				    Lobby.BasicInfo.Silver += (iTempScore - m_iTotalScore);
				}else{
                    Lobby.BasicInfo.Money += (iTempScore - m_iTotalScore);
                }
            }

            m_txtScore.text = m_iTotalScore.ToString();

            if (m_iTotalScore == 0)
            {
                if (m_Sound != null)
                {
                    m_Sound.Stop();
                    m_Sound = null;
                }

				DelayEnd ();
            }
        }

        void UpdateAddScore()
        {
            iTemp = iTempScore;

            // Same easing as the drain, but each frame's drop moves from the pending amount into
            // the total.
            fTempScore = Mathf.SmoothDamp(fTempScore, 0, ref fVelocity, 0.15f);
            iTempScore = Mathf.FloorToInt(fTempScore);

            if (iTemp > iTempScore)
                m_iTotalScore += (iTemp - iTempScore);

            m_txtScore.text = m_iTotalScore.ToString();

            if (iTempScore == 0)
            {
                // Ends straight in Idle, without the DelayEnd wait.
                m_eScoreStep = enuScoreStep.Idle;//結束Addscore

                if (m_Sound != null)
                {
                    m_Sound.Stop();
                    m_Sound = null;
                }

                if (onAddScoreEnd.Count > 0)
                    EventDelegate.Execute(onAddScoreEnd);
            }
        }

        void UpdateFlashScore()
        {
            if (m_iTickTime <= m_iDuration)
            {
                // iTemp reused as the position inside the current blink phase.
                iTemp = m_iTickTime % iPhaseTick;
                if (iTemp == 0)
                {
                    m_txtScore.alpha = 1;
                }
                else if (iTemp == iDarkTick)
                {
                    m_txtScore.alpha = 0.01f;
                }
            }
            else if (m_iTickTime >= m_iDuration + 5)    //多5 tick，讓數字在亮的時候結束，不然有鬼影
            {
                m_txtScore.alpha = 1;
                m_eScoreStep = enuScoreStep.Idle;

                if (onFlashScoreEnd.Count > 0)
                    EventDelegate.Execute(onFlashScoreEnd);

                // Follows the flash end callbacks, so those run before the credit starts.
                if (m_bAutoRunScore)
                {
                    m_bAutoRunScore = false;
                    RunScore(true);
                }

                return;
            }

            m_iTickTime++;
        }

        int m_iEndTime = 20;    //結束時間 (0.3 sec)
        void UpdateEndScore()
        {
            if (m_iTickTime >= m_iEndTime)
            {
                // Credits the whole label value at once, then clears it.
                if (!m_bOfflineMode)
                {
					if (MachineSelector.isSilverMode)
					{
					    Lobby.BasicInfo.Silver += value;
					}else{
                        Lobby.BasicInfo.Money += value;
                    }
                }

                value = 0;

                DelayEnd();
            }
            else
            {
                m_iTickTime++;
            }
        }
        void UpdateDelayEnd()
        {
            if (mShouldScreenshot)
            {
                // Screenshot taken once, five frames before the wait ends, and only if still
                // enabled.
                if (m_iTickTime >= delayTime-5)
                {
                    if(mEnabledScreenshot)
                    {
                        XMain.instance.lobby.basicInfo.bigWinScreenshot(XMain.instance.getCurrentGameIndex(), m_iEndScore);
                    }
                    mShouldScreenshot = false;
                }
            }
			if (m_iTickTime >= delayTime) {
				m_eScoreStep = enuScoreStep.Idle;
				// OnBeforeScoreEnd always runs before onRunScoreEnd.
				if (OnBeforeScoreEnd.Count > 0)
					EventDelegate.Execute (OnBeforeScoreEnd);
				if (onRunScoreEnd.Count > 0)
					EventDelegate.Execute (onRunScoreEnd);

                if (false == m_bOfflineMode)
                {
                    if (XMain.instance != null)         //如果關遊戲太快的話, 有時會變成 null
                    {
                        MissionAchieveNetwork.CheckEventStatus();
                    }
                }
			} else {
				m_iTickTime++;
			}
        }

        /// <summary>
        /// Restarts the frame counter that UpdateDelayEnd compares with delayTime.
        /// </summary>
        void DelayEnd()
        {
            m_iTickTime = 0;

            m_eScoreStep = enuScoreStep.DelayEnd;
        }

        /// <summary>
        /// Applies the remaining pending add instantly so a flash or run starts from the final
        /// total, and fires onAddScoreEnd as a normal finish would.
        /// </summary>
        void EndAddScore()
        {
            m_eScoreStep = enuScoreStep.Idle;

            m_iTotalScore += iTempScore;
            m_txtScore.text = m_iTotalScore.ToString();

            if (m_Sound != null)
            {
                m_Sound.Stop();
                m_Sound = null;
            }

            if (onAddScoreEnd.Count > 0)
                EventDelegate.Execute(onAddScoreEnd);
        }

        public void SetCoin(bool bSilver)
        {
            if (m_sprCoinIcon != null)
            {
                m_sprCoinIcon.spriteName = bSilver ? "Coin_Silver" : "Coin";
            }
        }

        public void ShowCoin(bool bShow)
        {
            if (m_sprCoinIcon != null)
            {
                m_sprCoinIcon.gameObject.SetActive(bShow);
            }
        }
    }
}
