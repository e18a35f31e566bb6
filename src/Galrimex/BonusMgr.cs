/*
 * Runs a bonus-entry transition as a per-Update state machine held in m_enuType. SetBonusInto
 * starts IntoBonus, which widens the panel clip from 0 to 1280 over m_fTick Updates and, in the
 * last 10, slides the message sprite from y 400 down to 150. ShowMsg then starts the BonusAni and
 * settles in Idle after 10 Updates. SetBonusIntoBack acts only from Idle: it reverses the widening
 * and the slide, then hides the sprites and returns to NoAction. Reset sets the hidden starting
 * layout and is called once from Start.
 */
using UnityEngine;

namespace Galrimex
{
    public class BonusMgr : MonoBehaviour
    {
        public BonusAni m_BonusMsg;

        public UISprite m_Into;

        public UIPanel m_Panel;

        public enuType m_enuType;

        private int m_iTimer;

        private float m_fTick;

        private Transform m_MsgTrans;

        /// <summary>
        /// Message sprite y above the view (400) and at rest (150); the transitions move between
        /// these two.
        /// </summary>
        private readonly float m_fY = 400;

        private readonly float m_fY2 = 150;

        private readonly float m_fWidth = 1280;

        private Vector4 m_ClipRegion = Vector4.zero;

        private Vector2 m_Pos = Vector2.zero;

        public enum enuType
        {
            NoAction,
            IntoBonus,
            ShowMsg,
            Idle,
            IntoBonusBack,
        }

        /// <summary>
        /// Converts a position into centred coordinates shifted by 80, so (720, 360) gives (80,
        /// -80).
        /// </summary>
        public static void GetPos( Vector2 pos,out Vector2 target)
        {
            target.x = pos.x - 720 + 80f;
            target.y = 360 - pos.y - 80f;
        }

        void Start()
        {
            m_MsgTrans = m_BonusMsg.transform;

            Reset();
        }

        void Update()
        {
            if (enuType.NoAction == m_enuType)
                return;

            if (m_enuType == enuType.IntoBonus)
            {
                m_iTimer++;

                // m_fTick is a float, so this division is fractional; with tick 30 the width
                // reaches 640 at Update 15.
                m_ClipRegion.z = Mathf.Lerp(0f,m_fWidth , m_iTimer / m_fTick);
                m_Panel.baseClipRegion = m_ClipRegion;

                if (m_iTimer == 1)
                {
                    m_Into.alpha = 1f;
                }

                // Slides only over the final 10 Updates. With tick 30 the slide starts at Update
                // 20, and at Update 25 t is 0.5, giving y 275.
                if (m_iTimer >= m_fTick - 10)
                {
                    m_Pos.y = Mathf.Lerp(m_fY, m_fY2, (m_iTimer - (m_fTick - 10)) / 10f);
                }

                // m_fTick comes from an int parameter, so the counter lands on it exactly.
                if (m_iTimer == m_fTick)
                {
                    m_Pos.y = m_fY2;
                    m_iTimer = 0;
                    m_enuType = enuType.ShowMsg;
                }

                m_MsgTrans.localPosition = m_Pos;
            }
            else if (m_enuType == enuType.ShowMsg)
            {
                m_iTimer++;
                if (m_iTimer == 1)
                {
                    m_BonusMsg.Play();
                }
                else if (m_iTimer == 10)
                {
                    m_iTimer = 0;
                    m_enuType = enuType.Idle;
                }
            }
            else if (m_enuType == enuType.IntoBonusBack)
            {
                m_iTimer++;

                m_ClipRegion.z = Mathf.Lerp(m_fWidth,0f, m_iTimer / m_fTick);
                // The slide back uses a fixed 10-Update span, not m_fTick. Mathf.Lerp clamps t, so
                // y holds at 400 while the clip keeps shrinking.
                m_Pos.y = Mathf.Lerp(m_fY2, m_fY, m_iTimer/10f);
                m_Panel.baseClipRegion = m_ClipRegion;

                if (m_iTimer == m_fTick)
                {
                    m_Pos.y = m_fY;
                    m_Into.alpha = 0f;
                    m_iTimer = 0;
                    // Leaves the sprites in the same hidden state that Reset sets.
                    m_BonusMsg.Set(3);
                    m_BonusMsg.GetComponent<UISprite>().alpha = 0f;
                    m_enuType = enuType.NoAction;
                }

                m_MsgTrans.localPosition = m_Pos;
            }
        }

        public void SetBonusInto(int index, int tick = 30)
        {
            m_fTick = tick;
            // An index of 1 picks the first background sprite; any other value picks the second.
            m_Into.spriteName = index == 1 ? "bg_b_transition_bgpic_sequence_005" : "bg_transition_bgpic_sequence_005";
            m_enuType = enuType.IntoBonus;
            m_iTimer = 0;
            m_ClipRegion.z = 0;
            // Height stays 720 and width starts at 0, so nothing in the panel shows until
            // IntoBonus widens it.
            m_ClipRegion.w = 720;
            m_Panel.baseClipRegion = m_ClipRegion;
            m_BonusMsg.GetComponent<UISprite>().alpha = 1f;

            m_Pos.y = m_fY;
            m_MsgTrans.localPosition = m_Pos;
        }

        public void SetBonusIntoBack()
        {
            // A return request during the entry animation is dropped; only the Idle state accepts
            // it.
            if (m_enuType != enuType.Idle)
                return;

            m_enuType = enuType.IntoBonusBack;
            m_iTimer = 0;
        }

        public void Reset()
        {
            m_Into.alpha = 0f;
            m_ClipRegion.z = 0;
            m_ClipRegion.w = 720;
            m_Panel.baseClipRegion = m_ClipRegion;
            m_BonusMsg.Set(3);
            m_BonusMsg.GetComponent<UISprite>().alpha = 0f;

            m_Pos.y = m_fY;
            m_MsgTrans.localPosition = m_Pos;
        }
    }
}
