/*
 * Coordinates the win-line, free-round and game-over effects and reports their ends through the
 * single callback m_EffectEnd. EffectInit must run first so the line and round managers call back
 * into this class. The game-over sequence runs in stages. StartBackToNG(true) fires Fade_In, and
 * the end event calls GameOverAnimEnd(true). Update waits, then calls StartBackToNG(false), whose
 * end event calls GameOverAnimEnd(false). After a second wait, m_EffectEnd receives
 * "GameOverAnimEnd".
 */
using Talvitix;
using System.Collections.Generic;
using UnityEngine;

namespace Wellevel
{
    public class EffectMgr : MonoBehaviour
    {
        public enum enuEffectMgrStep
        {
            Idle,
            GameOverAnimEnd_FadeIn_Delay,
            GameOverAnimEnd_FadeOut_Delay
        }

        /// <summary>
        /// Subscribers receive "LineAnimEnd", "RoundAnimEnd" or "GameOverAnimEnd" and must match
        /// these strings exactly.
        /// </summary>
        public delegate void m_delegate(string _state);

        public m_delegate m_EffectEnd;
        public enuEffectMgrStep m_eEffectMgrStep;
        public LineAnimMgr m_LineAnimMgr;
        public Animator m_BackGroundAnim;
        public Animator m_FG_LogoAnim;
        public FG_RoundAnim m_FG_RoundAnim;
        public Animator m_GameOverAnim;
        /// <summary>
        /// Waits are counted in Update calls, that is frames, not seconds: 30 frames is half a
        /// second at 60 frames per second.
        /// </summary>
        public int m_GameOverAnimWaitTime_FadeIn = 30;
        public int m_GameOverAnimWaitTime_FadeOut = 30;
        private int m_Tick;

        public void EffectInit()
        {
            // The parameterless delegate binds to the private LineAnimEnd() overload, not the
            // public LineAnimEnd(int).
            this.m_LineAnimMgr.m_LineAnimtEnd = new LineAnimMgr.m_delegate(this.LineAnimEnd);
            this.m_FG_RoundAnim.m_FG_RoundEnd = new FG_RoundAnim.m_delegate(this.FG_RoundAnimEnd);
        }

        public void Update()
        {
            switch (this.m_eEffectMgrStep)
            {
                case enuEffectMgrStep.GameOverAnimEnd_FadeIn_Delay:
                    this.m_Tick++;
                    if (this.m_Tick >= this.m_GameOverAnimWaitTime_FadeIn)
                    {
                        // Returning to Idle before the call stops Update from running this stage
                        // again on later frames.
                        this.m_Tick = 0;
                        this.m_eEffectMgrStep = enuEffectMgrStep.Idle;
                        this.StartBackToNG(false);
                    }
                    break;

                case enuEffectMgrStep.GameOverAnimEnd_FadeOut_Delay:
                    this.m_Tick++;
                    if (this.m_Tick >= this.m_GameOverAnimWaitTime_FadeOut)
                    {
                        this.m_Tick = 0;
                        this.m_eEffectMgrStep = enuEffectMgrStep.Idle;
                        if (this.m_EffectEnd != null)
                        {
                            this.m_EffectEnd("GameOverAnimEnd");
                        }
                    }
                    break;
            }
        }

        public void ShowWinLine(List<int> _LineData)
        {
            this.m_LineAnimMgr.ShowWinLine(_LineData);
        }

        /// <summary>
        /// Relays the per-line end event from AnimEvent; LineAnimMgr keeps the count toward
        /// completion.
        /// </summary>
        public void LineAnimEnd(int _LineNum)
        {
            this.m_LineAnimMgr.LineAnimEnd(_LineNum);
        }

        private void LineAnimEnd()
        {
            if (this.m_EffectEnd != null)
            {
                this.m_EffectEnd("LineAnimEnd");
            }
        }

         public void StartIntoFG()
        {
            this.m_BackGroundAnim.SetTrigger("FG");
            this.m_FG_LogoAnim.gameObject.SetActive(true);
            GameMain.GetInstance.m_SoundMgr.StopMusic(0, true);
        }

        public void StartFG_NewRound(int _FGRound)
        {
            this.m_FG_RoundAnim.StartFG_NewRound(_FGRound);
        }

        public void StartBackToNG(bool _isFadeIn)
        {
            if (_isFadeIn)
            {
                this.m_GameOverAnim.enabled = true;
                this.m_GameOverAnim.gameObject.SetActive(true);
                this.m_GameOverAnim.SetTrigger("Fade_In");
                GameMain.GetInstance.m_SoundMgr.StopMusic(1, true);
                GameMain.GetInstance.m_SoundMgr.PlaySound(16);
            }
            else
            {
                this.m_GameOverAnim.SetTrigger("Fade_Out");
                this.m_BackGroundAnim.SetTrigger("NG");
                GameMain.GetInstance.m_SoundMgr.PlayMusic(0, 0, true);
            }
        }
        
        /// <summary>
        /// Resetting m_Tick means a repeated call restarts the wait instead of shortening it.
        /// </summary>
        public void GameOverAnimEnd(bool _isFadeIn)
        {
            if (_isFadeIn)
            {
                this.m_Tick = 0;
                this.m_eEffectMgrStep = enuEffectMgrStep.GameOverAnimEnd_FadeIn_Delay;
            }
            else
            {
                this.m_Tick = 0;
                this.m_eEffectMgrStep = enuEffectMgrStep.GameOverAnimEnd_FadeOut_Delay;
            }
        }

        private void FG_RoundAnimEnd()
        {
            if (this.m_EffectEnd != null)
            {
                this.m_EffectEnd("RoundAnimEnd");
            }
        }
        
        /// <summary>
        /// Hides the line, logo, round and game-over objects; the callbacks bound in EffectInit
        /// stay in place.
        /// </summary>
        public void ResetEffect()
        {
            this.m_LineAnimMgr.ResetLine();
            this.m_FG_LogoAnim.gameObject.SetActive(false);
            this.m_FG_RoundAnim.ResetFG_Round();
            this.m_GameOverAnim.gameObject.SetActive(false);
        }
    }
}
