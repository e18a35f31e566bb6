/*
 * Drives one vertical reel made of NGUI sprites: m_SlotIconCount visible rows plus one hidden
 * sprite above and one below, all placed from a shared offset, m_fCurrentHead. RunSlotUnitUpdate
 * must be called every frame and steps a state machine. Play winds the reel up, then SpeedUp
 * scrolls down at rising speed and recycles the bottom sprite to the top with a random icon.
 * Stop() switches to SlowDown, where the next three recycled sprites receive the target icons;
 * then the reel aligns, fires Finish, and a damped Shock bounce ends in Idle. Init must run first,
 * and the targets must be set before SlowDown reads them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dalnetro
{
    public class RunSlotUnit : MonoBehaviour
    {
        /// <summary>
        /// RunSlotUnit狀態
        /// 開始、轉動、快轉、慢轉、結束、震動
        /// </summary>
        [HideInInspector]
        public enuStatus m_enuStatus;

        /// <summary>
        /// 停止轉動時執行的動作
        /// </summary>
        public Delegate Finish;

        /// <summary>
        /// Tile Sprite上貼的GameObject
        /// 由Game59Main塞進去
        /// </summary>
        public GameObject m_SlotUnitPrefab;

        /// <summary>
        /// Tile數
        /// </summary>
        int i;

        /// <summary>
        /// 遊戲轉輪1/2/3的圖標個數
        /// </summary>
        public int m_SlotIconCount;

        public bool m_bWild;

        public bool m_bBonus;

        public int m_iRowIndex;

        /// <summary>
        /// Icon的高度
        /// </summary>
        int m_iHeight;

        /// <summary>
        /// Pixel offset added to every sprite's y; while scrolling down it is kept in (0,
        /// m_iHeight] by wrapping.
        /// </summary>
        float m_fCurrentHead;

        /// <summary>
        /// Target icons placed since Stop(); reaching m_aryiTarget.Length (3) ends SlowDown.
        /// </summary>
        int m_iEndCount;

        /// <summary>
        /// Cosine phase in radians for the Shock bounce, advanced by 0.8 each frame.
        /// </summary>
        float m_fStopDegree;

        static float m_fSpeed;

        static float m_fStartSpeed;

        static float m_fExpectSpeed;

        /// <summary>
        /// Speed cap for SpeedUp: 90 by default, 100 after IsSpeedUp(true).
        /// </summary>
        float m_fMaxSpeed;

        public bool m_bIsBonus;

        //Unity轉動物件
        List<SlotIcon> m_listSlotIconList = new List<SlotIcon>();

        /// <summary>
        /// 普通局圖標模式
        /// </summary>
        private List<List<int>> m_listIconModeMG = new List<List<int>>();

        /// <summary>
        /// JackPot圖標模式
        /// </summary>
        private List<int> m_listIconModeFG = new List<int> { 0, 1, 2, 3, 4, 5, 10 };

        /// <summary>
        /// The three result icons written during SlowDown, last index first.
        /// </summary>
        int[] m_aryiTarget = new int[3];

        /// <summary>
        /// 當前轉速
        /// </summary>
        float m_fCurrentSpeed = 1f;

        /// <summary>
        /// 固定位置
        /// </summary>
        Vector3 m_v3FixPos = Vector3.zero;

        int m_iRandomIndex = -1;

        /// <summary>
        /// Init
        /// 初始化個轉輪Sprite的位置
        /// </summary>
        public void Init()
        {
            // 初始化種icon配置
            m_listIconModeMG.Add(new List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 });
            // Unlike the first pool, this one has no icon 9 and adds 11; the third pool holds 0
            // through 11.
            m_listIconModeMG.Add(new List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 10, 11 });
            m_listIconModeMG.Add(new List<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11 });
            // 初始化最大速度
            m_fMaxSpeed = 90f;
            // 取得Sprite高度
            m_iHeight = m_SlotUnitPrefab.GetComponent<UISprite>().height - 1;

            // 上方加一個 下方加一個重複的調整輪軸問題
            GameObject unity;

            // v2 : UI座標
            Vector2 v2 = Vector2.zero;

            // Sprite縮放
            Vector3 v3Scale = Vector3.one;

            // Creates m_SlotIconCount + 2 sprites from y = 2h downward in steps of h (2h, h, 0,
            // -h, ...); the first and last are the hidden extra rows.
            for (i = 0; i < m_SlotIconCount + 2; i++)
            {
                // 初始化圖標prefab
                unity = NGUITools.AddChild(gameObject, m_SlotUnitPrefab);
                unity.transform.parent = transform;
                v2.y = m_iHeight * 2 - m_iHeight * i;
                unity.transform.localPosition = v2;
                unity.transform.localScale = v3Scale;
                m_listSlotIconList.Add(new SlotIcon(unity));
            }

            // 這個Function會把圖示隨機放上轉輪
            for (i = 0; i < m_SlotIconCount + 2; i++)
            {
                m_listSlotIconList[i].SetIcon(SetIconRandom(m_iRowIndex));
                m_listSlotIconList[i].m_Trans.localPosition = new Vector3(0, m_iHeight * 2 - m_iHeight * i);
            }
        }

        public void SetInitIconServer(int index, int initIcons)
        {
            // index + 1 skips the hidden top sprite, so index 0 is the first visible row.
            m_listSlotIconList[index + 1].SetIcon(initIcons);
        }

        /// <summary>
        /// 這個Function會在Unity Update()時接受呼叫
        /// </summary>
        public void RunSlotUnitUpdate()
        {
            // enuStatus.Idle
            if (m_enuStatus == enuStatus.Idle)
                return;

            // enuStatus.Play
            if (m_enuStatus == enuStatus.Play)
            {
                // Wind-up: speed doubles each frame and the reel moves up.
                m_fCurrentSpeed *= 2;

                m_fCurrentHead += m_fCurrentSpeed;

                // m_iHeight / 2 is integer division; with height 100 the head goes 2, 6, 14, 30,
                // 62 and switches on the fifth frame at speed 32.
                if (m_fCurrentHead >= m_iHeight / 2)
                {
                    m_enuStatus = enuStatus.SpeedUp;
                }

                fixPositioning();
            }
            // enuStatus.SpeedUp
            else if (m_enuStatus == enuStatus.SpeedUp)
            {
                // e.g. 32 becomes 48, then 72, then 108, which is capped to 90.
                m_fCurrentSpeed *= 1.5f;

                if (m_fCurrentSpeed > m_fMaxSpeed)
                {
                    m_fCurrentSpeed = m_fMaxSpeed;
                }

                m_fCurrentHead -= m_fCurrentSpeed;

                if (m_fCurrentHead <= 0f)
                {
                    // Wrap: the head regains one icon height and the bottom sprite moves to the
                    // front of the list, so fixPositioning draws it at the top, where it gets a
                    // fresh random icon.
                    m_fCurrentHead += m_iHeight;
                    m_listSlotIconList.Insert(0, m_listSlotIconList[m_listSlotIconList.Count - 1]);
                    m_listSlotIconList.RemoveAt(m_listSlotIconList.Count - 1);

                    ChangeIcon(0, false);
                }

                fixPositioning();
            }
            // enuStatus.SlowDown
            else if (m_enuStatus == enuStatus.SlowDown)
            {
                m_fCurrentHead -= m_fCurrentSpeed;

                if (m_fCurrentHead <= 0f)
                {
                    // 重置
                    m_fCurrentHead += m_iHeight;

                    m_listSlotIconList.Insert(0, m_listSlotIconList[m_listSlotIconList.Count - 1]);
                    m_listSlotIconList.RemoveAt(m_listSlotIconList.Count - 1);


                    // Here the target goes into index 1, the sprite that was at the front before
                    // this wrap.
                    ChangeIcon(1, true);

                    // After three wraps all targets are placed; the Stop state keeps this speed,
                    // 75 unless changed, until the head crosses zero.
                    if (m_iEndCount >= m_aryiTarget.Length)
                    {
                        m_enuStatus = enuStatus.Stop;
                    }
                }

                fixPositioning();
            }
            // enuStatus.Stop
            else if (m_enuStatus == enuStatus.Stop)
            {
                // 對齊
                m_fCurrentHead -= m_fCurrentSpeed;

                // The head is not wrapped here, so it ends at or below zero; Finish fires once, on
                // this frame.
                if (m_fCurrentHead <= 0f)
                {
                    if (Finish != null)
                    {
                        Finish();
                    }

                    m_enuStatus = enuStatus.Shock;
                    m_fStopDegree = 0;
                }

                fixPositioning();
            }
            // enuStatus.Shock 震動
            else if (m_enuStatus == enuStatus.Shock)
            {
                // 接近結束則逐漸縮小.
                m_fCurrentSpeed *= 0.5f;

                // From 75 the speed halves each frame to 37.5, 18.75, 9.38, 4.69, 2.34, 1.17, then
                // 0.59 ends it, so there are six bounce frames.
                if (m_fCurrentSpeed < 1f)
                {
                    // Snap to exact alignment before going idle.
                    m_fCurrentHead = 0;

                    fixPositioning();

                    m_enuStatus = enuStatus.Idle;
                    return;
                }

                // 使用三角函數模擬震動.
                m_fCurrentHead = (-m_fCurrentSpeed * Mathf.Cos(m_fStopDegree));
                m_fStopDegree += 0.8f;

                fixPositioning();
            }
        }


        /// <summary>
        /// Fix the positioning of the icons.
        /// </summary>
        void fixPositioning()
        {
            for (i = 0; i < m_listSlotIconList.Count; i++)
            {
                // Sprite i sits at 2h - i*h plus the head offset, so list order is top to bottom.
                m_v3FixPos.y = m_fCurrentHead - i * m_iHeight + m_iHeight * 2;
                m_listSlotIconList[i].m_Trans.localPosition = m_v3FixPos;
            }
        }

        /// <summary>
        /// Change icon for the given slot.
        /// </summary>
        void ChangeIcon(int index, bool end)
        {
            if (!end)
            {
                m_iRandomIndex = SetIconRandom(m_iRowIndex);
                m_listSlotIconList[index].SetIcon(m_iRandomIndex);
            }
            else
            {
                // With m_SlotIconCount 3 the list has 5 sprites, so successive wraps use
                // m_aryiTarget[2], then [1], then [0].
                m_listSlotIconList[index].SetIcon(m_aryiTarget[m_listSlotIconList.Count - 2 - m_iEndCount - 1]);

                m_iEndCount++;
            }
        }

        /// <summary>
        /// Picks a random icon from this reel's pool for the current game type; a row outside 0 to
        /// 4 in MainGame, or any other game type, gives 0.
        /// </summary>
        public int SetIconRandom(int rowIndex)
        {
            int iconIndex = 0;

            // 如果是普通局
            if (Game59Main.instance.m_eGameType == Game59Main.eGameType.MainGame)
            {
                // 不同轉輪使用不同的Icon Pool
                switch (rowIndex)
                {
                    case 0:
                    case 4:
                        iconIndex = m_listIconModeMG[0][UnityEngine.Random.Range(0, m_listIconModeMG[0].Count)];
                        break;
                    case 1:
                    case 3:
                        iconIndex = m_listIconModeMG[1][UnityEngine.Random.Range(0, m_listIconModeMG[1].Count)];
                        break;
                    case 2:
                        iconIndex = m_listIconModeMG[2][UnityEngine.Random.Range(0, m_listIconModeMG[2].Count)];
                        break;
                    default:
                        break;
                }
            }
            // 如果是免費局
            else if (Game59Main.instance.m_eGameType == Game59Main.eGameType.FreeGame)
            {
                // 只有JackPot Pool
                iconIndex = m_listIconModeFG[UnityEngine.Random.Range(0, m_listIconModeFG.Count)];
            }

            return iconIndex;
        }

        /// <summary>
        /// 開始Play()
        /// </summary>
        public void Play()
        {
            // 免費局
            if (Game59Main.instance.m_eGameType == Game59Main.eGameType.FreeGame)
            {
                // -1 is harmless here because FreeGame picks ignore the row.
                m_listSlotIconList[0].SetIcon(SetIconRandom(-1));
            }

            // The speed restarts at 1 so the Play wind-up doubles from there.
            m_fCurrentSpeed = 1;
            m_enuStatus = enuStatus.Play;
        }

        /// <summary>
        /// 如果輪軸的圖標轉速是以轉軸1轉速為基礎進行加速的話可以呼叫IsSpeedUp()
        /// </summary>
        /// <param name="isAdd"></param>
        public void IsSpeedUp(bool isAdd)
        {
            m_fMaxSpeed = isAdd ? 100 : 90;
        }

        /// <summary>
        /// 接收到伺服器訊息(玩家按下了Respin)
        /// </summary>
        public void Stop()
        {
            m_iEndCount = 0;
            m_enuStatus = enuStatus.SlowDown;
            // The SlowDown speed is fixed at 75, and resetting m_iEndCount makes the three targets
            // be placed afresh.
            m_fCurrentSpeed = 75;
        }

        public void FreeGameChangeWild(int index)
        {
            // 設為icon11(Wild)
            m_listSlotIconList[index + 1].SetIcon(11);
        }

        /// <summary>
        /// </summary>
        /// <param name="index"></param>
        /// <param name="result"></param>
        public void SetAryiTarget(int index, int result)
        {
            // Same write as SetTarget; index must be 0 to 2.
            m_aryiTarget[index] = result;
        }

        /// <summary>
        /// m_aryiTarget 的目標
        /// </summary>
        /// <param name="index"></param>
        /// <param name="target"></param>
        public void SetTarget(int index, int target)
        {
            m_aryiTarget[index] = target;
        }

        public void SetAlpha(int index, float alpha)
        {
            m_listSlotIconList[index + 1].SetAlpha(alpha);
        }

        /// <summary>
        /// 遍歷每個Icon設定是否要加遮罩
        /// </summary>
        /// <param name="isShow"></param>
        public void SetMask(bool isShow)
        {
            // Covers the hidden rows too, so recycled sprites keep the same tint.
            for (i = 0; i < m_listSlotIconList.Count; i++)
            {
                m_listSlotIconList[i].SetMask(isShow);
            }
        }

        /// <summary>
        /// Holds one reel sprite's transform and UISprite plus the icon index last set on it.
        /// </summary>
        public class SlotIcon
        {
            public Transform m_Trans;

            public UISprite m_Sprite;

            public int wildMultiple;

            public int m_iIconIndex;

            float colorValue;

            Color m_spriteColor = new Color();

            public SlotIcon(GameObject obj)
            {
                m_Trans = obj.transform;
                m_Sprite = obj.GetComponent<UISprite>();
            }

            /// <summary>
            /// set SpriteName
            /// 設定Icon為哪個名稱
            /// 對應Sprite下的Prefeb名稱
            /// </summary>
            /// <param name="index"></param>
            public void SetIcon(int index)
            {
                // The sprite name is "icon" plus two digits, e.g. 7 gives icon07 and 11 gives
                // icon11.
                m_iIconIndex = index;
                //  差別在於Icon的類型不一樣
                m_Sprite.spriteName = "icon" + index.ToString("00");
            }

            public void SetAlpha(float a)
            {
                m_Sprite.alpha = a;
            }

            //設定是否要加alpha到最上面的遮罩
            public void SetMask(bool isShow)
            {
                // 100/255, about 0.39, darkens the sprite to gray; 255 gives full color; alpha is
                // set back to 1 either way.
                colorValue = isShow ? 100 : 255;                        //灰色遮罩顯示

                //Color的參數是0~1 所以要除以255
                m_spriteColor.b = colorValue / 255;
                m_spriteColor.g = colorValue / 255;
                m_spriteColor.r = colorValue / 255;
                m_spriteColor.a = 1;

                m_Sprite.color = m_spriteColor;
            }
        }

        public delegate void Delegate();

        public enum enuStatus : int
        {
            Idle,

            /// <summary>
            /// Reel開始轉動，此階段使速度加速
            /// </summary>
            Play,

            /// <summary>
            /// 加速到90轉速需要加速的程度圖標會看起來有重影
            /// </summary>
            SpeedUp,

            /// <summary>
            ///  轉到75轉速需要減速的程度圖標會看起來有重影
            /// </summary>
            SlowDown,
            /// <summary>
            /// Moves at the SlowDown speed until aligned, then calls Finish.
            /// </summary>
            Stop,

            /// <summary>
            /// 減速一定程度之後會出現的震動狀態
            /// </summary>
            Shock,
        }
    }
}
