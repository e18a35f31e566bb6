/*
 * Controls two sakura particle systems. The loop flag and start color are applied to both, but
 * activation toggles only the first system's GameObject. SetSakura_ReadyClose starts a 240-frame
 * countdown in Update, which then deactivates that object and switches to "Idle".
 */
using UnityEngine;

namespace Lanririo
{
    public class SakuraCtrl : MonoBehaviour
    {
        public ParticleSystem m_SakuraEffect_01;
        public ParticleSystem m_SakuraEffect_02;
        private int Timer = 0;
        /// <summary>
        /// Starts empty rather than "Idle", so Update runs its checks but changes nothing until a
        /// close is requested.
        /// </summary>
        private string AnimState = string.Empty;

        void Update()
        {
            if (AnimState == "Idle")
            {
                return;
            }
            if (AnimState == "ReadyClose")
            {
                Timer++;
                if (Timer == 240)
                {
                    Timer = 0;
                    AnimState = "Idle";
                    SetSakuraEffect_Active(false);
                }
            }
        }

        public void SetSakura_ReadyClose()
        {
            AnimState = "ReadyClose";
            // Each call restarts the countdown, delaying the close by a full 240 frames.
            Timer = 0;
        }

        public void SetSakuraEffect_Active(bool _Active)
        {
            m_SakuraEffect_01.gameObject.SetActive(_Active);
        }

        public void SetSakuraEffect_Loop(bool _Loop)
        {
            ParticleSystem.MainModule _Main;
            _Main = m_SakuraEffect_01.main;
            _Main.loop = _Loop;
            _Main = m_SakuraEffect_02.main;
            _Main.loop = _Loop;
        }

        public void SetSakuraEffect_StartColor(Color _Color)
        {
            ParticleSystem.MainModule _Main;
            _Main = m_SakuraEffect_01.main;
            _Main.startColor = _Color;
            _Main = m_SakuraEffect_02.main;
            _Main.startColor = _Color;
        }
    }
}
