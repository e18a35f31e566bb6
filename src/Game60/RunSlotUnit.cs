/*
 * Drives one vertical reel column of a slot display built from NGUI sprites. Init spawns
 * m_SlotIconCount plus four icon objects stacked one step apart. RunSlotUnitUpdate, which the
 * caller must invoke repeatedly, then advances a state machine through Idle, Play, SpeedUp,
 * SlowDown, Stop, Shock and back to Idle: Play starts a spin, Stop starts landing, and results
 * written beforehand through SetTarget or SetAryiTarget are fed in one per wrap. All motion is a
 * single scroll offset, m_fCurrentHead, that fixPositioning turns into every icon's y, while the
 * icon list is rotated so the bottom icon is reused as the new top one. The nested SlotIcon wraps
 * each icon's transform, sprite and colour tween, switching between normal and blurred sprite
 * names and running the dim-mask fades.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
using UnityEngine.Assertions;


namespace Game60
{
    /// <summary>
    /// 이미지를 회전시키는 Unit.
    /// </summary>
    public class RunSlotUnit : MonoBehaviour
    {
        #region Varial

        public delegate void Delegate();
        /// <summary>
        /// Spin phases in the order RunSlotUnitUpdate moves through them; in Idle the update does
        /// nothing.
        /// </summary>
        public enum enuStatus { Idle, Play, SpeedUp, SlowDown, Stop, Shock }
        [HideInInspector] public enuStatus m_enuStatus = enuStatus.Idle;

        /// <summary>
        /// Icons ordered by position: fixPositioning puts element k at offset + 2·height −
        /// k·height, so rotating this list is what moves an icon from the bottom to the top.
        /// </summary>
        private List<SlotIcon> m_listSlotIcon = new List<SlotIcon>();
        private SlotMachine m_slotMachine;

        /// <summary>
        /// Landing faces for three rows; SlowDown reads them in reverse, so entry 0 ends up at list
        /// position 1.
        /// </summary>
        private int[] m_aryiTarget = new int[3];
        /// <summary>
        /// Invoked once, when the Shock settle ends.
        /// </summary>
        public Delegate Finish;

        public GameObject m_SlotUnitPrefab;

        /// <summary>
        /// Loop counter shared by every loop in the class; no loop here calls another looping
        /// method inside its body, so the value is not overwritten mid-loop.
        /// </summary>
        private int i;
        public int m_SlotIconCount;
        public int m_iRowIndex;
        private int m_iHeight;

        private float m_fCurrentSpeed = 1f;
        /// <summary>
        /// Scroll offset added to each icon's base y; positive raises the icons, and whenever it
        /// reaches zero or below in SpeedUp or SlowDown one icon height is added back and the list
        /// rotates.
        /// </summary>
        private float m_fCurrentHead = 0;

        /// <summary>
        /// Targets placed so far during SlowDown; reaching m_aryiTarget.Length switches to Stop.
        /// </summary>
        private int m_iEndCount = 0;
        private float m_fStopDegree = 0;

        static private float m_fSpeed;
        static private float m_fStartSpeed;
        static private float m_fExpectSpeed;
        /// <summary>
        /// Speed cap, 70 by default or 100 via IsSpeedUp; Stop also uses it as the constant landing
        /// speed.
        /// </summary>
        private float m_fMaxSpeed;
        private Vector3 m_v3FixPos = Vector3.zero;
        /// <summary>
        /// When true, newly assigned faces use the blurred "iconFuzzy" sprites; set in SpeedUp,
        /// cleared by Play, by SpriteNameGeneral and by a landing that is not an all-stop.
        /// </summary>
        private bool m_bSpriteNameRunState = false;
        private bool m_bAllStop = false;

        /// <summary>
        /// Icons created beyond m_SlotIconCount; also part of ChangeIcon's target index formula.
        /// </summary>
        private int m_addIcon = 4;
        private List<List<int>> m_listIconModeFG = new List<List<int>>();
        private int m_iRandomIndex = -1;

        #endregion

        #region Init

        /// <summary>
        /// Must run before the other methods: the free-game pools and the machine are stored before
        /// the second loop calls SetIconRandom, which reads both. Example: sprite height 100 and
        /// three icons give seven objects at y 198, 99, 0, −99, −198, −297, −396.
        /// </summary>
        public void Init(SlotMachine slotMachine, List<List<int>> listIconModeFG)
        {
            m_listIconModeFG = listIconModeFG;
            m_slotMachine = slotMachine;
            
            m_fMaxSpeed = 70;

            // Icons are spaced one unit less than the prefab sprite's height, so at scale 1
            // neighbours overlap by one unit.
            m_iHeight = m_SlotUnitPrefab.GetComponent<UISprite>().height-1;

            GameObject tempGameObject;
            Vector2 pos = Vector2.zero;
            Vector3 scale = new Vector3(1f, 1f, 1f);

            for (i = 0; i < m_SlotIconCount + m_addIcon; i++)
            {
                tempGameObject = NGUITools.AddChild(gameObject, m_SlotUnitPrefab);
                tempGameObject.transform.parent = this.transform;

                // 상단에 1개가 더 있어야 하니까 *2 하고 나머지를 뺸다.
                pos.y = (m_iHeight * 2) - (m_iHeight * i);
                tempGameObject.transform.localPosition = pos;

                tempGameObject.transform.localScale = scale;

                m_listSlotIcon.Add(new SlotIcon(tempGameObject));
            }

            // 위치 세팅
            // 2번째배열 가장위
            for (i = 0; i < m_SlotIconCount + m_addIcon; i++)
            {
                // Gives each icon a random face for this reel's row index; the positions match
                // fixPositioning at offset 0.
                m_listSlotIcon[i].SetIcon(SetIconRandom((int)m_iRowIndex));
                m_listSlotIcon[i].m_Trans.localPosition = new Vector3(0f, ((m_iHeight * 2) - (m_iHeight * i)), 0);
            }
        }

        public int GetIconHeight()
        {
            return m_iHeight;
        }

        /// <summary>
        /// Row index lives at list position index + 1, because position 0 is the spare slot at the
        /// top.
        /// </summary>
        public void SetInitIconServer(int index, int initIcons)
        {
            m_listSlotIcon[index + 1].SetIcon(initIcons);
        }

        #endregion

        /// <summary>
        /// Advances the reel by one step; it has no timing of its own, so the visible speed depends
        /// on how often it is called. Each branch changes the offset and then calls fixPositioning.
        /// </summary>
        public void RunSlotUnitUpdate()
        {
            if (m_enuStatus == enuStatus.Idle)
            {
                return;

            }

            if (m_enuStatus == enuStatus.Play)
            {
                {
                    // Wind-up: speed grows 30% per call and the offset rises. Example with height
                    // 99: the threshold is 99/4 = 24 by integer division, the offset runs 1.3,
                    // 2.99, 5.19, 8.04, 11.75, 16.58, 22.85, 31.01, so SpeedUp begins after the
                    // eighth call at speed about 8.16.
                    m_fCurrentSpeed *= 1.3f;

                    m_fCurrentHead += m_fCurrentSpeed;

                    if (m_fCurrentHead >= m_iHeight / 4)
                    {
                        m_enuStatus = enuStatus.SpeedUp;
                    }

                    fixPositioning();
                }
            }
            else if (m_enuStatus == enuStatus.SpeedUp)
            {
                {
                    // Accelerates 20% per call up to m_fMaxSpeed; the offset now falls, moving the
                    // icons downward.
                    m_fCurrentSpeed *= 1.2f;

                    if (m_fCurrentSpeed > m_fMaxSpeed)
                    {
                        m_fCurrentSpeed = m_fMaxSpeed;
                    }

                    m_fCurrentHead -= m_fCurrentSpeed;

                    if (m_fCurrentHead <= 0)
                    {
                        // Adding one height back while moving the last icon to the front keeps
                        // every on-screen position continuous while the list order shifts by one.
                        m_fCurrentHead += m_iHeight;

                        m_listSlotIcon.Insert(0, m_listSlotIcon[m_listSlotIcon.Count - 1]);
                        m_listSlotIcon.RemoveAt(m_listSlotIcon.Count - 1);

                        // 스크롤 될때 이미지 변경
                        m_bSpriteNameRunState = true;
                        // Every icon switches to its blurred sprite, and the recycled top icon at
                        // position 0 gets a new random face.
                        for (i = 0; i < m_SlotIconCount+ m_addIcon; i++)
                        {
                            m_listSlotIcon[i].SetSpriteNameRun();
                        }
                        ChangeIcon(0);

                     }
                 

                    fixPositioning();
                }
            }
            else if (m_enuStatus == enuStatus.SlowDown)
            {
                {
                    // Speed stays at the value Stop set; each wrap writes the next target into
                    // position 1, and later wraps push it down.
                    m_fCurrentHead -= m_fCurrentSpeed;

                    if (m_fCurrentHead <= 0)
                    {
                        m_fCurrentHead += m_iHeight;

                        m_listSlotIcon.Insert(0, m_listSlotIcon[m_listSlotIcon.Count - 1]);
                        m_listSlotIcon.RemoveAt(m_listSlotIcon.Count - 1);

                        // With m_SlotIconCount 3 the index is 7 − 4 − count − 1, giving targets 2,
                        // 1, 0 on successive wraps, so after the third wrap positions 1, 2, 3 hold
                        // targets 0, 1, 2 and the state moves to Stop.
                        ChangeIcon(1, true);
                        if (m_iEndCount >= m_aryiTarget.Length)
                        {
                            m_enuStatus = enuStatus.Stop;
                        }
                    }


                    fixPositioning();
                }
            }
            else if (m_enuStatus == enuStatus.Stop)
            {
                {

                    // No more rotation: the offset runs down from its last wrap value to zero or
                    // below, settling the final rows.
                    m_fCurrentHead -= m_fCurrentSpeed;

                    if (m_fCurrentHead <= 0)
                    {
                        // In the 3x5 layout every reel plays the stop sound unless turbo is on, in
                        // which case only row 0 does; other layouts play none here.
                        if (m_slotMachine.m_eSlotType == SlotMachine.SlotType.Slot3X5)
                        {
                            if (m_slotMachine.m_game60Main.GetTurboState() == false)
                            {
                                AudioSource tempAudio = SoundManager.GetInstance.PlayOnce(SoundType.ReelStop);
                            }
                            else
                            {
                                if (m_iRowIndex == 0)
                                {
                                    AudioSource tempAudio = SoundManager.GetInstance.PlayOnce(SoundType.ReelStop);
                                }
                            }
                        }

                        if (m_bAllStop == false)
                        {
                             // 정지후 아닐때 이미지 다되돌리기
                            m_bSpriteNameRunState = false;
                             for (i= 0; i < m_SlotIconCount+ m_addIcon; i++)
                            {
                                m_listSlotIcon[i].SetSpriteNameGeneral();
                             }
                        }


                        // Speed is kept, so the settle starts from the landing speed.
                        m_enuStatus = enuStatus.Shock;
                        m_fStopDegree = 0;
                    }

                    fixPositioning();
                }
            }
            else if (m_enuStatus == enuStatus.Shock)
            {
                {
                    // Damped settle: speed decays 16% per call and the offset becomes
                    // −speed·cos(angle), with the angle stepping 0.18 rad. At max 70 the first
                    // call gives speed 58.8 and offset −58.8, and the ninth call drops speed to
                    // about 14.6, under 15, which finishes the spin.
                    m_fCurrentSpeed *= 0.84f;

                    if (m_fCurrentSpeed <= 15f)
                    {
                        // Finish runs before the offset is zeroed and the status set to Idle, so a
                        // status change made inside the handler is replaced by Idle.
                        if (Finish != null)
                        {
                            Finish();
                        }

                        m_fCurrentHead = 0;
                        fixPositioning();

                        m_enuStatus = enuStatus.Idle;
                        return;
                    }

                    m_fCurrentHead = -m_fCurrentSpeed * Mathf.Cos(m_fStopDegree);

                    m_fStopDegree += 0.18f;

                    fixPositioning();
                }
            }
        }


        /// <summary>
        /// Places every icon, spare ones included; offset 0 with height 99 puts positions 0 to 2 at
        /// 198, 99 and 0.
        /// </summary>
        private void fixPositioning()
        {
            for (i = 0; i < m_listSlotIcon.Count; i++)
            {
                m_v3FixPos.y = m_fCurrentHead - (i * m_iHeight) + (m_iHeight * 2);

                m_listSlotIcon[i].m_Trans.localPosition = m_v3FixPos;
            }
        }

        // 정지후 아닐때 이미지 다되돌리기
        public void SpriteNameGeneral()
        {
            // Clears the blurred flag so later ChangeIcon calls use normal sprites, then switches
            // every icon back.
            m_bSpriteNameRunState = false;
            for (i = 0; i < m_SlotIconCount+ m_addIcon; i++)
            {
                m_listSlotIcon[i].SetSpriteNameGeneral();

            }
        }

        /// <summary>
        /// Without end, the icon at index gets a random face; with end, it gets the next landing
        /// target and m_iEndCount advances. The sprite style follows m_bSpriteNameRunState.
        /// </summary>
        private void ChangeIcon(int index, bool end = false)
        {
            if (!end)
            {
                m_iRandomIndex = SetIconRandom((int)m_iRowIndex);
                m_listSlotIcon[index].SetIcon(m_iRandomIndex, m_bSpriteNameRunState);
            }
            else
            {
                m_listSlotIcon[index].SetIcon(m_aryiTarget[m_listSlotIcon.Count - m_addIcon - m_iEndCount - 1], m_bSpriteNameRunState);
                m_iEndCount++;
            }
        }

        private int iconIndex = 0;
        /// <summary>
        /// General games draw 0–10 for the 3x5 layout and 20–24 for 3x3, since Random.Range's int
        /// maximum is exclusive, and other layouts return 0. Free games draw from pool 0 for row 0,
        /// pool 1 for rows 1–3 and pool 2 for row 4, and other rows return 0. Each pool used must
        /// be non-empty, or reading element 0 throws.
        /// </summary>
        public int SetIconRandom(int rowIndex)
        {
            iconIndex = 0;
            // general Random
            if (Game60Main.instance.m_eGameType == Game60Main.eGameType.General)
            {
                if (m_slotMachine.m_eSlotType == SlotMachine.SlotType.Slot3X5)
                {
                    iconIndex = Random.Range(0, 11);
                }
                else if (m_slotMachine.m_eSlotType == SlotMachine.SlotType.Slot3X3)
                {
                    iconIndex = Random.Range(20, 25);
                }
            }
            else if (Game60Main.instance.m_eGameType == Game60Main.eGameType.FreeGame)
            {
                switch (rowIndex)
                {
                    case 0:
                        iconIndex = this.m_listIconModeFG[0][Random.Range(0, this.m_listIconModeFG[0].Count)];
                        break;
                    case 1:
                    case 2:
                    case 3:
                        iconIndex = this.m_listIconModeFG[1][Random.Range(0, this.m_listIconModeFG[1].Count)];
                        break;
                    case 4:
                        iconIndex = this.m_listIconModeFG[2][Random.Range(0, this.m_listIconModeFG[2].Count)];
                        break;
                }
            }

            return iconIndex;
        }

        // 슬롯이 실제 돌아가는걸 구현
        public void Play()
        {
            // Resets to normal sprites and speed 1 and enters the wind-up; the targets are
            // untouched and are only read once SlowDown runs.
            m_bAllStop = false;
            m_bSpriteNameRunState = false;
            m_fCurrentSpeed = 1;
            m_enuStatus = enuStatus.Play;
        }

        public void IsSpeedUp(bool isAdd)
        {
            // Sets the cap for SpeedUp and the landing speed of the next Stop; 100 also lengthens
            // the settle to eleven decay steps before speed drops under 15, against nine for 70.
            m_fMaxSpeed = isAdd ? 100f : 70f;
        }

        // 슬롯 멈추기
        public void Stop(bool bAllStop = false)
        {

            // Starts landing at once from any state, restarting the target count and running at
            // max speed until the targets are placed.
            m_bAllStop = bAllStop;
            m_iEndCount = 0;
            m_enuStatus = enuStatus.SlowDown;
            m_fCurrentSpeed = m_fMaxSpeed;
        }

        public void SetAryiTarget(int index, int result)
        {
            // Same effect as SetTarget; index must be 0–2, since the array has three entries.
            m_aryiTarget[index] = result;
        }

        // 설정값 실제 정지나 스크롤 출력을 위함
        public void SetTarget(int index, int target)
        {
            m_aryiTarget[index] = target;
        }


        public void SetAlpha(int index, float alpha)
        {
            // Uses the same row numbering as SetInitIconServer, with list position index + 1.
            m_listSlotIcon[index + 1].SetAlpha(alpha);
        }
        public void SetMask(int index, bool isShow)
        {
            m_listSlotIcon[index +1].SetMask(isShow);
        }
        public void SetMask(bool isShow)
        {

            for (i = 0; i < m_listSlotIcon.Count; i++)
            {
                m_listSlotIcon[i].SetMask(isShow);
            }
        }
        public void SetMaskFG(bool isShow)
        {

            for (i = 0; i < m_listSlotIcon.Count; i++)
            {
                m_listSlotIcon[i].SetMaskFG(isShow);
            }
        }


        #region ETC

        /// <summary>
        /// Holds one icon object's transform, sprite and TweenColor, plus its current face number
        /// so the sprite can switch between its normal and blurred variants.
        /// </summary>
        public class SlotIcon
        {
            public Transform m_Trans;
            public UISprite m_Sprite;
            public int wildMultiple;

            private string spriteNameGeneral = "icon";
            private string spriteNameRun = "iconFuzzy";

            private int m_iIconIndex;
            private Color m_spriteColor = new Color();

            private TweenColor iconColorAni;
            private float colorValue;
            private bool bMaskIsShow=false;

            public SlotIcon(GameObject obj)
            {
                m_Trans = obj.transform;
                m_Sprite = obj.GetComponent<UISprite>();
                iconColorAni = obj.GetComponent<TweenColor>();
            }

            public void SetSpriteNameRun()
            {
                // Names are prefix plus the face number padded to two digits: face 7 gives
                // "iconFuzzy07" here and "icon07" in SetSpriteNameGeneral.
                m_Sprite.spriteName = spriteNameRun + m_iIconIndex.ToString("00");
            }

            public void SetSpriteNameGeneral()
            {
                m_Sprite.spriteName = spriteNameGeneral + m_iIconIndex.ToString("00");
            }

            public void SetIcon(int index, bool iconFuzzy = false)
            {
                // Stored so later SetSpriteNameRun and SetSpriteNameGeneral calls rebuild the name
                // from it.
                m_iIconIndex = index;

                if (iconFuzzy == true)
                {
                    m_Sprite.spriteName = spriteNameRun + index.ToString("00");
                }
                else
                {
                    m_Sprite.spriteName = spriteNameGeneral + index.ToString("00");
                }
            }

            public void SetAlpha(float a)
            {
                m_Sprite.alpha = a;
            }

            /// <summary>
            /// Showing restarts a white-to-gray tween; hiding stops the tween and sets the sprite
            /// straight to opaque white (255/255 per channel). It leaves bMaskIsShow unchanged.
            /// </summary>
            public void SetMask(bool isShow)
            {
                if (isShow)
                {
                    iconColorAni.from = Color.white;
                    iconColorAni.to = Color.gray;
                    iconColorAni.ResetToBeginning();
                    iconColorAni.enabled = true;
                }
                else
                {
                    iconColorAni.enabled = false;

                    colorValue = isShow ? 100f : 255f;
                    m_spriteColor.b = colorValue / 255f;
                    m_spriteColor.g = colorValue / 255f;
                    m_spriteColor.r = colorValue / 255f;
                    m_spriteColor.a = 1f;
                    m_Sprite.color = m_spriteColor;
                }
            }

            /// <summary>
            /// Fades only when the request differs from bMaskIsShow, so repeated calls do nothing:
            /// showing fades white to gray over 0.25 s, hiding fades gray to white over 0.3 s.
            /// </summary>
            public void SetMaskFG(bool isShow)
            {
                if (isShow)
                {
                    if (!bMaskIsShow)
                    {
                        iconColorAni.from = Color.white;
                        iconColorAni.to = Color.gray;
                        iconColorAni.duration = 0.25f;
                        iconColorAni.ResetToBeginning();
                        iconColorAni.enabled = true;
                        bMaskIsShow = true;
                    }
                }
                else
                {
                    if (bMaskIsShow)
                    {
                        iconColorAni.from = Color.gray;
                        iconColorAni.to = Color.white;
                        iconColorAni.duration = 0.3f;
                        iconColorAni.ResetToBeginning();
                        iconColorAni.enabled = true;
                        bMaskIsShow = false;
                    }
                }
            }
        }

        #endregion
    }

}
