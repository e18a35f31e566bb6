/*
 * Each time the object is enabled, watches m_Colud and calls OnChangBG once when it holds at least
 * 50 particles, then stays quiet until the next enable.
 */
using UnityEngine;
namespace Game53
{
    public class BonusMsg : MonoBehaviour
    {
        public delegate void Delegate();
        public Delegate OnChangBG;
        public ParticleSystem m_Colud;
        bool m_bPlay = false;

        void Start()
        {

        }

        void Update()
        {
            if (m_bPlay)
            {
                if (m_Colud.particleCount >= 50)
                {
                    if (OnChangBG != null)
                        OnChangBG();
                    m_bPlay = false;
                }
            }
        }

        void OnEnable()
        {
            m_bPlay = true;
        }
    }
}
