/*
 * Runs one bonus-wheel round as a frame-counted state machine. Update advances m_iTime each frame
 * and moves between steps, while SetGameStep starts each step's tweens, sounds and effects. Two
 * kinds of callback move the round forward: the roulette's finish event (OnFinish) after each
 * spin, and NGUI tween and animator-end events that chain the wheel entry, the three score reveals
 * and the exit. The round ends when the reverse entry tween finishes in END, which hides the panel
 * and calls m_funBonusGameFinish. StartBonusGame or Show must be called after Start has cached the
 * components.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ralmenia
{
    public class BonusMgr : MonoBehaviour
    {
        /// <summary>
        /// Called once per round after the exit tween finishes. If it is unset, an error is logged
        /// instead.
        /// </summary>
        public delegate void Delegate();
        public Delegate m_funBonusGameFinish;

        /// <summary>
        /// Normal order is BONUSIN, then BONUSLOOP alternating with WAITTIME once per spin, then
        /// SCORE, GAMEOVER and END.
        /// </summary>
        enum enuBonusStep
        {
            STANDBY,
            BONUSIN,
            BONUSLOOP,
            WAITTIME,
            SCORE,
            GAMEOVER,
            END
        }
        enuBonusStep m_eBonusStep;

        public GameObject m_BonusPanel;
        public Roulette m_Roulette; //轉盤
        public UILabel m_txtBetAmount;
        public UILabel m_txtMultipleAmount;
        public UILabel m_txtTotalBonus;
        public UISprite m_spriteScoreBG;

        public BonusEffectMgr m_BonusEffectMgr;
        public CAnimationEvent[] m_ScoreBGAniEvent;  //得分版事件callback
        public GameObject m_BGAlpha;

        [Header("轉盤進退場")]
        public AnimationCurve[] m_BonusInAniCurve = new AnimationCurve[]{
            new AnimationCurve(
                new Keyframe(0, 0, 0, 1),
                new Keyframe(1, 1, 1, 0)
            ),
            new AnimationCurve(
                new Keyframe(0, 0, 0, 1),
                new Keyframe(1, 1, 1, 0)
            )
        };
        [Header("轉盤進退場時間")]
        public float[] m_AniCurveDuration = new float[] { 0.5f, 0.5f };

        [Header("分數跳動")]
        [SerializeField]
        private float m_fOneBonusSecond = 2.0f;
        /// <summary>
        /// Cleared while the total is counting up and set again at the end. SCORE waits on it
        /// before it advances.
        /// </summary>
        private bool m_bIsAniBonusOver = true;      

        private GameObject m_ScoreBG;
        private bool m_bIsSuperBonus;

        private int m_iMultipleValue;
        private int m_iTotalBonusValue;
        private int m_iBetValue;

        /// <summary>
        /// Index of the next spin. It also tells OnFinish which spin has just ended: 1 is the
        /// first, 2 the second.
        /// </summary>
        int m_iPlayCountIndex;
        int m_iPlayCount = 1;
        /// <summary>
        /// Frames spent in the current step; SetGameStep resets it to 0.
        /// </summary>
        int m_iTime;

        TweenPosition m_BonusTweenPos;
        TweenAlpha m_BonusTweenAlpha;
        TweenAlpha m_BGTweenAlpha;

        TweenPosition m_ScoreBGTweenPos;
        TweenAlpha m_ScoreBGTweenAlpha;

        UIPanel m_Bonus_UIPanel;
        /// <summary>
        /// Award indices in spin order. They index MultipleAward and are converted to wheel targets
        /// through m_Roulette.getTableTarGet.
        /// </summary>
        List<int> m_aryMultipleAmountIndex = new List<int>();
        private AudioSource m_ASScoreBeat;       

        int index_i;

        //  每個Slot給的倍數
        static int[][] MultipleAward = new int[][] {
            new int[2]  { 2, 20},
            new int[2]  { 10, 100},  
            new int[2]  { 6, 60},  
            new int[2]  { 8, 80},  
            new int[2]  { 12, 120},  
            new int[2]  { 4, 40},
            new int[2]  { 2, 20},
            new int[2]  { 10, 100},  
            new int[2]  { 6, 60},  
            new int[2]  { 8, 80},  
            new int[2]  { 12, 120},  
            new int[2]  { 4, 40}      
        };
      
        /// <summary>
        /// Wires the roulette finish event and both position tweens' finish events, and points
        /// every score animation event at onScoreBGEffectEnd. Init needs m_ScoreBG, so it runs
        /// last.
        /// </summary>
        void Start()
        {
            m_Roulette.m_funFinish += OnFinish;            
            m_BonusTweenPos = m_BonusPanel.GetComponent<TweenPosition>();
            m_BonusTweenAlpha = m_BonusPanel.GetComponent<TweenAlpha>();
            m_BonusTweenPos.AddOnFinished(onIntoBonusTweenEnd);
            m_Bonus_UIPanel = GetComponent<UIPanel>();

            m_ScoreBG = m_spriteScoreBG.gameObject;
            m_ScoreBGTweenPos = m_ScoreBG.GetComponent<TweenPosition>();
            m_ScoreBGTweenAlpha = m_ScoreBG.GetComponent<TweenAlpha>();
            m_ScoreBGTweenPos.AddOnFinished(onScoreTweenEnd);

            m_BGTweenAlpha = m_BGAlpha.GetComponent<TweenAlpha>();

            for (index_i = 0; index_i < m_ScoreBGAniEvent.Length; index_i++)
                m_ScoreBGAniEvent[index_i].m_AnimatorEnd = onScoreBGEffectEnd;

            Init();
        }

        /// <summary>
        /// Second link in the score chain: Bet1's fade-out shows the bet and starts Bet2, and
        /// Bet2's fade-out shows the multiplier and starts Bet3Total. Bet3's fade-out starts the
        /// total count-up from the bet value.
        /// </summary>
        private void onScoreBGEffectEnd(string _state)
        {
            if (_state == "BonusScoreBet1_FadeOut")
            {
                m_txtBetAmount.text = m_iBetValue.ToString("#,0");
                m_txtBetAmount.enabled = true;
                m_BonusEffectMgr.SetScoreBet2(m_bIsSuperBonus ? 1 : 0);
            }
            else if (_state == "BonusScoreBet2_FadeOut")
            {
                m_txtMultipleAmount.enabled = true;
                m_BonusEffectMgr.SetScoreBet3(m_bIsSuperBonus ? 1 : 0);
            }
            else if (_state == "BonusScoreBet3_FadeOut")
            {
                // The text is written without "#,0" grouping because doAniAddBonus parses it with
                // int.Parse, which rejects separators.
                m_txtTotalBonus.text = string.Empty + m_iBetValue;
                m_txtTotalBonus.enabled = true;
                m_ASScoreBeat = GameMain.GetInstance.m_SoundMgr.PlaySound_Get(SoundMgr.Index_ScoreBeat);
                StartCoroutine(doAniAddBonus(m_txtTotalBonus, m_iTotalBonusValue));
            }
        }

        /// <summary>
        /// Init runs first, so leftover labels and the spin index are cleared before new values are
        /// set. m_bIsSuperBonus is set after BONUSIN starts but before its tween can finish and
        /// read it.
        /// </summary>
        public void Show( int _iBetValue, int _iPlayCnt, List<int> _aryAward, bool _bIsSuperBonus = false )
        {
            m_Bonus_UIPanel.alpha = 1.0f;
            Init();

            m_iBetValue = _iBetValue;

            m_iPlayCount = _iPlayCnt;
            // Keeps the caller's list reference, not a copy.
            m_aryMultipleAmountIndex = _aryAward;

            SetGameStep( enuBonusStep.BONUSIN );

            m_bIsSuperBonus = _bIsSuperBonus;
            m_Roulette.ChangeSprite(_bIsSuperBonus);
            m_Roulette.SetRouletteRandomRotate();          

            if (m_spriteScoreBG)
                m_spriteScoreBG.spriteName = _bIsSuperBonus ? "scorebg_2" : "scorebg_1";
        }

        /// <summary>
        /// Does nothing once every spin is used. Before the second spin the wheel gets its other
        /// sprite. Each spin targets the wheel slot for the next award index.
        /// </summary>
        public void OnClickSpin()
        {
            if (m_iPlayCountIndex < m_iPlayCount)
            {
                if (m_iPlayCountIndex == 1)
                    m_Roulette.ChangeNospinWheelSprite(m_bIsSuperBonus);
                m_Roulette.Play(m_Roulette.getTableTarGet(m_aryMultipleAmountIndex[m_iPlayCountIndex]), 6);
                m_iPlayCountIndex++;
                m_BonusEffectMgr.SetBonusStart(m_bIsSuperBonus ? 1 : 0);
            }
        }

        public void BonusInit()
        {
            Init();
        }
        
        /// <summary>
        /// Play count is the number of award entries below 6. For example, [0, 3] gives two spins
        /// and [4] gives one.
        /// </summary>
        public void StartBonusGame(int _iBetValue, List<int> _aryAward, bool _bIsSuperBonus = false )
        {
            int iCount = 0;
            for (index_i = 0; index_i < _aryAward.Count; index_i++)
            {
                if (_aryAward[index_i] < 6)
                    iCount += 1;
            }
                
            Show(_iBetValue, iCount, _aryAward, _bIsSuperBonus);                       
        }

        /// <summary>
        /// Shows only the dimmed background, fading from 0 to 0.55, without starting a round.
        /// </summary>
        public void OpenBonusBGAlpha()
        {
            m_Bonus_UIPanel.alpha = 1.0f;
            m_BGAlpha.SetActive(true);
            PlayBGAlphaTween(true, 0f, 0.55f);
        }

        /// <summary>
        /// Resets the spin index and multiplier, then empties and disables the three score labels
        /// so the reveal chain can turn them back on.
        /// </summary>
        private void Init()
        {
            m_iPlayCountIndex = 0;
            m_txtBetAmount.text = string.Empty;
            m_txtMultipleAmount.text = string.Empty;
            m_txtTotalBonus.text = string.Empty;
            m_iMultipleValue = 0;

            m_ScoreBG.SetActive(true);

            m_txtBetAmount.enabled = false;
            m_txtMultipleAmount.enabled = false;
            m_txtTotalBonus.enabled = false;
        }
        /// <summary>
        /// Column 0 of MultipleAward is the normal multiplier and column 1 the super one. Index 1
        /// gives 10 or 100. An index of 12 or more logs an error and returns 0.
        /// </summary>
        public int GetMultipleAward(int idx)
        {
            if (idx >= MultipleAward.Length)
            {
                Debug.LogError("index : " + idx + " is over");
                return 0;
            }
            return MultipleAward[idx][m_bIsSuperBonus ? 1 : 0];
        }
        public int GetMultipleAward(int idx, bool _bIsSuperBonus)
        {
            if (idx >= MultipleAward.Length)
            {
                Debug.LogError("index : " + idx + " is over");
                return 0;
            }
            return MultipleAward[idx][_bIsSuperBonus ? 1 : 0];
        }

        /// <summary>
        /// Bet times the first multiplier, times the second only when there are exactly two spins.
        /// Example: bet 100, normal, awards [0, 3] gives 100 × 2 × 8 = 1600.
        /// </summary>
        private int GetTotalBonus()
        {
            int _total = m_iBetValue * GetMultipleAward(m_aryMultipleAmountIndex[0]);
            if (m_iPlayCount == 2)
                _total *= GetMultipleAward(m_aryMultipleAmountIndex[1]);
            return _total;
        }

        /// <summary>
        /// Counts are frames, because Update runs once per frame. The roulette is ticked first, in
        /// every step.
        /// </summary>
        void Update()
        {
            m_Roulette.tick();
            ++m_iTime;

            switch (m_eBonusStep)
            {
                case enuBonusStep.STANDBY:
                    break;
                case enuBonusStep.BONUSIN:
                   if( m_iTime > 30 )
                        SetGameStep( enuBonusStep.BONUSLOOP );
                    break;
                case enuBonusStep.BONUSLOOP:
                    break;
                case enuBonusStep.WAITTIME:                    
                    // Ten frames into a wait, the respin sound plays if the first spin landed on
                    // award index 0.
                    if (m_iTime == 10)
                    {
                        if (m_iPlayCountIndex == 1)
                        {
                            if (m_aryMultipleAmountIndex[0] == 0)
                                GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_Respin, 0f);
                        }
                    }
                    else
                    {
                        // After 62 frames the flow goes back to BONUSLOOP. That step either spins
                        // again or moves on to SCORE.
                        if (m_iTime > 62 && m_bIsAniBonusOver)
                            SetGameStep( enuBonusStep.BONUSLOOP );
                    }                   
                    break;
                case enuBonusStep.SCORE:
                    // Waits for the count-up coroutine, which clears m_bIsAniBonusOver until it
                    // finishes.
                    if (m_iTime > 30 && m_bIsAniBonusOver)
                        SetGameStep( enuBonusStep.GAMEOVER );
                    break;
                case enuBonusStep.GAMEOVER:
                    if( m_iTime > 30 )
                        SetGameStep( enuBonusStep.END );
                    break;
                case enuBonusStep.END:
                    // Ten frames into END, the score board tween is reversed. Its finish event
                    // then runs the rest of the exit.
                    if( m_iTime == 10 )
                    {
                        PlayScoreBGTween(false);
                        if (m_ASScoreBeat)
                            m_ASScoreBeat.Stop();
                    }
                    break;
            }
        }

        public void Hide()
        {
            m_Bonus_UIPanel.alpha = 0.0f;
            m_BGAlpha.SetActive(false);
        }

        /// <summary>
        /// Resets the frame counter on every change. BONUSLOOP may recurse straight into SCORE.
        /// </summary>
        private void SetGameStep(enuBonusStep eBonusStep)
        {
            m_eBonusStep = eBonusStep;
            m_iTime = 0;

            switch (m_eBonusStep)
            {
                case enuBonusStep.STANDBY:
                    break;
                case enuBonusStep.BONUSIN:
                    PlayBonusInTween(true);
                    GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_Wheel, 0f);
                    break;
                case enuBonusStep.BONUSLOOP:
                    if (m_iPlayCountIndex < m_iPlayCount)
                        OnClickSpin();
                    else
                        SetGameStep(enuBonusStep.SCORE);
                    break;
                case enuBonusStep.WAITTIME:
                    m_bIsAniBonusOver = true;
                    break;
                case enuBonusStep.SCORE:
                    // Blocks SCORE from advancing until doAniAddBonus sets this back at the end of
                    // the reveal chain.
                    m_bIsAniBonusOver = false;

                    m_ScoreBG.SetActive(true);
                    PlayScoreBGTween(true);

                    GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_ScoreBGM, 0f);
                    m_txtMultipleAmount.text = m_iMultipleValue.ToString("#,0");

                    m_iTotalBonusValue = GetTotalBonus();
                    break;
                case enuBonusStep.GAMEOVER:
                    break;
                // Fires the exit triggers on the active effect index and hides the respin object
                // before the exit tweens run.
                case enuBonusStep.END:
                    m_BonusEffectMgr.CloseBonusEffect( m_bIsSuperBonus ? 1 : 0 );
                    m_BonusEffectMgr.CloseScoreEffect( m_bIsSuperBonus ? 1 : 0 );
                    m_BonusEffectMgr.CloseBGLightGlow( m_bIsSuperBonus ? 1 : 0 );

                    m_BonusEffectMgr.EnabledRespinEffect(false);
                    break;
            }
        }

        /// <summary>
        /// Stores the multiplier to show so far. For the first spin landing on award index 0, it
        /// plays the red stop, its sound and the respin effect. Every path then waits in WAITTIME.
        /// </summary>
        private void OnFinish()
        {
            m_BonusEffectMgr.SetBonusStop(m_bIsSuperBonus ? 1 : 0);

            if (m_iPlayCountIndex == 1)
            {
                m_iMultipleValue = GetMultipleAward(m_aryMultipleAmountIndex[0]);
                if ( m_aryMultipleAmountIndex[0] == 0)
                {
                    m_BonusEffectMgr.SetBonusStopRed(m_bIsSuperBonus ? 1 : 0);
                    GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_BGwheered, 0f);
                    m_BonusEffectMgr.EnabledRespinEffect(true);
                }       
                else
                {
                    m_BonusEffectMgr.SetBonusStop(m_bIsSuperBonus ? 1 : 0);
                    GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_BGwheelend, 0f);
                }
            }
            else if (m_iPlayCountIndex == 2)
            {
                // After two spins the multipliers multiply: awards [0, 3] normal give 2 × 8 = 16.
                m_iMultipleValue = GetMultipleAward(m_aryMultipleAmountIndex[0]) * GetMultipleAward(m_aryMultipleAmountIndex[1]);
                m_BonusEffectMgr.SetBonusStop(m_bIsSuperBonus ? 1 : 0);
                GameMain.GetInstance.m_SoundMgr.PlaySound(SoundMgr.Index_BGwheelend, 0f);
            }

            SetGameStep( enuBonusStep.WAITTIME );
        }

        #region ===== Tween =====
        /// <summary>
        /// Forward uses curve and duration 0 and raises the background from 0.55 to 0.8. Reverse
        /// uses set 1 and plays a 0-to-0.8 background tween backwards, so the background fades out
        /// to 0.
        /// </summary>
        private void PlayBonusInTween(bool _bForward)
        {
            if (_bForward)
            {
                m_BonusTweenPos.duration = m_AniCurveDuration[0];
                m_BonusTweenPos.animationCurve = m_BonusInAniCurve[0];
                m_BonusTweenPos.PlayForward();
                m_BonusTweenAlpha.PlayForward();
                m_BGTweenAlpha.ResetToBeginning();
                PlayBGAlphaTween(true, 0.55f, 0.8f);
            }
            else
            {
                m_BonusTweenPos.duration = m_AniCurveDuration[1];
                m_BonusTweenPos.animationCurve = m_BonusInAniCurve[1];
                m_BonusTweenPos.PlayReverse();
                m_BonusTweenAlpha.PlayReverse();
                PlayBGAlphaTween(false, 0f, 0.8f);
            }
        }

        /// <summary>
        /// The position tween's finish event (onScoreTweenEnd) fires in both directions. The
        /// current step decides what happens next.
        /// </summary>
        private void PlayScoreBGTween(bool _bForward)
        {
            if (_bForward)
            {
                m_ScoreBGTweenPos.animationCurve = m_BonusInAniCurve[0];
                m_ScoreBGTweenPos.PlayForward();
                m_ScoreBGTweenAlpha.PlayForward();
            }
            else
            {
                m_ScoreBGTweenPos.animationCurve = m_BonusInAniCurve[1];
                m_ScoreBGTweenPos.PlayReverse();
                m_ScoreBGTweenAlpha.PlayReverse();
            }
        }

        private void PlayBGAlphaTween(bool _bForward, float _fFrom, float _fTo)
        {
            if (_bForward)
            {
                m_BGTweenAlpha.from = _fFrom;
                m_BGTweenAlpha.to = _fTo;
                m_BGTweenAlpha.PlayForward();
            }
            else
            {
                m_BGTweenAlpha.from = _fFrom;
                m_BGTweenAlpha.to = _fTo;
                m_BGTweenAlpha.PlayReverse();
            }
        }

        /// <summary>
        /// Fires when the entry tween finishes. Outside END, the finished entry is forward, so the
        /// light, wheel and ready effects start. In END, the finished entry is the reverse exit, so
        /// the panel hides and the finish callback runs.
        /// </summary>
        private void onIntoBonusTweenEnd()
        {
            if (m_eBonusStep != enuBonusStep.END)
            {
                m_BonusEffectMgr.SetBGLightGlowStart(m_bIsSuperBonus ? 1 : 0);
                m_BonusEffectMgr.EnabledBonusEffect(true, m_bIsSuperBonus ? 1 : 0);
                m_BonusEffectMgr.SetBonusReady(m_bIsSuperBonus ? 1 : 0);                                                             
            }
            else
            {
                Hide();
                if (m_funBonusGameFinish != null)
                    m_funBonusGameFinish();
                else
                    Debug.LogError("m_funBonusGameFinish is NULL!!");
            }
        }

        /// <summary>
        /// Outside END, score board arrival shows the score animations and starts Bet1. In END it
        /// turns every effect off and reverses the wheel entry.
        /// </summary>
        private void onScoreTweenEnd()
        {
            if (m_eBonusStep != enuBonusStep.END)
            {
                m_BonusEffectMgr.EnabledScoreEffect(true, m_bIsSuperBonus ? 1 : 0);
                m_BonusEffectMgr.SetScoreBet1(m_bIsSuperBonus ? 1 : 0);
            }
            else
            {
                m_BonusEffectMgr.EnabledScoreEffect(false);
                m_BonusEffectMgr.EnabledBonusEffect(false);
                PlayBonusInTween(false);
            }            
        }
        #endregion

        /// <summary>
        /// Counts the label up from its current number to _iEndPoint over about m_fOneBonusSecond
        /// seconds, one step per frame. The step size comes from the first frame's deltaTime and is
        /// at least 1. Example: a total of 5000, deltaTime 0.02 and 2 seconds give a step of 50.
        /// </summary>
        private IEnumerator doAniAddBonus(UILabel _lbBonus, int _iEndPoint, string _sHeadWord = "")
        {
            m_bIsAniBonusOver = false;
            float fEndPoint = _iEndPoint;
            float fStepRatio = Time.deltaTime / m_fOneBonusSecond;
            float fStep = fEndPoint * fStepRatio;
            if (fStep < 1)
                fStep = 1.0f;
            int iCurrent = 0;

            string sText = _lbBonus.text;
            if (sText != string.Empty)
            {
                if (_sHeadWord != string.Empty)
                    sText = sText.Replace(_sHeadWord, string.Empty);

                // If the text is not an integer, the error is logged and counting starts from 0.
                try
                {
                    iCurrent = int.Parse(sText);
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e.Message);
                }
            }

            // If the start is already at or above the end, the loop is skipped and only the final
            // value is written.
            while (iCurrent < _iEndPoint)
            {
                _lbBonus.text = _sHeadWord + iCurrent.ToString("#,0");
                iCurrent += ((int)fStep);
                yield return 0f;
            }

            _lbBonus.text = _sHeadWord + _iEndPoint.ToString("#,0");
            m_bIsAniBonusOver = true;
        }
    }
}
