/*
 * Drives a three-cell slot reel and a result display through a per-frame state machine in Update.
 * Spin speeds the reel up, and Stop(target) switches to a fixed-speed slowdown that brings the
 * target face into the middle cell. A damped bounce (Shock) then settles the reel and returns to
 * NoAction. CountDown(pass) plays a three-two-one animation on the middle cell, followed by a pass
 * or fail animation, while LEDShine fades a separate LED sprite in and out. All reel motion goes
 * through m_fCurrentHead, a scroll offset that fixPositioning turns into the y positions of the
 * three cells.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Galrimex{
public class LEDmonitor : MonoBehaviour
{
    /// <summary>
    /// Each value selects one branch of Update; NoAction makes Update return at once.
    /// </summary>
    public enum enuStatus
    {
        NoAction,
        Spin,
        Slowdown,
        Stop,
        Shock,
        Countdown,
        Result,
        LEDShine
    }

    /// <summary>
    /// Pairs a reel cell's Transform with its UISprite, so one list entry can be both moved and
    /// re-skinned.
    /// </summary>
    public class MonitorUnit
    {
        public Transform m_Trans;
        public UISprite m_Monitor;

        public MonitorUnit(GameObject obj)
        {
            m_Trans = obj.transform;
            m_Monitor = obj.GetComponent<UISprite>();
        }

        public void SetMonitor(int e_index)
        {
            // Maps a zero-based index to a one-based two-digit name: 0 gives led_01, 3 gives
            // led_04.
            m_Monitor.spriteName = "led_" + (e_index + 1).ToString("00");
        }

        public void SetMonitor(string m)
        {
            m_Monitor.spriteName = m;
        }

        public void SetAlpha(float alpha)
        {
            m_Monitor.alpha = alpha;
        }
    }

    public GameObject m_MonitorPrefrab;

    /// <summary>
    /// Ordered top to bottom: index 0 is drawn highest, and index 1 is the middle cell that shows
    /// landed faces and countdown frames.
    /// </summary>
    List<MonitorUnit> m_MonitorList = new List<MonitorUnit>();
    Vector3 m_v3FixPos = Vector3.zero;

    public UISprite m_LED;
    public NumberMgr m_PassScore;
    public NumberMgr m_FailScore;

    /// <summary>
    /// Loop counter shared by Awake, fixPositioning and Reset.
    /// </summary>
    int i;

    /// <summary>
    /// LED加速度
    /// </summary>
    readonly float m_fSpeedUp = 1.5f;

    /// <summary>
    /// Cap on the per-frame scroll. Starting at 1 and multiplied by 1.5 each frame, the speed
    /// passes 105 on the twelfth frame (1.5^12 ≈ 130) and is clamped there.
    /// </summary>
    readonly float m_fMaxSpeed = 105f;

    /// <summary>
    /// Bounce tuning: speed is halved per frame, the cosine phase advances 0.8 radians per frame,
    /// and 2.5 scales the offset.
    /// </summary>
    readonly float m_fShockSpeed = 0.5f;
    readonly float m_fShockDegree = 0.8f;
    readonly float m_fViolence = 2.5f;

    /// <summary>
    /// Frame counts of each countdown digit animation and of the pass/fail animation; sprite
    /// suffixes run from 01 to these counts.
    /// </summary>
    readonly int m_iCountDownCount = 6;
    readonly int m_iPassFailCount = 5;

    /// <summary>
    /// 目前座標位置(world point)
    /// </summary>
    public float m_fHeight;
    /// <summary>
    /// Scroll offset. While spinning or slowing down it is kept above zero; reaching zero or below
    /// means a full cell has scrolled past and the cells rotate.
    /// </summary>
    float m_fCurrentHead;
    float m_fCurrentSpeed = 1f;
    float m_fStopDegree;

    public enuStatus m_enuStatus = enuStatus.NoAction;
    int m_iTimer;

    /// <summary>
    /// 目標時間
    /// </summary>
    int m_iTarget;

    /// <summary>
    /// 抵達終點次數
    /// </summary>
    int m_iEndCount;
    /// <summary>
    /// Countdown step from 0 to 3; a negative value marks the pause between digits.
    /// </summary>
    int m_iCountDown;
    bool m_bIsPass;

    int m_iLEDTimes;
    /// <summary>
    /// Frames per fade half-cycle for LEDShine; it is an int, so timer / tick is integer division.
    /// </summary>
    int m_fLEDTick;

    void Awake()
    {
        // Fixed x shared by all three cells; only y ever changes.
        m_v3FixPos.x = 401f;

        for(i = 0; i < 3; i++)
        {
            GameObject t = NGUITools.AddChild(gameObject, m_MonitorPrefrab);
            t.transform.localScale = m_MonitorPrefrab.transform.localScale;
            m_MonitorList.Add(new MonitorUnit(t));
        }

        // Cell spacing equals the prefab sprite's scaled height, so the cells stack edge to edge.
        m_fHeight = m_MonitorPrefrab.GetComponent<UISprite>().height * m_MonitorPrefrab.transform.localScale.y;
    }

    void Update()
    {
        if (m_enuStatus == enuStatus.NoAction)
            return;

        /// <summary>
        /// 旋轉中
        /// </summary>
        if (m_enuStatus == enuStatus.Spin)
        {
            m_fCurrentSpeed *= m_fSpeedUp;

            if(m_fCurrentSpeed > m_fMaxSpeed)
            {
                m_fCurrentSpeed = m_fMaxSpeed;
            }

            m_fCurrentHead -= m_fCurrentSpeed;

            if(m_fCurrentHead <= 0f)
            {
                m_fCurrentHead += m_fHeight;
                // Rotates the bottom cell (index 2) to the top. Inserting pushes that entry to
                // index 3, which RemoveAt(3) drops to keep three cells. Index 1 now holds the
                // former top cell, which gets a random face.
                m_MonitorList.Insert(0, m_MonitorList[2]);
                m_MonitorList.RemoveAt(3);
                ChangeMonitor(1, false);
            }

            fixPositioning();
        }
            /// <summary>
            /// 減速中
            /// </summary>
        else if (m_enuStatus == enuStatus.Slowdown)
        {
            m_fCurrentHead -= m_fCurrentSpeed;

            if (m_fCurrentHead <= 0f)
            {
                m_fCurrentHead += m_fHeight;
                m_MonitorList.Insert(0, m_MonitorList[2]);
                m_MonitorList.RemoveAt(3);
                // Unlike Spin, the new middle cell gets the target face, and the first such wrap
                // ends the slowdown.
                ChangeMonitor(1, true);

                if (m_iEndCount >= 1)
                {
                    m_enuStatus = enuStatus.Stop;
                    SoundMgr.m_Instance.StopMusic((int)SoundMgr.enuChannel.Music3);
                }
            }

            fixPositioning();
        }
        /// <summary>
        /// 停止
        /// </summary>
        else if(m_enuStatus == enuStatus.Stop)
        {
            // Keeps the same speed without wrapping, so the target cell slides the rest of the
            // way; once the head reaches zero or below, the bounce starts from phase 0.
            m_fCurrentHead -= m_fCurrentSpeed;

            if(m_fCurrentHead <= 0f)
            {
                m_fStopDegree = 0f;
                m_enuStatus = enuStatus.Shock;
            }

            fixPositioning();
        }
        else if(m_enuStatus == enuStatus.Shock)
        {
            // From the 90 set by Stop, the speed goes 45, 22.5, 11.25, 5.6, 2.8, 1.4 and then 0.7.
            // So six bounce frames run, the first placing the head at -45·cos(0)·2.5 = -112.5,
            // before the head snaps to 0 and the reel stops.
            m_fCurrentSpeed *= m_fShockSpeed;

            if(m_fCurrentSpeed < 1f)
            {
                m_fCurrentHead = 0f;
                fixPositioning();
                m_enuStatus = enuStatus.NoAction;
            }
            else
            {
                m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) * m_fViolence;
                m_fStopDegree += m_fShockDegree;
                fixPositioning();
            }
        }
        else if (m_enuStatus == enuStatus.Countdown)
        {
            // Pause between digits: m_iTimer keeps counting from where the digit ended, and at 30
            // the step turns positive again. After the third digit (step 3) the final countdown
            // sound plays and Result starts with the timer at 0.
            if (m_iCountDown < 0)
            {
                if (m_iTimer == 30)
                {
                    m_iCountDown *= -1;
                    m_iTimer = 0;

                    if (m_iCountDown == 3)
                    {
                        SoundMgr.m_Instance.PlaySound((int)SoundMgr.enuSound.countdown, 2);
                        m_enuStatus = enuStatus.Result;
                    }
                    return;
                }
            }
            else if (m_iCountDown >= 0 && m_iTimer % 2 == 0)
            {
                // Shows a frame every second update. 3 - step selects count3, count2 or count1,
                // and (timer/2)%6+1 runs from 01 to 06; for example, timer 4 shows frame 03.
                SetMonitor("bg_a_led_count" + (3 - m_iCountDown).ToString() + "_" + ((m_iTimer / 2) % m_iCountDownCount + 1).ToString("00"));

                // On the sixth frame (timer 10) the step advances, and the sound played sits one
                // enum entry further below count3 for each step. The step is then negated to enter
                // the pause.
                if ((m_iTimer / 2) % m_iCountDownCount == m_iCountDownCount - 1)
                {
                    m_iCountDown++;
                    SoundMgr.m_Instance.PlaySound((int)SoundMgr.enuSound.count3 - m_iCountDown, 2);
                    m_iCountDown *= -1;
                }
            }

            m_iTimer++;
        }
        else if(m_enuStatus == enuStatus.Result)
        {
            if (m_iTimer % 2 == 0)
            {
                string t;

                if (m_bIsPass)
                    t = "bg_a_led_pass_";
                else
                    t = "bg_a_led_fail_";

                // Five frames, each held for two updates; at timer 8 frame 05 is shown and the
                // display stops on it.
                SetMonitor(t + ((m_iTimer / 2) % m_iPassFailCount + 1).ToString("00"));

                if ((m_iTimer / 2) % m_iPassFailCount == m_iPassFailCount - 1)
                {
                    m_iTimer = 0;
                    m_enuStatus = enuStatus.NoAction;
                    return;
                }
            }

            m_iTimer++;
        }
        else if(m_enuStatus == enuStatus.LEDShine)
        {
            // Even half-cycles (timer / tick) fade alpha up and odd ones fade it down, in tick
            // steps ending exactly at 1 or 0. With the defaults tick 5 and times 2, the stop test
            // timer / 10 == 2 first holds while fading out at timer 25–29, and alpha hits 0 at
            // timer 29, so three fade-in/fade-out cycles play.
            if(m_iTimer / m_fLEDTick % 2 == 0)
            {
                m_LED.alpha = Mathf.Lerp(0f, 1f, ((float)m_iTimer % m_fLEDTick + 1) / m_fLEDTick);
            }
            else
            {
                m_LED.alpha = Mathf.Lerp(1f, 0f, ((float)m_iTimer % m_fLEDTick + 1) / m_fLEDTick);

                if (m_LED.alpha == 0f && m_iTimer / (m_fLEDTick * m_iLEDTimes) == m_iLEDTimes)
                {
                    m_enuStatus = enuStatus.NoAction;
                    m_iTimer = 0;
                    return;
                }
            }

            m_iTimer++;
        }
    }

    /// <summary>
    /// 改變跑馬燈的動畫
    /// </summary>
    /// <param name="index"></param>
    /// <param name="end"></param>
    void ChangeMonitor(int index, bool end)
    {
        if (end == false)
        {
            // Random.Range with int bounds excludes the upper bound, so spinning cells show only
            // led_01 to led_03.
            m_MonitorList[index].SetMonitor(UnityEngine.Random.Range(0, 3));
        }
        else
        {
            m_MonitorList[index].SetMonitor(m_iTarget);
            // Counted so that Update knows the target face has entered the middle cell.
            m_iEndCount++;
        }
    }

    void fixPositioning()
    {
        for (i = 0; i < 3; i++)
        {
            // Index 0 sits two heights above index 2. With the head at 0, the cells rest at 2h, h
            // and 0 plus the 56 offset, the same layout Reset uses.
            m_v3FixPos.y = m_fCurrentHead - i * m_fHeight + m_fHeight * 2;
            m_v3FixPos.y += 56f;
            m_MonitorList[i].m_Trans.localPosition = m_v3FixPos;
        }
    }

    void SetMonitor(string m)
    {
        m_MonitorList[1].SetMonitor(m);
    }

    /// <summary>
    /// 按下同上讓led歸定
    /// </summary>
    public void Reset()
    {
        //led歸位
        for (i = 0; i < 3; i++)
        {
            m_v3FixPos.y = m_fHeight * 2f - m_fHeight * i;
            m_v3FixPos.y += 56f;
            m_MonitorList[i].m_Trans.localPosition = m_v3FixPos;
            // Every cell shows led_04, a face outside the 01–03 range used while spinning.
            m_MonitorList[i].SetMonitor(3);
        }

        //重置分數
        m_PassScore.Clear();
        m_FailScore.Clear();
        // Totals are zeroed along with the displays so that later Add calls count from 0.
        m_iPassScore = 0;
        m_iFailScore = 0;

    }
    /// <summary>
    /// 開始旋轉
    /// </summary>
    public void Spin()
    {
        m_enuStatus = enuStatus.Spin;
        // Speed restarts at 1 so the 1.5× ramp repeats; the head offset keeps its current value.
        m_fCurrentSpeed = 1f;
        SoundMgr.m_Instance.PlaySound((int)SoundMgr.enuSound.stickstart, (int)SoundMgr.enuChannel.Summon);
        SoundMgr.m_Instance.PlayMusic((int)SoundMgr.enuMusic.fly, (int)SoundMgr.enuChannel.Music3, 2, false);
    }

    /// <summary>
    /// 當按下BUTTON BTN之後觸動
    /// </summary>
    /// <param name="target"></param>
    public void Stop(int target)
    {
        m_iTarget = target;
        m_iEndCount = 0;
        m_enuStatus = enuStatus.Slowdown;
        // The slowdown moves at a fixed 90 per frame rather than decelerating; this value also
        // sets the amplitude of the later bounce.
        m_fCurrentSpeed = 90f;
    }

    /// <summary>
    /// 進行結算LED倒數三秒
    /// </summary>
    /// <param name="pass"></param>
    public void CountDown(bool pass)
    {
        // Starts at digit 3 with the timer at 0; the pass flag is read only once Result runs.
        m_iCountDown = 0;
        m_iTimer = 0;
        m_bIsPass = pass;
        m_enuStatus = enuStatus.Countdown;
    }

    /// <summary>
    /// LED閃爍
    /// </summary>
    /// <param name="tick"></param>
    /// <param name="times"></param>
    public void LEDShine(int tick = 5, int times = 2)
    {
        // Acts as a toggle. From NoAction it starts shining; from any other state, including a
        // running spin or countdown, it sets NoAction instead. Either way the timer restarts and
        // the LED is hidden.
        if(m_enuStatus == enuStatus.NoAction)
        {
            m_enuStatus = enuStatus.LEDShine;
            m_fLEDTick = tick;
            m_iLEDTimes = times;
        }
        else
            m_enuStatus = enuStatus.NoAction;

        m_iTimer = 0;
        m_LED.alpha = 0f;
    }

    public void AddPassScore(int score)
    {
        // Adds to the running total and redraws it through NumberMgr.
        m_iPassScore += score;
        m_PassScore.SetNum(m_iPassScore);
    }

    public void AddFailScore(int score)
    {
        m_iFailScore += score;
        m_FailScore.SetNum(m_iFailScore);
    }

    public int m_iPassScore;
    public int m_iFailScore;
}
}
