/*
 * Animates one slot reel column as five stacked icon sprites. List positions 1 to 3 are the
 * visible rows, and positions 0 and 4 are hidden buffers above and below them. The caller stores
 * three results with SetTarget, starts with SetRun, calls tick once per frame and lands the reel
 * with SetStop or SetAllStop. Tick then moves through a short rise, an accelerating spin, a
 * constant-speed slowdown that places the targets and a damped bounce. Scrolling is one head
 * offset applied to every icon, and whenever the head crosses zero the list rotates so the bottom
 * icon wraps to the top.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game48
{
    public class SlotBar : MonoBehaviour
    {

        /// <summary>
        /// The prefab needs children named Frame and Bg carrying these components, because a
        /// missing child makes the constructor throw.
        /// </summary>
        public class SlotIcon
        {
            public Transform m_Trans;
            public UISprite m_Sprite;
            public IconFrameAnim m_Frame;
            private UISprite m_Bg;
            public int m_iIconIndex;
            public SlotIcon(GameObject obj)
            {
                m_Trans = obj.transform;
                m_Sprite = obj.GetComponent<UISprite>();
                m_Frame = obj.transform.Find("Frame").GetComponent<IconFrameAnim>();
                m_Bg = obj.transform.Find("Bg").GetComponent<UISprite>(); 
            }

            /// <summary>
            /// Sprite names are padded to two digits, so 7 gives symbol07 and 11 gives symbol11.
            /// </summary>
            public void SetIcon(int index)
            {
                m_iIconIndex = index;
                if(m_iIconIndex < 10)
                    m_Sprite.spriteName = "symbol0" + index.ToString() ;
                else
                    m_Sprite.spriteName = "symbol" + index.ToString() ;
            }

            public void SetAlpha(float a)
            {
                m_Sprite.alpha = a;
                m_Bg.alpha = a;
            }

            public void SetBg(bool _isFreeGame)
            {
                if(!_isFreeGame)
                    m_Bg.spriteName = "symbolbg00";
                else
                    m_Bg.spriteName = "symbolbg01";

            }
        }

        public delegate void Delegate();

        public enum enuStatus
        {
            NO_ACTION = 0,
            RUN,
            SPEEDUP,
            SLOWDOWN,
            STOP,
            SHOCK,
            DOWN,
        }

        [HideInInspector]
        public enuStatus m_enuStatus;

        private int m_SlotIconCount = 3;
        private List<SlotIcon> m_SlotIconList = new List<SlotIcon>();
        private int[] m_aryiTarget = new int[3];
        private float m_fCurrentSpeed = 1.0f;
        private Vector3 m_v3FixPos = Vector3.zero;
        private float m_fSpeed_Min = 1.5f;
        private float m_fMinHeight = 0.5f;
        private float m_fSpeed = 1.5f;
        public Delegate m_CallBack;
        public GameObject m_SlotUnitPrefab;
        private int m_SlotBarNum;
        private int m_ExceptNum;
        public bool m_bNoWild;
        public SoundMgr m_SoundMgr;
        private bool m_isFreeGame;
        private bool m_isBarFrame_Open;

        private int SetIndex;
        private int iRandomIcon;
        private AudioSource m_Sound;
        private int SetTickLoop;
        /// <summary>
        /// This is the vertical step between icons: the prefab sprite's height minus one, so
        /// neighbouring sprites overlap by a pixel.
        /// </summary>
        private int m_iHeight;
        /// <summary>
        /// Scroll offset added to every icon's y, where zero is the rest layout.
        /// </summary>
        private float m_fCurrentHead;
        private int m_iEndCount;
        private float m_fStopDegree;

        private static float m_fMaxSpeed;

        void Awake()
        {
            m_iHeight = m_SlotUnitPrefab.GetComponent<UISprite>().height - 1;

            GameObject obj = null;
            Vector2 v2 = Vector2.zero;
            Vector3 v3 = Vector3.one;

            // The rest layout is y = -53 + 2h - h*i. With h = 100 the five icons sit at 147, 47,
            // -53, -153 and -253.
            for (int i = 0; i < m_SlotIconCount + 2; ++i)
            {
                obj = NGUITools.AddChild(this.gameObject, m_SlotUnitPrefab);
                obj.transform.parent = this.transform;
                v2.y = -53 + m_iHeight * 2 - m_iHeight * i;
                obj.transform.localPosition = v2;
                obj.transform.localScale = v3;
                m_SlotIconList.Add(new SlotIcon(obj));
            }

            // Only the hidden buffers get random symbols here. Without wilds they use 0 to 8;
            // otherwise 0 to 11 is redrawn until it is not 10, since Random.Range excludes its
            // upper bound.
            if(m_bNoWild)
            {
                m_SlotIconList[0].SetIcon(UnityEngine.Random.Range(0, 9));
                m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(UnityEngine.Random.Range(0, 9));
            }
            else

            {
                iRandomIcon = UnityEngine.Random.Range(0, 12);

                while(iRandomIcon == 10)
                {
                    iRandomIcon = UnityEngine.Random.Range(0, 12);
                }


                m_SlotIconList[0].SetIcon(iRandomIcon);

                iRandomIcon = UnityEngine.Random.Range(0, 12);

                while(iRandomIcon == 10)
                {
                    iRandomIcon = UnityEngine.Random.Range(0, 12);
                }


                m_SlotIconList[m_SlotIconList.Count - 1].SetIcon(iRandomIcon);
            }
        }

        /// <summary>
        /// The column number picks the sound channel, the stop sound and the frame sprite depth.
        /// </summary>
        public void Init(int _SlotNum)
        {
            m_SlotBarNum = _SlotNum;

            for (int i = 0; i < m_SlotIconCount + 2; ++i)
            {
                m_SlotIconList[i].m_Trans.localPosition =
                    new Vector3(
                            0,
                            -53 + m_iHeight * 2 - m_iHeight * i,
                            0
                        );;
            }
        }

        public void tick()
        {
            for (SetTickLoop = 0; SetTickLoop < m_SlotIconList.Count; ++SetTickLoop)
                m_SlotIconList[SetTickLoop].m_Frame.tick();
            switch (m_enuStatus)
            {
                    
                case enuStatus.NO_ACTION:
                    break;
                // Speed starts at 1 and grows 1.5 times per tick while the head rises. With h =
                // 100 the head passes 50 on the eighth tick (1.5, 3.75, … 73.9), which starts the
                // spin sound.
                case enuStatus.RUN:
                    m_fCurrentSpeed *= m_fSpeed_Min;
                    m_fCurrentHead += m_fCurrentSpeed;

                    if (m_fCurrentHead >= m_iHeight * m_fMinHeight)
                    {
                        m_SoundMgr.PlayMusic(33, m_SlotBarNum, false);

                        m_enuStatus = enuStatus.SPEEDUP;
                    }

                    fixPositioning();
                    break;
                case enuStatus.SPEEDUP:
                    m_fCurrentSpeed *= m_fSpeed;

                    if (m_fCurrentSpeed > 105.0f)
                        m_fCurrentSpeed = 105.0f;

                    m_fCurrentHead -= m_fCurrentSpeed;

                    // After a wrap the head rises one icon height and the bottom icon moves to the
                    // front, so the reel looks continuous. The new top icon then gets a random
                    // symbol.
                    if (m_fCurrentHead <= 0)
                    {
                        m_fCurrentHead += (m_iHeight);

                        m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);

                        m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);

                        ChangeIcon(0, false);
                    }

                    fixPositioning();
                    break;
                // Speed stays constant here. Each wrap writes a target into position 1, the top
                // visible row, so after three wraps the first target placed has slid to the bottom
                // row.
                case enuStatus.SLOWDOWN:
                    m_fCurrentHead -= m_fCurrentSpeed;

                    if (m_fCurrentHead <= 0)
                    {
                        m_fCurrentHead += (m_iHeight);

                        m_SlotIconList.Insert(0, m_SlotIconList[m_SlotIconList.Count - 1]);

                        m_SlotIconList.RemoveAt(m_SlotIconList.Count - 1);

                        ChangeIcon(1, true);

                        if (m_iEndCount >= m_aryiTarget.Length)
                            m_enuStatus = enuStatus.STOP;
                    }

                    fixPositioning();

                    break;
                // Once the head reaches zero again, this case plays stop sounds 21 to 25 for
                // columns 1 to 5, fires m_CallBack once and starts the bounce.
                case enuStatus.STOP:

                    m_fCurrentHead -= m_fCurrentSpeed;

                    if (m_fCurrentHead <= 0)
                    {
                        m_SoundMgr.StopMusic(m_SlotBarNum, false);

                        if(m_SlotBarNum == 1)
                            m_SoundMgr.PlaySound(21);
                        else if(m_SlotBarNum == 2)
                            m_SoundMgr.PlaySound(22);
                        else if(m_SlotBarNum == 3)
                            m_SoundMgr.PlaySound(23);
                        else if(m_SlotBarNum == 4)
                            m_SoundMgr.PlaySound(24);
                        else if(m_SlotBarNum == 5)
                            m_SoundMgr.PlaySound(25);

                        if (m_CallBack != null)
                            m_CallBack();

                        m_enuStatus = enuStatus.SHOCK;

                        m_fStopDegree = 0f;
                    }

                    fixPositioning();

                    break;
                // Each tick halves the speed and sets the head to -speed·cos(angle)·2.25, with the
                // angle growing 0.8 rad per tick. From 75 the offsets begin at about -84.4, then
                // -29.4, and once speed is below 1 the head snaps to 0.
                case enuStatus.SHOCK:

                    m_fCurrentSpeed *= 0.5f;
                    if (m_fCurrentSpeed < 1.0f)
                    {
                        m_fCurrentHead = 0;
                        fixPositioning();

                        m_enuStatus = enuStatus.NO_ACTION;

                        // A nonzero stop argument lights the frames of visible symbols 10 and 11
                        // and plays sound 29 once if at least one of them shows.
                        if(m_ExceptNum != 0)
                        {
                            SetBonusFrameAnim(true, "Bonus_Get");

                            for (SetIndex = 1; SetIndex < m_SlotIconList.Count - 1; ++SetIndex)
                            {
                                if (m_SlotIconList[SetIndex].m_iIconIndex == 10 ||
                                    m_SlotIconList[SetIndex].m_iIconIndex == 11)
                                {
                                    m_SoundMgr.PlaySound(29);
                                    break;
                                }

                            }
                        }

                        // Stops the looping sound started by StartBarFrameAnim.
                        if(m_isBarFrame_Open)
                        {
                            m_isBarFrame_Open = false;
                            m_Sound.Stop();
                            m_Sound = null;
                        }
                    }
                    else
                    {
                        m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree) * 2.25f;

                        m_fStopDegree += 0.8f;

                        fixPositioning();
                    }

                    break;
            }
        }

        public void setIconRandom(int row,int index)
        {

            iRandomIcon = 0;

            if(m_bNoWild)
            {
                m_SlotIconList[index + 1].SetIcon(UnityEngine.Random.Range(0, 9));
            }
            else
            {
                iRandomIcon = UnityEngine.Random.Range(0, 12);

                while(iRandomIcon == 10)
                {
                    iRandomIcon = UnityEngine.Random.Range(0, 12);
                }


                m_SlotIconList[index + 1].SetIcon(iRandomIcon);
            }
        }

        public void SetIcon(int index, int icon)
        {
            m_SlotIconList[index + 1].SetIcon(icon);
            m_SlotIconList[index + 1].SetBg(m_isFreeGame);
        }
        /// <summary>
        /// Index 0 is the top row and 2 the bottom. All three targets are read during SLOWDOWN, so
        /// set them before stopping.
        /// </summary>
        public void SetTarget(int index, int target)
        {
            m_aryiTarget[index] = target;
        }

        public void SetAlpha(int index, float alpha)
        {
            m_SlotIconList[index + 1].SetAlpha(alpha);
        }

        /// <summary>
        /// The free-game flag also changes which symbol pools ChangeIcon draws from.
        /// </summary>
        public void SetIconBg(bool _isFreeGame)
        {

            m_isFreeGame = _isFreeGame;

            for (SetIndex = 0; SetIndex < m_SlotIconList.Count; ++SetIndex)
            {
                m_SlotIconList[SetIndex].SetBg(_isFreeGame);
            }
        }

        public int getIcon(int index)
        {
            return m_SlotIconList[index + 1].m_iIconIndex;
        }
        /// <summary>
        /// A head of 30 shifts all five icons 30 up from the rest layout.
        /// </summary>
        private void fixPositioning()
        {
            for (SetIndex = 0; SetIndex < m_SlotIconList.Count; ++SetIndex)
            {
                m_v3FixPos.y = (m_fCurrentHead) - SetIndex * m_iHeight
                + (m_iHeight * 2) - 53;

                m_SlotIconList[SetIndex].m_Trans.localPosition = m_v3FixPos;
            }
        }

        /// <summary>
        /// Random draws use 0–8 or 0–11 without 10 in normal games, and 0–10 (skipping 9 when wilds
        /// are off) in free games. When end is true, targets are read backwards, so endCount 0, 1
        /// and 2 read targets 2, 1 and 0.
        /// </summary>
        private void ChangeIcon(int index, bool end)
        {
            if (end == false)
            {
                if(!m_isFreeGame)
                {
                    if(m_bNoWild)
                    {
                        iRandomIcon = UnityEngine.Random.Range(0, 9);
                    }
                    else
                    {
                        iRandomIcon = UnityEngine.Random.Range(0, 12);

                            while(iRandomIcon == 10)
                            {
                                iRandomIcon = UnityEngine.Random.Range(0, 12);
                            }
                    }

                }
                else
                {
                    if(m_bNoWild)
                    {
                        iRandomIcon = UnityEngine.Random.Range(0, 11);
                        while (iRandomIcon == 9)
                            {
                                iRandomIcon = UnityEngine.Random.Range(0, 11);
                            }
                    }
                    else
                    {
                        iRandomIcon = UnityEngine.Random.Range(0, 11);
                    }
                }
                m_SlotIconList[index].SetIcon(iRandomIcon);
            }
            else
            {
                m_SlotIconList[index].SetIcon(m_aryiTarget[m_SlotIconList.Count - 2
                        - m_iEndCount - 1]);
                m_iEndCount++;
            }
        }

        /// <summary>
        /// The head is not reset, so after a completed landing it starts again from 0.
        /// </summary>
        public void SetRun()
        {
            m_fCurrentSpeed = 1.0f;

            m_enuStatus = enuStatus.RUN;
        }

        /// <summary>
        /// _ExceptNum only decides whether the bonus frames light up after the bounce.
        /// </summary>
        public void SetStop(int _ExceptNum = 0)
        {
            m_iEndCount = 0;

            m_ExceptNum = _ExceptNum;

            m_enuStatus = enuStatus.SLOWDOWN;

            m_fCurrentSpeed = 75;
        }

        /// <summary>
        /// Only visible rows showing symbol 10 or 11 are affected. Their depth is column*10 + row,
        /// so column 2's bottom row gets 23.
        /// </summary>
        public void SetBonusFrameAnim(bool _Active, string _state = "")
        {
            for (SetIndex = 1; SetIndex < m_SlotIconList.Count - 1; ++SetIndex)
            {
                if (m_SlotIconList[SetIndex].m_iIconIndex == 10 ||
                    m_SlotIconList[SetIndex].m_iIconIndex == 11)
                {
                    m_SlotIconList[SetIndex].m_Frame.SetFrameAnim(_Active, _state);
                    m_SlotIconList[SetIndex].m_Frame.SetSpriteDepth(m_SlotBarNum * 10 + SetIndex);
                }
            }
        }

        public void StartBarFrameAnim()
        {
            m_Sound = m_SoundMgr.PlaySound_Get(30);

            m_isBarFrame_Open = true;


        }

        /// <summary>
        /// Works like SetStop but keeps the previous _ExceptNum. The speed falls by 9 per index,
        /// from 99 for 0 down to 63 for 4, and any other index gives 0.
        /// </summary>
        public void SetAllStop(int index)
        {
            int iStopSpeed = 0;
            switch (index)
            {
            case 0:
                iStopSpeed = 99;
                break;
            case 1:
                iStopSpeed = 90;
                break;
            case 2:
                iStopSpeed = 81;
                break;
            case 3:
                iStopSpeed = 72;
                break;
            case 4:
                iStopSpeed = 63;
                break;
            }

            m_iEndCount = 0;

            m_enuStatus = enuStatus.SLOWDOWN;

            m_fCurrentSpeed = iStopSpeed;
        }
    }
}
