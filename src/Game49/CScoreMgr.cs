/*
 * Animates a whole-number score held in a UILabel and moves it into the game controller's
 * scoreValue, with a state machine advanced once per frame by Update. FlashScore blinks the label,
 * and AddScore counts an amount up into it. RunScore drains the label to zero, gradually or after
 * a wait, and adds every drained point to scoreValue on the CGameControlMgr given through Mgr. A
 * finished sequence returns to Idle and runs onFlashScoreEnd, onAddScoreEnd or onRunScoreEnd; a
 * run ends only after delayTime closing frames. FlashScore and RunScore finish a running add at
 * once and are ignored in any other non-Idle step.
 */
using UnityEngine;
using Public;
using System.Collections.Generic;

namespace Game49
{
    public class CScoreMgr : MonoBehaviour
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
        /// when the chain runs or when FlashScore is refused.
        /// </summary>
        private bool m_bAutoRunScore = false;

        /// <summary>
        /// Frame counter for the Flash, EndScore and DelayEnd steps, reset as each of them starts.
        /// </summary>
        private int m_iTickTime;
        private int m_iDuration;
        /// <summary>
        /// Frames per blink cycle, and the offset within it at which the label dims.
        /// </summary>
        private int iPhaseTick;
        private int iDarkTick = 1;

        /// <summary>
        /// Frames the closing DelayEnd step waits before onRunScoreEnd runs.
        /// </summary>
        private int m_iDelayTime = 15;

        //Game Value
        public bool m_bFlashSwitch = true;

        private long m_iTotalScore;   //Current Show Value
        private long iTempScore;     //Current Add Value
        private float fVelocity;
        /// <summary>
        /// Float being damped toward zero; its floor is the shown score during a run and the
        /// remainder during an add.
        /// </summary>
        private float fTempScore;

        /// <summary>
        /// Frames EndScore waits before moving the score into scoreValue; RunScoreAfterFlash sets 0
        /// after a flash and 20 without one.
        /// </summary>
        private int m_iEndTime = 20;

        private AudioSource m_Sound;
        private CGameControlMgr m_rootGameControl;
        /// <summary>
        /// UpdateRunScore and UpdateEndScore dereference this controller, so it must be set before
        /// a run reaches either step.
        /// </summary>
        public CGameControlMgr Mgr
        {
            set { m_rootGameControl = value; }
        }
        /// <summary>
        /// The label text is the stored score; long.Parse throws unless the text is a bare integer.
        /// </summary>
        public long value
        {
            get
            {
                return long.Parse(m_txtScore.text);
            }
            set
            {
                m_txtScore.text = value.ToString();
            }
        }

        /// <summary>
        /// During an add, returns the score the label will settle on, e.g. 120 shown with 30 left
        /// gives 150; otherwise returns the label's value.
        /// </summary>
        public long endValue
        {
            get
            {
                if (m_eScoreStep == enuScoreStep.AddScore)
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
                // Hides with a near-zero alpha; RunScore, AddScore and the end of a flash restore
                // alpha to 1.
                m_txtScore.alpha = 0.01f;
            }
        }

        //闪烁分数--flash
        public void FlashScore(int iTimes = 3, int iDuration = 15, bool bAlwaysFlash = false)
        {
            // A running add is completed instantly; any other busy step refuses the flash and
            // cancels a pending chained run.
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
                // A zero score starts the counter at iDuration, so there is no blink and only the
                // five-frame tail before the end remains.
                m_iTickTime = value == 0 ? iDuration : 0;
            }
            m_iDuration = iDuration;

            // The defaults 15 and 3 give iPhaseTick 5 and iDarkTick 2: frames 0, 5, 10 and 15 show
            // the label, and frames 2, 7 and 12 dim it. iTimes must lie between 1 and iDuration so
            // the modulo divisor is not zero.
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

            // A zero score has nothing to move, so the run goes straight to the closing delay and
            // onRunScoreEnd still runs.
            if (value == 0)
            {
                DelayEnd();
            }
            else if (bNoRun)
            {
                // Holds the score for m_iEndTime frames, then UpdateEndScore moves all of it to
                // scoreValue in one step.
                m_iTickTime = 0;
                m_eScoreStep = enuScoreStep.EndScore;
            }
            else
            {
                // Drains gradually from the current score; the velocity is reset so the damping
                // starts from rest.
                m_iTotalScore = value;
                fTempScore = m_iTotalScore;
                fVelocity = 0f;
                m_eScoreStep = enuScoreStep.RunScore;

                if (m_Sound == null)
                {
                    m_Sound = SoundPlayer.PlaySound(m_soundScore, true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound);
                }
            }
        }

        //Run after flash
        public void RunScoreAfterFlash(bool bAlwaysFlash = false)
        {
            // With flashing on, the clear happens on the first frame after the flash ends; with
            // flashing off, it happens 20 frames after this call.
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
            if (m_eScoreStep != enuScoreStep.Idle && m_eScoreStep != enuScoreStep.AddScore)
            {
                return;
            }

            // A zero amount while Idle fires onAddScoreEnd immediately; during an add it is
            // ignored, and the callback comes when that add ends.
            if (iAddScore == 0)
            {
                if (m_eScoreStep != enuScoreStep.AddScore)
                {
                    if (onAddScoreEnd.Count > 0)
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

        private void Update()
        {
            // Step timings count Update calls, that is frames; the damping follows Time.deltaTime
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
            // Keeps the score shown on the previous frame so this frame's drop can be measured.
            iTempScore = m_iTotalScore;
            fTempScore = Mathf.SmoothDamp(fTempScore, 0, ref fVelocity, 0.15f);
            m_iTotalScore = Mathf.FloorToInt(fTempScore);
            // Every point taken off the label goes into scoreValue, e.g. 500 damped to 430.6
            // floors to 430 and adds 70; the drops sum to the starting score, so a full run moves
            // all of it.
            if (iTempScore > m_iTotalScore)
            {
                m_rootGameControl.scoreValue = m_rootGameControl.scoreValue + (iTempScore - m_iTotalScore);
            }
            m_txtScore.text = m_iTotalScore.ToString();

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

        long iTemp;
        private void UpdateAddScore()
        {
            iTemp = iTempScore;

            fTempScore = Mathf.SmoothDamp(fTempScore, 0, ref fVelocity, 0.15f);
            iTempScore = Mathf.FloorToInt(fTempScore);

            // The drop in the floored remainder goes into the total, e.g. 100 damped to 87.4
            // floors to 87 and adds 13; unlike a run, an add changes only the label, not
            // scoreValue.
            if (iTemp > iTempScore)
            {
                m_iTotalScore += iTemp - iTempScore;
            }

            m_txtScore.text = m_iTotalScore.ToString();


            // The add ends once the remainder floors to 0.
            if (iTempScore == 0)
            {
                m_eScoreStep = enuScoreStep.Idle;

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

        private void UpdateFlashScore()
        {
            // Blinks for frames 0 to m_iDuration inclusive; later frames hold the alpha until
            // m_iDuration + 5, when the flash ends.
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
            if (m_iTickTime >= m_iEndTime)
            {
                // Moves the whole held score into scoreValue before clearing the label, the same
                // total a gradual run transfers point by point.
                m_rootGameControl.scoreValue = m_rootGameControl.scoreValue + value;
                value = 0L;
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
            m_txtScore.text = m_iTotalScore.ToString();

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
