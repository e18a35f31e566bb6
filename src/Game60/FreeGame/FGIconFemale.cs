/*
 * Plays a character sequence counted in frames on one of three rows, and raises a flag when the
 * apple is thrown or the key taken out. Play chooses the Apple or Key path and starts at the Start
 * state. Each Update advances a tick counter, and at fixed counts the state moves from Start to
 * Apple or Key, then to End, then to Loop. Only the child object whose index equals the state's
 * value is shown. Callers poll IsThrowTheApple or IsTakeOutTheKey, and Stop hides everything and
 * clears both flags.
 */
using UnityEngine;

namespace Game60.FreeGame
{
    public class FGIconFemale : MonoBehaviour
    {
        #region 變數宣告
        public enum enumAniType
        {
            Apple,
            Key,
        }
        private enumAniType m_enumAniType;//動畫類別
        public enum enumAniState
        {
            Default,//默認
            Start,
            Apple,
            Key,
            End,
            Loop,
        }
        /// <summary>
        /// State values double as indexes into m_goAni, so the array needs six entries in enum
        /// order.
        /// </summary>
        private enumAniState m_enumAniState;//動畫狀態
        [SerializeField]
        private GameObject[] m_goAni = new GameObject[6];
        [SerializeField]
        private UISprite[] m_sprAni = new UISprite[6];
        [SerializeField]
        private Transform m_trans;
        [SerializeField]
        private GameObject m_go;
        private Vector3 m_pos = Vector3.zero;
        private bool m_bPlay;
        /// <summary>
        /// Frames spent in the current state. Each state change resets it to 0, so the next Update
        /// shows that state's object.
        /// </summary>
        private int m_nTick;
        public bool IsThrowTheApple
        {
            get
            {
                return bThrowTheApple;
            }
        }
        public bool IsTakeOutTheKey
        {
            get
            {
                return bTakeOutTheKey;
            }
        }
        private bool bThrowTheApple;
        private bool bTakeOutTheKey;
        #endregion
        public void OnStart()
        {
            Stop();
        }
        // 播放
        public void Play(enumAniType aniType)
        {
            m_go.SetActive(true);
            m_enumAniType = aniType;
            // Only the flag for the chosen path is cleared; the other keeps its value until Stop.
            if(enumAniType.Apple == aniType)
            {
                bThrowTheApple = false;
            }else
            if(enumAniType.Key == aniType)
            {
                bTakeOutTheKey = false;
            }
            m_enumAniState = enumAniState.Start;
            m_bPlay = true;
            m_nTick = 0;
        }
        // 停止
        public void Stop()
        {
            m_go.SetActive(false);
            HideAll();
            bThrowTheApple = false;
            bTakeOutTheKey = false;
            m_bPlay = false;
            m_nTick = 0;
        }
        // 設定位置
        public void SetPos(FreeGameMgr.enumLevel level)
        {
            // Only y changes with the row: -290, -145 or 0. x stays at 0 from its initial value,
            // and an unlisted level keeps the previous y.
            switch (level)
            {
                case FreeGameMgr.enumLevel.Level1:
                    m_pos.y = -290;
                    break;
                case FreeGameMgr.enumLevel.Level2:
                    m_pos.y = -145;
                    break;
                case FreeGameMgr.enumLevel.Level3:
                    m_pos.y = 0;
                    break;
                default:
                    break;
            }
            m_trans.localPosition = m_pos;
        }
        // 設定Depth
        public void SetDepth(int depth)
        {
            // All state sprites share one depth, since only one of them is shown at a time.
            for (int i = 0; i < m_sprAni.Length; i++)
            {
                m_sprAni[i].depth = depth;
            }
        }
        // 當投出蘋果
        public void WhenThrowTheApple()
        {
            bThrowTheApple = true;
        }
        // 當取出鑰匙
        public void WhenTakeOutTheKey()
        {
            bTakeOutTheKey = true;
        }
        void Update()
        {
            // Counts Update calls, not time, so how long each state lasts depends on the frame
            // rate.
            if (m_bPlay)
            {
                if (m_enumAniState == enumAniState.Default)
                {
                    // Default shows its object once and then only counts; nothing in this method
                    // moves it to another state.
                    if (m_nTick == 0)
                    {
                        HideAll();
                        SetActive(m_enumAniState);
                    }
                    m_nTick++;
                }
                else
                if (m_enumAniState == enumAniState.Start)
                {
                    // Start lasts 25 Updates. Tick 0 shows its object and moves to 1, ticks 1 to
                    // 23 count up, and at 24 the state switches without counting further.
                    if (m_nTick == 0)
                    {
                        HideAll();
                        SetActive(m_enumAniState);
                        m_nTick++;
                    }
                    else
                    if (m_nTick == 24)
                    {
                        // The Apple path goes to the Apple state and the Key path to Key; on the
                        // next Update, with tick back at 0, the visible object is swapped.
                        switch (m_enumAniType)
                        {
                            case enumAniType.Apple:
                                m_enumAniState = enumAniState.Apple;
                                break;
                            case enumAniType.Key:
                                m_enumAniState = enumAniState.Key;
                                break;
                            default:
                                break;
                        }
                        m_nTick = 0;
                    }
                    else
                    {
                        m_nTick++;
                    }
                }
                else
                if (m_enumAniState == enumAniState.Apple)
                {
                    if (m_nTick == 0)
                    {
                        HideAll();
                        SetActive(m_enumAniState);
                        m_nTick++;
                    }
                    else
                    if (m_nTick == 46)
                    {
                        // Apple and Key each last 47 Updates. The flag is raised on the last of
                        // them, at tick 46, as the state passes to End.
                        WhenThrowTheApple();
                        m_enumAniState = enumAniState.End;
                        m_nTick = 0;
                    }
                    else
                    {
                        m_nTick++;
                    }
                }
                else
                if (m_enumAniState == enumAniState.Key)
                {
                    if (m_nTick == 0)
                    {
                        HideAll();
                        SetActive(m_enumAniState);
                        m_nTick++;
                    }
                    else
                    if (m_nTick == 46)
                    {
                        WhenTakeOutTheKey();
                        m_enumAniState = enumAniState.End;
                        m_nTick = 0;
                    }
                    else
                    {
                        m_nTick++;
                    }
                }
                else
                if (m_enumAniState == enumAniState.End)
                {
                    if (m_nTick == 0)
                    {
                        HideAll();
                        SetActive(m_enumAniState);
                        m_nTick++;
                    }
                    else
                    if (m_nTick == 12)
                    {
                        // End runs for 13 Updates before Loop. Loop shows its object once and then
                        // stays until Stop or a new Play.
                        m_enumAniState = enumAniState.Loop;
                        m_nTick = 0;
                    }
                    else
                    {
                        m_nTick++;
                    }
                }
                else
                if (m_enumAniState == enumAniState.Loop)
                {
                    if (m_nTick == 0)
                    {
                        HideAll();
                        SetActive(m_enumAniState);
                    }
                    m_nTick++;
                }
            }
        }

        #region 一般用
        private void SetActive(enumAniState enumAniState)
        {
            // The state's numeric value is the array index; for example, Apple (2) shows
            // m_goAni[2].
            m_goAni[(int)enumAniState].SetActive(true);
        }
        // 隱藏全部
        private void HideAll()
        {
            // Hides every child, so exactly one is visible after SetActive.
            for (int i = 0; i < m_goAni.Length; i++)
            {
                m_goAni[i].SetActive(false);
            }
        }
        #endregion
    }
}
