/*
 * Drives one vertical reel of a slot display. SetBar builds count + 2 icon objects, one hidden
 * above and one below the visible rows. SetTarget stores the result, SetRun starts the spin and
 * SetStop starts the landing. Update steps a per-frame state machine from Run through SpeedUp,
 * SlowDown, Stop and Shock back to NoAction, moving the shared offset m_fCurrentHead that
 * fixPositioning turns into icon positions. On each wrap the list rotates so the bottom icon is
 * recycled to the top, and the entering icon gets a random or target symbol.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Galrimex
{
    public class SlotBar : MonoBehaviour
    {
        private readonly float m_fSpeedUp = 1.5f;
        private readonly float m_fMaxSpeed = 105f;
        private readonly float m_fShockSpeed = 0.5f;
        private readonly float m_fShockDegree = 0.8f;
        private readonly float m_fViolence = 2.5f;

        /// <summary>
        /// Per-frame scroll step: Run and SpeedUp multiply it by 1.5 each frame (1, 1.5, 2.25,
        /// ...), SpeedUp caps it at 105, SetStop sets 90 and Shock halves it.
        /// </summary>
        private float m_fCurrentSpeed = 1f;
        private Vector3 m_v3FixPos = Vector3.zero;
        /// <summary>
        /// Ordered top to bottom, with index 0 one row above the first visible row; the rotation in
        /// Update keeps that order while the objects move.
        /// </summary>
        private List<SlotIcon> m_SlotIconList = new List<SlotIcon>();
        private GameObject m_Icon;

        private int m_iHeight;
        private int m_iSlotIconCount;
        private int m_iShowIconCount;
        private float m_fStopDegree;

        /// <summary>
        /// Offset added to every icon's resting y; while spinning it falls toward 0 and is raised
        /// by one row on each wrap.
        /// </summary>
        private float m_fCurrentHead;

        /// <summary>
        /// Final symbols for the visible rows, top first; SlowDown reads it from the end, so
        /// SetTarget must run before SetStop.
        /// </summary>
        private List<int> m_TargetList = new List<int>();
        private int m_iEndCount;

        public enum enuStatus
        {
            NoAction,
            Run,
            SpeedUp,
            SlowDown,
            Stop,
            Shock,
        };
        public enuStatus m_enuStatus;
        private List<int> m_RandomList = new List<int>();
        private int m_iRandomIcon;
        private bool m_bIsWildShow;
        private bool m_bIsFree;

        /// <summary>
        /// Must run once before any other call, since they all index m_SlotIconList. The two edge
        /// icons get a random 0..8, because the int form of Random.Range excludes its upper bound.
        /// </summary>
        public void SetBar(int count, GameObject icon, int height, string name)
        {
            m_iShowIconCount = count;
            m_iSlotIconCount = count + 2;
            m_iHeight = height;

            for (var i = 0; i < m_iSlotIconCount; ++i)
            {
                var obj = NGUITools.AddChild(this.gameObject, icon);
                obj.name = i.ToString();
                obj.transform.parent = transform;
                m_SlotIconList.Add(new SlotIcon(obj, name));
            }

            m_SlotIconList[0].SetIcon(UnityEngine.Random.Range(0, 9), false);
            m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(UnityEngine.Random.Range(0, 9), false);

            SetRandom(false);
        }

        public class SlotIcon
        {
            public Transform m_Trans;
            public UISprite m_Icon;
            public UISprite m_WildShow;
            private string m_Name;
            private string m_sWildPrefix = string.Empty;

            private bool m_bIsPlayWildAni;
            private int m_iTimer;
            private int m_iIndex;
            private bool m_bIsLoop;

            public SlotIcon(GameObject obj, string name)
            {
                m_Trans = obj.transform;
                m_Icon = obj.transform.Find("Icon").GetComponent<UISprite>();
                m_WildShow = obj.transform.Find("Wild").GetComponent<UISprite>();
                m_WildShow.alpha = 0f;
                m_Name = name;
            }
            /// <summary>
            /// The sprite is the bar name plus the one-based index in two digits, so index 8 gives
            /// suffix 09; only index 8 with Show true arms the wild animation.
            /// </summary>
            public void SetIcon(int e_index, bool Show = false)
            {
                if (e_index == 8)
                {
                    if (Show)
                    {
                        m_bIsPlayWildAni = true;
                    }
                    else
                    {
                        m_bIsPlayWildAni = false;
                    }
                }
                else
                {
                    m_bIsPlayWildAni = false;
                }
                m_Icon.spriteName = m_Name + (e_index + 1).ToString("00");
            }
            public void SetAlpha(float alpha)
            {
                m_Icon.alpha = alpha;
            }
            /// <summary>
            /// Advances one frame every second call. The start sequence draws 00 to 05, and the
            /// call after that switches to the loop prefix without drawing. The loop then cycles 00
            /// to 11.
            /// </summary>
            public void WildUpdate()
            {
                if (m_bIsPlayWildAni)
                {
                    m_iTimer++;
                    if (m_iTimer == 2)
                    {
                        if (!m_bIsLoop)
                        {
                            if (m_iIndex > 5)
                            {
                                m_sWildPrefix = "ng_wild_show_loop_";
                                m_bIsLoop = true;
                                m_iIndex = 0;
                                m_iTimer = 0;
                                return;
                            }
                        }
                        else
                        {
                            if (m_iIndex > 11)
                            {
                                m_iIndex = 0;
                            }
                        }
                        m_WildShow.spriteName = m_sWildPrefix + m_iIndex.ToString("00");
                        m_iIndex++;
                        m_iTimer = 0;
                    }
                }
            }
            /// <summary>
            /// Makes the overlay visible only on icons armed by SetIcon, and leaves m_iIndex and
            /// m_iTimer as they are; StopWildAni clears them.
            /// </summary>
            public void PlayWildAni()
            {
                m_WildShow.alpha = m_bIsPlayWildAni ? 1f : 0f;
                m_sWildPrefix = "ng_wild_show_start_";
                m_bIsLoop = false;
            }
            public void StopWildAni()
            {
                m_bIsPlayWildAni = false;
                m_WildShow.alpha = 0f;
                m_iTimer = 0;
                m_iIndex = 0;
                m_bIsLoop = false;
                m_sWildPrefix = "ng_wild_show_start_";
            }
        }

        private void Update()
        {
            if (m_enuStatus == enuStatus.NoAction)
            {
                if (m_bIsWildShow)
                {
                    for (var i = 0; i < m_iSlotIconCount; ++i)
                    {
                        m_SlotIconList[i].WildUpdate();
                    }
                }

                return;
            }

            // Run first moves the strip up until the offset reaches m_iHeight / 2 (integer
            // division), then SpeedUp reverses the direction.
            if (m_enuStatus == enuStatus.Run)
            {
                m_fCurrentSpeed *= m_fSpeedUp;
                m_fCurrentHead += m_fCurrentSpeed;
                if (m_fCurrentHead >= m_iHeight / 2)
                {
                    m_enuStatus = enuStatus.SpeedUp;
                }
                fixPositioning();
                return;
            }
            if (m_enuStatus == enuStatus.SpeedUp)
            {
                m_fCurrentSpeed *= m_fSpeedUp;
                if (m_fCurrentSpeed > m_fMaxSpeed)
                {
                    m_fCurrentSpeed = m_fMaxSpeed;
                }
                m_fCurrentHead -= m_fCurrentSpeed;
                // Wrap: the offset rises by one row and the last icon moves to index 0, shifting
                // every icon down a slot; the icon now at index 1, formerly the hidden top one,
                // gets a random symbol.
                if (m_fCurrentHead <= 0)
                {
                    m_fCurrentHead += m_iHeight;
                    m_SlotIconList.Insert(0, m_SlotIconList[m_iSlotIconCount - 1]);
                    m_SlotIconList.RemoveAt(m_iSlotIconCount);
                    ChangeIcon(1);
                }
                fixPositioning();
                return;
            }
            // Each wrap here writes the next target from the end of m_TargetList into index 1.
            // With three rows the order is target 2, then 1, then 0, so target 0 lands on the top
            // visible row.
            if (m_enuStatus == enuStatus.SlowDown)
            {
                m_fCurrentHead -= m_fCurrentSpeed;
                if (m_fCurrentHead <= 0)
                {
                    m_fCurrentHead += m_iHeight;
                    m_SlotIconList.Insert(0, m_SlotIconList[m_iSlotIconCount - 1]);
                    m_SlotIconList.RemoveAt(m_iSlotIconCount);
                    ChangeIcon(1, true);
                    if (m_iEndCount >= m_iShowIconCount)
                    {
                        m_enuStatus = enuStatus.Stop;
                    }
                }
                fixPositioning();
                return;
            }
            if (m_enuStatus == enuStatus.Stop)
            {
                m_fCurrentHead -= m_fCurrentSpeed;
                if (m_fCurrentHead <= 0)
                {
                    m_fStopDegree = 0f;
                    SoundMgr.m_Instance.PlaySound(37, 0);
                    m_enuStatus = enuStatus.Shock;
                }
                fixPositioning();
                return;
            }
            if (m_enuStatus == enuStatus.Shock)
            {
                // From speed 90 the halving takes seven frames (45, 22.5, ... 0.70) to drop below
                // 1, when the reel snaps to offset 0 and goes idle.
                m_fCurrentSpeed *= m_fShockSpeed;
                if (m_fCurrentSpeed < 1f)
                {
                    m_fCurrentHead = 0f;
                    fixPositioning();
                    if (m_TargetList.Contains(8))
                    {
                        for (var i = 0; i < m_iSlotIconCount; ++i)
                        {
                            m_SlotIconList[i].PlayWildAni();
                        }
                        SoundMgr.m_Instance.PlaySound((m_bIsFree) ? 35 : 16, 0);
                        m_bIsWildShow = true;
                    }

                    m_enuStatus = enuStatus.NoAction;
                    return;
                }
                // Damped bounce: speed times the cosine of an angle growing 0.8 rad per frame
                // times 2.5, e.g. first frame -45 * 1 * 2.5 = -112.5.
                m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) * m_fViolence;
                m_fStopDegree += m_fShockDegree;
                fixPositioning();
                return;
            }
        }

        /// <summary>
        /// Icon i sits at y = head - i * height + 2 * height. With height 100 and head 0 that puts
        /// index 0 at 200, index 1 at 100 and index 2 at 0.
        /// </summary>
        private void fixPositioning()
        {
            for (var i = 0; i < m_iSlotIconCount; ++i)
            {
                m_v3FixPos.y = m_fCurrentHead - i * m_iHeight + (m_iHeight * 2);
                m_SlotIconList[i].m_Trans.localPosition = m_v3FixPos;
            }
        }

        private void ChangeIcon(int index, bool end = false)
        {
            if (!end)
            {
                m_iRandomIcon = m_RandomList[UnityEngine.Random.Range(0, m_RandomList.Count)];
                m_SlotIconList[index].SetIcon(m_iRandomIcon);
            }
            else
            {
                m_SlotIconList[index].SetIcon(m_TargetList[m_iShowIconCount - m_iEndCount - 1], true);
                m_iEndCount++;
            }
        }

        /// <summary>
        /// icon[i] goes to visible row i (list index i + 1); the array needs at least
        /// m_iShowIconCount entries.
        /// </summary>
        public void InitIcon(int[] icon)
        {
            m_fCurrentHead = 0f;
            for (var i = 0; i < m_iShowIconCount; ++i)
            {
                m_SlotIconList[i + 1].SetIcon(icon[i]);
            }
            m_bIsWildShow = false;
        }

        public void SetIconInvisible(int[] icon)
        {
            for (var i = 0; i < m_iShowIconCount; ++i)
            {
                m_SlotIconList[i + 1].SetAlpha(icon[i] == 1 ? 0f : 1f);
            }
        }

        public void SetIconVisible()
        {
            for (var i = 0; i < m_iShowIconCount; ++i)
            {
                m_SlotIconList[i + 1].SetAlpha(1f);
            }
        }

        /// <summary>
        /// Puts icons at their resting rows as if the offset were 0, without changing
        /// m_fCurrentHead.
        /// </summary>
        public void Reset()
        {
            for (var i = 0; i < m_iSlotIconCount; i++)
            {
                m_v3FixPos.y = m_iHeight * 2 - m_iHeight * i;
                m_SlotIconList[i].m_Trans.localPosition = m_v3FixPos;
            }
            m_bIsWildShow = false;
        }

        /// <summary>
        /// Copies only the first m_iShowIconCount values; a shorter array throws.
        /// </summary>
        public void SetTarget(int[] target)
        {
            m_TargetList.Clear();
            for (var i = 0; i < m_iShowIconCount; ++i)
            {
                m_TargetList.Add(target[i]);
            }
        }

        public void StopWildShow()
        {
            for (var i = 0; i < m_iSlotIconCount; ++i)
            {
                m_SlotIconList[i].StopWildAni();
            }
        }

        /// <summary>
        /// Always ten entries: 0..8, then 10 in free mode or 9 otherwise; the flag also selects the
        /// wild-show sound.
        /// </summary>
        public void SetRandom(bool free)
        {
            m_RandomList.Clear();
            for (var i = 0; i < 9; ++i)
            {
                m_RandomList.Add(i);
            }
            m_RandomList.Add((free) ? 10 : 9);
            m_bIsFree = free;
        }

        public void SetRun()
        {
            m_enuStatus = enuStatus.Run;
            m_fCurrentSpeed = 1f;
            m_bIsWildShow = false;
        }

        /// <summary>
        /// The index argument only shifts which sound plays when a 9 or 10 is among the targets.
        /// </summary>
        public void SetStop(int index)
        {
            m_iEndCount = 0;
            m_enuStatus = enuStatus.SlowDown;
            m_fCurrentSpeed = 90f;

            if (m_TargetList.Contains(9))
            {
                SoundMgr.m_Instance.PlaySound(index + 2, 0);
            }
            else if (m_TargetList.Contains(10))
            {
                SoundMgr.m_Instance.PlaySound(index + 24, 0);
            }
        }
    }
}
