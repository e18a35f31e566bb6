/*
 * Animates one vertical reel of slot icons for the free game: it builds a column of icon sprites,
 * scrolls it with a per-tick state machine, lands chosen target icons, and settles with a short
 * bounce. The caller fills targets with SetTarget, starts the spin with SetRun, and later calls
 * SetStop or SetAllStop. Each tick updates m_fCurrentHead, and fixPositioning lays every icon out
 * from it. The list holds one spare icon above and one below the visible rows, so every public
 * index accessor adds 1. Finish is raised once, when the reel reaches its stop position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game29
{
    public class CFreeBar : MonoBehaviour
    {
        public delegate void Delegate();
        public enum enuStatus
        {
            NO_ACTION,
            RUN,
            SPEEDUP,
            SLOWDOWN,
            STOP,
            SHOCK,
            DOWN
        }

        public Delegate Finish;

        [HideInInspector]
        public enuStatus m_enuStatus;

        public GameObject m_SlotUnitPrefab;

        /// <summary>
        /// Ordered top to bottom; the list is rotated as the reel scrolls, so index 0 is always the
        /// icon fixPositioning places highest.
        /// </summary>
        List<SlotIcon> m_SlotIconList = new List<SlotIcon>();

        public int m_SlotIconCount;

        /// <summary>
        /// Landing icons, filled by SetTarget; ChangeIcon reads them from the last entry backward,
        /// and SLOWDOWN ends once all three have been placed.
        /// </summary>
        int[] m_aryiTarget = new int[3];

        float m_fCurrentSpeed = 1f;

        int m_iHeight;

        /// <summary>
        /// Scroll offset within one icon height; when it drops to 0 or below it is raised by
        /// m_iHeight and the list rotates by one slot.
        /// </summary>
        float m_fCurrentHead = 0;

        public bool m_bWild;

        bool m_bLockWild;

        int m_iEndCount = 0;

        float m_fStopDegree = 0;

        static float m_fSpeed;

        static float m_fMaxSpeed;

        public int index;

        Vector3 m_v3FixPos = Vector3.zero;

        /// <summary>
        /// Shared loop counter used by Awake, Init and fixPositioning.
        /// </summary>
        int i = 0;

        int RandomIndex = -1;

        public bool InBonus;

        /// <summary>
        /// Wraps one icon object with its main, mask and word sprites; icon indexes 10 to 14 are
        /// the ones with an entry in wildName, and 20 shows no word.
        /// </summary>
        public class SlotIcon
        {
            public Transform m_Trans;

            List<string> wildName = new List<string>()
            {
                "wildtext_x1","wildtext_x2","wildtext_x3","wildtext_x4","wildtext_x5",
            };

            UISprite m_Sprite;

            UISprite m_Mask;

            UISprite m_Word;

            public int wildMultiple;

            public int m_iIconIndex;

            public SlotIcon(GameObject obj)
            {
                m_Trans = obj.transform;
                m_Sprite = obj.GetComponent<UISprite>();
                m_Mask = obj.transform.Find("Mask").GetComponent<UISprite>();
                m_Word = obj.transform.Find("word").GetComponent<UISprite>();
            }

            /// <summary>
            /// Index 12, for example, shows sprite icon_12 and the word wildtext_x3; any index
            /// below 10, and 20, hides the word.
            /// </summary>
            public void SetIcon(int index)
            {
                m_iIconIndex = index;
                m_Sprite.spriteName = "icon_" + index;

                if (m_iIconIndex >= 10)                    
                {
                    if (m_iIconIndex != 20)
                    {
                        SetWord(1);

                        m_Word.spriteName = wildName[m_iIconIndex - 10];
                    }
                    else
                    {
                        SetWord(0);
                    }
                }
                else
                {
                    SetWord(0);
                }
            }

            /// <summary>
            /// Stores the multiple but does not change which word is shown; the word sprite is
            /// still chosen from the icon index.
            /// </summary>
            public void SetMultiple(int multiple)
            {
                wildMultiple = multiple;

                if (m_iIconIndex >= 10)
                {
                    m_Word.spriteName = wildName[m_iIconIndex - 10];
                }
            }

            public void SetAlpha(float a)
            {
                m_Sprite.alpha = a;
            }

            public void SetBonus()
            {
                m_Sprite.spriteName = "icon_9";
            }

            public void SetMask(float a)
            {
                m_Mask.alpha = a;
            }

            public void SetWord(float a)
            {
                m_Word.alpha = a;
            }
        }

        void Awake()
        {
            // Icons are spaced the prefab height less 30, so neighbouring icons overlap.
            m_iHeight = m_SlotUnitPrefab.GetComponent<UISprite>().height - 30;

            GameObject iconObject;

            Vector2 position = Vector2.zero;

            Vector3 scale = Vector3.one;

            // Creates m_SlotIconCount visible icons plus a spare above and below; icon i sits at
            // 2h minus i times h, so with a height of 100 and three visible rows the y values are
            // 200, 100, 0, -100 and -200.
            for (i = 0; i < m_SlotIconCount + 2; i++)
            {
                iconObject = NGUITools.AddChild(gameObject, m_SlotUnitPrefab);

                iconObject.transform.parent = transform;

                position.y = m_iHeight * 2 - m_iHeight * i;

                iconObject.transform.localPosition = position;

                iconObject.transform.localScale = scale;

                m_SlotIconList.Add(new SlotIcon(iconObject));
            }

            // Only the two spares get a starting icon here. Random.Range with int bounds excludes
            // the upper bound, so (0, 9) gives 0 to 8 and (10, 15) gives 10 to 14.
            if (m_bWild)
            {
                m_SlotIconList[0].SetIcon(Random.Range(0, 9));

                m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(Random.Range(0, 9));
            }
            else if(m_bLockWild)
            {
                m_SlotIconList[0].SetIcon(Random.Range(10, 15));

                m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(Random.Range(10, 15));
            }
            else
            {
                // A draw of 9 is replaced by a draw from 0 to 8, so icon 9 never appears on a
                // spare.
                int icon = Random.Range(0, 15);
                while (icon == 9)
                {
                    icon = Random.Range(0, 9);
                }
                m_SlotIconList[0].SetIcon(icon);

                icon = Random.Range(0, 15);
                while (icon == 9)
                {
                    icon = Random.Range(0, 9);
                }
                m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(icon);
            }           
        }

        /// <summary>
        /// Puts every icon back in its starting slot without touching m_fCurrentHead, so the next
        /// fixPositioning call still applies the current offset.
        /// </summary>
        public void Init()
        {
            for (i = 0; i < m_SlotIconCount + 2; i++)
            {
                m_SlotIconList[i].m_Trans.localPosition = new Vector3(0, m_iHeight * 2 - m_iHeight * i, 0);
            }
        }

        /// <summary>
        /// Advances the reel one step; the owner must call it every frame while the reel moves.
        /// </summary>
        public void tick()
        {
            if (m_enuStatus == enuStatus.NO_ACTION)
            {
                return;
            }

            // RUN moves the head upward with the speed growing 1.5 times per tick, a short
            // wind-up; once the head passes half an icon height the reel switches to SPEEDUP and
            // starts moving down. SetRun skips this phase.
            if (m_enuStatus == enuStatus.RUN)
            {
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
                // Speed grows 1.5 times per tick up to 105 per tick; from 1 it reaches the cap on
                // the 12th tick.
                m_fCurrentSpeed *= 1.5f;

                if (m_fCurrentSpeed > 105)
                {
                    m_fCurrentSpeed = 105;
                }

                m_fCurrentHead -= m_fCurrentSpeed;

                // When the head crosses zero, the bottom icon is moved to the top and the offset
                // is raised by one height so nothing jumps on screen; the recycled icon then gets
                // a new random face.
                if (m_fCurrentHead <= 0)
                {
                    m_fCurrentHead += m_iHeight;

                    m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);
                    m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);

                    ChangeIcon(0, false);
                }

                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.SLOWDOWN)
            {
                // SLOWDOWN keeps the constant speed set by SetStop or SetAllStop; each wrap puts
                // the next target on the recycled top icon, and after the third one the reel goes
                // to STOP.
                m_fCurrentHead -= m_fCurrentSpeed;

                if (m_fCurrentHead <= 0)
                {
                    m_fCurrentHead += m_iHeight;

                    m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);
                    m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);

                    ChangeIcon(1, true);

                    if (m_iEndCount >= m_aryiTarget.Length)
                    {
                        m_enuStatus = enuStatus.STOP;
                    }
                }

                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.STOP)
            {
                // STOP scrolls on without wrapping until the head reaches zero, then raises Finish
                // and starts the bounce.
                m_fCurrentHead -= m_fCurrentSpeed;

                if (m_fCurrentHead <= 0)
                {
                    if (Finish != null)
                    {
                        Finish();
                    }

                    m_enuStatus = enuStatus.SHOCK;

                    m_fStopDegree = 0;
                }

                fixPositioning();
            }
            else if (m_enuStatus == enuStatus.SHOCK)
            {
                // The bounce halves the speed each tick and swings the head around zero with a
                // cosine. From 84 the speeds run 42, 21, 10.5, 5.25, 2.63, 1.31 and then 0.66, so
                // on the seventh tick the head snaps to 0 and the reel goes idle.
                m_fCurrentSpeed *= 0.5f;

                if (m_fCurrentSpeed < 1)
                {
                    m_fCurrentHead = 0;
                    fixPositioning();
                    m_enuStatus = enuStatus.NO_ACTION;

                    return;
                }

                m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) * 2.25f;

                m_fStopDegree += 0.8f;

                fixPositioning();
            }
        }

        /// <summary>
        /// Returns a random multiple from 1 to 5 for icon indexes up to 10, and 0 for anything
        /// higher.
        /// </summary>
        int getMultiple(int iconIndex)
        {
            int temp = 0;

            if(iconIndex <= 10)
            {
                temp = Random.Range(1, 6);
            }

            return temp;
        }

        public void setFreeGameIcon(int row,int index)
        {
            m_SlotIconList[index + 1].SetIcon(20);
        }

        /// <summary>
        /// With m_bLockWild set, only 10 to 14 are drawn. Otherwise rows 0 and 4 redraw from 0 to 8
        /// while the draw is 10 or more, and icon 9 is redrawn in every row.
        /// </summary>
        public void setIconRandom(int row,int index)
        {
            int icon = 0;
            if (m_bLockWild)
            {
                icon = Random.Range(10, 15);
            }
            else
            {
                icon = Random.Range(0, 15);

                //第一排和第五排包含 小黑先機模式 老虎轉盤  , 如果出現老虎轉盤，jackpot icon要重抽
                while ((row == 0 || row == 4) && icon >= 10)
                {
                    icon = Random.Range(0, 9);
                }

                while (icon == 9)
                {
                    icon = Random.Range(0, 9);
                }
            }            

            if (icon >= 10)
            {
                m_SlotIconList[index + 1].SetWord(1);
            }
            else
            {
                m_SlotIconList[index + 1].SetWord(0);
            }

            m_SlotIconList[index + 1].SetIcon(icon);
            m_SlotIconList[index + 1].SetMultiple(getMultiple(icon));
        }

        /// <summary>
        /// The multiple is applied only to icons 10 and up; lower icons hide their word.
        /// </summary>
        public void SetIcon(int index, int icon,int iMultiple = 0)
        {
            if (icon >= 10)
            {
                m_SlotIconList[index + 1].SetIcon(icon);
                m_SlotIconList[index + 1].SetMultiple(iMultiple);
                m_SlotIconList[index + 1].SetWord(1);
            }
            else
            {
                m_SlotIconList[index + 1].SetIcon(icon);
                m_SlotIconList[index + 1].SetWord(0);
            }
        }

        /// <summary>
        /// index must be 0 to 2, the bounds of m_aryiTarget.
        /// </summary>
        public void SetTarget(int index, int target)
        {
            m_aryiTarget[index] = target;
        }

        public void SetAlpha(int index, float alpha)
        {
            m_SlotIconList[index + 1].SetAlpha(alpha);
        }

        public void SetMask(int index, float alpha)
        {
            m_SlotIconList[index + 1].SetMask(alpha);
        }

        public void SetWord(int index, float alpha)
        {
            m_SlotIconList[index + 1].SetWord(alpha);
        }

        public void SetBonus(int index)
        {
            m_SlotIconList[index + 1].SetBonus();
        }

        public int getIcon(int index)
        {
            return m_SlotIconList[index + 1].m_iIconIndex;
        }

        /// <summary>
        /// 結算用的 如果第一個UI要消失在可視範圍時 會自動往下修整
        /// 就是在頭尾多加一個固定的
        /// </summary>
        void fixPositioning()
        {
            // Each icon sits at the head, minus i heights, plus two heights, so all icons move
            // together with m_fCurrentHead.
            for (i = 0; i < m_SlotIconList.Count; i++)
            {
                m_v3FixPos.y = m_fCurrentHead - i * m_iHeight + m_iHeight * 2;

                m_SlotIconList[i].m_Trans.localPosition = m_v3FixPos;
            }
        }

        /// <summary>
        /// With end false, draws a random face that follows m_bWild and m_bLockWild and is never 9;
        /// with end true, takes the next target from the end of m_aryiTarget.
        /// </summary>
        void ChangeIcon(int index, bool end = false)
        {
            if (!end)
            {
                if (m_bWild)
                {
                    RandomIndex = Random.Range(0, 9);
                }
                else if (m_bLockWild)
                {
                    RandomIndex = Random.Range(10, 15);
                }
                else
                {
                    RandomIndex = Random.Range(0, 15);

                    while (RandomIndex == 9)
                    {
                        RandomIndex = Random.Range(0, 15);
                    }
                }

                //不是bonus情況下鏡頭尾都滾出1是不行的
                if (!InBonus && RandomIndex == 9)
                {
                    if (m_bWild)
                    {
                        RandomIndex = Random.Range(0, 9);
                    }
                    else if (m_bLockWild)
                    {
                        RandomIndex = Random.Range(10, 15);
                    }
                    else
                    {
                        RandomIndex = Random.Range(0, 15);

                        while (RandomIndex == 9)
                        {
                            RandomIndex = Random.Range(0, 15);
                        }
                    }
                }

                m_SlotIconList[index].SetIcon(RandomIndex);
            }
            else
            {
                // The target index is m_SlotIconCount - 1 - m_iEndCount, so with three visible
                // rows it reads targets 2, 1 and 0 in turn. Each one lands at index 0 and is
                // pushed down by later wraps, so list entries 0, 1 and 2 end up holding targets 0,
                // 1 and 2.
                m_SlotIconList[index].SetIcon(m_aryiTarget[m_SlotIconList.Count - 2 - m_iEndCount - 1]);

                m_iEndCount++;
            }
        }

        /// <summary>
        /// Sets the same icon on every entry, spares included, and clears the landing count.
        /// </summary>
        public void FreeIcon(int index)
        {
            m_iEndCount = 0;

            for (int i = 0; i < m_SlotIconList.Count; i++)
            {
                m_SlotIconList[i].SetIcon(index);
            }
        }

        /// <summary>
        /// Starts straight in SPEEDUP at speed 1.
        /// </summary>
        public void SetRun()
        {
            m_enuStatus = enuStatus.SPEEDUP;

            m_fCurrentSpeed = 1;
        }

        /// <summary>
        /// Clears the landing count so the next three wraps place the targets, at a fixed speed of
        /// 84 per tick.
        /// </summary>
        public void SetStop()
        {
            m_iEndCount = 0;

            m_enuStatus = enuStatus.SLOWDOWN;

            m_fCurrentSpeed = 84f;
        }

        public void SetLockWild(bool b)
        {
            m_bLockWild = b;
        }

        /// <summary>
        /// Reel indexes 0 to 4 get speeds 99 down to 63 in steps of 9, so lower-numbered reels wrap
        /// sooner and land first; any other index leaves the speed at 0.
        /// </summary>
        public void SetAllStop(int index)
        {
            int iSpeed = 0;

            switch (index)
            {
                case 0:
                    iSpeed = 99;
                    break;

                case 1:
                    iSpeed = 90;
                    break;

                case 2:
                    iSpeed = 81;
                    break;

                case 3:
                    iSpeed = 72;
                    break;

                case 4:
                    iSpeed = 63;
                    break;
            }

            m_iEndCount = 0;

            m_enuStatus = enuStatus.SLOWDOWN;

            m_fCurrentSpeed = iSpeed;
        }
    }
}
