/*
 * Animates one reel column. A list of pooled NGUI sprites, stacked at a fixed row pitch, scrolls
 * downward by moving a shared head offset; each time the head passes a full row, the bottom sprite
 * is recycled to the top and given the next icon. Update runs a per-frame state machine: RUN and
 * SPEEDUP spin up, SLOWDOWN and READYSTOP feed filler and then the targets from SetTarget, and
 * STOP and SHOCK land and bounce before onStopEnd fires. Spin icons come from a 150-entry list
 * built by CreateRandom, which lays icon 9 out in runs of up to four rows tagged by hundreds.
 * SetBar must run first and InitIcon must fix the shown row count before SetTarget, SetRun or
 * SetStop; WildMove slides a wild run over its neighbouring row.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


namespace Game50
{
    public class SlotBar : MonoBehaviour
    {
        /// <summary>
        /// Pairs a row's transform with its sprite; SetIcon selects the sprite named by the prefix
        /// plus a two-digit index, so icon 7 appends "07" to the prefix.
        /// </summary>
        public class SlotIcon
        {
            public Transform m_Trans;
            public UISprite m_Icon;
            string m_Name;

            public SlotIcon(GameObject obj, string name)
            {
                m_Trans = obj.transform;
                m_Icon = obj.transform.GetComponent<UISprite>();
                m_Name = name;
            }

            public void SetIcon(int e_index)
            {
                m_Icon.spriteName = m_Name + e_index.ToString("00");
            }
            public void SetAlpha(float alpha)
            {
                m_Icon.alpha = alpha;
            }
        }

        /// <summary>
        /// WILDIDLE and WILDMOVE drive the slide started by WildMove, with WILDIDLE being a
        /// 20-frame wait before it.
        /// </summary>
        public enum enuStatus     // 0：無、1：滾動、2：加速、3：減速、4：準備停止、5：停止、6:震動
        {
            NO_ACTION,
            RUN,
            SPEEDUP,
            SLOWDOWN,
            READYSTOP,
            STOP,
            SHOCK,
            WILDMOVE,
            WILDIDLE,
        }
        public enuStatus m_enuStatus;
        int ShowIcons;
        GameObject m_Icon;
        /// <summary>
        /// Row pitch in local units. Row i sits at head - i*height + 2*height, so with head 0 row 0
        /// is two rows above the origin, and rows 1..ShowIcons carry the result icons.
        /// </summary>
        int m_iHeight;
        /// <summary>
        /// Two more sprites than the count passed to SetBar, leaving a spare row above and below.
        /// </summary>
        int m_SlotIconCount;
        /// <summary>
        /// Ordered top to bottom. Recycling moves entries within the list, so a SlotIcon's index,
        /// not the object itself, decides where it is drawn.
        /// </summary>
        List<SlotIcon> m_SlotIconList = new List<SlotIcon>();
        List<int> m_TargetList = new List<int>();
        /// <summary>
        /// Pixels per frame. The states below multiply, halve or set it; it is 90 while stopping.
        /// </summary>
        float m_fCurrentSpeed = 1f;
        Vector3 m_v3FixPos = Vector3.zero;
        static float m_fSpeedUp;
        static float m_fMaxSpeed;
        static float m_fShockSpeed;
        static float m_fShockDegree;
        static float m_fViolence;
        /// <summary>
        /// Offset added to every row's y. Scrolling decreases it, and each time it reaches 0 one
        /// row height is added back as the list rotates.
        /// </summary>
        float m_fCurrentHead = 0f;
        /// <summary>
        /// Number of targets placed so far. Targets enter bottom-first, from
        /// m_TargetList[ShowIcons-1] up to [0].
        /// </summary>
        int m_iEndCount = 0;
        /// <summary>
        /// Spin icons encoded as run row*100 + icon; for example, 209 is the second row of a run of
        /// icon 9. Plain icons carry no hundreds.
        /// </summary>
        List<int> m_RandomList = new List<int>();
        static int MaxRandCount;
        int m_iRandIndex = 0;
        int RandIcon;
        static int MaxLongCount;
        /// <summary>
        /// Rows of the current icon-9 run already placed; it drops back to 0 on reaching 4.
        /// </summary>
        int m_iLongCount = 0;
        /// <summary>
        /// Negative values (-2 when SlotPlayer spins free, else -1) select the general list. An
        /// icon of 0 or more is mixed into the list and selects the direct stop path in SLOWDOWN.
        /// </summary>
        int m_iRandomType = -1;
        int m_iLongIcon = -1;
        /// <summary>
        /// Icon given to row 0 on landing: 9 when the top target is 9, 100 plus a random 2..8
        /// otherwise, and -1 when every target is 9.
        /// </summary>
        int m_iLastShowIcon = -1;
        /// <summary>
        /// Phase, in radians, of the landing bounce.
        /// </summary>
        float m_fStopDegree = 0;
        public delegate void VoidDelegate();
        /// <summary>
        /// Raised when a landing bounce or a wild slide ends, or at once when WildMove has nothing
        /// to slide.
        /// </summary>
        public VoidDelegate onStopEnd;
        public WildDownBar m_WildDownBar;
        /// <summary>
        /// Loop counter shared by every method of this instance, so a method looping on it must not
        /// be called from inside another such loop.
        /// </summary>
        int i;
        int m_iTimer;
        /// <summary>
        /// 0 after SetRun, 1 for a downward wild slide, 2 for an upward one.
        /// </summary>
        public int m_iWildMoveType;
        /// <summary>
        /// WildMove's scan results: down is the count of leading 9 targets, and up is the index of
        /// the last non-9 target above the trailing 9s. Each is -1 when not found.
        /// </summary>
        int up = -1;
        int down = -1;
        /// <summary>
        /// Upward slide state: the list index of the covered row that is sent to the bottom, the
        /// distance moved so far, and the speed. A speed of 0 means finished.
        /// </summary>
        int m_iUpReplace;
        float m_fUpHead;
        float m_fUpSpeed;
        /// <summary>
        /// Downward slide state, mirroring the upward fields above.
        /// </summary>
        int m_iDownReplace;
        float m_fDownHead;
        float m_fDownSpeed;

        /// <summary>
        /// Scratch values decoded from m_RandomList in SLOWDOWN.
        /// </summary>
        int fake;
        int fakeicon;
        /// <summary>
        /// Lays the rows out as if the head were 0; with height 100 they sit at y 200, 100, 0, -100
        /// and so on.
        /// </summary>
        public void Reset()
        {
            for (i = 0; i < m_SlotIconCount; i++)
            {
                m_v3FixPos.y = m_iHeight * 2 - m_iHeight * i;
                m_SlotIconList[i].m_Trans.localPosition = m_v3FixPos;
            }
        }

        /// <summary>
        /// Must run once before any other call. It fixes the row pitch and creates count+2 sprites
        /// under this object, ordered top to bottom in m_SlotIconList.
        /// </summary>
        public void SetBar(int count, GameObject icon, int height, string name, WildDownBar wilddown)
        {
            m_WildDownBar = wilddown;
            m_SlotIconCount = count + 2;
            m_iHeight = height;
            GameObject obj;
            for (i = 0; i < m_SlotIconCount; i++)
            {
                obj = NGUITools.AddChild(gameObject, icon);
                obj.transform.name = i.ToString();
                obj.transform.parent = transform;
                m_SlotIconList.Add(new SlotIcon(obj, name));
            }

            // Only the two spare rows get icons here, from 0..8, because Random.Range's int upper
            // bound is exclusive; InitIcon fills the rest.
            m_SlotIconList[0].SetIcon(UnityEngine.Random.Range(0, 9));
            m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(UnityEngine.Random.Range(0, 9));

        }


        /// <summary>
        /// Advances the column one step per frame. Speeds are per frame, so timing follows the
        /// frame rate.
        /// </summary>
        void Update()
        {

            if (m_enuStatus == enuStatus.NO_ACTION)
                return;

            if (m_enuStatus == enuStatus.RUN)
            {
                // Wind-up: the head rises by a speed growing 1.5x each frame (1.5, 2.25, 3.375,
                // ...) until it is half a row up, using the integer half of the pitch.
                m_fCurrentSpeed *= 1.5f;
                m_fCurrentHead += m_fCurrentSpeed;
                if (m_fCurrentHead >= m_iHeight / 2)
                {
                    m_enuStatus = enuStatus.SPEEDUP;
                }
                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.SPEEDUP)
            {
                m_fCurrentSpeed *= 1.5f;
                // Speed keeps growing 1.5x but is capped at 105 per frame.
                if (m_fCurrentSpeed > 105)
                    m_fCurrentSpeed = 105;
                m_fCurrentHead -= m_fCurrentSpeed;
                if (m_fCurrentHead <= 0)
                {
                    // Crossing a row adds one height back and moves the last sprite to index 0.
                    // After Insert, the old last item sits at index m_SlotIconCount, which
                    // RemoveAt drops, so every sprite keeps its on-screen position.
                    m_fCurrentHead += m_iHeight;
                    m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconCount - 1]);
                    m_SlotIconList.RemoveAt(m_SlotIconCount);
                    // The sprite now at index 1 is the former top spare, and it takes the next
                    // spin icon as it enters.
                    ChangeIcon(1, false);
                }
                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.SLOWDOWN)
            {
                if (m_iRandomType < 0)                                                              //一般轉
                {
                    // Speed stays at the 90 set by SetStop.
                    m_fCurrentHead -= m_fCurrentSpeed;
                    if (m_fCurrentHead <= 0)
                    {
                        m_fCurrentHead += m_iHeight;
                        m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconCount - 1]);
                        m_SlotIconList.RemoveAt(m_SlotIconCount);
                        ChangeIcon(1, false);

                        // The first wrap after SetStop ends the random feed. The next unshown
                        // entry is decoded, and m_RandomList is rebuilt as eight filler entries
                        // that play before the targets.
                        fake = m_RandomList[m_iRandIndex] / 100;
                        fakeicon = m_RandomList[m_iRandIndex] % 100;
                        m_RandomList.Clear();
                        m_iRandIndex = 0;
                        // First four entries: if the next entry was row "fake" of an icon-9 run,
                        // 5-fake copies finish that run (fake 2 gives three copies, then one
                        // random). Otherwise there are four randoms from 0..8, which never include
                        // 9.
                        for (i = 0; i < 4; i++)
                        {
                            if (fake <= 0)
                            {
                                m_RandomList.Add(UnityEngine.Random.Range(0, 9));
                            }
                            else {
                                if (i < 4 - fake + 1)
                                {
                                    m_RandomList.Add(fakeicon);
                                }
                                else
                                    m_RandomList.Add(UnityEngine.Random.Range(0, 9));
                            }                         

                        }

                        // The last four entries land directly below the bottom target. When the
                        // targets end in m_iLongCount 9s, entries from m_iLongCount on are 9 so
                        // the run reaches four rows; two trailing 9s make entries 2 and 3 into 9.
                        // Other entries are 2..8.
                        for (i = 0; i < 4; i++)
                        {
                            if (m_iLongCount > 0 && i >= m_iLongCount)
                            {
                                m_RandomList.Add(m_iLongIcon);
                            }
                            else
                            {
                                m_RandomList.Add(UnityEngine.Random.Range(2, 9));
                            }
                        }

                        m_enuStatus = enuStatus.READYSTOP;
                    }
                    fixPositioning();
                }
                else
                {
                    // The lock-icon spin skips filler: each wrap places the next target, and the
                    // column enters STOP once all ShowIcons targets are placed.
                    m_fCurrentHead -= m_fCurrentSpeed;

                    if (m_fCurrentHead <= 0)
                    {
                        m_fCurrentHead += m_iHeight;
                        m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconCount - 1]);
                        m_SlotIconList.RemoveAt(m_SlotIconCount);
                        ChangeIcon(1, true);
                        if (m_iEndCount >= ShowIcons)
                        {
                            m_enuStatus = enuStatus.STOP;
                        }
                    }
                    fixPositioning();
                }
            }
            else if (m_enuStatus == enuStatus.READYSTOP)
            {

                m_fCurrentHead -= m_fCurrentSpeed;
                if (m_fCurrentHead <= 0)
                {
                    m_fCurrentHead += m_iHeight;
                    m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconCount - 1]);
                    m_SlotIconList.RemoveAt(m_SlotIconCount);
                    // Once the eight filler entries are used up, each wrap places the next target,
                    // bottom-first.
                    if (m_iRandIndex >= m_RandomList.Count)
                    {
                        ChangeIcon(1, true);
                        if (m_iEndCount >= ShowIcons)
                        {
                            m_enuStatus = enuStatus.STOP;
                        }
                    }
                    else
                        ChangeIcon(1, false);
                }
                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.STOP)
            {
                // This last row of travel brings the targets to rest. No rotation happens on this
                // wrap.
                m_fCurrentHead -= m_fCurrentSpeed;
                if (m_fCurrentHead <= 0)
                {
                    // For general spins, row 0 above the targets gets m_iLastShowIcon, with the
                    // +100 tag stripped.
                    if (m_iRandomType < 0)
                    {
                        if (m_iLastShowIcon < 100)
                        {
                            m_SlotIconList[0].SetIcon(m_iLastShowIcon);
                        }
                        else
                        {

                            m_SlotIconList[0].SetIcon(m_iLastShowIcon % 100);
                        }
                    }
                    m_fStopDegree = 0;                    
                    SoundMgr.m_Instance.PlaySound(1);
                    m_enuStatus = enuStatus.SHOCK;
                    
                }
                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.SHOCK)
            {                
                // Bounce: speed halves each frame, and head = -speed*cos(phase)*2.5, with the
                // phase growing 0.8 rad per frame. From 90 this gives 45 (head -112.5), then 22.5,
                // and so on down to 1.41; 0.70 ends it, for six bounce frames.
                m_fCurrentSpeed *= 0.5f;
                if (m_fCurrentSpeed < 1f)
                {
                    m_fCurrentHead = 0;
                    fixPositioning();
                    // Long-run data is recomputed from the landed targets before notifying. This
                    // lets the next CreateRandom continue a top wild run, and puts 9 in the bottom
                    // spare row when a bottom run is cut off.
                    ResetLongData(m_TargetList.ToArray());
                    if (onStopEnd != null)
                        onStopEnd.Invoke();
                    m_enuStatus = enuStatus.NO_ACTION;                    
                    return;
                }
                m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) * 2.5f;
                m_fStopDegree += 0.8f;
                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.WILDIDLE)
            {
                // Frame 1 starts the WildDownBar animation with whichever slide speed is set; the
                // slide itself begins on frame 21.
                m_iTimer++;
                if (m_iTimer == 1)
                    m_WildDownBar.Play(m_fDownSpeed > 0 ? m_fDownSpeed : m_fUpSpeed, ShowIcons);
                else if (m_iTimer == 21)
                {
                    m_enuStatus = enuStatus.WILDMOVE;
                }
            }
            else if (m_enuStatus == enuStatus.WILDMOVE)
            {                
                // Both speeds are 0 once a slide has finished. Rows snap back to the grid from
                // m_fCurrentHead, listeners are told, and the wild bar is reset.
                if (m_fDownSpeed == 0 && m_fUpSpeed == 0)
                {
                    fixPositioning();
                    if (onStopEnd != null)
                        onStopEnd.Invoke();
                    m_WildDownBar.Reset();
                    m_enuStatus = enuStatus.NO_ACTION;
                }
                else if (m_fDownSpeed > 0)
                {
                    
                    // Downward slide: rows 0..m_iDownReplace-1 (the top spare plus the leading
                    // wilds) move down over the row at m_iDownReplace. After a full row, that
                    // covered sprite moves to index 0, depths return to 0, and the next frame ends
                    // the slide.
                    m_fDownHead -= m_fDownSpeed;
                    if (m_fDownHead <= -m_iHeight)
                    {
                        m_fDownHead += m_iHeight;
                        m_SlotIconList.Insert(0, m_SlotIconList[m_iDownReplace]);
                        m_SlotIconList.RemoveAt(m_iDownReplace + 1);
                        for (i = 0; i < m_SlotIconCount; i++)
                            m_SlotIconList[i].m_Icon.depth = 0;
                        m_fDownSpeed = 0;
                    }
                    else
                        for (i = 0; i < m_iDownReplace; i++)
                        {
                            m_v3FixPos.y = m_fDownHead - i * m_iHeight + m_iHeight * 2;
                            m_SlotIconList[i].m_Trans.localPosition = m_v3FixPos;
                        }
                }
                else if (m_fUpSpeed > 0)
                {
                    
                    // Upward slide: rows below m_iUpReplace move up over it. After a full row, the
                    // covered sprite moves to the end of the list and depths return to 0.
                    m_fUpHead += m_fUpSpeed;
                    if (m_fUpHead >= m_iHeight)
                    {
                        m_fDownHead -= m_iHeight;
                        m_SlotIconList.Insert(m_SlotIconCount, m_SlotIconList[m_iUpReplace]);
                        m_SlotIconList.RemoveAt(m_iUpReplace);
                        for (i = 0; i < m_SlotIconCount; i++)
                            m_SlotIconList[i].m_Icon.depth = 0;
                        m_fUpSpeed = 0;                        
                    }
                    else
                        for (i = m_iUpReplace + 1; i < m_SlotIconCount; i++)
                        {
                            m_v3FixPos.y = m_fUpHead - i * m_iHeight + m_iHeight * 2;
                            m_SlotIconList[i].m_Trans.localPosition = m_v3FixPos;
                        }
                }
                
                
            }

        }


        /// <summary>
        /// Places every row from m_fCurrentHead: y = head - i*height + 2*height. For example, head
        /// 30 and height 100 put row 1 at 130.
        /// </summary>
        void fixPositioning()
        {
            for (i = 0; i < m_SlotIconCount; i++)
            {
                m_v3FixPos.y = m_fCurrentHead - i * m_iHeight + m_iHeight * 2;
                m_SlotIconList[i].m_Trans.localPosition = m_v3FixPos;
            }
        }

        /// <summary>
        /// Gives the sprite at index its next icon. With end false it takes the next spin entry
        /// with the run tag stripped; with end true it takes the next target from the bottom, so an
        /// endCount of 0 reads m_TargetList[ShowIcons-1].
        /// </summary>
        void ChangeIcon(int index, bool end)
        {
            if (!end)
            {
                m_SlotIconList[index].SetIcon(m_RandomList[m_iRandIndex] % 100);
                m_iRandIndex++;
                // Past 150 entries the feed loops back to entry 3, so entries 0..2 only play at
                // the start of a spin.
                if (m_iRandIndex >= 150)
                    m_iRandIndex = 3;
            }
            else
            {
                m_SlotIconList[index].SetIcon(m_TargetList[ShowIcons - m_iEndCount - 1] );
                m_iEndCount++;
            }
        }

        /// <summary>
        /// Builds the 150-entry spin feed. Non-negative types draw 0..7 and replace 0 and 1 with
        /// the type, so about a quarter of the entries are that icon.
        /// </summary>
        void CreateRandom(int type)
        {
            m_iRandIndex = 0;
            m_RandomList.Clear();
            RandIcon = 0;
            if (type < 0)
            {
                for (i = 0; i < 150; i++)
                {
                    // While m_iLongCount is 0, a fresh icon is drawn. Otherwise the run in
                    // progress, possibly carried over from ResetLongData, continues as 200, 300 or
                    // 400 plus the icon, and the count resets after 4.
                    if (m_iLongCount == 0)
                    {
                        if (i == 0)
                        {
                            // Entry 0 repeats m_iLastShowIcon, the icon STOP wrote into row 0,
                            // whenever it is above 0.
                            RandIcon = m_iLastShowIcon > 0 ? m_iLastShowIcon % 100 : UnityEngine.Random.Range(0, 9);
                        }
                        else if (i > 3 && i < 146)
                        {
                            // Middle entries draw 0..9 for type -2 and 0..10 otherwise; only these
                            // and entry 0 can start a run of 9.
                            RandIcon = UnityEngine.Random.Range(0, type == -2 ? 10 : 11);
                        }
                        else
                        {
                            // Entries 1..3 and 146..149 never start a run: 9 is excluded for -2
                            // and mapped to 10 otherwise. A run begun at 145 still continues into
                            // 146..148.
                            RandIcon = UnityEngine.Random.Range(0, type == -2 ? 9 : 11);
                            if (RandIcon == 9)
                                RandIcon = 10;
                        }

                        if (RandIcon == 9)
                        {
                            // A 9 starts a run, and its first row is tagged 109.
                            m_iLongIcon = RandIcon;
                            m_iLongCount++;
                            RandIcon += m_iLongCount * 100;
                        }
                    }
                    else
                    {
                        m_iLongCount++;
                        RandIcon = m_iLongCount * 100;
                        if (m_iLongCount >= 4)
                            m_iLongCount = 0;
                        RandIcon += m_iLongIcon;
                    }
                    
                    m_RandomList.Add(RandIcon);
                }
            }
            else
            {
                for (i = 0; i < 150; i++)
                {
                    RandIcon = UnityEngine.Random.Range(0, 8);
                    if (RandIcon < 2)
                        RandIcon = type;
                    m_RandomList.Add(RandIcon);
                }
            }


        }

        /// <summary>
        /// Starts a spin from rest. RUN's wind-up needs the speed reset to 1, and randomtype is
        /// kept so SLOWDOWN takes the matching stop path.
        /// </summary>
        public void SetRun(int randomtype = -1)
        {
            m_iRandomType = randomtype;
            m_enuStatus = enuStatus.RUN;
            m_fCurrentSpeed = 1f;
            CreateRandom(randomtype);
            m_iWildMoveType = 0;
        }

        /// <summary>
        /// Switches to SLOWDOWN at a fixed 90 per frame and restarts target counting. SetTarget
        /// must already have filled m_TargetList and m_iLongCount, since the stop paths read them.
        /// </summary>
        public void SetStop()
        {
            m_iEndCount = 0;
            m_enuStatus = enuStatus.SLOWDOWN;
            m_fCurrentSpeed = 90;
        }



        /// <summary>
        /// Reads the first ShowIcons entries, so InitIcon must have set ShowIcons and target must
        /// be at least that long. Trailing 9s are counted for SLOWDOWN's filler: [3,9,9] gives 2,
        /// and a count of 4 becomes 0 because that run is already complete.
        /// </summary>
        public void SetTarget(int[] target)
        {
            m_TargetList.Clear();
            for (i = 0; i < ShowIcons; i++)
            {
                m_TargetList.Add(target[i]);
            }

            if (target[ShowIcons - 1] == 9)
            {
                m_iLongIcon = target[ShowIcons - 1];
            }
            else
            {
                m_iLongIcon = -1;
            }

            m_iLastShowIcon = -1;
            m_iLongCount = 0;
            if (m_iLongIcon >= 0)
            {
                for (i = ShowIcons - 1; i >= 0; i--)
                {
                    if (target[i] == m_iLongIcon)
                    {
                        m_iLongCount++;
                    }
                    else
                        break;
                }
            }

            // Unless every target is 9, this picks row 0's landing icon. A top 9 keeps a wild run
            // going upward; any other top target gets a random 2..8 tagged +100, which STOP
            // strips.
            if (m_iLongCount < ShowIcons)
            {
                m_iLastShowIcon = m_TargetList[0];        
                if (m_iLastShowIcon !=  9)
                {
                    m_iLastShowIcon = UnityEngine.Random.Range(2, 9) + 100;
                }
            }

            if (m_iLongCount == 4)
                m_iLongCount = 0;
        }

        /// <summary>
        /// Counts the leading 9s of a landed column, which CreateRandom continues as a run above
        /// it. For example, [9,9,5] leaves m_iLongCount at 2 and m_iLongIcon at 9.
        /// </summary>
        public void ResetLongData(int[] icon)
        {
            if (icon[0] == 9)
            {
                m_iLongIcon = icon[0];
            }
            else
            {
                m_iLongIcon = -1;
            }
            m_iLongCount = 0;
            if (m_iLongIcon >= 0)
            {
                for (i = 0; i < ShowIcons; i++)
                {
                    if (icon[i] == m_iLongIcon)
                    {
                        m_iLongCount++;
                    }
                    else
                        break;
                }
            }

            // A bottom 9 in a column that is not all 9 also shows 9 in the spare row below.
            if (m_iLongCount < ShowIcons && icon[ShowIcons - 1] == 9)
                m_SlotIconList[ShowIcons + 1].SetIcon(9);

            if (m_iLongCount == 4)
                m_iLongCount = 0;


        }

        /// <summary>
        /// Sets ShowIcons from the array length, which the other methods rely on, and fills rows
        /// 1..ShowIcons. The length must not exceed the count given to SetBar.
        /// </summary>
        public void InitIcon(int[] icon)
        {
            m_fCurrentHead = 0f;
            ShowIcons = icon.Length;
            for (i = 0; i < ShowIcons; i++)
            {
                m_SlotIconList[i + 1].SetIcon(icon[i]);
            }
            ResetLongData(icon);
        }

        /// <summary>
        /// index is 0-based within the shown rows; adding 1 skips the top spare.
        /// </summary>
        public void SetIcon(int index, int icon)
        {
            m_SlotIconList[index + 1].SetIcon(icon);
        }

        public void SetAlpha(float[] data)
        {
            for(i=0;i< ShowIcons; i++)
            {
                m_SlotIconList[i + 1].SetAlpha(data[i]);
            }
        }

        /// <summary>
        /// Hides rows flagged in data. An unflagged row is made visible only when data2 is below 2;
        /// otherwise its alpha is left as it is.
        /// </summary>
        public void SetSpecialIconInvisible(bool[] data, int[] data2) {
            for (i = 0; i < ShowIcons; i++)
            {
                if (data[i])
                {
                    m_SlotIconList[i + 1].SetAlpha(0);
                }
                else if (data2[i] < 2) {                    
                        m_SlotIconList[i + 1].SetAlpha(1);
                }
            }
        }

        /// <summary>
        /// Rows whose value is above 1 are hidden, and all others are shown.
        /// </summary>
        public void SetAniIconInvisible(int[] data)
        {
            for (i = 0; i < ShowIcons; i++)
            {
                if (data[i] > 1)
                {
                    m_SlotIconList[i + 1].SetAlpha(0);
                }
                else
                {
                    m_SlotIconList[i + 1].SetAlpha(1);
                }
            }
        }

        public void ResetIconVisible()
        {            
                for (i = 0; i < ShowIcons; i++)
                {
                    m_SlotIconList[i + 1].SetAlpha(1);
                }
            
        }

        #region Wild
        /// <summary>
        /// Prepares an upward slide. replace is the index of the last non-9 target, so m_iUpReplace
        /// is its list row, and rows below it draw at depth 1 over it. The WildDownBar goes to y 0
        /// for three shown rows, else -68, turned 180 degrees about z.
        /// </summary>
        void MoveUp(float speed, int replace)
        {
            m_enuStatus = enuStatus.WILDIDLE;
            m_fUpSpeed = speed;
            m_iUpReplace = replace + 1;
            m_fUpHead = 0;
            m_iWildMoveType = 2;
            for (i = m_iUpReplace + 1; i < m_SlotIconCount; i++)
                m_SlotIconList[i].m_Icon.depth = 1;

            m_v3FixPos.x = m_WildDownBar.transform.localPosition.x;
            m_v3FixPos.y = ShowIcons == 3 ? 0 : -68;
            m_v3FixPos.z = 0;
            m_WildDownBar.transform.localPosition = m_v3FixPos;
            m_v3FixPos.x = 0;
            m_v3FixPos.y = 0;
            m_v3FixPos.z = 180;
            m_WildDownBar.transform.localEulerAngles = m_v3FixPos;
            m_v3FixPos.z = 0;
        }

        /// <summary>
        /// Downward counterpart of MoveUp. replace is the count of leading 9s, so m_iDownReplace is
        /// the first non-9 row, and rows above it get depth 1. The WildDownBar goes to y 0 or 68
        /// with no rotation.
        /// </summary>
        void MoveDown(float speed, int replace)
        {
            m_enuStatus = enuStatus.WILDIDLE;
            m_iWildMoveType = 1;
            m_fDownSpeed = speed;
            m_iDownReplace = replace + 1;
            m_fDownHead = 0;
            for (i = 0; i < m_iDownReplace; i++)
                m_SlotIconList[i].m_Icon.depth = 1;
            m_v3FixPos.x = m_WildDownBar.transform.localPosition.x;
            m_v3FixPos.y = ShowIcons == 3 ? 0 : 68;
            m_v3FixPos.z = 0;
            m_WildDownBar.transform.localPosition = m_v3FixPos;
            m_v3FixPos.x = 0;
            m_v3FixPos.y = 0;
            m_WildDownBar.transform.localEulerAngles = m_v3FixPos;

        }

        /// <summary>
        /// Slides a wild run by one row when the targets start or end with 9. For example, [9,9,4]
        /// gives down 2 and slides down over list row 3, while [3,5,9,9] gives up 1 and slides up
        /// over list row 2. If nothing moves, onStopEnd is invoked at once and false is returned.
        /// </summary>
        public bool WildMove(float speed)
        {
            m_iTimer = 0;
            up = -1;
            down = -1;
            if (m_TargetList[0] == 9)
            {
                for (i = 0; i < ShowIcons; i++)
                {
                    if (m_TargetList[i] == 9)
                        down = i + 1;
                    else
                        break;
                }
            }
            else if (m_TargetList[ShowIcons - 1] == 9)
            {
                for (i = ShowIcons - 1; i >= 0; i--)
                {
                    if (m_TargetList[i] == 9)
                        up = i - 1;
                    else
                        break;
                }
            }

            // An all-9 column gives down == ShowIcons and falls through to the no-move branch.
            if (down > 0 && down < ShowIcons)
            {
                MoveDown(speed, down);
                return true;
            }
            else if (up >= 0 && up < ShowIcons)
            {
                MoveUp(speed, up);
                return true;
            }
            else
            {
                if (onStopEnd != null)
                    onStopEnd.Invoke();
                return false;
            }
        }

        #endregion
    }
}
