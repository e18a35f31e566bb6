/*
 * Shows a speech bubble beside the character for 60 updates. Play places it, picks a sprite and
 * voice and triggers the slide-in. Tick 30 triggers the slide-out, and tick 60 hides it.
 */
using UnityEngine;
using System;

namespace Game61
{
    public class FuGodMsg : MonoBehaviour
    {
        public Animator m_MsgAni;
        public UISprite m_Msg;
        public Transform m_Trans;
        
        private bool m_bIsPlay = false;
        private int m_iTimer = 0;
        private bool m_bLeft = false;
        private Vector2 m_vPos = Vector2.zero;

        void Awake()
        {
        }

        void Update()
        {
            if (m_bIsPlay == false)
                return;

            m_iTimer++;
            if (m_iTimer == 30)
            {
                m_MsgAni.SetTrigger(m_bLeft ? "left_out" : "right_out");
            }
            else if (m_iTimer == 60)
            {
                Reset();
            }
        }

        public void Play(FuGod.enuFuGodStatus status, Vector3 pos, float dir, int heart)
        {
            m_iTimer = 0;
            m_bIsPlay = true;
            m_Trans.gameObject.SetActive(true);
            // A y rotation of exactly 0 means left; the bubble sits 150 up and 120 to that side.
            m_bLeft = dir == 0;
            m_vPos = pos;
            m_vPos.y += 150;
            m_vPos.x += m_bLeft ? -120:120;
            m_Trans.localPosition = m_vPos;

            m_MsgAni.SetTrigger(m_bLeft ? "left":"right");
            int index = 0;
            if (status == FuGod.enuFuGodStatus.happy)
            {
                // The upper bound is exclusive, so happy picks 01 to 03.
                index = UnityEngine.Random.Range(1, 4);
                m_Msg.spriteName = "bonus_game_chat_" + index.ToString("00");
            }
            else
            {
                // Other statuses pick by hearts: 3 gives 04, 2 gives 05, 1 gives 06.
                index = 7 - heart;
                m_Msg.spriteName = "bonus_game_chat_" + index.ToString("00");
            }

            // The voice index is one below the sprite number.
            CSoundMgr.GetInstance.PlayVoice(index - 1);
        }

        public void Reset()
        {
            m_Trans.gameObject.SetActive(false);
            m_iTimer = 0;
            m_bIsPlay = false;
        }
    }
}
