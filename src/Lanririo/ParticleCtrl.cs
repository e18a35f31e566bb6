/*
 * Applies loop and active settings to every particle system in m_Particles together. MainModule is
 * a struct copy, but its property setters write through to the system that owns it, so setting
 * loop on the local copy takes effect.
 */
using UnityEngine;

namespace Lanririo
{
    public class ParticleCtrl : MonoBehaviour
    {
        //上面接螢幕閃爍的粒子特效
        public ParticleSystem[] m_Particles;
        /// <summary>
        /// Loop counter kept as a field and shared by all three methods.
        /// </summary>
        private int Index_x;


        public void SetParticleLoop(bool _isLoop)
        {
            for (Index_x = 0; Index_x < m_Particles.Length; Index_x++)
            {
                ParticleSystem.MainModule _Main;
                _Main = m_Particles[Index_x].main;
                _Main.loop = _isLoop;
            }
        }

        public void SetParticleActive(bool _Active)
        {
            for (Index_x = 0; Index_x < m_Particles.Length; Index_x++)
            {
                m_Particles[Index_x].gameObject.SetActive(_Active);
            }
        }

        public void SetParticleActive_Loop(bool _Active, bool _isLoop)
        {
            for (Index_x = 0; Index_x < m_Particles.Length; Index_x++)
            {
                ParticleSystem.MainModule _Main;
                _Main = m_Particles[Index_x].main;
                m_Particles[Index_x].gameObject.SetActive(_Active);
                _Main.loop = _isLoop;
            }
        }


    }
}
