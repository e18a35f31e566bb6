/*
 * Animates a percentage held in a UILabel through a small state machine that advances once per
 * call to tick. FlashScore blinks the label, RunScore drains it to zero either gradually or after
 * a wait, and AddScore counts an amount up into it, with a looping sound while counting. The label
 * text is the only stored copy of the shown value, so value parses it and rewrites it. A finished
 * sequence returns to Idle and runs onFlashScoreEnd, onAddScoreEnd or onRunScoreEnd; a run ends
 * only after delayTime closing ticks. FlashScore and RunScore finish a running add at once and are
 * ignored in any other non-Idle step.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game49
{
    public class CRunPreScore : MonoBehaviour
    {
        public AudioClip m_soundScore = null;

        [SerializeField]
        private UILabel m_txtScore = null;

        [HideInInspector]
        public List<EventDelegate> onRunScoreEnd = new List<EventDelegate>();
        [HideInInspector]
        public List<EventDelegate> onFlashScoreEnd = new List<EventDelegate>();
        [HideInInspector]
        public List<EventDelegate> onAddScoreEnd = new List<EventDelegate>();

        enum enuScoreStep
        {
            Idle,
            RunScore,
            EndScore,
            Flash,
            AddScore,
            DelayEnd
        }

        private enuScoreStep m_eScoreStep;

        /// <summary>
        /// Set by RunScoreAfterFlash so the end of the flash chains into RunScore(true); cleared
        /// when that chain runs or when FlashScore is refused.
        /// </summary>
        private bool m_bAutoRunScore = false;

        /// <summary>
        /// Tick counter shared by the Flash, EndScore and DelayEnd steps; each step resets it as it
        /// starts.
        /// </summary>
        private int m_iTickTime;
        private int m_iDuration;
        /// <summary>
        /// Ticks per blink cycle, and the offset within the cycle at which the label dims.
        /// </summary>
        private int iPhaseTick;
        private int iDarkTick = 1;

        /// <summary>
        /// Ticks the closing DelayEnd step waits before onRunScoreEnd runs.
        /// </summary>
        private int m_iDelayTime = 15;

        //Game Value
        public bool m_bFlashSwitch = true;

        private int m_iTotalScore;   //Current Show Value
        /// <summary>
        /// During an add, the whole-number amount still to be counted into the total.
        /// </summary>
        private int iTempScore;     //Current Add Value
        private float fVelocity;
        /// <summary>
        /// Float being damped toward zero; its floor is the shown value during a run and the
        /// remainder during an add.
        /// </summary>
        private float fTempScore;

        /// <summary>
        /// Ticks EndScore waits before clearing; RunScoreAfterFlash sets it to 0 after a flash and
        /// to 20 without one.
        /// </summary>
        private int m_iEndTime = 20;

        private AudioSource m_Sound;

        /// <summary>
        /// The getter parses the text before the first '%'; int.Parse throws if that part is not an
        /// integer.
        /// </summary>
        public int value
        {
            get
            {
                string[] temp = m_txtScore.text.Split('%');
                return int.Parse(temp[0]);
            }
            set
            {
                m_txtScore.text = value.ToString() + "%";
            }
        }

        /// <summary>
        /// During an add, returns the value the label will settle on, e.g. 63 shown with 87 left
        /// gives 150; otherwise returns the label's current value.
        /// </summary>
        public int endValue
        {
            get
            {
                if(m_eScoreStep == enuScoreStep.AddScore)
                {
                    return m_iTotalScore + iTempScore;
                }
                else
                {
                    return value;
                }
            }
        }

        public int delayTime
        {
            get { return m_iDelayTime; }
            set { m_iDelayTime = value; }
        }

        //====================================================================================

        public void Show(bool bShow)
        {
            if (bShow)
            {
                m_txtScore.alpha = 1f;
            }
            else
            {
                // Hides with a near-zero alpha; RunScore, AddScore and the end of a flash set
                // alpha back to 1.
                m_txtScore.alpha = 0.01f;
            }
        }

        //闪烁分数--flash
        public void FlashScore(int iTimes = 3, int iDuration = 15, bool bAlwaysFlash = false)
        {
            // A running add is completed instantly so the flash works on the final value; any
            // other busy step refuses the flash and cancels a pending chained run.
            if (m_eScoreStep == enuScoreStep.AddScore)
            {
                EndAddScore();
            }
            else if (m_eScoreStep != enuScoreStep.Idle)
            {
                m_bAutoRunScore = false;
                return;
            }

            if (bAlwaysFlash)
            {
                m_iTickTime = 0;
            }
            else
            {
                // A zero value starts the counter at iDuration, so there is no blink and only the
                // five-tick tail before the end remains.
                m_iTickTime = value == 0 ? iDuration : 0;
            }
            m_iDuration = iDuration;

            // The defaults 15 and 3 give iPhaseTick 5 and iDarkTick 2: ticks 0, 5, 10 and 15 show
            // the label, and ticks 2, 7 and 12 dim it. iTimes must lie between 1 and iDuration so
            // that iPhaseTick is not zero for the modulo.
            iPhaseTick = m_iDuration / iTimes;
            iDarkTick = iPhaseTick / 2;

            m_eScoreStep = enuScoreStep.Flash;
        }

        //Run Score --run
        public void RunScore(bool bNoRun)
        {
            if (m_eScoreStep == enuScoreStep.AddScore)
            {
                EndAddScore();
            }
            else if (m_eScoreStep != enuScoreStep.Idle)
            {
                return;
            }

            m_txtScore.alpha = 1f;

            // A zero value skips counting and goes straight to the closing delay, so onRunScoreEnd
            // still fires.
            if(value == 0)
            {
                DelayEnd();
            }
            else if(bNoRun)
            {
                // Holds the value for m_iEndTime ticks, then UpdateEndScore clears it in one step.
                m_iTickTime = 0;
                m_eScoreStep = enuScoreStep.EndScore;
            }
            else
            {
                // Drains gradually from the current value; the velocity is reset so the damping
                // starts from rest.
                m_iTotalScore = value;
                fTempScore = m_iTotalScore;
                fVelocity = 0f;
                m_eScoreStep = enuScoreStep.RunScore;

                // Starts the looping sound only if none is playing; whichever step ends the count
                // stops and releases it.
                if (m_Sound == null)
                {
                    m_Sound = SoundPlayer.PlaySound(m_soundScore, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
            }
        }

        //Run after flash
        public void RunScoreAfterFlash(bool bAlwaysFlash = false)
        {
            // With flashing on, the chained EndScore waits zero ticks, so the value clears on the
            // first tick after the flash; with flashing off, the clear comes 20 ticks after this
            // call.
            if (m_bFlashSwitch)
            {
                m_iEndTime = 0;
                m_bAutoRunScore = true;
                FlashScore(3, 15, bAlwaysFlash);
            }
            else
            {
                m_iEndTime = 20;
                RunScore(true);
            }
        }

        //Add Score--add
        public void AddScore(int iAddScore)
        {
            // Only Idle or a running add accepts more; any other step drops the amount.
            if(m_eScoreStep != enuScoreStep.Idle && m_eScoreStep != enuScoreStep.AddScore)
            {
                return;
            }

            // A zero amount while Idle fires onAddScoreEnd at once so listeners still get their
            // callback; during an add it is ignored, and the callback comes when that add
            // finishes.
            if(iAddScore == 0)
            {
                if(m_eScoreStep != enuScoreStep.AddScore)
                {
                    if(onAddScoreEnd.Count > 0)
                    {
                        EventDelegate.Execute(onAddScoreEnd);
                    }
                }
                return;
            }



            // A fresh add replaces the remainder and a stacked add extends it, e.g. 40 left plus
            // 30 gives 70; fTempScore then restarts from that whole-number remainder.
            if (m_eScoreStep != enuScoreStep.AddScore)
            {
                iTempScore = iAddScore;
            }
            else
            {
                iTempScore += iAddScore;
            }
            // Resyncs the total from the label, which UpdateAddScore keeps equal to it.
            m_iTotalScore = value;
            fTempScore = iTempScore;

            m_txtScore.alpha = 1f;
            m_eScoreStep = enuScoreStep.AddScore;

            if (m_Sound == null)
            {
                m_Sound = SoundPlayer.PlaySound(m_soundScore, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
            }
        }

    //====================================================================================

        public void tick()
        {
            // All step timings count calls to tick; the damping itself follows Time.deltaTime
            // through Mathf.SmoothDamp's default.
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

        private void UpdateRunScore()
        {
            iTempScore = m_iTotalScore;
            // Damps toward zero with a 0.15 smoothing time; for a positive start the floor reaches
            // 0 once the float falls below 1, which ends the run.
            fTempScore = Mathf.SmoothDamp(fTempScore, 0, ref fVelocity, 0.15f);
            m_iTotalScore = Mathf.FloorToInt(fTempScore);
            m_txtScore.text = m_iTotalScore.ToString() + "%";

            if (m_iTotalScore == 0)
            {
                if (m_Sound != null)
                {
                    m_Sound.Stop();
                    m_Sound = null;
                }
                DelayEnd();
            }
        }

        int iTemp;
        private void UpdateAddScore()
        {
            // Keeps the previous floored remainder so the drop made this tick can be measured.
            iTemp = iTempScore;

            fTempScore = Mathf.SmoothDamp(fTempScore, 0, ref fVelocity, 0.15f);
            iTempScore = Mathf.FloorToInt(fTempScore);

            // The drop moves into the total, e.g. a remainder of 100 damped to 87.4 floors to 87,
            // adding 13 so that 50 shows as 63; the drops sum to the amount, so the add ends
            // exactly at total plus amount.
            if (iTemp > iTempScore)
            {
                m_iTotalScore += iTemp - iTempScore;
            }

            m_txtScore.text = m_iTotalScore.ToString() + "%";


            // The add ends once the remainder floors to 0.
            if (iTempScore == 0)
            {
                m_eScoreStep = enuScoreStep.Idle;

                if (m_Sound != null)
                {
                    m_Sound.Stop();
                    m_Sound = null;
                }

                if(onAddScoreEnd.Count > 0)
                {
                    EventDelegate.Execute(onAddScoreEnd);
                }
            }
        }

        private void UpdateFlashScore()
        {
            // Blinks for ticks 0 to m_iDuration inclusive; later ticks leave the alpha as it is
            // until m_iDuration + 5, when the flash ends.
            if (m_iTickTime <= m_iDuration)
            {
                iTemp = m_iTickTime % iPhaseTick;

                if (iTemp == 0)
                {
                    m_txtScore.alpha = 1f;
                }
                else if (iTemp == iDarkTick)
                {
                    m_txtScore.alpha = 0.01f;
                }
            }
            else if (m_iTickTime >= m_iDuration + 5)
            {
                m_txtScore.alpha = 1f;
                m_eScoreStep = enuScoreStep.Idle;

                if (onFlashScoreEnd.Count > 0)
                {
                    EventDelegate.Execute(onFlashScoreEnd);
                }

                // Chained run from RunScoreAfterFlash; Idle is already set, so RunScore accepts
                // it.
                if (m_bAutoRunScore)
                {
                    m_bAutoRunScore = false;
                    RunScore(true);
                }

                return;
            }

            ++m_iTickTime;
        }

        private void UpdateEndScore()
        {
            // Clears the label and enters the closing delay, which fires onRunScoreEnd.
            if(m_iTickTime >= m_iEndTime)
            {
                value = 0;
                DelayEnd();
            }
            else
            {
                ++m_iTickTime;
            }

        }

        private void UpdateDelayEnd()
        {
            if (m_iTickTime >= delayTime)
            {
                m_eScoreStep = enuScoreStep.Idle;

                if (onRunScoreEnd.Count > 0)
                {
                    EventDelegate.Execute(onRunScoreEnd);
                }

                // Runs after the run callbacks, so changes they make are already in place before
                // the check.
                if (!GameRoot.instance._OfflineMode)
                {
                    MissionAchieveNetwork.CheckEventStatus();
                }
            }
            else
            {
                ++m_iTickTime;
            }
        }

        private void DelayEnd()
        {
            m_iTickTime = 0;
            m_eScoreStep = enuScoreStep.DelayEnd;
        }

        /// <summary>
        /// Finishes an add at once: adds the whole remainder to the total, stops the sound and
        /// fires onAddScoreEnd. FlashScore and RunScore call it when they interrupt an add.
        /// </summary>
        private void EndAddScore()
        {
            m_eScoreStep = enuScoreStep.Idle;
            m_iTotalScore += iTempScore;
            m_txtScore.text = m_iTotalScore.ToString() + "%";

            if (m_Sound != null)
            {
                m_Sound.Stop();
                m_Sound = null;
            }

            if (onAddScoreEnd.Count > 0)
            {
                EventDelegate.Execute(onAddScoreEnd);
            }
        }
    }
}
