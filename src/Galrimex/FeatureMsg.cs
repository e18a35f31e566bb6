/*
 * Plays a 12-frame title animation on m_Msg (suffixes 00 to 11), changing frame every second
 * Update. Play makes the sprite visible and restarts from 00; Stop hides it and halts playback.
 */
using UnityEngine;

namespace Galrimex
{
    public class FeatureMsg : MonoBehaviour
    {
        public UISprite m_Msg;

        [HideInInspector]
        public bool m_bIsPlay;

        private readonly string m_sPrefix = "fteg_transition_title_anim_";

        private int m_iTimer;
        private int m_iIndex;
        void Update()
        {
            if (!m_bIsPlay)
                return;

            m_iTimer++;
            if (m_iTimer == 2)
            {
                m_iIndex++;
                // After frame 11, playback ends with that frame still shown and the sprite still
                // visible.
                if (m_iIndex > 11)
                {
                    m_iTimer = 0;
                    m_bIsPlay = false;
                    return;
                }
                m_Msg.spriteName = m_sPrefix + m_iIndex.ToString("00");
                // Resizes the widget to the newly assigned sprite on every frame change.
                m_Msg.MakePixelPerfect();
                m_iTimer = 0;
            }
        }

        public void Play()
        {
            m_iIndex = 0;
            m_iTimer = 0;
            m_Msg.alpha = 1f;
            m_bIsPlay = true;
            m_Msg.spriteName = m_sPrefix + m_iIndex.ToString("00");
            m_Msg.MakePixelPerfect();
        }

        public void Stop()
        {
            m_Msg.alpha = 0;
            m_iIndex = 0;
            m_iTimer = 0;
            m_bIsPlay = false;
        }
    }
}
