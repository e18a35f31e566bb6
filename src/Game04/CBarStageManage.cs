/*
 * Drives a ring of lamps indexed 0 to 23 through timed lighting sequences that land on a target
 * lamp and pay scores. A set method stores the target and calls setStep, which resets only the
 * counters that sequence needs. Each tick call then advances every CBarUnit one frame and runs the
 * current step's script. The wrapped cursor _iIndex, the target m_iTarget and m_iShootStart are
 * shared across steps. m_iShootStart carries the landing lamp into the next round and into the
 * jackpot display. Sequences finish by returning to Idle, either from the tick script or from a
 * lamp's flash-finished callback.
 */
using UnityEngine;

namespace Game04
{
    public class CBarStageManage : MonoBehaviour
    {
        /// <summary>
        /// Keeps the cursor in 0..23 by adding or removing one lap of 24, so a step past 23 wraps
        /// to 0 and -1 becomes 23. Inputs from -24 to 47 land in range.
        /// </summary>
        private int _iIndex
        {
            get { return m_iIndex; }
            set
            {
                if (value > 23)
                {
                    m_iIndex = value - 24;
                }
                else if (value < 0)
                {
                    m_iIndex = value + 24;
                }
                else
                {
                    m_iIndex = value;
                }
            }
        }

        /// <summary>
        /// Returns the lamp iNum places from the cursor, using the same one-lap wrap, without
        /// moving the cursor. For example, at lamp 1, getBarIndex(-3) gives -2 + 24 = 22. Train and
        /// TrainScore use negative offsets to reach lamps behind the head.
        /// </summary>
        private int getBarIndex(int iNum)
        {
            int iIdx = _iIndex + iNum;
            if (iIdx > 23)
            {
                return iIdx - 24;
            }
            else if (iIdx < 0)
            {
                return iIdx + 24;
            }
            return iIdx;
        }

        public enum enuStep
        {
            Idle,
            SingleOpen,          //一格一格亮
            StopLight,           //前幾格做出停止
            ShootLight,          //直線亮燈走
            Train,               //閃爍燈走多格後停
            TrainScore,          //逐格加分
            WinJP,               //大絕中JP
            BeforeResult,        //開獎前流水週期
        }

        public CBarUnit[] m_aryBarLight;
        public Game04Main m_main;

        /// <summary>
        /// Jackpot counter label picked in setStep for WinJP. It is ticked during that step and set
        /// back to null when the step ends.
        /// </summary>
        private CTxtScore m_txtJP;
        [SerializeField]
        private enuStep m_eStep;
        /// <summary>
        /// Step active before the current setStep call. SingleOpen and Train read it so they keep
        /// the BeforeResult counters running instead of restarting them.
        /// </summary>
        private enuStep m_eStepPre;
        //當前燈
        private int m_iIndex;
        //目標燈，當成獎圖的索引
        private int m_iTarget;
        /// <summary>
        /// Updated on every BeforeResult tick and overwritten with the target by setSingleOpen and
        /// setTrain. ShootLight may start from it, and WinJP keeps this lamp apart from the others.
        /// </summary>
        [HideInInspector]
        public int m_iShootStart;       //決定出獎特效後, 該位置
        private bool m_bShoot;          //是否為射線模式

        private int m_iTickTimes;       //main tick計數
        /// <summary>
        /// Ticks left to wait before the step moves again. Most steps count it down and return
        /// early while it is positive, so waiting ticks do not advance m_iTickTimes.
        /// </summary>
        private int m_iPause;
        /// <summary>
        /// Train length in lamps during Train, then the number of lamps already scored during
        /// TrainScore.
        /// </summary>
        private int m_iTrainCount;
        private int m_iScore;           //當前加分

        /// <summary>
        /// Every lamp reports to onCallBack when its flash ends, which is how StopLight gets back
        /// to Idle.
        /// </summary>
        private void Start()
        {
            for (int i = 0; i < m_aryBarLight.Length; i++)
            {
                m_aryBarLight[i].m_funCallBack += onCallBack;
            }
        }

        /// <summary>
        /// m_eStepPre is written last so the switch below can still see which step came before this
        /// call.
        /// </summary>
        private void setStep(enuStep eStep)
        {
            m_eStep = eStep;
            switch (m_eStep)
            {
                case enuStep.Idle:
                    // Going idle clears shoot mode and hides the icon and jackpot effects.
                    m_bShoot = false;
                    m_main.m_EffectMgr.StopIcon();
                    m_main.m_EffectMgr.StopJP();
                    break;
                case enuStep.BeforeResult:
                    m_iTickTimes = 0;
                    m_iPause = 0;
                    resetLight();
                    break;
                case enuStep.SingleOpen:
                    // Coming from BeforeResult, the counters and the lit lamp are kept, so the
                    // lamp carries on at full speed instead of repeating its spin-up.
                    if (m_eStepPre != enuStep.BeforeResult)
                    {
                        m_iTickTimes = 0;
                        m_iPause = 0;
                        resetLight();
                    }
                    break;
                case enuStep.StopLight:
                    m_iTickTimes = 0;
                    m_iPause = 0;
                    break;
                case enuStep.ShootLight:
                    m_iTickTimes = 0;
                    m_iPause = 0;
                    // The lamp under the cursor is marked as already lit, so checkDisable in
                    // ShootLight leaves it on as the shot moves away.
                    m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_1, true);
                    
                    // When the main object sets m_bShootStart, the shot starts from m_iShootStart
                    // instead of the current lamp.
                    if (m_main.m_bShootStart)
                    {
                        _iIndex = m_iShootStart;
                    }
                    break;
                case enuStep.Train:
                    // Follows the same counter rule as SingleOpen, but every lamp is hidden either
                    // way and the train starts one lamp long.
                    if (m_eStepPre != enuStep.BeforeResult)
                    {
                        m_iTickTimes = 0;
                        m_iPause = 0;
                    }
                    m_iTrainCount = 1;
                    resetLight();
                    break;
                case enuStep.TrainScore:
                    // The first lamp is scored after 20 idle ticks. m_iTrainCount then counts
                    // scored lamps from 0.
                    m_iPause = 20;
                    m_iTrainCount = 0;
                    break;
                case enuStep.WinJP:
                    m_iTickTimes = 0;
                    // Picks the label for the current jackpot kind by its enum value.
                    m_txtJP = m_main.m_aryJPNum[(int)m_main.m_eJPKind];
                    break;
            }
            m_eStepPre = eStep;
        }

        /// <summary>
        /// Lamps run their own animations before the step script, so colours set below are the ones
        /// shown after this frame.
        /// </summary>
        public void tick()
        {
            for (int i = 0; i < m_aryBarLight.Length; i++)
            {
                m_aryBarLight[i].tick();
            }

            switch (m_eStep)
            {
                case enuStep.Idle:
                    break;
                case enuStep.SingleOpen:
                    if (m_iPause > 0)
                    {
                        m_iPause--;
                        return;
                    }

                    // Spin-up phase: each move sets a pause of 4 - m_iTickTimes. The first moves
                    // wait 4, 3, 2 and 1 ticks, and from the fifth move on (pause 0 or less) the
                    // lamp moves every tick.
                    if (m_iTickTimes <= 60)
                    {
                        m_aryBarLight[_iIndex].playFadeOut();
                        _iIndex++;
                        m_iPause = 4 - m_iTickTimes;
                        m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_2);
                        CSoundPlayer.instance.play(0);
                    }
                    else if (m_iTickTimes > 60)
                    {
                        m_aryBarLight[_iIndex].playFadeOut();
                        // Until the result data arrives, the counter is stepped back to 60 and the
                        // tick ends. The next tick then runs the spin-up branch once at full speed
                        // and comes back here, so the lamp keeps circling while it waits.
                        if (!Game04Main.instance.m_isGetResultData)
                        {
                            m_iTickTimes--;
                            return;
                        }

                        // Forward distance from the cursor to the target, wrapped to 0..23. For
                        // example, lamp 20 with target 2 gives -18 + 24 = 6.
                        int iPass = m_iTarget - _iIndex;
                        if (iPass < 0)
                        {
                            iPass += 24;
                        }
                        _iIndex++;

                        // On the first slow-down tick, a target fewer than 7 lamps ahead is passed
                        // at full speed without advancing m_iTickTimes. As a result the slow-down
                        // starts at least 7 lamps before the target.
                        if (iPass < 7 && m_iTickTimes == 61)
                        {
                            m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_2);
                            CSoundPlayer.instance.play(0);
                            return;
                        }

                        // Pauses grow as the target nears: distances 7, 6, 5 and 4 give 2, 4, 6
                        // and 8 ticks, 3 gives 10 and 2 gives 12. Larger distances add no pause.
                        // iPass is measured before the move, so at 1 the lamp has just reached the
                        // target and the step ends.
                        switch (iPass)
                        {
                            case 4:
                            case 5:
                            case 6:
                            case 7:
                                m_iPause = 16 - iPass * 2;
                                break;
                            case 3:
                                m_iPause = 10;
                                break;
                            case 2:
                                m_iPause = 12;
                                break;
                            case 1:
                                m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_2);
                                CSoundPlayer.instance.play(0);
                                setStep(enuStep.StopLight);
                                return;
                        }
                        m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_2);
                        CSoundPlayer.instance.play(0);
                    }
                    m_iTickTimes++;
                    break;
                case enuStep.BeforeResult:
                    // Records the moving lamp on every tick so a later setSingleOpen starts from
                    // where this cycle is.
                    m_iShootStart = _iIndex;
                    if (m_iPause > 0)
                    {
                        m_iPause--;
                        return;
                    }

                    m_aryBarLight[_iIndex].playFadeOut();
                    _iIndex++;
                    m_iPause = 4 - m_iTickTimes;
                    m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_2);
                    CSoundPlayer.instance.play(0);
                    // The counter grows only while it still yields a pause, so it stops at 4
                    // (pause 0) and the lamp then moves every tick. SingleOpen and Train entered
                    // from here inherit that 4.
                    if (m_iPause > 0)
                    {
                        m_iTickTimes++;
                    }
                    break;
                case enuStep.StopLight:
                    if (m_iPause > 0)
                    {
                        m_iPause--;
                        return;
                    }
                    // Stop script keyed on m_iTickTimes: a 5-tick pause at 3, payout at 7, and at
                    // 8 a zero score on any lamp but 6, 12 or 18 goes straight to Idle. Otherwise
                    // the target flashes from 9 with sounds at 14 and 22. The step then ends when
                    // a lamp's flash finishes and onCallBack sets Idle.
                    switch (m_iTickTimes)
                    {
                        case 3:
                            m_iPause = 5;
                            break;
                        case 7:
                            m_main.m_GameControler.scoreValue += m_iScore;
                            if (m_iScore > 0)
                            {
                                CSoundPlayer.instance.play(7);
                            }
                            break;
                        case 8:
                            if (m_iScore > 0 || m_iTarget == 6 || 
                                m_iTarget == 12 || m_iTarget == 18)
                            {
                                m_iPause = 10;
                            }
                            else
                            {
                                // In shoot mode the landed lamp stays lit and is marked as already
                                // lit before going idle.
                                if (m_bShoot)
                                {
                                    m_aryBarLight[m_iTarget].setColor(CBarUnit.enuColor.light_1, true);
                                }
                                setStep(enuStep.Idle);
                                return;
                            }
                            break;
                        case 9:
                            m_aryBarLight[m_iTarget].setColor(CBarUnit.enuColor.light_1, true);
                            m_aryBarLight[m_iTarget].play(5, 20);
                            m_main.m_GameControler.FlashScore(3, 15);
                            m_main.m_EffectMgr.PlayIcon(m_iTarget);
                            break;
                        case 14:
                        case 22:
                            CSoundPlayer.instance.play(3);
                            break;
                    }
                    m_iTickTimes++;
                    break;
                case enuStep.ShootLight:
                    // Shot script: sounds at 1 and 25, and the start lamp flashes from 2. From 26
                    // on, the lamp moves every tick, and lamps not marked as already lit start
                    // fading behind it.
                    if (m_iTickTimes == 1)
                    {
                        CSoundPlayer.instance.play(1);
                    }
                    if (m_iTickTimes == 2)
                    {
                        m_aryBarLight[_iIndex].play(1, 20);
                    }
                    if (m_iTickTimes == 25)
                    {
                        CSoundPlayer.instance.play(4);
                    }
                    if (m_iTickTimes > 25)
                    {
                        m_aryBarLight[_iIndex].checkDisable();
                        _iIndex++;
                        // The target is checked only after tick 50. Ticks 26 through 50 give 25
                        // moves, more than the 24 lamps, so the shot runs at least a full lap
                        // first.
                        if (m_iTickTimes > 50)
                        {
                            if (m_iTarget == _iIndex)
                            {
                                m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_1, true);
                                CSoundPlayer.instance.play(2);
                                setStep(enuStep.StopLight);
                                return;
                            }
                        }
                        // Lamps below full alpha, hidden or fading, get light_2, which also
                        // restores full alpha. Fully lit lamps such as the start lamp keep their
                        // colour.
                        if (!m_aryBarLight[_iIndex].visible)
                        {
                            m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_2);
                        }
                    }
                    m_iTickTimes++;
                    break;
                case enuStep.Train:
                    if (m_iPause > 0)
                    {
                        m_iPause--;
                        return;
                    }

                    // Same spin-up as SingleOpen while m_iTickTimes is at most 40.
                    if (m_iTickTimes <= 40)
                    {
                        m_aryBarLight[_iIndex].playFadeOut();
                        _iIndex++;
                        m_iPause = 4 - m_iTickTimes;
                        m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_2);
                        CSoundPlayer.instance.play(0);
                    }
                    else if (m_iTickTimes <= 160)
                    {
                        // The train grows by one lamp at ticks 60, 70, 80, 100 and 110 (90 is
                        // skipped), taking it from 1 to 6 lamps.
                        if (m_iTickTimes >= 60 && m_iTickTimes < 111 &&
                            m_iTickTimes % 10 == 0 && m_iTickTimes != 90)
                        {
                            m_iTrainCount++;
                        }
                        _iIndex++;
                        // The lamp m_iTrainCount places behind the new head fades, so the head and
                        // the m_iTrainCount - 1 lamps behind it stay lit. The head shows light_1
                        // and the lamp just behind it is switched to light_2.
                        m_aryBarLight[getBarIndex(-m_iTrainCount)].playFadeOut();
                        m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_1);
                        if (m_iTrainCount > 1)
                        {
                            m_aryBarLight[getBarIndex(-1)].setColor(CBarUnit.enuColor.light_2);
                        }
                        CSoundPlayer.instance.play(0);
                    }
                    else
                    {
                        // After tick 160 the full train keeps running until its head reaches the
                        // target, which is where TrainScore starts counting back from.
                        _iIndex++;
                        m_aryBarLight[getBarIndex(-m_iTrainCount)].playFadeOut();
                        m_aryBarLight[_iIndex].setColor(CBarUnit.enuColor.light_1);
                        m_aryBarLight[getBarIndex(-1)].setColor(CBarUnit.enuColor.light_2);
                        CSoundPlayer.instance.play(0);

                        if (m_iTarget == _iIndex)
                        {
                            setStep(enuStep.TrainScore);
                            return;
                        }
                    }
                    m_iTickTimes++;
                    break;
                case enuStep.TrainScore:
                    // Scores the head lamp and then each lamp behind it, one every 51 ticks (50
                    // paused plus the scoring tick), and goes idle once six have been paid.
                    if (m_iPause > 0)
                    {
                        m_iPause--;
                        if (m_iTrainCount != 0)
                        {
                            // These sounds fall 14, 18 and 22 ticks into each 50-tick pause. The
                            // first 20-tick pause, at count 0, is silent.
                            if (m_iPause == 36 || m_iPause == 32 || m_iPause == 28)
                            {
                                CSoundPlayer.instance.play(3);
                            }
                        }
                        return;
                    }

                    if (m_iTrainCount >= 6)
                    {
                        setStep(enuStep.Idle);
                        return;
                    }

                    m_iPause = 50;
                    m_aryBarLight[getBarIndex(-m_iTrainCount)].setColor(CBarUnit.enuColor.light_1);
                    m_aryBarLight[getBarIndex(-m_iTrainCount)].play(5, 30);
                    // Per-lamp score from the main object, the same source setSingleOpen uses for
                    // the landed lamp.
                    int iScore = m_main.getSingleScore(getBarIndex(-m_iTrainCount));
                    m_main.m_GameControler.scoreValue += iScore;
                    m_main.m_GameControler.FlashScore(3, 15);
                    if (iScore > 0)
                    {
                        CSoundPlayer.instance.play(7);
                    }
                    m_iTrainCount++;
                    break;
                case enuStep.WinJP:
                    // Jackpot script keyed on m_iTickTimes: at 50 the music stops, the jingle
                    // plays with background music 10 to follow, and the lamps light. At 60 and 80
                    // every lamp but the start one is hidden, and at 70 and 90 they are relit. At
                    // 100 the long flash starts, at 200 the jackpot is paid, and after 230 the
                    // step goes idle.
                    if (m_txtJP != null)
                    {
                        m_txtJP.tick();
                    }
                    
                    if (m_iTickTimes == 50)
                    {
                        CSoundPlayer.instance.stop();
                        CSoundPlayer.instance.play(5, true);
                        m_main.m_EffectMgr.PlayJP((int)m_main.m_eJPKind);
                        m_aryBarLight[m_iShootStart].setColor(CBarUnit.enuColor.light_1);
                        for (int i = 0; i < m_aryBarLight.Length; i++)
                        {
                            // For the AllLight kind the start lamp also turns light_2. Otherwise
                            // it keeps light_1 and stands out.
                            if (i != m_iShootStart ||
                                Game04Main.instance.m_eJPKind == Game04Main.enuJPKind.AllLight)
                            {
                                m_aryBarLight[i].setColor(CBarUnit.enuColor.light_2);
                            }
                        }

                        if (m_txtJP != null)
                        {
                            m_txtJP._text = m_main.m_iWinJP;
                        }
                    }
                    else if (m_iTickTimes == 60 || m_iTickTimes == 80)
                    {
                        for (int i = 0; i < m_aryBarLight.Length; i++)
                        {
                            if (i != m_iShootStart)
                            {
                                m_aryBarLight[i].visible = false;
                            }
                        }
                    }
                    else if (m_iTickTimes == 70 || m_iTickTimes == 90)
                    {
                        for (int i = 0; i < m_aryBarLight.Length; i++)
                        {
                            if (i != m_iShootStart ||
                                Game04Main.instance.m_eJPKind == Game04Main.enuJPKind.AllLight)
                            {
                                m_aryBarLight[i].setColor(CBarUnit.enuColor.light_2);
                            }
                        }
                    }
                    else if (m_iTickTimes == 100)
                    {
                        for (int i = 0; i < m_aryBarLight.Length; i++)
                        {
                            if (i != m_iShootStart ||
                               Game04Main.instance.m_eJPKind == Game04Main.enuJPKind.AllLight)
                            {
                                m_aryBarLight[i].play(2, 100);
                            }
                        }
                        if (m_txtJP != null)
                        {
                            m_txtJP.playFlashScore(20, 100);
                        }
                    }
                    else if (m_iTickTimes == 200)
                    {
                        m_main.m_GameControler.scoreValue += m_main.m_iWinJP;
                    }
                    else if (m_iTickTimes > 230)
                    {
                        m_txtJP = null;
                        for (int i = 0; i < m_aryBarLight.Length; i++)
                        {
                            if (i != m_iShootStart)
                            {
                                m_aryBarLight[i].visible = false;
                            }
                        }
                        setStep(enuStep.Idle);
                        return;
                    }
                    m_iTickTimes++;
                    break;
            }
        }

        /// <summary>
        /// Any lamp whose flash finishes calls this. Only StopLight reacts, so the flash started at
        /// its tick 9 ends that step.
        /// </summary>
        public void onCallBack()
        {
            switch (m_eStep)
            {
                case enuStep.StopLight:
                    setStep(enuStep.Idle);
                    break;
                case enuStep.ShootLight:
                    break;
            }
        }

        private void resetLight()
        {
            for (int i = 0; i < m_aryBarLight.Length; i++)
            {
                m_aryBarLight[i].visible = false;
            }
        }

        /// <summary>
        /// Hides every lamp and shows one random start lamp, which also becomes m_iShootStart.
        /// Random.Range with int arguments excludes its upper bound, so the pick is 0 to 22.
        /// </summary>
        public void enterRoom()
        {
            resetLight();
            _iIndex = Random.Range(0, 23);
            m_iShootStart = _iIndex;
            m_aryBarLight[_iIndex].visible = true;
            setStep(enuStep.Idle);
        }

        public void setBeforeResult()
        {
            setStep(enuStep.BeforeResult);
        }

        /// <summary>
        /// The cursor takes m_iShootStart before that field is overwritten with the target. The run
        /// therefore starts where the last cycle left off, and the next round starts from this
        /// target.
        /// </summary>
        public void setSingleOpen(int iTarget)
        {
            m_iTarget = iTarget;
            m_iScore = m_main.getSingleScore(m_iTarget);
            _iIndex = m_iShootStart;
            m_iShootStart = m_iTarget;
            setStep(enuStep.SingleOpen);
        }

        /// <summary>
        /// m_iShootStart is left unchanged so ShootLight can start from it. m_bShoot makes
        /// StopLight keep the landed lamp lit.
        /// </summary>
        public void setShootLight(int iTarget)
        {
            m_iTarget = iTarget;
            m_iScore = m_main.getSingleScore(m_iTarget);
            m_bShoot = true;
            setStep(enuStep.ShootLight);
        }

        /// <summary>
        /// The train is paid per lamp in TrainScore, so m_iScore is not set here.
        /// </summary>
        public void setTrain(int iTarget)
        {
            m_iTarget = iTarget;
            m_iShootStart = m_iTarget;
            setStep(enuStep.Train);
        }

        public void setWinJP()
        {
            setStep(enuStep.WinJP);
        }

        /// <summary>
        /// Any step other than Idle counts as running. BeforeResult has no end of its own and runs
        /// until another step is set.
        /// </summary>
        public bool isRun()
        {
            return m_eStep != enuStep.Idle;
        }
    }
}
