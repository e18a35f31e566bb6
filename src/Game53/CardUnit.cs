/*
 * Drives one on-screen card built from three or more sprites: its face, a colour layer and a
 * combined face/colour layer. SetCard fills the sprites and optionally shows a "waiting to play"
 * overlay, while SetDepth stacks everything in a per-card depth band. Update runs two
 * frame-counted effects that other methods only switch on: a 10-frame slide along x started by
 * SetUpdatePos, and a looping glow on the colour layer started by ShowBgAni. The loop counter `i`
 * is a field shared by every method's loops.
 */
using UnityEngine;

namespace Game53
{
    public class CardUnit : MonoBehaviour
    {
        public Transform m_Trans;       //更改位置
        public UISprite[] m_Units;      //類別
        public UIWidget m_Widget;		//要fadeIn/Out
        [HideInInspector]
        public bool m_bIsIdle;          //可能會有動畫放置期間，不想被點選，用此變數判定
        /// <summary>
        /// Shared loop counter; methods reuse it instead of declaring their own.
        /// </summary>
        int i = 0;
        /// <summary>
        /// Only x is ever written, so y stays 0 and each slide frame also snaps the card's local y
        /// and z to 0.
        /// </summary>
        Vector2 m_Pos = Vector2.zero;

        bool m_bIsUpdatePos;            //是否正在修改位置
        int m_iTimer;                   //計數器
        float m_fNowPosX;               //現在位置
        float m_fTargetPosX;            //目標位置

        string m_sColorPrefix = string.Empty;
        bool m_bShine;                  //閃爍標記
        int m_iTick;                    //計時器
        int m_iIndex;                   //index
        int m_iCount;                   //圖數

        //等待出牌
        public CardWait[] m_Waits;      //類別

        /// <summary>
        /// Dim tint applied by ResetOpenCardWiat and undone (set to white) when SetCard shows the
        /// waiting overlay.
        /// </summary>
        readonly Color m_cDefaultUnUseCardColor = new Color(CardMgr.m_fBlack, CardMgr.m_fBlack, CardMgr.m_fBlack, 1f);

        void Update()
        {
            // Slide runs for exactly 10 Update calls regardless of frame time: timer 1..10 gives t
            // = 0.1..1.0, so the tenth call lands on m_fTargetPosX and stops.
            if (m_bIsUpdatePos)
            {
                m_iTimer++;
                m_Pos.x = Mathf.Lerp(m_fNowPosX, m_fTargetPosX, m_iTimer / 10f);
                m_Trans.localPosition = m_Pos;
                if (m_iTimer == 10)
                {
                    m_bIsUpdatePos = false;
                }
            }
            if (m_bShine)
            {
                //閃爍
                m_iTick++;
                // The tick is incremented and reset in the same call, so the glow advances one
                // image on every Update.
                if (m_iTick == 1)
                {
                    m_iIndex++;
                    if (m_iIndex > m_iCount - 1)
                    {
                        m_iIndex = 0;
                    }
                    // Image names use a 1-based four-digit suffix, e.g. index 0 gives "_0001";
                    // with 15 images the index wraps from 14 back to 0.
                    m_Units[1].spriteName = m_sColorPrefix + "_" + (m_iIndex + 1).ToString("D4");
                    m_iTick = 0;
                }
            }
        }


        //設定是否顯示閃爍
        public void ShowBgAni(bool e_bShow, int e_iColor)
        {
            m_bShine = e_bShow;
            m_iTick = 0;
            m_iIndex = 0;
            // Colour is written as one hex digit after adding 10, e.g. colour 2 → 12 → "C", giving
            // prefix "Card_SCb". This overwrites the "a" prefix set by SetCard, and the first
            // image is shown even when e_bShow is false.
            m_sColorPrefix = "Card_S" + System.Convert.ToString(e_iColor + 10, 16).ToUpper() + "b";
            m_Units[1].spriteName = m_sColorPrefix + "_" + (m_iIndex + 1).ToString("D4");
            // Colours 0 and 1 have 23 glow images, all others 15.
            m_iCount = (e_iColor < 2) ? 23 : 15;
        }

        //設定卡號
        public void SetCard(int e_iDepth, int e_iCard, int e_iColor, enuCardType e_eType, enuCardState e_eState)
        {
            // Card numbers are 0-based; card 0 uses "card01".
            m_Units[0].spriteName = "card" + (e_iCard + 1).ToString("00");
            m_sColorPrefix = "Card_S" + System.Convert.ToString(e_iColor + 10, 16).ToUpper() + "a";
            m_Units[1].spriteName = m_sColorPrefix;
            m_Units[2].spriteName = "card" + (e_iCard + 1).ToString("00") + "_S" + System.Convert.ToString(e_iColor + 10, 16).ToUpper();

            // The overlay branch runs only for cards that have wait overlays and whose type/state
            // CardMgr reports as waiting; the overlay is limited to colours 0–3 because CardWait
            // indexes its palette by colour.
            if(m_Waits.Length > 0)
            {
                //等待出牌
                if (CardMgr.CheckWaitState(e_eType, e_eState))
                {
                    for (i = 0; i < m_Units.Length; i++)
                    {
                        m_Units[i].color = Color.white;
                    }
                    if (m_Waits.Length > 0 && e_iColor >= 0 && e_iColor < 4)
                    {
                        m_Waits[0].gameObject.SetActive(true);
                        m_Waits[0].SetColor(e_iColor);
                    }
                    
                }
            }

            // Depth is applied last so the overlay activated above also receives it.
            SetDepth(e_iDepth);
        }

        /// <summary>
        /// Face-down variant: shows the back image, hides the colour layer and stops any glow.
        /// </summary>
        public void SetCard(int e_iDepth)
        {
            m_Units[0].alpha = 1;
            m_Units[0].spriteName = "card_04";
            m_Units[1].alpha = 0;
            m_bShine = false;

            SetDepth(e_iDepth);
        }


        public void SetDepth(int e_iDepth)
        {
            for (i = 0; i < m_Units.Length; i++)
            {
                // Each card owns a band of 50 depths with its units starting at offset 20, e.g.
                // card depth 2 with three units gives 120, 121, 122.
                m_Units[i].depth = e_iDepth * 50 + (i + 20);
            }

            for (i = 0; i < m_Waits.Length; i++)
            {
                // The overlay base starts right after the card units in the same band, e.g.
                // depth 2 with three units gives 123 onward.
                m_Waits[i].SetDepth(e_iDepth * 50 + (m_Units.Length + 20));
            }
        }

        public void SetUpdatePos(Vector2 e_v2Pos)
        {
            m_bIsUpdatePos = true;
            m_iTimer = 0;
            m_fTargetPosX = e_v2Pos.x;
            // The slide starts from wherever the card currently is, so calling this mid-slide
            // restarts a fresh 10-frame move from that point.
            m_fNowPosX = m_Trans.localPosition.x;
        }

        public void SetIdle(bool e_bIdle)
        {
            m_bIsIdle = e_bIdle;
            // An idle card is made fully transparent; per the field's note, m_bIsIdle is what
            // keeps it from being picked.
            m_Widget.alpha = ((e_bIdle)) ? 0 : 1;

        }
        public void SetCloseShowAlpha(float e_fA)
        {
            m_Units[1].alpha = e_fA;
        }

        /// <summary>
        /// Returns the card to its non-waiting look by hiding every overlay and applying the dim
        /// tint.
        /// </summary>
        public void ResetOpenCardWiat()
        {
            for (i = 0; i < m_Waits.Length; i++)
            {
                m_Waits[i].gameObject.SetActive(false);
            }

            for (i = 0; i < m_Units.Length; i++)
            {
                m_Units[i].color = m_cDefaultUnUseCardColor;
            }
        }

    }
}
